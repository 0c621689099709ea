// Stands in for DetectTouchMovement, the community script that turns this frame's touches into
// pinch, twist and pan amounts.
using UnityEngine;

public class DetectTouchMovement : MonoBehaviour
{
	public static float pinchDistanceDelta;
	// Degrees, counter-clockwise positive.
	public static float turnAngleDelta;
	public static Vector2 panVector;

	public static void Calculate()
	{
		pinchDistanceDelta = 0;
		turnAngleDelta = 0;
		panVector = Vector2.zero;
		if (Input.touchCount == 2)
		{
			Touch a = Input.GetTouch(0);
			Touch b = Input.GetTouch(1);
			if (a.phase == TouchPhase.Moved || b.phase == TouchPhase.Moved)
			{
				Vector2 now = b.position - a.position;
				Vector2 before = (b.position - b.deltaPosition) - (a.position - a.deltaPosition);
				pinchDistanceDelta = now.magnitude - before.magnitude;
				turnAngleDelta = Vector2.Angle(before, now) * Mathf.Sign(before.x * now.y - before.y * now.x);
			}
		}
		else if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved) panVector = Input.GetTouch(0).deltaPosition;
	}
}
