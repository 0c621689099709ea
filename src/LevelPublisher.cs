/*
 * Runs a panel for publishing a level, moving through StateToActivate: connection check,
 * GameCenter sign-in, nickname, upload form and result message. Each network step runs as a
 * ThreadedJob in AsyncLevelSave; Update polls it and turns the server's text into a report and the
 * next state. OnGUI draws the current state and starts uploads, while Update reads touches and
 * copies keyboard text into the nickname, name or description.
 */
using UnityEngine;
using System.Collections;

public class LevelPublisher : MonoBehaviour {


	// Use this for initialization
	void  Start (){
	
		// Layout is in units of SelectionSize, a fifth of the screen width, with the panel three
		// units wide and centred; e.g. a 1000 px screen gives 200, so publishRect2 spans x 202 to
		// 798.
		SelectionSize = Screen.width/5;
		publishRect3 = new Rect (Screen.width/2-SelectionSize * 1.5f+2, Screen.height/4+SelectionSize*3.5f+2, SelectionSize*3-4, SelectionSize*0.5f);

		publishRect2 = new Rect (Screen.width/2-SelectionSize * 1.5f+2, Screen.height/4+2, SelectionSize*3-4, SelectionSize*3.5f-4);

		publishRect  = new Rect (Screen.width/2-SelectionSize * 1.5f+8, Screen.height/4+8, SelectionSize*3-16, SelectionSize*3.5f-16);
		
		// These rectangles are drawn inside GUI.BeginGroup(publishRect), so their positions are
		// relative to that group.
		podlagaRect = new Rect (SelectionSize -8, SelectionSize *0.9f-8, SelectionSize, SelectionSize);

		nameRect = 		new Rect (0, -4, SelectionSize*3-16, SelectionSize-16);
		name2Rect = 	new Rect (0, SelectionSize/2.5f, SelectionSize*3-16, SelectionSize/3);
		nicknameRect = 	new Rect (0, SelectionSize/2.5f+SelectionSize/3, SelectionSize*3-16, SelectionSize/3);
		name3Rect = 	new Rect (0, SelectionSize *0.75f, SelectionSize*3-16, SelectionSize *1.75f);

		name4Rect = 	new Rect (SelectionSize *1.5f-8-SelectionSize *0.6f, SelectionSize *2.6f, SelectionSize *1.2f, SelectionSize *0.6f);
		
		closeRect = 	new Rect (0, 0, SelectionSize/2.5f, SelectionSize/2.5f);

		reportRect = new Rect (Screen.width/2-SelectionSize * 1.25f, Screen.height/2+SelectionSize * 0.2f, SelectionSize *2.5f, SelectionSize*2);

		// TouchRects are matched against touch positions, whose origin is the bottom-left, unlike
		// the top-left origin of GUI rectangles; index 0 is the close area, index 1 the retry or
		// sign-in area.
		TouchRects[0] = new Rect (Screen.width/2-SelectionSize * 1.5f+8, Screen.height*0.75f-8-SelectionSize/2.5f, SelectionSize/2.5f, SelectionSize/2.5f);
		TouchRects[1] = new Rect (Screen.width/2-SelectionSize , Screen.height*0.75f-SelectionSize*1.9f, SelectionSize*2, SelectionSize*2);

		Spinner.size = new Vector2(SelectionSize, SelectionSize);

		okRect = new Rect (0, 		SelectionSize *3-16, SelectionSize*3-16, SelectionSize/2);

		// The reduced value is reused by OnGUI as the font size, e.g. 200 becomes 40.
		SelectionSize /= 5;



		windowRect0 = nameRect;
		
	}

	/// <summary>
	/// Each enable in the Connection state starts a fresh connectivity check against url;
	/// NetAvailable is set true first so no restart texture shows and no tap retries until a result
	/// arrives.
	/// </summary>
	void OnEnable(){
		if (state == StateToActivate.Connection)
				{
						if (AsyncLevelSave != null)
								AsyncLevelSave.Abort ();

						AsyncLevelSave = new AsyncConnection ();
			AsyncLevelSave.SetData (new string[]{url});
						AsyncLevelSave.Start ();
			Spinner.enabled = true;
						arr = true;
			NetAvailable = true;
			report = "Checking internet connection";
				}

		if (state == StateToActivate.GameCenter) report = "Log into GameCenter to unlock level publishing";
	}

