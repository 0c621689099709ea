/*
 * Plays a fixed, timed intro sequence and then loads the Tutorial scene. The Start coroutine does
 * all the timing: it tilts two reflectors in steps, swaps between the building, cell and dump
 * cameras, switches on bloxez objects one by one, changes the dumpqueue text and raises public
 * flags. Update reads those flags every frame to move cameras gradually, fade the two overlay
 * textures and spawn prefabs. The gradual effects live in Update, and the coroutine decides when
 * each one starts and stops.
 */
using UnityEngine;
using System.Collections;

public class Temp : MonoBehaviour {

	/// <summary>
	/// Start sets this to ask for one SpawnPrefab instance, and Update clears it on its next frame.
	/// Setting it twice before that frame still gives one spawn, but the sets one second apart give
	/// two.
	/// </summary>
	public bool SpawnPending = false;
	public Transform SpawnPrefab;
	public Transform DumpCameraRig;
	public Transform CellCamera;
	/// <summary>
	/// Start sets this and CellCam to true and never clears them, so each motion in Update runs
	/// until it reaches its own limit.
	/// </summary>
	public bool DumpCam = false;
	public bool CellCam = false;
	public Transform[] BuildingReflectors; 
	public Transform Blind;
	public Transform BlindDark;
	/// <summary>
	/// While true, Update fades Blind in at 1/3 alpha per second, so a full fade takes about 3 s.
	/// While false, Update fades it out at 1 per second.
	/// </summary>
	public bool BlindBool = false;
	/// <summary>
	/// This overlay fades at 5 alpha per second both ways, so the 0.2 s waits in Start give a full
	/// cut to dark.
	/// </summary>
	public bool BlindDarkBool = false;
	public Transform BuildingCam;
	/// <summary>
	/// Start uses indexes 0 to 4, and BuildingReflectors needs at least 2 entries.
	/// </summary>
	public Transform[] bloxez;
	public Transform dumpqueue;
	public int SpareCounter = 0;

	// Use this for initialization
	IEnumerator Start () {
		((GUITexture)Blind.GetComponent (typeof(GUITexture))).guiTexture.pixelInset = new Rect (-2*Screen.width,-2*Screen.height,4*Screen.width,4*Screen.height);
		((GUITexture)BlindDark.GetComponent (typeof(GUITexture))).guiTexture.pixelInset = new Rect (-2*Screen.width,-2*Screen.height,4*Screen.width,4*Screen.height);
		// The insets set above span four screen sizes from minus twice the screen, so both
		// overlays cover the whole view.
		yield return new WaitForSeconds (4);
		// The x tilt steps through -65, -60, -50 and -40 with one second between steps, and y and
		// z are kept.
		BuildingReflectors[0].localEulerAngles = new Vector3 (-65, BuildingReflectors[0].localEulerAngles.y, BuildingReflectors[0].localEulerAngles.z);
		BuildingReflectors[1].localEulerAngles = new Vector3 (-65, BuildingReflectors[1].localEulerAngles.y, BuildingReflectors[1].localEulerAngles.z);
		yield return new WaitForSeconds (0.8f);
		yield return new WaitForSeconds (0.2f);


		BuildingReflectors[0].localEulerAngles = new Vector3 (-60, BuildingReflectors[0].localEulerAngles.y, BuildingReflectors[0].localEulerAngles.z);
		BuildingReflectors[1].localEulerAngles = new Vector3 (-60, BuildingReflectors[1].localEulerAngles.y, BuildingReflectors[1].localEulerAngles.z);
		yield return new WaitForSeconds (0.8f);
		yield return new WaitForSeconds (0.2f);

		BuildingReflectors[0].localEulerAngles = new Vector3 (-50, BuildingReflectors[0].localEulerAngles.y, BuildingReflectors[0].localEulerAngles.z);
		BuildingReflectors[1].localEulerAngles = new Vector3 (-50, BuildingReflectors[1].localEulerAngles.y, BuildingReflectors[1].localEulerAngles.z);
		yield return new WaitForSeconds (0.8f);
		yield return new WaitForSeconds (0.2f);

		BuildingReflectors[0].localEulerAngles = new Vector3 (-40, BuildingReflectors[0].localEulerAngles.y, BuildingReflectors[0].localEulerAngles.z);
		BuildingReflectors[1].localEulerAngles = new Vector3 (-40, BuildingReflectors[1].localEulerAngles.y, BuildingReflectors[1].localEulerAngles.z);
		yield return new WaitForSeconds (0.5f);
		// The 3 s wait lets Blind reach full alpha, so the camera swap below is hidden.
		BlindBool = true;
		yield return new WaitForSeconds (3);
		BuildingCam.gameObject.SetActive (false);
		CellCamera.gameObject.SetActive (true);
		BlindBool = false;

		// Moves the cell camera along +x at one unit per second until x reaches 0.
		CellCam = true;
		yield return new WaitForSeconds (16.8f);
		// The dark overlay is fully opaque after 0.2 s, so the cameras switch under it, and
		// clearing the flag fades it back out.
		BlindDarkBool = true;
		yield return new WaitForSeconds (0.2f);
		BlindDarkBool = false;
		DumpCam = true;

		CellCamera.gameObject.SetActive (false);
		DumpCameraRig.gameObject.SetActive (true);
		yield return new WaitForSeconds (4.5f);
		CellCamera.gameObject.SetActive (true);
		DumpCameraRig.gameObject.SetActive (false);
		yield return new WaitForSeconds (2);
		bloxez[0].gameObject.SetActive (true);
		yield return new WaitForSeconds (2);
		bloxez[1].gameObject.SetActive (true);
		yield return new WaitForSeconds (3.5f);

		// The queue text changes while the screen is going dark.
		BlindDarkBool = true;
		((TextMesh)dumpqueue.GetComponent(typeof(TextMesh))).text = "#713707";
		yield return new WaitForSeconds (0.2f);
		CellCamera.gameObject.SetActive (false);
		DumpCameraRig.gameObject.SetActive (true);
		BlindDarkBool = false;
		yield return new WaitForSeconds (2);
		// Two requests one second apart spawn two instances.
		SpawnPending = true;
		yield return new WaitForSeconds (1);
		SpawnPending = true;
		yield return new WaitForSeconds (4.8f);

		BlindDarkBool = true;
		yield return new WaitForSeconds (0.2f);
		BlindDarkBool = false;
		CellCamera.gameObject.SetActive (true);
		DumpCameraRig.gameObject.SetActive (false);
		yield return new WaitForSeconds (1);

		bloxez[2].gameObject.SetActive (true);
		yield return new WaitForSeconds (1.5f);
		bloxez[3].gameObject.SetActive (true);

		((TextMesh)dumpqueue.GetComponent(typeof(TextMesh))).text = "#713706";
		yield return new WaitForSeconds (0.3f);

		BlindDarkBool = true;
		yield return new WaitForSeconds (0.2f);
		BlindDarkBool = false;
		CellCamera.gameObject.SetActive (false);
		DumpCameraRig.gameObject.SetActive (true);
		SpawnPending = true;
		yield return new WaitForSeconds (1);
		SpawnPending = true;
		yield return new WaitForSeconds (5.8f);

		BlindDarkBool = true;
		yield return new WaitForSeconds (0.2f);
		BlindDarkBool = false;
		CellCamera.gameObject.SetActive (true);
		DumpCameraRig.gameObject.SetActive (false);
		yield return new WaitForSeconds (2);

		bloxez[4].gameObject.SetActive (true);
		yield return new WaitForSeconds (5);

		BlindDarkBool = true;
		yield return new WaitForSeconds (1);
		// The screen is left dark, and the sequence ends by loading the Tutorial scene by name.
		Application.LoadLevel("Tutorial");

	}
	
