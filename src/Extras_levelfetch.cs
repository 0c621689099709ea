/*
 * Downloads lists of user-built levels from a web server, keeps them in six parallel arrays, and
 * draws them with the immediate-mode GUI as a scrolling list and a one-level detail view. Update
 * watches the tab selection and starts a download coroutine: recent levels in pages, levels by
 * rating, or levels by a typed user name. OnGUI turns taps into loading a level, paging, rating
 * and switching to play mode. Every download sets isBusy and enables the spinner arr until the
 * reply arrives, and repeats the request while the error text mentions DNS. Replies are
 * newline-separated rows with pipe-separated fields: id, nick, name, description, level string and
 * rating.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Extras_levelfetch : MonoBehaviour
{

/// <summary>
/// Three text lines that show status messages; a successful download hides them, and other paths
/// fill them with text.
/// </summary>
public TextMesh[] Mssg;

private string report;

public GUIText statusLabel;

/// <summary>
/// Parallel arrays: the same index in all six describes one level, so they are always allocated,
/// resized or cleared together.
/// </summary>
public string[] UserLevelId;
public string[] UserLevelNames;
public string[] UserLevelStr;
public string[] UserLevelDesc;
public string[] UserLevelNick;
public float[] UserLevelRate;

public GameObject container;

/// <summary>
/// True while a download runs; Update spins arr only while this is set.
/// </summary>
public bool isBusy;

public RotatableGuiItem arr;

public BuildX levelLoader;

public string WebSiteLink;

/// <summary>
/// Font sizes taken from the screen width in Awake, so text scales with the device.
/// </summary>
private int SelectionSize;
private int SelectionSizeNick;

public Texture[] StarSys;
public Texture[] StarMesh;
/// <summary>
/// 5 means no star is chosen. The star grid writes 0 to 4, and Update turns that into a rating of 1
/// to 5 and sets this back to 5.
/// </summary>
private int StarSelect = 5;

public Font FontSet;
public Vector2 scrollPosition = Vector2.zero; 

public Texture HomePic;
public Texture HomePic2;


private int thirdScreen;
private int sixthScreen;
private int twelfthScreen;

private Rect refRect;

private Rect rekt;
private Rect tabRect;
private Rect lnameRect;
private Rect ldescRect;

/// <summary>
/// The selected tab index. prevVal holds the last index Update acted on, so each change starts one
/// load. Both start at 0, so Start makes the first load.
/// </summary>
private int levelSelect;
private bool checkbool;
private int prevVal;
private string stringToEdit = "Nickname";
/// <summary>
/// Vertical offset of the list, in twentieths of the screen height: 3 normally and 4 on the User
/// tab, which leaves room for the name button.
/// </summary>
private int odstav = 3;
/// <summary>
/// Y positions of the first list button (chy1) and its author label (chy2); drag scrolling moves
/// both.
/// </summary>
private int chy1;
private int chy2;
private int cc;
/// <summary>
/// Scroll speed in pixels per frame, set from a touch drag and decayed by 2 each frame.
/// </summary>
public int deltay;
private TouchScreenKeyboard kb;
private bool kbool;
public bool switchbool = true;

/// <summary>
/// Index of the level shown in the detail view and used by rating.
/// </summary>
private int referenced;

private string[] levelNamesStringArray = new string[] {"Recent", "User"};

	//Control buttons
private Rect[] ButtonRects;

private Rect StarsRect;
private Rect RateLabel;

private Rect BackRect;

/// <summary>
/// rateStr[0] lists ratings that were sent and rateStr[1] lists ratings that failed, each as
/// "id.rating," entries.
/// </summary>
private string[] rateStr = new string[3];
/// <summary>
/// Id and rating pairs parsed in Start from the saved rated list.
/// </summary>
public string[,] ratings;


public Camera PlayCam;
public Transform PlayGui;
public GUIText lNameGuiText;

public PivotRearrange pivotRearranger;
public AnimTrans2 screenFader;

// Screen is read here: Unity runs field initialisers and constructors off the main thread while a
// scene loads, where it may not be read.
public void Awake ()
{
	SelectionSize = Screen.width/20;
	SelectionSizeNick = Screen.width/25;
	thirdScreen = (Screen.width)/3;
	sixthScreen = (Screen.width)/6;
	twelfthScreen = (Screen.width)/12;
	// refRect.y also sets the list spacing: rows are 1.8 times refRect.y apart.
	refRect = new Rect((Screen.width) /4, (Screen.height)/16, (Screen.width)/2, (Screen.height)/16);
	rekt = new Rect(0, (0), (Screen.width), (Screen.height*0.8f));
	tabRect = new Rect((Screen.width)/12, (Screen.width)/12, (Screen.width*5)/6, (Screen.width)/9);
	lnameRect = new Rect((Screen.width) /8, (Screen.width)/8, (Screen.width*0.75f), (Screen.width)/9);
	ldescRect = new Rect((Screen.width) /10, (Screen.width)/4, (Screen.width*4/5), (Screen.height/2)-(Screen.height/16));
	ButtonRects = new Rect[] {new Rect(Screen.width/24, Screen.height*0.75f, Screen.width*9/24, Screen.height/16), new Rect(Screen.width/2-Screen.height/24, Screen.height*0.75f, Screen.height/12, Screen.height/12), new Rect(Screen.width-Screen.width*10/24, Screen.height*0.75f, Screen.width*9/24, Screen.height/16)};
	StarsRect = new Rect(Screen.width/24, Screen.height*0.75f-Screen.height/12, Screen.height*5/14, Screen.height/14);
	RateLabel = new Rect(Screen.height*5/14, Screen.height*0.75f-Screen.height/12, Screen.width-Screen.height*5/14, Screen.height/10);
	BackRect = new Rect(Screen.width-Screen.height/14, 0, Screen.height/14, Screen.height/14);
	// Example with a screen 960 pixels high: refRect.y is 60, chy1 is 12, chy2 is 72 and rows are
	// 108 apart.
	chy1 = (int)((refRect.y)*0.2f);
	chy2 = (int)((refRect.y)*1.2f);
	// cc keeps the top scroll limit for chy1.
	cc = chy1;
}

/// <summary>
/// Posts the stored login name as the nickname. If the reply contains "nick-changed", it saves that
/// name under "NN" and loads the first page of recent levels; otherwise it clears the busy state.
/// </summary>
public IEnumerator NickEnf()
{
	isBusy = true;
	arr.enabled = true;
	
	WWWForm form = new WWWForm();
	
	form.AddField("username", PlayerPrefs.GetString("GCname"));
	form.AddField("nickname", PlayerPrefs.GetString("GCname"));
	form.AddField("auth_key", "AUTH_KEY_PLACEHOLDER");
	
	string retrieve_URL = ("http://"+WebSiteLink+"/NickEnf.php");
	
	WWW retrieveReader = new WWW(retrieve_URL, form);
	
	yield return retrieveReader;
	// Only errors that mention DNS repeat the request; any other error leaves the loop and reaches
	// the failure branch.
	while (retrieveReader.error != null)
		if(retrieveReader.error.Contains("DNS"))
		{
			retrieveReader = new WWW(retrieve_URL, form);
			yield return retrieveReader;
		}
		else
		 break;
	
	if(retrieveReader.error == null || retrieveReader.error == String.Empty)
	{
		if(retrieveReader.text.Contains("nick-changed"))
		{
			PlayerPrefs.SetString("NN", PlayerPrefs.GetString("GCname"));
			StartCoroutine(dLoad0(0));
		}
		else
		{
			isBusy = false;
			arr.enabled = false;
		}
	}
	else
	{
		isBusy = false;
		arr.enabled = false;
	}
	
}

/// <summary>
/// x is the row offset of this page, so its rows land at x+i after the rows already loaded.
/// </summary>
public IEnumerator dLoad0(int x)
{
	
	isBusy = true;
	arr.enabled = true;
	
	string retrieve_URL = ("http://"+WebSiteLink+"/RetrieveLevelsByRecent.php?row="+x);
	
	WWW retrieveReader = new WWW(retrieve_URL);
	
	yield return retrieveReader;
	while (retrieveReader.error != null)
		if(retrieveReader.error.Contains("DNS"))
		{
			retrieveReader = new WWW(retrieve_URL);
			yield return retrieveReader;
		}
		else
		 break;

	isBusy = false;
	arr.enabled = false;
	
	if(retrieveReader.error == null || retrieveReader.error == String.Empty)
	{
		Mssg[0].active = false;
		Mssg[1].active = false;
		Mssg[2].active = false;
		
		report = retrieveReader.text;
		
		char returnChar = "\n"[0];
		char separatorChar = "|"[0];
		
		// The piece after the final newline is not a row, so the count is Length-1. For example,
		// "a|…\nb|…\n" splits into 3 pieces, giving 2 rows.
		string[] dataLines = report.Split(returnChar);
	
		// Empty arrays mean a fresh list, because ResetArrays runs on every tab change.
		if(UserLevelNames.Length == 0)
		{
			UserLevelId = new string[dataLines.Length-1];
			UserLevelNames = new string[dataLines.Length-1];
			UserLevelStr = new string[dataLines.Length-1];
			UserLevelDesc = new string[dataLines.Length-1];
			UserLevelNick = new string[dataLines.Length-1];
			UserLevelRate = new float[dataLines.Length-1];
		}
		else
		{
			// A later page goes after the rows already shown.
			System.Array.Resize(ref UserLevelNames, x+dataLines.Length-1);
			System.Array.Resize(ref UserLevelId, x+dataLines.Length-1);
			System.Array.Resize(ref UserLevelStr, x+dataLines.Length-1);
			System.Array.Resize(ref UserLevelDesc, x+dataLines.Length-1);
			System.Array.Resize(ref UserLevelNick, x+dataLines.Length-1);
			System.Array.Resize(ref UserLevelRate, x+dataLines.Length-1);
		}
			
		for(int i=0; i<dataLines.Length-1; i++)
		{
			string[] dataPair = dataLines[i].Split(separatorChar);
			// Lines with fewer than six fields are skipped and leave null or 0 at that index;
			// OnGUI skips rows whose name is null.
			if(dataPair.Length > 5)
			{	
				if(dataPair[0] != null) UserLevelId[x+i] = dataPair[0];
				
				if(dataPair[1] != null) UserLevelNick[x+i] = dataPair[1];
				
				if(dataPair[2] != null) UserLevelNames[x+i] = dataPair[2];
				if(dataPair[3] != null) UserLevelDesc[x+i] = dataPair[3];
				if(dataPair[4] != null) UserLevelStr[x+i] = dataPair[4];
				// float.Parse throws on a non-numeric rating, which ends the coroutine.
				if(dataPair[5] != null) UserLevelRate[x+i] = float.Parse(dataPair[5]);
			}
		}
		
	}
	else
	{
		Mssg[0].text = "Internet";
		Mssg[1].text = "connection";
		Mssg[2].text = "unavailable";
	}
	
}

/// <summary>
/// Rating order has no paging: each reply replaces the whole list.
/// </summary>
public IEnumerator dLoad1()
{
	
	isBusy = true;
	arr.enabled = true;
	
	string retrieve_URL = ("http://"+WebSiteLink+"/RetrieveLevelsByRating.php");
	
	WWW retrieveReader = new WWW(retrieve_URL);
	
	yield return retrieveReader;
	while (retrieveReader.error != null)
		if(retrieveReader.error.Contains("DNS"))
		{
			retrieveReader = new WWW(retrieve_URL);
			yield return retrieveReader;
		}
		else
		 break;

	isBusy = false;
	arr.enabled = false;
	
	if(retrieveReader.error == null || retrieveReader.error == String.Empty)
	{
		Mssg[0].active = false;
		Mssg[1].active = false;
		Mssg[2].active = false;
		
		report = retrieveReader.text;
		
		char returnChar = "\n"[0];
		char separatorChar = "|"[0];
		
		string[] dataLines = report.Split(returnChar);
	
		UserLevelId = new string[dataLines.Length-1];
		UserLevelNames = new string[dataLines.Length-1];
		UserLevelStr = new string[dataLines.Length-1];
		UserLevelDesc = new string[dataLines.Length-1];
		UserLevelNick = new string[dataLines.Length-1];
		UserLevelRate = new float[dataLines.Length-1];
		
		for(int i=0; i<dataLines.Length-1; i++)
		{
			string[] dataPair = dataLines[i].Split(separatorChar);
			if(dataPair.Length > 5)
			{	
				if(dataPair[0] != null) UserLevelId[i] = dataPair[0];
				
				if(dataPair[1] != null) UserLevelNick[i] = dataPair[1];
				
				if(dataPair[2] != null) UserLevelNames[i] = dataPair[2];
				if(dataPair[3] != null) UserLevelDesc[i] = dataPair[3];
				if(dataPair[4] != null) UserLevelStr[i] = dataPair[4];
				if(dataPair[5] != null) UserLevelRate[i] = float.Parse(dataPair[5]);
			}
		}
		
	}
	else
	{
		Mssg[0].text = "Internet";
		Mssg[1].text = "connection";
		Mssg[2].text = "unavailable";
	}
	
}

/// <summary>
/// Waits 4 seconds so the nickname message can be read, then calls the fader with 2 and "Settings".
/// </summary>
public IEnumerator AssNick()
{
	yield return new WaitForSeconds(4);
	screenFader.Fade(2,"Settings");
}

public void Update ()
{
	
	// kbool is cleared first, so each opening of the keyboard starts only one search after it
	// closes.
	if(kb != null && kb.done && kbool)
	{
		kbool = false;
		StartCoroutine(dLoad2());
	}
	
	if(kb != null)
	{
		// Limits the typed name to 20 characters.
		if(kb.text.Length > 20)
			kb.text = kb.text.Substring(0,20);
		
		stringToEdit = kb.text;
	}
	
	// A drag of more than 2 pixels sets deltay to twice the drag distance.
	if(Input.touchCount > 0)
		if(Input.GetTouch(0).phase == TouchPhase.Moved)
			if(Mathf.Abs(Input.GetTouch(0).deltaPosition.y) > 2)
				deltay = (int)(2*Input.GetTouch(0).deltaPosition.y);
	
	if(deltay != 0)
	{
		chy1 -= deltay;
		chy2 -= deltay;
		
		// Decay example: a deltay of 10 moves the list by 10, 8, 6, 4 and 2 over five frames, 30
		// pixels in all.
		if(Mathf.Abs(deltay) > 0)
			if(deltay < 0)
				deltay += 2;
			else
				deltay -= 2;
		
		// Stops scrolling past the top. chy1 goes back to cc, and chy2 to 6*cc, which restores the
		// 0.2 to 1.2 ratio set in Awake.
		if(cc < chy1)
		{
			chy1 = cc;
			chy2 = 6*cc;
			deltay = 0;
		}
	}
	
	// The spinner turns at 270 degrees per second.
	if(isBusy)
		arr.angle += Time.deltaTime * 270;
	
	int rating;
	
	if(StarSelect!=5)
	{
		rating = StarSelect+1;
		StarSelect = 5;
		
	//Now you can determine what rating the user chose on a specific Level.
	
		if(!rateStr[0].Contains(","+UserLevelId[referenced]+"."))
		{
			StartCoroutine(Rate(rating));
		}
	}
	// prevVal is updated before the checks, so a blocked tab change does not show its message
	// again.
	if(prevVal != levelSelect)
	{
		prevVal = levelSelect;
		
		if(!PlayerPrefs.HasKey("GCname"))
		{
			Mssg[0].text = "You must be logged-in";
			Mssg[1].text = "GameCenter to share or play";
			Mssg[2].text = "user-built levels";
		}
		else
		{
			if(PlayerPrefs.HasKey("GCname"))
				if(PlayerPrefs.GetString("NN")=="Nickname" || PlayerPrefs.GetString("NN")==String.Empty)
				{
					Mssg[0].text = "Assign a nickname";
					Mssg[1].text = "to your GameCenter";
					Mssg[2].text = "account";
					
					StartCoroutine(AssNick());
					
					return;
				}
			
			// The User tab only clears the list; its search runs when the keyboard closes.
			switch(levelSelect)
			{
				case 0:
					odstav = 3;
					ResetArrays();
					StartCoroutine(dLoad0(0));
					break;
				
				case 2:
					odstav = 3;
					ResetArrays();
					StartCoroutine(dLoad1());
					break;
				
				case 1:
					odstav = 4;
					ResetArrays();
					break;
			}
		}
	}
}

/// <summary>
/// Sends the rating for the level in the detail view. On success it adds "id.rate," to the saved
/// rated list; on failure it adds the entry to the upload queue instead.
/// </summary>
public IEnumerator Rate(int rate)
{
	string id = UserLevelId[referenced];
	string rate_URL = ("http://"+WebSiteLink+"/Rate.php?id="+id+"&rating="+rate);
	
	WWW rateReader = new WWW(rate_URL);
	
	yield return rateReader;
	while (rateReader.error != null)
		if(rateReader.error.Contains("DNS"))
		{
			rateReader = new WWW(rate_URL);
			yield return rateReader;
		}
		else
		 break;
	
	if(rateReader.error == null || rateReader.error == String.Empty)
	{
		rateStr[0] += id+"."+rate+",";
		PlayerPrefs.SetString("Rated", rateStr[0]);
	}
	else
	{
		rateStr[1] += id+"."+rate+",";
		PlayerPrefs.SetString("ToUpload", rateStr[1]);
	}
}

/// <summary>
/// Empty arrays, not null, so the Length checks in dLoad0 and OnGUI still work and the next page-0
/// load allocates fresh arrays.
/// </summary>
public void ResetArrays()
{
	UserLevelId = new string[0];
	UserLevelNames = new string[0];
	UserLevelStr = new string[0];
	UserLevelDesc = new string[0];
	UserLevelNick = new string[0];
	UserLevelRate = new float[0];
}

/// <summary>
/// Searches levels by the typed name, escaped for the URL, and replaces the list.
/// </summary>
public IEnumerator dLoad2()
{
	Mssg[0].text = String.Empty;
	Mssg[1].text = String.Empty;
	Mssg[2].text = String.Empty;
	
	isBusy = true;
	arr.enabled = true;
	
	string retrieve_URL = ("http://"+WebSiteLink+"/RetrieveLevelsByUser.php?username="+WWW.EscapeURL(stringToEdit));
	
	WWW retrieveReader = new WWW(retrieve_URL);
	
	yield return retrieveReader;
	while (retrieveReader.error != null)
		if(retrieveReader.error.Contains("DNS"))
		{
			retrieveReader = new WWW(retrieve_URL);
			yield return retrieveReader;
		}
		else
		 break;

	isBusy = false;
	arr.enabled = false;
	
	
	
	if(retrieveReader.error == null || retrieveReader.error == String.Empty)
	{
		Mssg[0].active = false;
		Mssg[1].active = false;
		Mssg[2].active = false;
		
		report = retrieveReader.text;
		
		// "unf" and "tmr" are reply codes, not rows. Each shows a two-line message, clears the
		// list and stops; the third line stays hidden.
		if(report == "unf")
		{
			Mssg[0].active = true;
			Mssg[1].active = true;
			Mssg[0].text = "User not";
			Mssg[1].text = "found";
			
			ResetArrays();
			
			yield break;
		}
		
		else if(report == "tmr")
		{
			Mssg[0].active = true;
			Mssg[1].active = true;
			Mssg[0].text = "Too many";
			Mssg[1].text = "results";
			
			ResetArrays();
			
			yield break;
		}
		
		
		char returnChar = "\n"[0];
		char separatorChar = "|"[0];
		
		string[] dataLines = report.Split(returnChar);
	
		UserLevelId = new string[dataLines.Length-1];
		UserLevelNames = new string[dataLines.Length-1];
		UserLevelStr = new string[dataLines.Length-1];
		UserLevelDesc = new string[dataLines.Length-1];
		UserLevelNick = new string[dataLines.Length-1];
		UserLevelRate = new float[dataLines.Length-1];
		
		for(int i=0; i<dataLines.Length-1; i++)
		{
			string[] dataPair = dataLines[i].Split(separatorChar);
			if(dataPair.Length > 5)
			{	
				if(dataPair[0] != null) UserLevelId[i] = dataPair[0];
				
				if(dataPair[1] != null) UserLevelNick[i] = dataPair[1];
				
				if(dataPair[2] != null) UserLevelNames[i] = dataPair[2];
				if(dataPair[3] != null) UserLevelDesc[i] = dataPair[3];
				if(dataPair[4] != null) UserLevelStr[i] = dataPair[4];
				if(dataPair[5] != null) UserLevelRate[i] = float.Parse(dataPair[5]);
			}
		}
	}
	else
	{
		Mssg[0].text = "Internet";
		Mssg[1].text = "connection";
		Mssg[2].text = "unavailable";
	}
}
	

/// <summary>
/// Loads the first recent page after 1.1 seconds only if both a login name and a real nickname are
/// stored.
/// </summary>
public IEnumerator Start () 
{
	if(PlayerPrefs.HasKey("NN") && PlayerPrefs.GetString("NN")!="Nickname" && PlayerPrefs.GetString("NN")!=String.Empty && PlayerPrefs.HasKey("GCname"))
	{
		Mssg[0].text = String.Empty;
		Mssg[1].text = String.Empty;
		Mssg[2].text = String.Empty;
		
		yield return new WaitForSeconds(1.1f);
		
		StartCoroutine(dLoad0(0));
	}
	else if(PlayerPrefs.HasKey("GCname"))
		if(PlayerPrefs.GetString("NN")=="Nickname" || PlayerPrefs.GetString("NN")==String.Empty)
		{
			Mssg[0].text = "Assign a nickname";
			Mssg[1].text = "to your GameCenter";
			Mssg[2].text = "account";
		}
	
	// The assignment inside the call also sets rateStr[0] to ",", so the lookups in Update have
	// the leading comma they match on.
	if(!PlayerPrefs.HasKey("Rated"))
		PlayerPrefs.SetString("Rated", rateStr[0] = ",");
	
	else
	{
		rateStr[0] = PlayerPrefs.GetString("Rated");
		
		if(rateStr[0] != String.Empty)
		{
			char dotChar = "."[0];
			char commChar = ","[0];
			
			// ",17.4,22.5," splits into "", "17.4", "22.5", "", so the loop reads indexes 1 to
			// Length-2 and the first and last rows of ratings stay null.
			string[] dLines = rateStr[0].Split(commChar);
			ratings = new string[dLines.Length, 2];
			
			for(int i=1; i<dLines.Length-1; i++)
			{
				ratings[i,0] = dLines[i].Split(dotChar)[0];
				ratings[i,1] = dLines[i].Split(dotChar)[1];
			}
		}
	}
	
	if(!PlayerPrefs.HasKey("ToUpload"))
		PlayerPrefs.SetString("ToUpload", ",");
	
	else
		rateStr[1] = PlayerPrefs.GetString("ToUpload");
}
/// <summary>
/// Skin settings are applied again on every OnGUI call, because other code may change the shared
/// skin.
/// </summary>
public void OnGUI ()
{
	GUI.skin.box.fontSize = SelectionSize;
 	GUI.skin.button.fontSize = SelectionSize;
 	GUI.skin.textField.fontSize = SelectionSizeNick;
 	GUI.skin.box.font = FontSet; 
 	GUI.skin.button.font = FontSet; 
 	GUI.skin.label.font = FontSet;
 	GUI.skin.label.font = FontSet;
 	
 	GUI.skin.box.wordWrap = true;
 	GUI.skin.button.wordWrap = true;
 	GUI.skin.textField.wordWrap = true;
 	GUI.skin.label.wordWrap = true;
	
	// switchbool picks the list view (true) or the detail view (false).
	if(switchbool)
	{
		GUI.skin.label.alignment = TextAnchor.MiddleLeft;
		GUI.skin.label.fontSize = SelectionSizeNick;
	
		levelSelect = GUI.SelectionGrid(tabRect, levelSelect, levelNamesStringArray, 2);
	
		// On the User tab, a button showing the current name opens the touch keyboard.
		if(levelSelect == 1)
			if(GUI.Button(new Rect(Screen.width*0.1f, Screen.height*0.15f, Screen.width*0.8f, Screen.height*0.05f), stringToEdit))
			{
			
				kb = TouchScreenKeyboard.Open(String.Empty);
			
				kbool = true;
			}
	
		// The group clips the list; rows scrolled outside it are not drawn.
		GUI.BeginGroup(new Rect(0, Screen.height*odstav*0.05f, Screen.width*0.9f, (Screen.height)*0.65f));
	
			for(int a=0;a<UserLevelNames.Length;a++)
			{
				if(UserLevelNames[a] != null && UserLevelNames[a] != String.Empty)
				{
					// Tapping a row stores its level string under "Temporary", has levelLoader
					// load it, remembers the index and opens the detail view.
					if(GUI.Button (new Rect(refRect.x,chy1+(a*1.8f*refRect.y),refRect.width,refRect.height), ""+UserLevelNames[a]+""))
					{
						PlayerPrefs.SetString("Temporary", UserLevelStr[a]);
		
						StartCoroutine(levelLoader.Load("Temporary"));
		
						switchbool = false;
		
						referenced = a;
					}
		
					GUI.Label(new Rect(refRect.x,chy2+(a*1.8f*refRect.y),refRect.width,refRect.height), "By: "+UserLevelNick[a]+"");
				}
			}
		GUI.EndGroup();
	}
	else
	{
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.skin.label.fontSize = SelectionSize*2;
		
		GUI.Label(lnameRect, UserLevelNames[referenced]);
		
		
		GUI.skin.label.fontSize = SelectionSize;
				
		GUI.Label(ldescRect, UserLevelDesc[referenced]);
		
		GUI.Label(RateLabel, "Rating: "+UserLevelRate[referenced]);
		// The grid returns 5 until a star is tapped; Update reads and resets it on the next frame.
		StarSelect = GUI.SelectionGrid(StarsRect, StarSelect, StarSys, 5);
		
		
		if(GUI.Button(BackRect, HomePic2))
			switchbool = true;
		
		if(GUI.Button(ButtonRects[0],"<Prev"))
			if(referenced > 0)
			{
				referenced--;
				PlayerPrefs.SetString("Temporary", UserLevelStr[referenced]);
				StartCoroutine(levelLoader.Load("Temporary"));
			}
		if(GUI.Button(ButtonRects[2],"Next>"))
			{
				if(referenced < UserLevelStr.Length-1)
				{
					referenced++;
					PlayerPrefs.SetString("Temporary", UserLevelStr[referenced]);
					StartCoroutine(levelLoader.Load("Temporary"));
				}
				// On the Recent tab, reaching the second-to-last row requests the next page at the
				// current length. With 20 rows, reaching index 18 calls dLoad0(20), which appends
				// rows from index 20.
				if(referenced == UserLevelStr.Length-2)
					if(levelSelect == 0)
						StartCoroutine(dLoad0(UserLevelStr.Length));
			}
		
		// Shows the level's author, turns on the build, the play camera and the play GUI, resets
		// the pivots, and turns this object off, which stops its Update and OnGUI.
		if (GUI.Button(ButtonRects[1], HomePic))
		{
			lNameGuiText.text = UserLevelNick[referenced];
			
			levelLoader.BuildTransform.gameObject.SetActive(true);
			
			PlayCam.gameObject.SetActive(true);
			PlayGui.gameObject.SetActive(true);
			
			pivotRearranger.Reset();
			
			this.gameObject.SetActive(false);
		}
	}
}

public void Main () {
	// Opens the touch keyboard without its separate text input field.
	TouchScreenKeyboard.hideInput = true;
}
}
