/*
 * Drives a level picker that slides horizontally. Touches are sorted into taps and drags, and
 * drags move LevelSelection directly. On release the strip snaps in steps of 5 toward
 * SelectionPos, which is kept between -35 and 0 and saved under Levels2MP. A tap on a level tile
 * starts LoadLevel, which after a fade switches to the play camera and shows either a built-in
 * level from Levels or a saved one through BuildX. Taps on SelectionBar and CloseButton save the
 * position and fade to another scene.
 */
using UnityEngine;
using System.Collections;
 
[System.Serializable]
public class LevelMenu : MonoBehaviour
{
	public Transform Levels;
	public Transform PlayCam;
	public Transform LevelSelection;
	public Vector2 TouchDeltaPos;
	public float UnitsPerPixel;
	private bool TouchBool;
	
	public int TouchState;
	public AnimTrans2 GUIF;
	public Rect TempRect;
	public int LevelSelectionPosition;
	public int SelectionPos;
	
	public PivotRearrange PR;
	public bool LerpBool;
	
	private RaycastHit hitch;
	private int CullMask;
	private CameraClearFlags ClearF;
	public Camera cam;
	
	public Transform GUIHold;
	
	public AchCustomReport targetscr;
	
	public BuildX BuildX;
	
	public IEnumerator Start ()
	{
		if(GameObject.FindGameObjectWithTag("AchHolder") != null)
			targetscr = (AchCustomReport)GameObject.FindGameObjectWithTag("AchHolder").GetComponent("AchCustomReport");
		
		CullMask = cam.camera.cullingMask;
		ClearF = cam.camera.clearFlags;
		
		if(PlayerPrefs.HasKey("Levels2MP"))
		{
			// Only saved positions from -35 up to, but not including, 0 are applied; a saved 0
			// leaves the strip where the scene placed it.
			if(PlayerPrefs.GetInt("Levels2MP") < 0 && PlayerPrefs.GetInt("Levels2MP") >= -35)
			{
				int pos = PlayerPrefs.GetInt("Levels2MP");
				LevelSelection.position = new Vector3(pos, LevelSelection.position.y, LevelSelection.position.z);
				SelectionPos = PlayerPrefs.GetInt("Levels2MP");
			}
		} else
		{
			PlayerPrefs.SetInt("Levels2MP",0);
			LevelSelection.position = new Vector3(0, LevelSelection.position.y, LevelSelection.position.z);
		}
		
		// Drag scale: on a 640-pixel-high screen, one pixel of finger motion moves the strip 0.02
		// units.
		UnitsPerPixel = 12.8f/Screen.height;
		yield return new WaitForSeconds(1);
	}
	
