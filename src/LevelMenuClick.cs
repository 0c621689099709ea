/*
 * Mouse-driven form of the same horizontal level picker. Pressing and moving out of a 20-pixel
 * square drags the LevelSelection strip, releasing snaps SelectionPos in 5-unit steps, and
 * clicking a level tile starts LoadLevel. Drag distance is the current mouse position minus
 * tempPos, the position stored at the end of the previous frame. Unlike the touch picker, it saves
 * no scroll position, does not double the pixel scale, keeps the strip between -10 and 0 and uses
 * a 1.3-unit snap tolerance.
 */
using System;
using System.Collections;
using UnityEngine;


[Serializable]
public class LevelMenuClick : MonoBehaviour
{
	public Rect TempRect;

	public Transform Levels;

	public Transform PlayCam;

	public Transform LevelSelection;

	public AnimTrans2 GUIF;

	public PivotRearrange PR;

	/// <summary>
	/// Name of the clicked tile, set just before LoadLevel starts and read by its switch.
	/// </summary>
	public string testS;

	public Vector3 UPPV3;

	public int LevelSelectionPosition;

	public int SelectionPos;

	public int TouchState;

	public Vector2 TouchDeltaPos;

	/// <summary>
	/// Mouse position from the previous frame; it is written last in Update, so drag and flick
	/// deltas span exactly one frame.
	/// </summary>
	private Vector2 tempPos;

	private bool TouchBool;

	/// <summary>
	/// Stays true from release until the next press; easing here has no arrival check.
	/// </summary>
	private bool LerpBool;

	private RaycastHit hitch;