	// Update is called once per frame
	void Update () {
	
		if (DumpCam == true) {
			// Field of view grows 2 degrees per second up to 85, so from 75 it takes 5 s.
			if (((Camera)DumpCameraRig.GetComponent (typeof(Camera))).camera.fieldOfView < 85) {
				((Camera)DumpCameraRig.GetComponent (typeof(Camera))).camera.fieldOfView = ((Camera)DumpCameraRig.GetComponent (typeof(Camera))).camera.fieldOfView + 2 * Time.deltaTime;
			}
			
			// Unity reports local Euler x in 0 to 360, so a slight upward tilt reads near 360.
			// Starting at 350, pitching at 0.5 degrees per second reaches 355 in 10 s.
			if (DumpCameraRig.localEulerAngles.x < 355){
				DumpCameraRig.localEulerAngles = new Vector3 (DumpCameraRig.localEulerAngles.x + Time.deltaTime / 2, DumpCameraRig.localEulerAngles.y, DumpCameraRig.localEulerAngles.z);
			}
			
		}
		
		if (CellCam == true) {
			// The check runs before the step, so x can pass 0 by up to one frame's deltaTime.
			if (CellCamera.position.x < 0) {
				CellCamera.position = new Vector3 (CellCamera.position.x + Time.deltaTime, CellCamera.position.y, CellCamera.position.z);
			}
		}
		
		if (BlindBool == true) {
			// Alpha can pass 1 or 0 by one frame's step, because the check runs before adding.
			if (((GUITexture)Blind.GetComponent (typeof(GUITexture))).guiTexture.color.a < 1) {
				Color blindColor = ((GUITexture)Blind.GetComponent (typeof(GUITexture))).guiTexture.color;
				blindColor.a = blindColor.a + Time.deltaTime / 3;
				((GUITexture)Blind.GetComponent (typeof(GUITexture))).guiTexture.color = blindColor;
			}
		} else {
			if (((GUITexture)Blind.GetComponent (typeof(GUITexture))).guiTexture.color.a > 0) {
				Color blindColor = ((GUITexture)Blind.GetComponent (typeof(GUITexture))).guiTexture.color;
				blindColor.a = blindColor.a - Time.deltaTime;
				((GUITexture)Blind.GetComponent (typeof(GUITexture))).guiTexture.color = blindColor;
			}
		}
		
		if (BlindDarkBool == true) {
			if (((GUITexture)BlindDark.GetComponent (typeof(GUITexture))).guiTexture.color.a < 1) {
				Color darkColor = ((GUITexture)BlindDark.GetComponent (typeof(GUITexture))).guiTexture.color;
				darkColor.a = darkColor.a + Time.deltaTime * 5;
				((GUITexture)BlindDark.GetComponent (typeof(GUITexture))).guiTexture.color = darkColor;
			}
		} else {
			if (((GUITexture)BlindDark.GetComponent (typeof(GUITexture))).guiTexture.color.a > 0) {
				Color darkColor = ((GUITexture)BlindDark.GetComponent (typeof(GUITexture))).guiTexture.color;
				darkColor.a = darkColor.a - Time.deltaTime * 5;
				((GUITexture)BlindDark.GetComponent (typeof(GUITexture))).guiTexture.color = darkColor;
			}
		}

		// Each request makes one instance at a fixed point with no rotation. It is then switched
		// on, so an inactive prefab still appears.
		if (SpawnPending == true) {
			Transform spawned;
			spawned = (Transform)Instantiate (SpawnPrefab,new Vector3 (0,65.45f,-10.5f),Quaternion.identity);
			spawned.gameObject.SetActive(true);
			SpawnPending = false;
		}

	}
}