	void OnDisable(){
		if (AsyncLevelSave != null)
		{
			AsyncLevelSave.Abort ();
			AsyncLevelSave = null;
		}
		
		
		arr = false;
	}

	/// <summary>
	/// The callback stores the GameCenter user name as GCname, which later gates nickname and
	/// upload requests, then goes to Upload if NN exists, otherwise to Nickname.
	/// </summary>
	public void AuthenticateMe() {
		
		Social.localUser.Authenticate(signedIn => {
			if(signedIn){
				Debug.Log("Authentication successful");
				PlayerPrefs.SetString("GCname", Social.localUser.userName);
				GCAvailable = true;
				report = "";
				if (PlayerPrefs.HasKey("NN")) state = StateToActivate.Upload;
				else {
					state = StateToActivate.Nickname;
					report = "Assign a nickname to your GameCenter account";
				}
			}
			else{
			Debug.Log("Authentication failed");
				report = "Authentication failed";
				GCAvailable = false;
			}
		});
	}

	void  Update (){
		// Only the first touch is read; the close area hides the keyboard and deactivates the
		// object, which runs OnDisable.
		if (Input.touchCount > 0) {

			if (TouchRects[0].Contains (Input.GetTouch(0).position)){
				if (kb != null)
					kb.active = false;

				gameObject.SetActive(false);}

			// A retry happens only after a failed check has set NetAvailable false.
			if (TouchRects[1].Contains (Input.GetTouch(0).position))
				if (!NetAvailable)
				{
					if (AsyncLevelSave != null)
						AsyncLevelSave.Abort ();
					
					AsyncLevelSave = new AsyncConnection ();
					AsyncLevelSave.SetData (new string[]{url});
					AsyncLevelSave.Start ();
					Spinner.enabled = true;
					arr = true;
					NetAvailable = true;
					report = "Checking internet connection";
				}

			if (TouchRects[1].Contains (Input.GetTouch(0).position))
				if (state == StateToActivate.GameCenter)
				{
					AuthenticateMe();
					report = "Logging into GameCenter";
					Debug.Log ("GC handle");
				}
		}
				if (arr)  Spinner.angle += Time.deltaTime * 270;
		
		// Once the job's Update returns true, its responsefromserver text is handled once, the job
		// is released and the spinner stopped; doublePub is re-armed so Upload works again.
		if (AsyncLevelSave != null && AsyncLevelSave.Update())
		{
			doublePub = true;
			AsyncLevelSave.Abort();
			
			// Upload replies match by substring: level-saved shows the tick texture, level-exists
			// and unknown replies show the blocked one, and quack returns to the nickname step.
			if (AsyncLevelSave is AsyncUpload){
				
				report = AsyncLevelSave.responsefromserver;
				if (report.Contains ("level-saved"))
				{
					report = "Level uploaded";
					TexToShow = true;
					state = StateToActivate.Message;
				}
				else if (report.Contains ("level-exists")){
					report = "Level already exists";
					state = StateToActivate.Message;
				}
				else if (report.Contains ("quack")) {
					report = "Assign a nickname to your GameCenter account";
					state = StateToActivate.Nickname;
				}
				else
				{
					report = "Internet connection unavailable";
					state = StateToActivate.Message;
				}
			}
			else
				if (AsyncLevelSave is AsyncConnection){
					report = AsyncLevelSave.responsefromserver;
					if (report == "active"){
						report = "";
						NetAvailable = true;
						if (!PlayerPrefs.HasKey("GCname")) {
							state = StateToActivate.GameCenter;
							report = "Log into GameCenter to unlock level publishing";
						}
						else if (PlayerPrefs.HasKey("NN")) state = StateToActivate.Upload;
						else 
						{
							state = StateToActivate.Nickname;
							report = "Assign a nickname to your GameCenter account";
						}
					}
					else if (report == "inactive") {
						NetAvailable = false;
						report = "Internet connection unavailable";
					}
					else {
						NetAvailable = false;
						report = "Cannot determine internet state";
					}
				}
			
			else if (AsyncLevelSave is AsyncNickname) {
				report = AsyncLevelSave.responsefromserver;
				if (report.Contains ("nick-taken")) 
					report = "Nickname already in use";
				else if (report.Contains ("nick-changed")) { state = StateToActivate.Upload; report = ""; }
			}

			Debug.Log(report);
			arr = false;
			Spinner.enabled = false;
			AsyncLevelSave = null;
			
			
		}

		// While a keyboard is open its text is clipped and mirrored each frame into one field: 12
		// characters for the nickname, 200 for the description, 20 for the level name.
		if (kb != null)
		if (kbool)
		{
			if (kb.text.Length > 12)
				kb.text = kb.text.Substring(0,12);			
			nnString = kb.text;
		}
		else if(box){
		if (kb.text.Length > 200)
				kb.text = kb.text.Substring(0,200);
		dname = kb.text;}
		else {
			if (kb.text.Length > 20)
				kb.text = kb.text.Substring(0,20);
			lname = kb.text;}
		
		// kbool and kb are cleared before sending so a finished nickname keyboard starts the
		// request once.
		if (kb != null && kb.done && PlayerPrefs.HasKey("GCname") && kbool) {
			kbool = false; 
			kb = null;
			if (AsyncLevelSave != null)
				AsyncLevelSave.Abort ();
			
			AsyncLevelSave = new AsyncNickname ();
			AsyncLevelSave.SetData (new string[]{"http://levels.example/Nick.php",PlayerPrefs.GetString("GCname"), nnString});
			AsyncLevelSave.Start ();
			
			arr = true;
			Spinner.enabled = true;		
		}
	}