	public void Update () 
	{
		if(Input.touchCount > 0)
		{	
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				LerpBool = false;
				// Every touch starts as a tap (state 1) with a 20-pixel box around its start
				// point.
				TempRect = new Rect(Input.GetTouch(0).position.x - 10, Input.GetTouch(0).position.y - 10, 20,20);
				TouchState = 1;
			}
		}
		
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary)
			{
				if(!TempRect.Contains(Input.GetTouch(0).position))
				{
					// Leaving the box turns the touch into a drag and gives the pressed tile its
					// scale back. TempRect becomes empty, which contains no point, so the touch
					// stays a drag until it ends.
					TouchState = 2;
					if(hitch.transform != null && hitch.transform.tag == "BuildPlane")
					{
						hitch.transform.localScale =  new Vector3(1,1,1);
						TempRect = new Rect(0,0,0,0);
					}
				}
				else
				{
					// While the finger is still inside the box, a tile under it shrinks to 0.9 as
					// press feedback; hitch keeps the tile so a drag can restore its scale.
					Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
					if (Physics.Raycast (ray, out hitch)) 
					{	
						if(hitch.transform.tag == "BuildPlane")
							hitch.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
					}
				}
				
				if(TouchState == 2)
				{
					Vector3 position = LevelSelection.position;
					position.x += Input.GetTouch(0).deltaPosition.x * UnitsPerPixel;
					LevelSelection.position = position;
				}
			} else
			if(Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				LerpBool = true;
				RaycastHit hit;
				Ray ray2 = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				
				switch(TouchState)
				{
					case 1:
						if(Physics.Raycast (ray2, out hit))
						{
							// Tiles tagged BuildPlane, other than the three named controls, open
							// the level they are named after, such as Level-7.
							if(hit.transform.name != "SelectionBar" && hit.transform.name != "CloseButton" &&hit.transform.name != "CalcPlane")
								if(hit.transform.tag == "BuildPlane")
									StartCoroutine(LoadLevel(hit.transform.name));
							if(hit.transform.name == "SelectionBar")
							{	
								// The position is clamped to the range -35 to 0 before saving, so
								// the menu reopens in range.
								if(SelectionPos > 0)
								{
									LerpBool = true;
									SelectionPos = 0;
								}else if(SelectionPos < -35)
								{
									LerpBool = true;
									SelectionPos = -35;
								}
								PlayerPrefs.SetInt("Levels2MP", SelectionPos);
								GUIF.Fade(2, "Extras");
							}
							if(hit.transform.name == "CloseButton")
							{	
								if(SelectionPos > 0)
								{
									LerpBool = true;
									SelectionPos = 0;
								}else if(SelectionPos < -35)
								{
									LerpBool = true;
									SelectionPos = -35;
								}
								PlayerPrefs.SetInt("Levels2MP", SelectionPos);
								GUIF.Fade(2, "Menu");
							}
						}
						TouchState = 0;
						break;
					case 2:
						
						// Snapping by flick or by distance. If the last frame moved more than 10
						// pixels, SelectionPos steps 5 in the flick's direction. Otherwise, if the
						// strip is more than 0.5 from SelectionPos, it steps 5 toward the strip:
						// SelectionPos -10 with the strip at -12.7 becomes -15. Steps only happen
						// while the strip lies strictly between -35 and 0.
						if(Mathf.Abs(Input.GetTouch(0).deltaPosition.x) > 10)
							if(LevelSelection.position.x < 0)
								if(LevelSelection.position.x > -35)
									SelectionPos += (int)(Mathf.Sign(Input.GetTouch(0).deltaPosition.x) * 5);
								
						if(!(Mathf.Abs(Input.GetTouch(0).deltaPosition.x) > 10))
							if(!(Mathf.Abs(LevelSelection.position.x - SelectionPos) <= 0.5f))
								if(LevelSelection.position.x < 0)
									if(LevelSelection.position.x > -35)
										SelectionPos += (int)(Mathf.Sign(LevelSelection.position.x - SelectionPos) * 5);
						
						if(SelectionPos > 0)
							SelectionPos = 0;
						else if(SelectionPos < -35)
							SelectionPos = -35;
						
						TouchState = 0;
						break;
				}
			}
		}
		if(LerpBool == true)
		{
			Vector3 lerpPosition = LevelSelection.position;
			// Each frame closes 10% of the remaining gap; Approximately ends the glide once the
			// gap is within float tolerance.
			lerpPosition.x = Mathf.Lerp(LevelSelection.position.x, SelectionPos, 0.1f);
			LevelSelection.position = lerpPosition;
			if(Mathf.Approximately(LevelSelection.position.x, SelectionPos))
				LerpBool = false;
		}
	}
	
	public IEnumerator LoadLevel(string request)
	{
		// Saves the strip position first, so coming back to this menu restores it.
		PlayerPrefs.SetInt("Levels2MP", SelectionPos);
		GUIF.Fade(2, "");
		GUIF.returnstring = "Levels2";
		
		
		int TempI = 0;
		
		// Maps the name to an index: Level-37 gives 36, and a name that matches none leaves 0.
		for(int i = 1;i<121;++i)
			if("Level-"+i+"" == request)
				TempI = i - 1;
		// Waits 0.8 seconds for the fade before swapping the menu for the play view.
		yield return new WaitForSeconds(.8f);
		GUIHold.gameObject.SetActive(true);
		LevelSelection.gameObject.SetActive(false);
		PlayCam.gameObject.SetActive(true);
		PR.SetState(TempI);
		// Indexes 0 to 35 are built-in levels under Levels. Higher ones load from the PlayerPrefs
		// key of their number (index 36 reads key 37), and only when that key exists.
		if(TempI < 36)
		{
			if(Levels.FindChild(request) != null)
				Levels.FindChild(request).gameObject.SetActive(true);
		} else
		{
			if(PlayerPrefs.HasKey(TempI+1+""))
			{
				// Started on BuildX, so it keeps running after this object is switched off below.
				BuildX.StartCoroutine(BuildX.LoadAndSetPillars(TempI+1+""));
			}
		}
		
		
		// Kept as the last step, because deactivating this object ends this coroutine.
		this.gameObject.SetActive(false);
	}
}
