/*
 * Stretches a GUITexture over the screen and copies GradientFloat into its alpha every frame, so
 * other code fades it by setting that field.
 */
using UnityEngine;

[System.Serializable]
public class BlackOut : MonoBehaviour {
	
	public Gradient GradientGrad;
	public float GradientFloat;
	public Transform GradientTrans;
	
	void Start () {
		(GradientTrans.GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.pixelInset = new Rect(0,0,Screen.width+5,Screen.height);
	}
	
	void  Update () {
		
		Color gradientColor = (GradientTrans.GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.color;
		gradientColor.a = GradientFloat;
		(GradientTrans.GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.color = gradientColor;
	}
		
}
