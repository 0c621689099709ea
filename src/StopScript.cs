/*
 * Draws a bottom-centre button that restores the normal view. It destroys the Build clone, shows
 * BuildT and BLights, hides Kvader, TLights and any Kvader clone, resets the pivot, and then
 * deactivates its own object.
 */
using UnityEngine;


public class StopScript : MonoBehaviour {
	
	public float SelectionSize;
	public Rect stopRect;
	public Transform MainCamera;
	public Texture CamViewTex;
	public Transform BuildT, Kvader, BLights,TLights;
	public PivotRearrange PivotRearranger;
	// Use this for initialization
	public void Start () 
	{
		SelectionSize = Screen.width/5;
		// For a 1080-wide screen, SelectionSize is 216 and the button is 162 pixels square,
		// centred horizontally.
		stopRect = new Rect(Screen.width/2-SelectionSize*3/8,Screen.height-SelectionSize, SelectionSize*0.75f, SelectionSize*0.75f);
	}
	
	public void OnGUI ()
	{
		if(GUI.Button(stopRect, CamViewTex))
		{
			MainCamera.gameObject.SetActive(true);
			Destroy(GameObject.Find("Build(Clone)"));
			BuildT.gameObject.SetActive(true);
			Kvader.gameObject.SetActive(false);
			TLights.gameObject.SetActive(false);
			BLights.gameObject.SetActive(true);
			PivotRearranger.Reset();
			if(GameObject.Find("Kvader(Clone)")){GameObject.Find("Kvader(Clone)").SetActive(false);}
			gameObject.SetActive(false);
		}
		
	}
}