	public virtual void Start()
	{
		RaycastHit raycastHit;
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(1f, 0f, 0f));
		if (Physics.Raycast(ray, out raycastHit))
		{
			Debug.Log(raycastHit.point.x);
			UPPV3.x = raycastHit.point.x;
		}
		ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width, 0f, 0f));
		if (Physics.Raycast(ray, out raycastHit))
		{
			UPPV3.y = raycastHit.point.x - UPPV3.x;
		}
		// World units per pixel: a 10-unit-wide bottom row on a 1000-pixel screen gives 0.01, so a
		// 100-pixel drag moves the strip 1 unit.
		UPPV3.z = UPPV3.y / Screen.width;
		LevelSelectionPosition = (int)LevelSelection.position.x;
		Ray rayst = Camera.main.ScreenPointToRay(new Vector3(0f, 0f, 0f));
		// Seeds hitch from the bottom-left pixel, so Update's build-plane checks have a starting
		// hit.
		Physics.Raycast(rayst, out hitch);
	}

	public virtual void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			LerpBool = false;
			// A 20-by-20 pixel square around the press point; leaving it turns the click into a
			// drag.
			TempRect = new Rect(Input.mousePosition.x - 10f, Input.mousePosition.y - 10f, 20f, 20f);
			TouchState = 1;
		}
		if (Input.GetMouseButton(0))
		{
			if (!TempRect.Contains(Input.mousePosition))
			{
				TouchState = 2;
				// On leaving the square, a shrunken build plane returns to full size and the
				// square is emptied, so the gesture stays a drag.
				if (hitch.transform != null && hitch.transform.tag == "BuildPlane")
				{
					hitch.transform.localScale = new Vector3(1f, 1f, 1f);
					TempRect = new Rect(0f, 0f, 0f, 0f);
				}
			}
			else
			{
				// While the cursor is still inside the square, a build plane under it shrinks to
				// 90% as press feedback.
				if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitch) && hitch.transform.tag == "BuildPlane")
				{
					hitch.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
				}
			}
			if (TouchState == 2)
			{
				Vector3 dragPosition = LevelSelection.position;
				// The delta is measured against tempPos, which at this point still holds last
				// frame's position.
				dragPosition.x += (Input.mousePosition.x - tempPos.x) * UPPV3.z;
				LevelSelection.position = dragPosition;
			}
		}
		else
		{
			if (Input.GetMouseButtonUp(0))
			{
				LerpBool = true;
				RaycastHit hit;
				Ray ray2 = Camera.main.ScreenPointToRay(Input.mousePosition);
				switch (TouchState)
				{
				case 1:
					if (Physics.Raycast(ray2, out hit))
					{
						// Any other hit object is taken as a level tile; its name goes into testS,
						// which LoadLevel reads.
						if (hit.transform.name != "SelectionBar" && hit.transform.name != "CloseButton")
						{
							Levels.FindChild(hit.transform.name).gameObject.SetActive(true);
							testS = hit.transform.name;
							StartCoroutine(LoadLevel());
						}
						if (hit.transform.name == "SelectionBar")
						{
							GUIF.Fade(2, "Extras");
						}
						if (hit.transform.name == "CloseButton")
						{
							GUIF.Fade(2, "Menu");
						}
					}
					TouchState = 0;
					break;
				case 2:
					// Flick: moving more than 15 pixels in the release frame steps one 5-unit slot
					// in that direction, but only while the strip lies strictly between -10 and 0.
					if (Mathf.Abs(Input.mousePosition.x - tempPos.x) > 15f && !(LevelSelection.position.x >= 0f) && !(LevelSelection.position.x <= -10f))
					{
						SelectionPos = System.Convert.ToInt32(SelectionPos + Mathf.Sign(Input.mousePosition.x - tempPos.x) * 5f);
					}
					TouchState = 0;
					// A slow release more than 1.3 units from the snap point steps toward the
					// dragged side. Example: SelectionPos -5 with the strip at -6.5 gives -10.
					// Resetting TouchState above does not affect this check.
					if (!(Mathf.Abs(Input.mousePosition.x - tempPos.x) > 15f) && Mathf.Abs(LevelSelection.position.x - SelectionPos) > 1.3f && !(LevelSelection.position.x >= 0f) && !(LevelSelection.position.x <= -10f))
					{
						SelectionPos = System.Convert.ToInt32(SelectionPos + Mathf.Sign(LevelSelection.position.x - SelectionPos) * 5f);
					}
					break;
				}
			}
		}
		if (LerpBool)
		{
			Vector3 lerpPosition = LevelSelection.position;
			// Covers 10% of the remaining gap each frame and keeps running until the next press.
			lerpPosition.x = Mathf.Lerp(LevelSelection.position.x, SelectionPos, 0.1f);
			LevelSelection.position = lerpPosition;
		}
		// Must stay after every use of tempPos in this frame, or the deltas would be zero.
		tempPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
	}

	/// <summary>
	/// Fades out and maps testS to a level index, then waits 0.8 seconds. After the wait it shows
	/// the play camera, passes the index to PR.SetState and hides both the picker and this object.
	/// </summary>
	public virtual IEnumerator LoadLevel()
	{
		GUIF.Fade(2, string.Empty);
		int TempI = 0;
		// Level-1 to Level-50 map to 0 to 49; any other name keeps index 0.
		switch (testS)
		{
		case "Level-1":
			TempI = 0;
			break;
		case "Level-2":
			TempI = 1;
			break;
		case "Level-3":
			TempI = 2;
			break;
		case "Level-4":
			TempI = 3;
			break;
		case "Level-5":
			TempI = 4;
			break;
		case "Level-6":
			TempI = 5;
			break;
		case "Level-7":
			TempI = 6;
			break;
		case "Level-8":
			TempI = 7;
			break;
		case "Level-9":
			TempI = 8;
			break;
		case "Level-10":
			TempI = 9;
			break;
		case "Level-11":
			TempI = 10;
			break;
		case "Level-12":
			TempI = 11;
			break;
		case "Level-13":
			TempI = 12;
			break;
		case "Level-14":
			TempI = 13;
			break;
		case "Level-15":
			TempI = 14;
			break;
		case "Level-16":
			TempI = 15;
			break;
		case "Level-17":
			TempI = 16;
			break;
		case "Level-18":
			TempI = 17;
			break;
		case "Level-19":
			TempI = 18;
			break;
		case "Level-20":
			TempI = 19;
			break;
		case "Level-21":
			TempI = 20;
			break;
		case "Level-22":
			TempI = 21;
			break;
		case "Level-23":
			TempI = 22;
			break;
		case "Level-24":
			TempI = 23;
			break;
		case "Level-25":
			TempI = 24;
			break;
		case "Level-26":
			TempI = 25;
			break;
		case "Level-27":
			TempI = 26;
			break;
		case "Level-28":
			TempI = 27;
			break;
		case "Level-29":
			TempI = 28;
			break;
		case "Level-30":
			TempI = 29;
			break;
		case "Level-31":
			TempI = 30;
			break;
		case "Level-32":
			TempI = 31;
			break;
		case "Level-33":
			TempI = 32;
			break;
		case "Level-34":
			TempI = 33;
			break;
		case "Level-35":
			TempI = 34;
			break;
		case "Level-36":
			TempI = 35;
			break;
		case "Level-37":
			TempI = 36;
			break;
		case "Level-38":
			TempI = 37;
			break;
		case "Level-39":
			TempI = 38;
			break;
		case "Level-40":
			TempI = 39;
			break;
		case "Level-41":
			TempI = 40;
			break;
		case "Level-42":
			TempI = 41;
			break;
		case "Level-43":
			TempI = 42;
			break;
		case "Level-44":
			TempI = 43;
			break;
		case "Level-45":
			TempI = 44;
			break;
		case "Level-46":
			TempI = 45;
			break;
		case "Level-47":
			TempI = 46;
			break;
		case "Level-48":
			TempI = 47;
			break;
		case "Level-49":
			TempI = 48;
			break;
		case "Level-50":
			TempI = 49;
			break;
		}
		yield return new WaitForSeconds(0.8f);
		PlayCam.gameObject.SetActive(true);
		PR.SetState(TempI);
		LevelSelection.gameObject.SetActive(false);
		gameObject.SetActive(false);
	}
}
