/*
 * Runs a touch-driven horizontal level picker that scrolls the LevelSelection transform along x.
 * Start restores the saved scroll position from the "Levels2MP" preference and measures world
 * units per screen pixel with raycasts along the bottom screen edge. Update treats the first touch
 * as a tap or a drag, moves the strip while dragging, snaps SelectionPos in 5-unit steps on
 * release and eases the strip toward it. A tap on a level tile starts LoadLevel, which maps the
 * tile name to an index, hands it to PR and switches to the play camera.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;


[Serializable]
public class LevelMenu2 : MonoBehaviour
{
	/// <summary>
	/// Pixel square around where the touch began; a touch that leaves it becomes a drag.
	/// </summary>
	public Rect TempRect;

	public Transform Levels;

	public Transform PlayCam;

	public Transform LevelSelection;

	public AnimTrans2 GUIF;

	public PivotRearrange PR;

	private int CullMask;

	private CameraClearFlags ClearF;

	/// <summary>
	/// Packed screen-to-world scale: x is the world x hit at the left screen edge, y is the world
	/// width of the bottom screen row, and z is the world units moved per pixel of touch drag.
	/// </summary>
	public Vector3 UPPV3;

	public int LevelSelectionPosition;

	/// <summary>
	/// Integer x the strip snaps to; it changes in 5-unit steps and is saved under "Levels2MP".
	/// </summary>
	public int SelectionPos;

	/// <summary>
	/// 0 idle, 1 a possible tap since the touch began, 2 a drag.
	/// </summary>
	public int TouchState;

	public Vector2 TouchDeltaPos;

	public Camera cam;

	private bool TouchBool;

	public bool LerpBool;

	/// <summary>
	/// Last raycast hit, used for the press-shrink feedback; Start seeds it from the bottom-left
	/// screen pixel.
	/// </summary>
	private RaycastHit hitch;

	public virtual IEnumerator Start()
	{
		CullMask = cam.camera.cullingMask;
		ClearF = cam.camera.clearFlags;
		if (PlayerPrefs.HasKey("Levels2MP"))
		{
			Vector3 savedPosition = LevelSelection.position;
			// The position is restored as a whole number and SelectionPos gets the same value, so
			// the strip starts at rest without easing.
			savedPosition.x = PlayerPrefs.GetInt("Levels2MP");
			LevelSelection.position = savedPosition;
			SelectionPos = PlayerPrefs.GetInt("Levels2MP");
		}
		else
		{
			PlayerPrefs.SetInt("Levels2MP", 0);
		}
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
		// Example: if the bottom row spans 10 world units on a 1000-pixel-wide screen, z is 10 /
		// 1000 * 2 = 0.02, so a 50-pixel drag moves the strip 1 unit. If either raycast misses,
		// the matching component keeps its previous value.
		UPPV3.z = UPPV3.y / Screen.width * 2f;
		LevelSelectionPosition = (int)LevelSelection.position.x;
		Ray rayst = Camera.main.ScreenPointToRay(new Vector3(0f, 0f, 0f));
		Physics.Raycast(rayst, out hitch);
		yield return new WaitForSeconds(1.5f);
	}

	public virtual void Update()
	{
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
		{
			LerpBool = false;
			// A 20-by-20 pixel square centred on the touch start; staying inside it keeps the
			// gesture a tap.
			TempRect = new Rect(Input.GetTouch(0).position.x - 10f, Input.GetTouch(0).position.y - 10f, 20f, 20f);
			TouchState = 1;
		}
		if (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary))
		{
			if (!TempRect.Contains(Input.GetTouch(0).position))
			{
				TouchState = 2;
				// Once the touch leaves the square, a pressed build plane returns to full size and
				// the square is emptied, so no later position counts as inside it.
				if (hitch.transform != null && hitch.transform.tag == "BuildPlane")
				{
					hitch.transform.localScale = new Vector3(1f, 1f, 1f);
					TempRect = new Rect(0f, 0f, 0f, 0f);
				}
			}
			else
			{
				// While the touch is still inside the square, a build plane under it shrinks to
				// 90% as press feedback.
				if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitch) && hitch.transform.tag == "BuildPlane")
				{
					hitch.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
				}
			}
			if (TouchState == 2)
			{
				Vector3 dragPosition = LevelSelection.position;
				dragPosition.x += Input.GetTouch(0).deltaPosition.x * UPPV3.z;
				LevelSelection.position = dragPosition;
			}
		}
		else
		{
			if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				LerpBool = true;
				RaycastHit hit;
				Ray ray2 = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				switch (TouchState)
				{
				case 1:
					if (Physics.Raycast(ray2, out hit))
					{
						// Any hit other than these three named objects is taken as a level tile,
						// and the child of Levels with the same name is activated.
						if (hit.transform.name != "SelectionBar" && hit.transform.name != "CloseButton" && hit.transform.name != "CalcPlane")
						{
							Levels.FindChild(hit.transform.name).gameObject.SetActive(true);
							StartCoroutine(LoadLevel(hit.transform.name));
						}
						if (hit.transform.name == "SelectionBar")
						{
							// Both menu exits save the current snap position first, so the picker
							// reopens where it was left.
							PlayerPrefs.SetInt("Levels2MP", SelectionPos);
							GUIF.Fade(2, "Extras");
						}
						if (hit.transform.name == "CloseButton")
						{
							PlayerPrefs.SetInt("Levels2MP", SelectionPos);
							GUIF.Fade(2, "Menu");
						}
					}
					TouchState = 0;
					break;
				case 2:
					// A fast release (more than 10 pixels in the last frame) flicks one step in
					// the finger's direction, but only while the strip lies strictly between -15
					// and 0.
					if (Mathf.Abs(Input.GetTouch(0).deltaPosition.x) > 10f && !(LevelSelection.position.x >= 0f) && !(LevelSelection.position.x <= -15f))
					{
						SelectionPos = System.Convert.ToInt32(SelectionPos + Mathf.Sign(Input.GetTouch(0).deltaPosition.x) * 5f);
					}
					// A slow release more than half a unit from the snap point steps toward the
					// side the strip was dragged to. Example: SelectionPos -5 with the strip at
					// -7.2 gives sign -1, so SelectionPos becomes -10.
					if (!(Mathf.Abs(Input.GetTouch(0).deltaPosition.x) > 10f) && Mathf.Abs(LevelSelection.position.x - SelectionPos) > 0.5f && !(LevelSelection.position.x >= 0f) && !(LevelSelection.position.x <= -15f))
					{
						SelectionPos = System.Convert.ToInt32(SelectionPos + Mathf.Sign(LevelSelection.position.x - SelectionPos) * 5f);
					}
					TouchState = 0;
					break;
				}
			}
		}
		if (LerpBool)
		{
			Vector3 lerpPosition = LevelSelection.position;
			// Covers 10% of the remaining gap each frame, so -7.2 heading for -10 becomes -7.48.
			// Easing stops once the two values are approximately equal.
			lerpPosition.x = Mathf.Lerp(LevelSelection.position.x, SelectionPos, 0.1f);
			LevelSelection.position = lerpPosition;
			if (Mathf.Approximately(LevelSelection.position.x, SelectionPos))
			{
				LerpBool = false;
			}
		}
	}

	/// <summary>
	/// Saves the snap position, starts the fade and sets GUIF.returnstring, then waits 0.8 seconds.
	/// After the wait it hides the picker, activates the play camera, passes the level index to
	/// PR.SetState and deactivates this object.
	/// </summary>
	public virtual IEnumerator LoadLevel(string request)
	{
		UnityScript.Lang.Array names = new UnityScript.Lang.Array();
		PlayerPrefs.SetInt("Levels2MP", SelectionPos);
		GUIF.Fade(2, string.Empty);
		GUIF.returnstring = "Levels2";
		int TempI = 0;
		int i = 0;
		// Names Level-0 to Level-120 are built in order; a match at i gives index i - 1, so
		// "Level-1" maps to 0. A name outside this range leaves the index 0.
		while (i < 121)
		{
			names.Push("Level-" + i);
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(names[i], request))
			{
				TempI = i - 1;
			}
			i++;
		}
		yield return new WaitForSeconds(0.8f);
		LevelSelection.gameObject.SetActive(false);
		PlayCam.gameObject.SetActive(true);
		PR.SetState(TempI);
		gameObject.SetActive(false);
	}
}
