/*
 * Runs a settings screen built from GUITexture and GUIText elements. Start restores saved music
 * speed, volume, slider positions and nickname from PlayerPrefs, and sizes each element from the
 * screen height. Update handles presses and releases: dragging Squares[0] or Squares[1] sets pitch
 * or volume on AudioSet, Squares[4] toggles reversed pitch, and the textbox opens the on-screen
 * keyboard for a nickname. SliderInt records which control the current press began on and is reset
 * to 2 on release. A finished nickname is filtered, sent through Connection, and the reply is
 * shown once it appears in reportHolder.
 */
using UnityEngine;

public class Settings2 : MonoBehaviour {
	
	string nickURL = "http://nickserver.example/Nick.php";
	float vFloat;
	Rect SquareRect, BarRect;
	float Dpi;
	public Transform[] Bars;
	public Transform[] Squares;
	int HeightScr;
	int WidthScr;
	//Texts
	public Transform[] TextSettings;

	public Vector2 VolumeLimit = new Vector2(0, 1);
	public Vector2 SpeedLimit = new Vector2(-1,1);
	/// <summary>
	/// Update also sets 3 for the reverse toggle and 4 for the nickname textbox; only values below
	/// 2 are used to index Squares for dragging.
	/// </summary>
	public int SliderInt = 2; // Determine which slider is being used - 2 = none, 1 = volume, 0 = pitch
	public AudioSource AudioSet;
	float ySpeed;
	int pitchFlag = 1; // 1 = normal, -1 = reversed
	public Transform Highlight;
	public GUITexture Textbox;
	/// <summary>
	/// Set once the speed or volume square is grabbed and never cleared here; they decide whether
	/// pause and quit write MusicSpeed and MusicVolume.
	/// </summary>
	bool TemperSpeed, TemperVolume;

	public bool ReverseBool = false;
	public Texture[] Tick;
	public AnimTrans GUIF;
	TouchScreenKeyboard kb;
	bool kbool;
	public connection2 Connection;
	public Dictionary NameFilter;
	/// <summary>
	/// Starts true so the first non-empty reportHolder is shown; it is set true again after each
	/// nickname request.
	/// </summary>
	public bool NicknameCheckPending = true;
		
	// Use this for sett up rectangles
	public void Start () {
		if(PlayerPrefs.HasKey("NN"))
			TextSettings[5].guiText.text = PlayerPrefs.GetString("NN");
		// Check for reversed pitch
		if(!PlayerPrefs.HasKey("MusicSpeed"))
		 	PlayerPrefs.SetFloat("MusicSpeed", 1);
		else if(PlayerPrefs.GetFloat("MusicSpeed")<0)
		{
			// A negative saved speed means reversed playback, so the toggle starts with Tick[1].
			pitchFlag = -1;
			ReverseBool = true;
			Squares[4].GetComponent<GUITexture>().guiTexture.texture = Tick[1];
		}
			
		if(!PlayerPrefs.HasKey("MusicVolume"))
			PlayerPrefs.SetFloat("MusicVolume", 0.5f);
		
		if(!PlayerPrefs.HasKey("SliderSpeed"))
			PlayerPrefs.SetFloat("SliderSpeed", 45*0.01f);
		else
		{
			Vector3 speedPos = Squares[0].position;
			// Slider state is stored as the x of the square's transform, a screen fraction; the
			// default is 0.45.
			speedPos.x = PlayerPrefs.GetFloat("SliderSpeed");
			Squares[0].position = speedPos;
		}
		
		if(!PlayerPrefs.HasKey("SliderVolume"))
			PlayerPrefs.SetFloat("SliderVolume", 45*0.01f);
		else
		{
			Vector3 volumePos = Squares[1].position;
			volumePos.x = PlayerPrefs.GetFloat("SliderVolume");
			Squares[1].position = volumePos;
		}
		
		WidthScr = Screen.width;
		// Integer pixels, e.g. a 1080-high screen gives 77; fonts and the textbox are sized from
		// it.
		HeightScr = Screen.height/14;
		//Renormalize Bars
		Dpi = Screen.height/10;
		SquareRect = new Rect(-Dpi/2, 0, Dpi, Dpi);
		BarRect = new Rect(0, 0, Screen.width-(Dpi), Dpi);
		
		foreach(Transform B in Bars)
			B.GetComponent<GUITexture>().guiTexture.pixelInset = BarRect;
		foreach(Transform S in Squares)
			S.GetComponent<GUITexture>().guiTexture.pixelInset = SquareRect;
		
		//Reposition Textures
		float pxX = Screen.width-Dpi-2;
		Rect pxInset = Squares[2].GetComponent<GUITexture>().guiTexture.pixelInset;
		pxInset.x=pxX;
		Squares[2].GetComponent<GUITexture>().guiTexture.pixelInset = pxInset;
		float pxXTr = Screen.width-Dpi-2;
		Rect pxInsetTr = Squares[3].GetComponent<GUITexture>().guiTexture.pixelInset;
		pxInsetTr.x=pxXTr;
		Squares[3].GetComponent<GUITexture>().guiTexture.pixelInset = pxInsetTr;
		float pxXReverse = Screen.width-Dpi-2;
		Rect pxInsetReverse = Squares[4].GetComponent<GUITexture>().guiTexture.pixelInset;
		pxInsetReverse.x=pxXReverse;
		Squares[4].GetComponent<GUITexture>().guiTexture.pixelInset = pxInsetReverse;

		
		// Set all fonts to correct size
		TextSettings[6].GetComponent<GUIText>().guiText.fontSize = (int)(HeightScr*0.75);	
			
		TextSettings[5].GetComponent<GUIText>().guiText.fontSize = HeightScr/2;	

		TextSettings[4].GetComponent<GUIText>().guiText.fontSize = HeightScr;	
		
		TextSettings[3].GetComponent<GUIText>().guiText.fontSize = (int)(HeightScr*0.75);	
			
		TextSettings[2].GetComponent<GUIText>().guiText.fontSize = (int)(HeightScr*0.75);	
			
		TextSettings[1].GetComponent<GUIText>().guiText.fontSize = HeightScr;
			
		TextSettings[0].GetComponent<GUIText>().guiText.fontSize = HeightScr;
			
		// Move "Speed" and "Volume" text up by 1/10 fontSize
		int Yoffset = -TextSettings[2].GetComponent<GUIText>().guiText.fontSize/10;
		Vector2 pxOffset = TextSettings[2].GetComponent<GUIText>().guiText.pixelOffset;
		pxOffset.y = Yoffset;
		TextSettings[2].GetComponent<GUIText>().guiText.pixelOffset = pxOffset;
			
		// The textbox is centred on its position, 5 HeightScr wide and 1.1 HeightScr tall.
		Textbox.pixelInset = new Rect(-HeightScr*2.5f, -HeightScr/2*1.1f, HeightScr*5, HeightScr*1.1f);
		vFloat = HeightScr/10*4.5f;
		SliderInt = 2;
		// Without a MusicCont object, the inspector-assigned AudioSet is used at volume 0.5.
		if(GameObject.Find("MusicCont")!=null)
			AudioSet = GameObject.Find("MusicCont").GetComponent<AudioSource>();
		else
			AudioSet.volume = 0.5f;
		
		if(!PlayerPrefs.HasKey("GCname"))
			TextSettings[6].GetComponent<GUIText>().guiText.text= "Log in to \r\n gamecenter first";
	}
	
