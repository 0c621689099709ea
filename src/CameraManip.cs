/*
 * Turns touch gestures read from DetectTouchMovement into camera moves on each LateUpdate. A pinch
 * zooms the orthographic size within 4 to 30, and a twist rotates RotateP about y. A drag pans
 * RotateP along its own right and up axes, scaled by zoom.
 */
using UnityEngine;

[System.Serializable]
public class CameraManip : MonoBehaviour {
	public Transform RotateP;
	
	private float pinchAmount;
	private float desiredRotation;
	public Camera MainCamera;
	public Vector3[] panVectors;

	public virtual void LateUpdate ( ) {
			DetectTouchMovement.Calculate();
			if ( !(Mathf.Abs( DetectTouchMovement.pinchDistanceDelta ) <= 0) ) {
				pinchAmount = DetectTouchMovement.pinchDistanceDelta;
				// Example: a pinch delta of 20 lowers the size by 2, say from 10 to 8.
				MainCamera.orthographicSize  = MainCamera.orthographicSize - pinchAmount/10;
				if ( !(MainCamera.orthographicSize >= 4f) ) {
					MainCamera.orthographicSize  = 4f;
				}
				else {
					if ( !(MainCamera.orthographicSize <= 30f) ) {
						MainCamera.orthographicSize  = 30f;
					}
				}
			}
			if ( !(Mathf.Abs( DetectTouchMovement.turnAngleDelta ) <= 0) ) {
				desiredRotation = DetectTouchMovement.turnAngleDelta;
				
				float rot = RotateP.rotation.eulerAngles.y + 1.8f*desiredRotation;
				Quaternion quat = RotateP.rotation;
				Vector3 eulers = quat.eulerAngles;
				eulers.y = rot;
				quat.eulerAngles = eulers;
				
				RotateP.rotation  = quat;
			}
			// Pans only when the drag's squared length is over 4, that is, longer than 2.
			if ( !(DetectTouchMovement.panVector.sqrMagnitude <= 4f) ) {
				panVectors[1] = RotateP.up;
				panVectors[0] = RotateP.right;
				
				RotateP.position -= DetectTouchMovement.panVector.x*MainCamera.orthographicSize * panVectors[0]/240 +
									DetectTouchMovement.panVector.y*MainCamera.orthographicSize * panVectors[1]/240;
			}
		}
	
	public virtual void Main ( ) {
		panVectors = new Vector3[2];
		
		
		panVectors[0] = Vector3.right;
		panVectors[1] = Vector3.forward;
	}
	
}
