/*
 * Drives a full-screen fade overlay and an end-of-level result screen with three stars, a grade
 * text and three buttons. Start sizes everything from the screen width, loads the saved star array
 * and sets Anim to 1 so the overlay fades out. Fade stores a request code in Anim: 2 dims the
 * overlay to 0.6 alpha and then loads SceneLoad or fades back out, values above 2 also reveal the
 * stars and then run ScoreDisplay, and -1 runs ExtrasScoreDisplay. Anim 0 stops all fading. Button
 * clicks in Update restart, go to the menu or advance, and clear canChange so a running
 * ScoreDisplay stops filling stars.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AnimTrans2 : MonoBehaviour {
	
	public string returnstring;
	
	public Transform GUIFade;
	public GUITexture GUIFadeGT;
	
	public Transform[] Stars;
	
	public string SceneLoad;
	public int Anim;
	public Vector2 StarThresholds;
	
	public bool AdvanceBool;
	
	public Texture FillTex; public Texture EmpTex;
	public Transform Grade;
	public PivotRearrange PivotRearranger;
	public int[] LevelStars;
	public PlayerPrefsX XBuild;
	public int CurrentLevel;
	public ExitLevel2 LevelExit;
	
	public GUITexture[] ButtonsTexture = new GUITexture[3];
	public Transform AndrAch;
	public Transform[] AchGO;
	public Transform AdHandler;
	
	private bool canChange = true;
	
	public AchCustomReport targetscr;
	
	void Start () {
		
		if (GameObject.FindGameObjectWithTag("AchHolder") != null)
		targetscr = (GameObject.FindGameObjectWithTag("AchHolder").GetComponent("AchCustomReport") as AchCustomReport);
		
		GUIFade = transform;
		// The inset reaches one pixel past the left and right edges, so no gap shows at the screen
		// border.
		GUIFadeGT.pixelInset = new Rect(-1,0,Screen.width+2,Screen.height);
		Anim = 1;
		
		
		// All sizes come from the screen width only and use integer division; at width 800 the
		// insets are (-200,-50,100,100), (-66,-57,133,133) and (100,-50,100,100).
		if (ButtonsTexture != null && ButtonsTexture.Length > 2)
		{
		if (ButtonsTexture[0] != null) ButtonsTexture[0].pixelInset = new Rect(-Screen.width/4,-Screen.width/16,Screen.width/8,Screen.width/8);
		if (ButtonsTexture[1] != null) ButtonsTexture[1].pixelInset = new Rect(-Screen.width/12,-Screen.width/14,Screen.width/6,Screen.width/6);
		if (ButtonsTexture[2] != null) ButtonsTexture[2].pixelInset = new Rect(Screen.width/4-Screen.width/8,-Screen.width/16,Screen.width/8,Screen.width/8);
		}
		
		// The three stars are each w/6 wide and sit side by side around the anchor; at width 600
		// they span -150..-50, -50..50 and 50..150, and they start fully transparent.
		if (Stars != null && Stars.Length != 0)
		{
		(Stars[0].GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.pixelInset = new Rect(-Screen.width/6-Screen.width/12,0,Screen.width/6,Screen.width/6);
		(Stars[1].GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.pixelInset = new Rect(-Screen.width/12,0,Screen.width/6,Screen.width/6);
		(Stars[2].GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.pixelInset = new Rect(Screen.width/12,0,Screen.width/6,Screen.width/6);
		
		SetStarAlpha(0, 0);
   		SetStarAlpha(1, 0);
		SetStarAlpha(2, 0);
		
		}
		
		if (Grade != null)
		(Grade.GetComponent(typeof(GUIText)) as GUIText).guiText.fontSize  = Screen.width/10;
		
		// One star count per level index, read and written at CurrentLevel; with no saved array,
		// all 120 entries start at zero.
		if (PlayerPrefs.HasKey("StarsState"))
		LevelStars = PlayerPrefsX.GetIntArray("StarsState");
		else LevelStars = new int[120];
		
		if (QualitySettings.antiAliasing > 0)
		(PivotRearranger.gameObject.GetComponent(typeof(Camera)) as Camera).camera.renderingPath = RenderingPath.Forward;
		
	}
	
	/// <summary>
	/// Color is a struct, so the copy is changed and assigned back; only alpha changes and RGB is
	/// kept.
	/// </summary>
	private void SetStarAlpha(int index, float alpha) {
		GUITexture starTexture = (Stars[index].GetComponent(typeof(GUITexture)) as GUITexture).guiTexture;
		Color starColor = starTexture.color;
		starColor.a = alpha;
		starTexture.color = starColor;
	}
	
	void Update () {
		
		
		if (Input.GetKeyDown(KeyCode.Escape) && returnstring != string.Empty)
		Fade(2,returnstring);
		
		// Alpha falls by 0.9 per second, so going from 0.6 to clear takes about 0.67 seconds; the
		// last step can leave it slightly below zero.
		if (Anim == 1)
		if (GUIFadeGT.color.a > 0)
		{
		float fadeAlpha = GUIFadeGT.color.a - Time.deltaTime*0.9f;
		Color fadeColor = GUIFadeGT.color;
			fadeColor.a  = fadeAlpha;
	  	      GUIFadeGT.color = fadeColor;
		}
		
		
		if (Anim == 2)
		if (GUIFadeGT.color.a < 0.6f)
		{
		float fadeAlpha = GUIFadeGT.color.a + Time.deltaTime*0.9f;
		Color fadeColor = GUIFadeGT.color;
			fadeColor.a  = fadeAlpha;
	  	      GUIFadeGT.color = fadeColor;
		}
		
		// Once dimmed to 0.6, an empty SceneLoad turns the dim into a dim-then-clear pulse, which
		// the restart and next-level buttons use.
		if (Anim == 2)
		if (GUIFadeGT.color.a >= 0.6f && SceneLoad != string.Empty)
		Application.LoadLevel(SceneLoad);
		
		if (Anim == 2)
		if (GUIFadeGT.color.a >= 0.6f && SceneLoad == string.Empty)
		Anim = 1;
		
		
		
		// Request -1 has no cap here; the check at the end of this block sets Anim to 0 once alpha
		// reaches 0.6.
		if (Anim == -1)
		{
		float fadeAlpha = GUIFadeGT.color.a + Time.deltaTime*0.9f;
		Color fadeColor = GUIFadeGT.color;
			fadeColor.a  = fadeAlpha;
	  	      GUIFadeGT.color = fadeColor;
		}
		
		// Overlay and all three star alphas rise at the same rate, so the stars become visible as
		// the overlay reaches 0.6.
		if (Anim > 2)
		if (GUIFadeGT.color.a <= 0.6f && Stars != null)
		{
		float fadeAlpha = GUIFadeGT.color.a + Time.deltaTime*0.9f;
		Color fadeColor = GUIFadeGT.color;
			fadeColor.a  = fadeAlpha;
	  	      GUIFadeGT.color = fadeColor;
		
		float starAlpha0 = (Stars[0].GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.color.a + Time.deltaTime*0.9f;
		Color starColor0 = (Stars[0].GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.color;
			starColor0.a  = starAlpha0;
	  	      (Stars[0].GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.color = starColor0;
		
		float starAlpha1 = (Stars[1].GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.color.a + Time.deltaTime*0.9f;
		Color starColor1 = (Stars[1].GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.color;
			starColor1.a  = starAlpha1;
	  	      (Stars[1].GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.color = starColor1;
		
		float starAlpha2 = (Stars[2].GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.color.a + Time.deltaTime*0.9f;
		Color starColor2 = (Stars[2].GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.color;
			starColor2.a  = starAlpha2;
	  	      (Stars[2].GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.color = starColor2;
		
		}
		  
		
		// Anim still holds the request, which is passed on as the score; setting Anim to 0 makes
		// the coroutine start only once.
		if (Anim > 2)
		if (GUIFadeGT.color.a >= 0.6f)
		{
		StartCoroutine(ScoreDisplay(Anim));
		ButtonsTexture[0].gameObject.SetActive(true);
		ButtonsTexture[1].gameObject.SetActive(true);
		ButtonsTexture[2].gameObject.SetActive(true);
		canChange = true;
		Anim = 0;
		}
		
		
		if (Anim == -1)
		if (GUIFadeGT.color.a >= 0.6f)
		{
		StartCoroutine(ExtrasScoreDisplay());
		Anim = 0;
		}
 		 
		
		
		// Buttons are tested in the order 0, 2, 1, so one release triggers at most one of them,
		// and hidden buttons are ignored.
		if (Input.GetMouseButtonUp(0))
		if (ButtonsTexture[0] != null && ButtonsTexture[0].HitTest(Input.mousePosition) && ButtonsTexture[0].gameObject.activeSelf == true)
		Fade(2,"Menu");
		
		else if (ButtonsTexture[2] != null && ButtonsTexture[2].HitTest(Input.mousePosition) && ButtonsTexture[2].gameObject.activeSelf == true)
		{
		// Clearing canChange keeps a pending ScoreDisplay from filling stars after the reset.
		canChange = false;
		Fade(2,string.Empty);
		 
		PivotRearranger.enabled = true;
		PivotRearranger.canend = true;
		PivotRearranger.Moves = 0;
		PivotRearranger.LoadLevel(0);
		PivotRearranger.Reset();
		ButtonsTexture[0].gameObject.SetActive(false);
		ButtonsTexture[1].gameObject.SetActive(false);
		ButtonsTexture[2].gameObject.SetActive(false);
		(Grade.GetComponent(typeof(GUIText)) as GUIText).guiText.text = string.Empty;
		
		SetStarAlpha(0, 0);
   		SetStarAlpha(1, 0);
		SetStarAlpha(2, 0);
		
		(Stars[0].GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.texture = EmpTex;
		(Stars[1].GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.texture = EmpTex;
		(Stars[2].GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.texture = EmpTex;
		
		}
		
		else if (ButtonsTexture[1] != null && ButtonsTexture[1].HitTest(Input.mousePosition) && ButtonsTexture[1].gameObject.activeSelf == true)
		{
		canChange = false;
			if (Application.loadedLevelName != "Extras")
			{
		ButtonsTexture[0].gameObject.SetActive(false);
		ButtonsTexture[1].gameObject.SetActive(false);
		ButtonsTexture[2].gameObject.SetActive(false);
		
		
		if (targetscr != null)
		{
			if (CurrentLevel == 11) targetscr.ReportAch(0);
			if (CurrentLevel == 23) targetscr.ReportAch(1);
			if (CurrentLevel == 35) targetscr.ReportAch(2);
		}
			
            	        // PlayerPrefs.GetInt returns 0 for a missing key, so without MaxLevel the
            	        // bound is -1 and play goes to "Thank". With MaxLevel 36, level 34
            	        // advances and level 35 ends.
            	        if (CurrentLevel < PlayerPrefs.GetInt("MaxLevel")-1)
			{
		Anim = 1;
		(Grade.GetComponent(typeof(GUIText)) as GUIText).guiText.text = string.Empty;
		
		SetStarAlpha(0, 0);
   		SetStarAlpha(1, 0);
		SetStarAlpha(2, 0);
		
		(Stars[0].GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.texture = EmpTex;
		(Stars[1].GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.texture = EmpTex;
		(Stars[2].GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.texture = EmpTex;
		
		Fade(2,string.Empty);
		PivotRearranger.enabled = true;
		PivotRearranger.canend = true;
		PivotRearranger.Moves = 0;
		PivotRearranger.LoadLevel(1);
		}
		else Fade(2,"Thank");
		}
		}
 
	}
 
	
	/// <summary>
	/// A request above 2 means a score fade; every fourth one, counted in ADPlier, shows the ad.
	/// ADPlier starts at 1, so the first ad comes on the fourth score fade.
	/// </summary>
	public void Fade(int request, string scene){
		// Update reads Anim on the next frame to choose its branch.
		Anim = request;
		SceneLoad = scene;
		 
		if (!PlayerPrefs.HasKey("ADPlier")) PlayerPrefs.SetInt("ADPlier", 1);
		
		if (request > 2){
			if (AdHandler != null && PlayerPrefs.GetInt("ADPlier") %4 == 0) AdHandler.gameObject.SetActive(true);
			PlayerPrefs.SetInt("ADPlier", PlayerPrefs.GetInt("ADPlier")+1);
		}
		 
	}
	
	
	
	public IEnumerator ScoreDisplay(int score) {
		
	// The value is decremented before it is compared with the thresholds. With StarThresholds
	// (10,15), a value of 13 gives a score of 12 and two stars.
	score -=1;
	
	// Saved stars only rise, so a worse replay keeps the earlier best.
	if (LevelStars[CurrentLevel] < 1)
	LevelStars[CurrentLevel] = 1;
	if (score <= StarThresholds.y && LevelStars[CurrentLevel] < 2)
	LevelStars[CurrentLevel] = 2;
	if (score <= StarThresholds.x)
	LevelStars[CurrentLevel] = 3;
	
	PlayerPrefsX.SetIntArray("StarsState", LevelStars);
	
	if (targetscr != null)
	{
		// The first 36 levels give at most 36*3 = 108 stars, so a sum above 107 means every star
		// has been earned.
		int calc = 0;
  		for (int i = 0; i < 36; i++)
    		calc += LevelStars[i];
		
		if (calc > 107)
		targetscr.ReportAch(3);
	}
	
		// The stars are revealed after 1, 1.6 and 2.2 seconds, and each step is checked against
		// canChange, so a click partway through stops further fills.
		yield return new WaitForSeconds(1);
		if (canChange)
		{ 
		(Stars[0].GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.texture = FillTex;
		(Grade.GetComponent(typeof(GUIText)) as GUIText).guiText.text = "GOOD";
		}
		
		yield return new WaitForSeconds(0.6f);
		if (canChange && score <= StarThresholds.y)
		{ 
		(Stars[1].GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.texture = FillTex;
		(Grade.GetComponent(typeof(GUIText)) as GUIText).guiText.text = "GREAT";
		}
		
		yield return new WaitForSeconds(0.6f);
		
		// The ad that Fade may have shown is hidden about 2.2 seconds after the score display
		// starts.
		if (AdHandler != null)
		AdHandler.gameObject.SetActive(false);
		
		if (canChange && score <= StarThresholds.x)
		{ 
		(Stars[2].GetComponent(typeof(GUITexture)) as GUITexture).guiTexture.texture = FillTex;
		(Grade.GetComponent(typeof(GUIText)) as GUIText).guiText.text = "EXCELLENT";
	  	}
	}
	
	
	/// <summary>
	/// Counts completed custom levels in CustomLevels. The stored count keeps growing, but the
	/// value reported is capped at 100.
	/// </summary>
	public IEnumerator ExtrasScoreDisplay() {

		yield return new WaitForSeconds(2);
		
		int score = 0;
		if (!PlayerPrefs.HasKey("CustomLevels"))
		{
		PlayerPrefs.SetInt("CustomLevels", 1);
		score = 1;
		}
		else
		{
		score = PlayerPrefs.GetInt("CustomLevels");
		score++;
		PlayerPrefs.SetInt("CustomLevels", score);
		}
		
		if (score > 100) score = 100;
		if (targetscr != null) 
		targetscr.ReportAch(8,score);//Custom level quantity achievements
 
		(Grade.GetComponent(typeof(GUIText)) as GUIText).guiText.text = "CONGRATULATIONS";
		
		yield return new WaitForSeconds(3);
		
		// After the message shows for 3 seconds, the overlay pulses dark and clear again, and
		// LevelExit is flagged.
		Fade(2,string.Empty);
		(Grade.GetComponent(typeof(GUIText)) as GUIText).guiText.text = string.Empty;
		(Grade.GetComponent(typeof(GUIText)) as GUIText).guiText.text = string.Empty;
		if (LevelExit != null)   
		LevelExit.loadBuildRequested = true;
	}
}