	/// <summary>
	/// Fonts and wrapping are set on GUI.skin at every GUI event, with the reduced SelectionSize as
	/// the size.
	/// </summary>
	void OnGUI (){
		GUI.skin.box.fontSize = SelectionSize;
		GUI.skin.button.fontSize = SelectionSize;
		GUI.skin.label.fontSize = SelectionSize;
		GUI.skin.box.font = FontSet;
		GUI.skin.button.font = FontSet;
		GUI.skin.label.font = FontSet;
		GUI.skin.box.wordWrap = true;
		GUI.skin.button.wordWrap = true;
		GUI.skin.textArea.wordWrap = true;
		GUI.skin.textField.wordWrap = true;
		GUI.skin.label.wordWrap = true;
		GUI.skin.label.alignment = TextAnchor.UpperCenter;

		GUI.DrawTexture(publishRect2, publishbck);
		GUI.Label(reportRect, report);

		GUI.BeginGroup(publishRect);
		GUI.DrawTexture(closeRect, closeX);

		if (state == StateToActivate.GameCenter) GUI.DrawTexture(podlagaRect, Podlaga);
		if (state == StateToActivate.Connection && !NetAvailable) GUI.DrawTexture(podlagaRect, NetRestart);

		if (state == StateToActivate.Message) {
			if (TexToShow) GUI.DrawTexture(podlagaRect, Checked);
			else GUI.DrawTexture(podlagaRect, Blocked);
			if (GUI.Button(okRect, "OK")) {
				state = StateToActivate.Upload;
				report = "";
			}
		}

		if (state == StateToActivate.Nickname) {
			// kbool marks this keyboard as the nickname editor, which decides clipping and sending
			// in Update.
			if (GUI.Button(nicknameRect, nnString)) {
				kbool = true;
				kb = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.Default);
			}
		}
		else if (state == StateToActivate.Upload) {
			kbool = false;
			GUI.Box(nameRect, "Your level");

			// Opening the keyboard clears the placeholder so it is not edited; box tells Update
			// which field receives the text.
			if (GUI.Button(name2Rect, lname)) {
				box = false;
				kb = null;
				kb = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.Default);
				if (lname == "Name") {
					kb.text = "";
					lname = "";
				}
			}