	//Update Touch input
	public void Update ()
	{
		// The nickname reply arrives later, so it is polled each frame until reportHolder is
		// non-empty.
		if(NicknameCheckPending && Connection.reportHolder!=string.Empty)
		{
			TextSettings[6].GetComponent<GUIText>().guiText.text = Connection.reportHolder;
			NicknameCheckPending =false;
		}
		if (Input.GetMouseButtonDown(0))
		{
			// These tests run in order, so if controls overlap, the last hit sets SliderInt.
			if(Squares[0].GetComponent<GUITexture>().guiTexture.HitTest(Input.mousePosition))
			{
				SliderInt = 0;
				TemperSpeed = true;
			}
			if(Squares[1].GetComponent<GUITexture>().guiTexture.HitTest(Input.mousePosition))
			{
				SliderInt = 1;
				TemperVolume = true;
			}
			if(Squares[4].GetComponent<GUITexture>().guiTexture.HitTest(Input.mousePosition))
				SliderInt = 3;
			if(Textbox.GetComponent<GUITexture>().guiTexture.HitTest(Input.mousePosition))
			{
				SliderInt = 4;
				Textbox.texture = Tick[2];
				
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			// The keyboard opens only when the release lands on the same textbox the press started
			// on.
			if(SliderInt == 4 && Textbox.HitTest(Input.mousePosition))
			{
				Textbox.texture = Tick[3];
				kbool = true;
				kb = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.Default);
			}
			else if(SliderInt == 3 && Squares[4].GetComponent<GUITexture>().guiTexture.HitTest(Input.mousePosition))
			{
				if(ReverseBool)
				{
					Squares[4].GetComponent<GUITexture>().guiTexture.texture = Tick[0];
					ReverseBool = false;
					pitchFlag = 1;
					// Only the sign changes; the magnitude, and so the chosen speed, is kept.
					AudioSet.pitch=Mathf.Abs(AudioSet.pitch) * pitchFlag;
				}
				else if(ReverseBool == false)
				{
					Squares[4].GetComponent<GUITexture>().guiTexture.texture = Tick[1];
					ReverseBool = true;
					pitchFlag = -1;
					AudioSet.pitch=Mathf.Abs(AudioSet.pitch) * pitchFlag;
				}
			}
					
			// Go back to tutorial
			if(TextSettings[3].guiText.HitTest(Input.mousePosition))
			{
				SavePrefs();
				GUIF.Fade(2, "Tutorial");
			}

			if(TextSettings[0].guiText.HitTest(Input.mousePosition))
			{
				SavePrefs();
				GUIF.Fade(2, "Menu");
			}
			
			SliderInt = 2; // reset int to null
		}
		if(SliderInt<2)
		{
			// Mouse x as a fraction of screen width, kept within 0.1 to 0.8, the range the
			// formulas below map.
			float v = Mathf.Clamp((Input.mousePosition.x/WidthScr), 0.1f, 0.8f);
			Vector3 a = Squares[SliderInt].position;
			a.x = v;
			Squares[SliderInt].position = a; 
		}
		
		if(Input.GetMouseButton(0))
		{
			if(SliderInt == 1)
				AudioSet.volume = 10*(Squares[1].position.x-0.1f)/7;
			else if(SliderInt == 0)
				AudioSet.pitch = Mathf.Pow(2, ((10*(Squares[0].position.x-0.1f)/7-0.5f)*2))*pitchFlag;
		}
		if(kb!=null)
		{
			// Input is cut to 12 characters and mirrored live into TextSettings[5].
			if(kb.text.Length>12)
				kb.text = kb.text.Substring(0,12);
			TextSettings[5].GetComponent<GUIText>().guiText.text = kb.text;
		}
			
		// kb stays non-null and done after closing, so kbool limits handling to once per keyboard
		// session.
		if(kb!=null && kb.done && PlayerPrefs.HasKey("GCname") && kbool)
		{
			if(NameFilter.IsStringOk(TextSettings[5].GetComponent<GUIText>().guiText.text))
			{
				kbool = false;
				// Connection is enabled only while the request starts; the coroutine itself is
				// started on this component.
				Connection.enabled=true;
				TextSettings[6].GetComponent<GUIText>().guiText.text = "Updating nickname";
				StartCoroutine(Connection.changeNick(PlayerPrefs.GetString("GCname"),TextSettings[5].GetComponent<GUIText>().guiText.text));
				NicknameCheckPending = true;
				Connection.enabled = false;
			}
			else
				TextSettings[6].GetComponent<GUIText>().guiText.text = "Nickname contains\r\n offensive words";
		}
		if(kb!=null && kb.done && !PlayerPrefs.HasKey("GCname") && kbool)
		{
			kbool = false;
			TextSettings[6].GetComponent<GUIText>().guiText.text = "Log in to \r\n gamecenter first";
			
		}
	}
	
