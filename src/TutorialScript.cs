/*
 * Runs a scripted tutorial: each entry of events is a sequence of text fields that Script plays in
 * turn, showing text through OnGUI, scrolling it line by line and firing a special action per
 * field. When a sequence ends, Script sets check at that sequence's index. Checker starts the next
 * sequence at once for some indices, while Update polls the rest against game state (camera size,
 * controller flags, move count, raycasts). Clicks set isInputReady, and arrow, camera and scroll
 * animations clear isAnimating, so Script waits for both.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TutorialScript : MonoBehaviour {

	public AnimTrans TransitionAnimator;
	public PivotRearrange PivotController;
	
	public GUITexture comunicator;
	
	public bool MoveBool;
	
	public bool Append;
	
	private int ppi;
	
	public Rect ComRect;
	public Rect TextRect;
	
	/// <summary>
	/// Target vertical offset of TextRect: AppendText lowers it one line per scroll and Update
	/// moves TextRect.y toward it.
	/// </summary>
	private int posTemp;
	
	private int currentEvent=0;
	
	public int SelectionSize;
	
	public Font FontSet;
	
	public AudioSource SoundPlayer;
	
	public Transform[] Arrows;
	public Transform[] Arrows2;
	
	public string PrikazanString;
	/// <summary>
	/// One flag per sequence index: Script sets check[CE] when sequence CE ends, and Checker or
	/// Update clears it when starting the follow-up.
	/// </summary>
	public bool[] check;
	public bool trust=true;
	public Camera cam;
	
	public int speedInMiliseconds; 
	
	
	
	AchCustomReport targetscr;
	
	public Branch[] events;
	
	private bool fade;
	
	public GUIText SubText, SubTextBG, ForwardMarker, ForwardMarkerBackground;
	
	private bool extrabool=true;
	/// <summary>
	/// Holds first the start time of the timed phase, then the elapsed seconds that Checker
	/// compares with 11.
	/// </summary>
	private double cajt;
	
	/// <summary>
	/// Script sets this to request a camera move; Update starts MoveObject on the next frame and
	/// clears it.
	/// </summary>
	private Transform MoveCamObject;
	
	private int enableAfterLerp;
	
	/// <summary>
	/// A mouse release sets this and Script clears it on use, so a click made during an animation
	/// is remembered.
	/// </summary>
	public bool isInputReady=true;
	public bool isAnimating=true;
	
	public bool checker;
	
	/// <summary>
	/// Stores each field's scroll count as its line count minus two: a four-line text splits into
	/// four parts and scrolls twice, and two lines or fewer give a count at which Script's scroll
	/// loop never runs.
	/// </summary>
	public void CalculateNumOfScrolls(){
		
		char splitter='\n';
		
		foreach(Branch b in events){
			foreach(TextField c in b.textFields)
				if(c.text!=null)c.SetNOS(c.text.Split(splitter).Length-2);
		}
		
	}
	
	public IEnumerator Start() {
		
		Application.targetFrameRate = -1;
		
		if(GameObject.FindGameObjectWithTag("AchHolder")!=null)targetscr=(AchCustomReport)GameObject.FindGameObjectWithTag("AchHolder").GetComponent("AchCustomReport");
		
		// With no stored PPI on a 1080-pixel-high screen, ppi is 108, giving font sizes 54, 56, 43
		// and 54.
		if(PlayerPrefs.HasKey("PPI"))ppi=PlayerPrefs.GetInt("PPI");else ppi=Screen.height/10;
		
		SubText.fontSize=ppi/2;
		SubTextBG.fontSize=(int)(ppi/1.9f);
		ForwardMarker.fontSize=(int)(ppi/2.5f);
		ForwardMarkerBackground.fontSize=ppi/2;
		
		
		PivotController.TouchBool=true;
		PivotController.enabled=false;
		PivotController.CurrentObject.position=new Vector3(-30, 2, 0);
		
		CalculateNumOfScrolls();
		
		PrikazanString=events[0].textFields[0].text;
		
		// On a 1280-pixel-wide screen SelectionSize is 64, so ComRect starts at (106, 53) with
		// size 1174 by 172.8.
		SelectionSize = Screen.width/20;
		
		ComRect = new Rect(Screen.width/12, Screen.width/24,
		                   Screen.width - Screen.width/12, SelectionSize * 2.7f);
		
		
		TextRect = new Rect(0,0, Screen.width -Screen.width/6, Screen.height);
		
		comunicator.guiTexture.pixelInset=new Rect(-Screen.width,-Screen.width/4, Screen.width, Screen.width/2);
		
		yield return new WaitForSeconds(4f);
		
		StartCoroutine(Script (currentEvent));
	}
	
	
	
	/// <summary>
	/// Handles flags whose follow-up needs no waiting: finishing 0 starts 2, 1 starts 6, 6 starts
	/// 7, and 5 starts 1 if the timed phase took over 11 seconds, else 6. Finishing 8 re-arms the
	/// check[7] polling in Update and resets the controller instead of starting a sequence.
	/// </summary>
	public void Checker(){
		
		if(check[0]){
			currentEvent=2;
			StartCoroutine(Script(currentEvent));
			check[0]=false;
			checker=false;
		}
		if(check[1]){
			currentEvent=6;
			StartCoroutine(Script (currentEvent));
			check[1]=false;
			checker=false;
		}
		if(check[5]){
			if(cajt>11)currentEvent=1;else currentEvent=6;
			check[5]=false;
			checker=false;
			StartCoroutine(Script(currentEvent));
		}
		if(check[6]){
			currentEvent=7;
			
			PivotController.brokebool=false;
			
			check[6]=false;
			checker=false;
			StartCoroutine(Script(currentEvent));
		}
		if(check[8]){
			check[7]=true;
			check[8]=false;
			PivotController.Reset();
		}
	}
	
	/// <summary>
	/// Plays sequence CE field by field, then sets check[CE] and calls Checker, which is how
	/// sequences chain.
	/// </summary>
	public IEnumerator Script(int CE){
		
		
		for(short c=0;c<events[CE].textFields.Length;c++) 
		{
			timeKeep=0;
			if(events[CE].textFields[c].text!=null && events[CE].textFields[c].text!=string.Empty)
			{
				PrikazanString=events[CE].textFields[c].text;
				
				for(short k=0; k<events[CE].textFields[c].GetNOS();k++){
					while( (!(isInputReady && isAnimating)) && timeKeep<2.2f)yield return null;
					isAnimating=false;
					AppendText();
					
					// Update animates the scroll meanwhile; isAnimating stays false so other waits
					// hold.
					yield return new WaitForSeconds(0.8f);
					isAnimating=true;
					isInputReady=false;
					timeKeep=0;
				}
				
			}
			
			SpecialEvent IT=events[CE].textFields[c].special;
			
			if(IT==SpecialEvent.PlayAudio) SoundPlayer.enabled=true;
			else
				if(IT==SpecialEvent.ReportAch){
					if(targetscr!=null)targetscr.ReportAch(9);
				}
				else
					if(IT==SpecialEvent.SubText){
						SubText.text=events[CE].textFields[c].SubText;
						SubTextBG.text=SubText.text;
					}
					else if(IT==SpecialEvent.Arrow)StartCoroutine(ArrowControl(events[CE].textFields[c].typeOfArrow));
					else if(IT==SpecialEvent.SubTextPlusArrow){
						StartCoroutine(ArrowControl(events[CE].textFields[c].typeOfArrow));
						SubText.text=events[CE].textFields[c].SubText;
						SubTextBG.text=SubText.text;
					}
					else if(IT==SpecialEvent.SetActiveMainScriptObjectImmobile){
						PivotController.enabled=true;
						PivotController.brokebool=true;
						PivotController.OrientationInt=4;
						
					}
					else if(IT==SpecialEvent.SetActiveMainScriptObjectMobile){
						PivotController.enabled=true;
						PivotController.brokebool=false;
						PivotController.OrientationInt=4;
						
					}
					else if(IT==SpecialEvent.SetInactiveMainScript){
						PivotController.enabled=false;
						PivotController.brokebool=false;
					}
					else if(IT==SpecialEvent.SetInactiveAfterXSeconds){
						// This wait is inside Script, so it also delays the next field by 0.8
						// seconds.
						yield return new WaitForSeconds(0.8f);
						PivotController.enabled=false;
						PivotController.brokebool=false;
					}			
					else if(IT==SpecialEvent.LerpCamera)MoveCamObject= events[CE].textFields[c].LerpObject;
					else if(IT==SpecialEvent.LerpCameraPlusSetInactiveMainScript){
						PivotController.enabled=false;
						PivotController.brokebool=true;
						MoveCamObject= events[CE].textFields[c].LerpObject;
					}
					else if(IT==SpecialEvent.LerpCameraPlusSetActiveMainScript){
						// The controller is not enabled here; MoveObject enables it on arrival
						// through enableAfterLerp.
						PivotController.brokebool=false;
						PivotController.OrientationInt=4;
						enableAfterLerp=1;
						MoveCamObject= events[CE].textFields[c].LerpObject;
					}
					else if(IT==SpecialEvent.LerpCameraPlusSetActiveMainScriptPlusArrow){
						PivotController.brokebool=false;
						PivotController.OrientationInt=4;
						StartCoroutine(ArrowControl(events[CE].textFields[c].typeOfArrow));
						enableAfterLerp=1;
						MoveCamObject= events[CE].textFields[c].LerpObject;
					}
					else if(IT==SpecialEvent.SubTextPlusObjectMobile){
						PivotController.enabled=true;
						PivotController.brokebool=false;
						PivotController.OrientationInt=4;
						SubText.text=events[CE].textFields[c].SubText;
						SubTextBG.text=SubText.text;
					}
					else {}
			
			
			// Fields with text wait for a click with no timeout, showing the > marker, then scroll
			// back to the top.
			if(events[CE].textFields[c].text!=null && events[CE].textFields[c].text!=string.Empty)
			{
				ForwardMarker.text=">";
				ForwardMarkerBackground.text=">";
				while(!(isInputReady && isAnimating)) yield return null;
				ForwardMarker.text=string.Empty;
				ForwardMarkerBackground.text=string.Empty;
				isInputReady=false;
				
				ResetText();
				
			}
		}
		
		
		// check needs an entry for every sequence index that can run.
		check[CE]=true;
		Checker();
	}
	
	public void ClearArrows2(){
		foreach(Transform c in Arrows2)c.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// -1 hides both arrow sets, -2 hides Arrows2, 1 reveals every Arrows entry in turn, 2 shows
	/// Arrows[0] after 0.7 seconds, and 21 to 25 show only Arrows2[a - 20]; other codes do nothing.
	/// </summary>
	public IEnumerator ArrowControl(int a){
		
		switch(a){
		case -1:
			foreach(Transform c in Arrows)c.gameObject.SetActive(false);
			ClearArrows2();
			yield break;
		case -2:
			ClearArrows2();
			yield break;
			
		}
		
		switch(a){
		case 1:
			isAnimating=false;
			// Delays shrink by a fifth per arrow, 1, 0.8, 0.64 seconds and so on, and isAnimating
			// stays false until 0.8 seconds after the last.
			float d=1;
			foreach(Transform c in Arrows){
				yield return new WaitForSeconds(d);
				d=d*0.8f;
				c.gameObject.SetActive(true);
			}
			
			yield return new WaitForSeconds(0.8f);
			isAnimating=true;
			break;
		case 2:
			isAnimating=false;
			yield return new WaitForSeconds(0.7f);
			ClearArrows2();
			Arrows[0].gameObject.SetActive(true);
			yield return new WaitForSeconds(0.8f);
			isAnimating=true;
			break;
		case 21:
			ClearArrows2();
			Arrows2[1].gameObject.SetActive(true);
			break;
		case 22:
			ClearArrows2();
			Arrows2[2].gameObject.SetActive(true);
			break;
		case 23:
			ClearArrows2();
			Arrows2[3].gameObject.SetActive(true);
			break;	
		case 24:
			ClearArrows2();
			Arrows2[4].gameObject.SetActive(true);
			break;
		case 25:
			ClearArrows2();
			Arrows2[5].gameObject.SetActive(true);
			break;
		}
	}
	
	/// <summary>
	/// The ComRect group clips the label, so raising TextRect.y hides earlier lines above the
	/// group's top.
	/// </summary>
	public void OnGUI(){
		
		
		GUI.skin.label.fontSize = SelectionSize;
		GUI.skin.label.font=FontSet;
		GUI.skin.label.wordWrap=true;
		
		GUI.BeginGroup(ComRect);
		
		GUI.Label (TextRect, PrikazanString);
		
		GUI.EndGroup();
		
	}
	
	/// <summary>
	/// With time 2, i grows by half the frame time each frame; the last step may pass 1, which
	/// Vector3.Lerp clamps, so the transform ends exactly at endPos.
	/// </summary>
	public IEnumerator MoveObject(Transform thisTransform, Vector3 startPos, Vector3 endPos, float time)
	{
		float i = 0.0f;
		float rate = 1.0f/time;
		isAnimating=false;
		while (i < 1.0f)
		{
			i += Time.deltaTime * rate;
			thisTransform.position = Vector3.Lerp(startPos, endPos, i);
			yield return null;
		}
		isAnimating=true;
		// enableAfterLerp is set by the LerpCameraPlusSetActive events. The controller is re-enabled only
		// after the camera has arrived, so input can't act mid-move.
		if(enableAfterLerp==1){
			enableAfterLerp=0;
			PivotController.enabled=true;
			
		}
		
	}
	
	float timeKeep;
	
	public void Update()
	{
		timeKeep+=Time.deltaTime;
		
		
		// The flags below wait for game state: 2 waits for the orthographic size to leave 10, and
		// 3 for canbool to turn false.
		if(check[2] && cam.orthographicSize!=10){currentEvent=3;
			StartCoroutine(Script(currentEvent));
			check[2]=false;
			checker=false;}
		
		
		if(check[3] && (!PivotController.canbool)){ 
			PivotController.brokebool=true;
			
			currentEvent=4;
			StartCoroutine(Script (currentEvent));
			check[3]=false;
			checker=false;
		}
		// The first frame starts the clock; when Moves reaches zero, cajt becomes the elapsed
		// seconds Checker uses after sequence 5.
		if(check[4]){
			
			if(extrabool)
			{ 
				cajt=Time.time; extrabool=false; 
				
				PivotController.brokebool=false;
				
			}
			if(PivotController.Moves==0){
				extrabool=true;
				
				PivotController.brokebool=true;
				
				cajt=(Time.time-cajt); currentEvent=5; check[4]=false;checker=false; StartCoroutine(Script(currentEvent));}}
		// A hit from CheckWarp leads to 9; otherwise the controller resets and 8 plays, which
		// re-arms this check through Checker.
		if(check[7]){
			if(PivotController.Addition){
				if(CheckWarp())currentEvent=9;
				else{currentEvent=8; PivotController.Reset();}
				PivotController.Addition=false;
				check[7]=false;
				checker=false;
				StartCoroutine(Script(currentEvent));
				
			}
		}
		if(check[9]){
			Debug.Log("Giving up");
			if(CheckWarp2()){
				check[9]=false;
				currentEvent=10;
				StartCoroutine(Script(currentEvent));
				Debug.Log("YaY");
			}
		}
		
		if(check[10] && CheckWarp3()){
			check[10]=false;
			currentEvent=11;
			StartCoroutine(Script(currentEvent));
		}
		
		
		if(Input.GetMouseButtonUp(0))isInputReady=true;
		
		
		if(MoveCamObject!=null){
			StartCoroutine(MoveObject(cam.transform, cam.transform.position, MoveCamObject.position, 2f));
			MoveCamObject=null;
		}
		
		// The background alphas pulse, rising 0.45 per second until SubTextBG reaches 0.5, then
		// falling 0.3 per second until 0.1, about 0.9 and 1.3 seconds; only SubTextBG's alpha
		// switches direction.
		if(SubTextBG.color.a > 0.1f && fade){
			
			float tf=SubTextBG.color.a-Time.deltaTime*0.3f;
			Color tc=SubTextBG.color;
			tc.a=tf;
			SubTextBG.color=tc;
			float tf2=ForwardMarkerBackground.color.a-Time.deltaTime*0.3f;
			Color tc2=ForwardMarkerBackground.color;
			tc2.a=tf2;
			ForwardMarkerBackground.color=tc2;
		}
		
		if(SubTextBG.color.a >= 0.5f)fade=true;
		
		
		
		if(SubTextBG.color.a < 0.5f && !fade){
			
			float tf=SubTextBG.color.a+Time.deltaTime*0.45f;
			Color tc=SubTextBG.color;
			tc.a=tf;
			SubTextBG.color=tc;
			float tf2=ForwardMarkerBackground.color.a+Time.deltaTime*0.45f;
			Color tc2=ForwardMarkerBackground.color;
			tc2.a=tf2;
			ForwardMarkerBackground.color=tc2;
		}
		
		if(SubTextBG.color.a <= 0.1f)fade=false;
		
		if(MoveBool){
			// Steps SelectionSize/12 pixels a frame in integer division: with 64 that is 5, so an
			// 85-pixel scroll takes 17 frames before the snap.
			if(TextRect.y>posTemp) TextRect.y=Mathf.MoveTowards(TextRect.y, posTemp, SelectionSize/12);
			else {TextRect.y=posTemp; MoveBool=false;}
		}
		
		
		
	}
	
	/// <summary>
	/// Reports whether any collider lies straight below a fixed point, at any distance; the
	/// variants below use other points and a 7-unit limit.
	/// </summary>
	public bool CheckWarp(){
		RaycastHit hit;
		Ray r = new Ray(new Vector3(14,2,0), Vector3.down);
		return(Physics.Raycast(r, out hit));
		
	}
	
	public bool CheckWarp2(){
		RaycastHit hit;
		Ray r = new Ray(new Vector3(16,8,2), Vector3.down);
		return(Physics.Raycast(r, out hit,7));
		
	}
	
	public bool CheckWarp3(){
		RaycastHit hit;
		Ray r = new Ray(new Vector3(22,8,-10), Vector3.down);
		return(Physics.Raycast(r, out hit,7));
		
	}
	
	
	public void AppendText()
	{
		
		// One line is 1.34 SelectionSize truncated: 85 pixels when SelectionSize is 64.
		posTemp-=(int)(SelectionSize*1.34f);
		MoveBool=true;
		
	}
	
	public void ResetText()
	{
		TextRect.y=0;
		posTemp=0;
	}
}