			if (GUI.Button(name3Rect, dname)) {
				box = true;
				kb = null;
				kb = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.Default);
				if (dname == "Description") {
					kb.text = "";
					dname = "";
				}
			}

			// doublePub blocks a second upload until the pending job finishes. Both fields must be
			// non-empty and changed from their placeholders, then the name and description must
			// each pass WordFilter.IsStringOk; any failure shows a Message.
			if (GUI.Button(name4Rect, uploadTxt) && doublePub) {
				if (lname != "" && dname != "" && lname != "Name" && dname != "Description") {
					if (WordFilter.IsStringOk(lname)) {
						if (WordFilter.IsStringOk(dname)) {
							doublePub = false;
							report = "Uploading...";
							// Build runs before the request is made, and the level data sent is
							// whatever PlayerPrefs holds under Temporary at that moment.
							Builder.Build("Temporary");
							if (AsyncLevelSave != null)
								AsyncLevelSave.Abort ();

							AsyncLevelSave = new AsyncUpload ();
							AsyncLevelSave.SetData (new string[]{"http://levels.example/InsertLevel2.php", PlayerPrefs.GetString("GCname"), lname, dname, PlayerPrefs.GetString("Temporary")});
							AsyncLevelSave.Start ();

							TexToShow = false;
							arr = true;
							Spinner.enabled = true;
						}
						else {
							report = "Level descrption contains offensive words";
							state = StateToActivate.Message;
						}
					}
					else {
						report = "Level name contains offensive words";
						state = StateToActivate.Message;
					}
				}
				else {
					report = "Please provide a name and a description of your level";
					state = StateToActivate.Message;
				}
			}
		}

		GUI.EndGroup();
	}

	

	public Texture publishbck;
	public Texture publishbck2;

	/// <summary>
	/// Picks the tick (true) or blocked (false) texture in the Message state; only a level-saved
	/// reply sets it.
	/// </summary>
	bool TexToShow;

	bool kbool;
	
	string nnString;
	
	public Texture Podlaga;
	public Texture NetRestart;
	public Texture Blocked;
	public Texture Checked;
	public Rect closeRect;
	public Texture closeX;
	
	private Rect publishRect;
	private Rect publishRect2;
	private Rect publishRect3;
	
	private Rect nameRect;
	private Rect name2Rect;
	private Rect name3Rect;
	private Rect name4Rect;
	private Rect nicknameRect;
	
	private Rect podlagaRect;
	
	public int SelectionSize;
	
	public Font FontSet;
	
	public int PanelWidth;
	public int PanelHeight;
	
	public Rect windowRect0;
	
	public string lname = "Name";

	public string dname = "Description";

	public string uploadTxt = "Upload";
	
	public connection2 Connection;
	
	public BuildX Builder;
	
	public bool box;

	public bool arr;
	
	private TouchScreenKeyboard kb;

	public string report = "Upload";

	private Rect[] TouchRects;

	public Rect reportRect;

	private Rect okRect;

	private bool doublePub = true;

	/// <summary>
	/// The only pending network job; each place that starts one aborts the previous one first.
	/// </summary>
	ThreadedJob AsyncLevelSave;

	public RotatableGuiItem Spinner;

	public Dictionary WordFilter;
	public string url = "http://www.google.com";
	public bool NetAvailable = true;

	public bool GCAvailable = true;

	public StateToActivate state = StateToActivate.GameCenter;

	public IEnumerator Close () {

		yield return new WaitForSeconds(2.5f);
		gameObject.SetActive(false);
	}

	void OnApplicationQuit ()
	{
		if (AsyncLevelSave != null)
		{
			AsyncLevelSave.Abort();
			AsyncLevelSave = null;
		}
	}
	/// <summary>
	/// Allocates the two touch areas that Start fills and Update tests, sets the nickname
	/// placeholder, and hides the input field above the on-screen keyboard.
	/// </summary>
	void Main () {
		TouchRects = new Rect[2];
		nnString = "Nickname";
		TouchScreenKeyboard.hideInput = true;
	}
}