	/// <summary>
	/// Speed and volume are written only if touched this session; the nickname is skipped if empty
	/// or still "Username".
	/// </summary>
	public void OnApplicationPause ()
	{
		if(TemperSpeed)
			PlayerPrefs.SetFloat("MusicSpeed", AudioSet.pitch);
		if(TemperVolume)
			PlayerPrefs.SetFloat("MusicVolume", AudioSet.volume);
		PlayerPrefs.SetFloat("SliderSpeed", Squares[0].position.x);
		PlayerPrefs.SetFloat("SliderVolume", Squares[1].position.x);
		if(TextSettings[5].GetComponent<GUIText>().guiText.text!= string.Empty && TextSettings[5].GetComponent<GUIText>().guiText.text!="Username")
			PlayerPrefs.SetString("NN", TextSettings[5].GetComponent<GUIText>().guiText.text);
		PlayerPrefs.Save();
	}
	public void OnApplicationQuit ()
	{
		if(TemperSpeed)
			PlayerPrefs.SetFloat("MusicSpeed", AudioSet.pitch);
		if(TemperVolume)
			PlayerPrefs.SetFloat("MusicVolume", AudioSet.volume);
		PlayerPrefs.SetFloat("SliderSpeed", Squares[0].position.x);
		PlayerPrefs.SetFloat("SliderVolume", Squares[1].position.x);
		if(TextSettings[5].GetComponent<GUIText>().guiText.text!= string.Empty && TextSettings[5].GetComponent<GUIText>().guiText.text!="Username")
			PlayerPrefs.SetString("NN", TextSettings[5].GetComponent<GUIText>().guiText.text);
		PlayerPrefs.Save();
	}
	/// <summary>
	/// Unlike pause and quit, this writes MusicSpeed unconditionally, sign included.
	/// </summary>
	public void SavePrefs ()
	{
		PlayerPrefs.SetFloat("MusicSpeed", AudioSet.pitch);
		if(TemperVolume)
			PlayerPrefs.SetFloat("MusicVolume", AudioSet.volume);
		PlayerPrefs.SetFloat("SliderSpeed", Squares[0].position.x);
		PlayerPrefs.SetFloat("SliderVolume", Squares[1].position.x);
		if(TextSettings[5].GetComponent<GUIText>().guiText.text!= string.Empty && TextSettings[5].GetComponent<GUIText>().guiText.text!="Username")
			PlayerPrefs.SetString("NN", TextSettings[5].GetComponent<GUIText>().guiText.text);
		PlayerPrefs.Save();
	}
	
	public void Main ()
	{
		// Hides the input field shown above the on-screen keyboard where the platform supports it.
		TouchScreenKeyboard.hideInput = true;
	}
}
