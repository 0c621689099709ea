/*
 * Runs the level editor screen. Start sizes every IMGUI button, help overlay and GUIText from a
 * fifth of the screen width. OnGUI draws the buttons and hands save, load, test and RemoveBlocks
 * actions to BuildX coroutines. Update slides the tool and slot grids into place and turns taps
 * into placed or removed blocks. toolbarInt and levelNameInt both use 8 as their nothing-chosen
 * value, and OnGUI and Update read them every frame. Placed blocks live as children of
 * BuildTransform: the save button checks how many there are, and the tap handler adds and removes
 * them.
 */
using UnityEngine;
 
[System.Serializable]
public class BuildEditorGui : MonoBehaviour
{
	/// <summary>
	/// Toggled by the help button. While it is on, OnGUI draws the DescCoor overlays before any
	/// button, so the buttons are drawn on top of them.
	/// </summary>
	private bool showHelp;
	
	public Camera MainCam;
	public bool loadWindow;
	public Transform BuildTransform;
	public Texture[] CamViewTex;
	public int BlockSelection = 0;
	public Texture[] TextureArray;
	public GUIText[] GUIarray;
	public Transform PublishHold;
	public GameObject[] swiObj;
	public Transform Frame;
	private string kbString;
	private TouchScreenKeyboard kb;
	
	private Rect windowRect;
	private Rect playerRect;
	private Rect toggleRect;
	private Rect activeRect;
	private Rect savingRect;
	private Rect loadingRect;
	private Rect namingRect;
	private Rect exitRect;
	private Rect playRect;
	private Rect uploadRect;
	private Rect homeRect;
	
	private Rect namepublishRect;
	private Rect descpublishRect;
	public GUITexture nameTex;
	public GUITexture descTex;
	public Texture[] insetTex;
	
	public float SelectionSize;
	
	/// <summary>
	/// Index into toolbarGameObjects of the block to place. 8 means no tool, because Update places
	/// a block only while this is below 8.
	/// </summary>
	private int toolbarInt = 8;
	public Texture[] toolbarTextures;
	public Transform[] toolbarGameObjects;
	public Transform maincam;
	
	/// <summary>
	/// Velocity state for the two SmoothDamp slides in Update. Each one belongs to a single slide
	/// and carries over between frames.
	/// </summary>
	private float SmoothSpeed;
	private float SmoothSpeed2;
	
	public bool Toolbox = true;
	public bool Selectbox = false;
	public bool saveMode = true;
	
	public Transform[] MaterialMesh;
	public Transform[] QuaternionTransforms;
	public int count;
	
	public Transform Message;
	public BuildX XBuild;
	/// <summary>
	/// Slot picked in the save/load grid. 8 means none, and OnGUI puts it back to 8 once it has
	/// acted on a pick.
	/// </summary>
	public int levelNameInt = 8;
	public Texture OverrideTex;
	public Texture[] levelNamesStringArray;
	public Material RailMat;
	
	public PivotRearrange PR;
	
	public int movecam;
	
	public int PinchBase;
	public float CamBase;
	private Transform curhold;
	
	public Texture DescPic;
	public Rect[] DescCoor = new Rect[9];
	/// <summary>
	/// TexCoor[i] is the part of DescPic drawn into DescCoor[i], in 0-to-1 texture coordinates.
	/// </summary>
	public Rect[] TexCoor = new Rect[9];
	
	/// <summary>
	/// Set on press when the touch starts inside the build area; cleared by any touch move or by
	/// the release that uses it.
	/// </summary>
	public bool place;
	
	public AchCustomReport targetscr;
	public void Start () 
	{
		movecam = Screen.height / 30;
		
		// Integer division, then stored as a float. A 1000-pixel-wide screen gives 200, and so
		// does a 1004-pixel one. Every rect below scales from this unit.
		SelectionSize = Screen.width / 5;
		
		// DescCoor holds the nine help-overlay rectangles drawn when showHelp is on; entries 2 to 6
		// sit one button height (0.75 units) above the button they describe.
		DescCoor[0] = new Rect(Screen.width - 1.75f * SelectionSize, 
								 Screen.height - SelectionSize * 2.9f, 
								 SelectionSize, 
								 SelectionSize);
		DescCoor[1] = new Rect(Screen.width - 3.25f * SelectionSize, 
								 Screen.height - SelectionSize * 2.9f, 
								 SelectionSize, 
								 SelectionSize);
		// The large help panel starts one unit in and two units down, with a 3:2 width-to-height
		// ratio.
		DescCoor[8] = new Rect(SelectionSize, SelectionSize * 2, Screen.width - SelectionSize, (Screen.width - SelectionSize) / 3 * 2);
		
		windowRect = new Rect(0,
						  0,
						  SelectionSize,
						  SelectionSize * 0.3f);
		// Starts fully above the screen; Update slides its y between this and the bottom of
		// windowRect.
		playerRect = new Rect(0,
						  -6 * SelectionSize,
						  SelectionSize,
						  6 * SelectionSize);
		toggleRect = new Rect(SelectionSize * 3.25f,
						  SelectionSize / 4,
						  SelectionSize * 0.75f,
						  SelectionSize * 0.75f);
		homeRect = new Rect(SelectionSize * 4,
						  SelectionSize / 4,
						  SelectionSize * 0.75f,
						  SelectionSize * 0.75f);
		DescCoor[7] =   new Rect(SelectionSize * 4,
						  SelectionSize / 4 + SelectionSize * 0.75f,
						  SelectionSize * 0.75f,
						  SelectionSize * 0.75f);
		
		// Build area in GUI coordinates. It leaves out the left one-unit column and the unit-high
		// bands at top and bottom where the buttons sit. On a 1000x800 screen (unit 200) it spans
		// y 200 to 600.
		activeRect = new Rect(SelectionSize, SelectionSize, Screen.width, Screen.height - 2 * SelectionSize);
		savingRect = new Rect(Screen.width - 1.75f * SelectionSize, 
						  Screen.height - SelectionSize, 
						  SelectionSize * 0.75f, 
						  SelectionSize * 0.75f);
		DescCoor[3] = new Rect(Screen.width - 1.75f * SelectionSize, 
						  Screen.height - SelectionSize - SelectionSize * 0.75f, 
						  SelectionSize * 0.75f, 
						  SelectionSize * 0.75f);
		loadingRect = new Rect(Screen.width - SelectionSize, 
							Screen.height - SelectionSize, 
							SelectionSize * 0.75f, 
							SelectionSize * 0.75f);
		DescCoor[2] = new Rect(Screen.width - SelectionSize, 
							Screen.height - SelectionSize - SelectionSize * 0.75f, 
							SelectionSize * 0.75f, 
							SelectionSize * 0.75f);
		exitRect = new Rect(Screen.width - 4 * SelectionSize, 
						  Screen.height - SelectionSize, 
						  SelectionSize * 0.75f, 
						  SelectionSize * 0.75f);
		DescCoor[6] = new Rect(Screen.width - 4 * SelectionSize, 
						  Screen.height - SelectionSize - SelectionSize * 0.75f, 
						  SelectionSize * 0.75f, 
						  SelectionSize * 0.75f);
		// Starts just past the right edge, out of view, until Update slides it in.
		namingRect = new Rect(Screen.width + 5, Screen.height - 4 * SelectionSize, 1.5f * SelectionSize, SelectionSize * 3);
		playRect = new Rect(Screen.width - 2.5f * SelectionSize, 
						  Screen.height - SelectionSize, 
						  SelectionSize * 0.75f, 
						  SelectionSize * 0.75f);
		DescCoor[4] = new Rect(Screen.width - 2.5f * SelectionSize, 
						  Screen.height - SelectionSize - SelectionSize * 0.75f, 
						  SelectionSize * 0.75f, 
						  SelectionSize * 0.75f);
		uploadRect = new Rect(Screen.width - 3.25f * SelectionSize, 
						  Screen.height - SelectionSize, 
						  SelectionSize * 0.75f, 
						  SelectionSize * 0.75f);
		DescCoor[5] = new Rect(Screen.width - 3.25f * SelectionSize, 
						  Screen.height - SelectionSize - SelectionSize * 0.75f, 
						  SelectionSize * 0.75f, 
						  SelectionSize * 0.75f);
						  
		toolbarInt = 6;
		

		
		// The name and description insets are centred horizontally on their GUITextures, with 8
		// pixels of margin on each side of a three-unit width.
		namepublishRect = new Rect(-SelectionSize * 1.5f + 8, -SelectionSize, SelectionSize * 3 - 16, SelectionSize * 3 / 4);
		descpublishRect = new Rect(-SelectionSize * 1.5f + 8, -SelectionSize, SelectionSize * 3 - 16, SelectionSize * 2.5f);
		
		// GUIarray needs at least nine entries, because indexes up to 8 are set here.
		GUIarray[0].pixelOffset = new Vector2(SelectionSize / 4 * 3,-SelectionSize * 1.5f);
		GUIarray[1].pixelOffset = new Vector2(-(SelectionSize / 4) * 3,-SelectionSize * 1.5f);
		
		Vector2 offset3 = GUIarray[3].pixelOffset;
		offset3.y = 1.5f * SelectionSize;
		GUIarray[3].pixelOffset = offset3;
		
		nameTex.pixelInset = namepublishRect;
		descTex.pixelInset = descpublishRect;
		
		Vector2 offset5 = GUIarray[5].pixelOffset;
		offset5.y = -SelectionSize * 0.39f;
		GUIarray[5].pixelOffset = offset5;
		GUIarray[5].fontSize = (int)(SelectionSize / 4);
		Vector2 offset6 = GUIarray[6].pixelOffset;
		offset6.y = -(SelectionSize / 3) * 2;
		GUIarray[6].pixelOffset = offset6;
		GUIarray[6].fontSize = (int)(SelectionSize / 4);
		
		GUIarray[7].fontSize = (int)(SelectionSize / 4);
		GUIarray[8].fontSize = (int)(SelectionSize / 4);
		
		// Entries 0 to 4 get a larger font of three-eighths of a unit; with a 200-pixel unit that
		// is 75.
		for(int i = 0;i<5;++i)
			GUIarray[i].fontSize = (int)((SelectionSize / 8)*3);
		
		Application.targetFrameRate = 60;
		
		// Slots already stored under keys L1 to L8 show OverrideTex, the same mark OnGUI gives a
		// slot right after a save.
		for(int j = 0;j<8;++j)
		{	
			if(PlayerPrefs.HasKey("L"+(j+1)))
				levelNamesStringArray[j] = OverrideTex;
		}
	}
	
	/// <summary>
	/// Buttons are tested in draw order on each GUI event. The Toolbox, help, save, load and Frame
	/// buttons also set toolbarInt to 8, which stops Update placing blocks until a tool is picked
	/// again.
	/// </summary>
	public void OnGUI()
	{
		if(showHelp)
			for(int i = 0;i<9;++i)
				GUI.DrawTextureWithTexCoords(DescCoor[i], DescPic, TexCoor[i]);
	
		// SelectionGrid returns the new index on a click and the passed-in one otherwise, so the
		// chosen tool stays selected across frames without clicks.
		toolbarInt = GUI.SelectionGrid (playerRect, toolbarInt, toolbarTextures, 1);
		if(GUI.Button(windowRect, "ˇ"))
		{
			Toolbox = !Toolbox;
			toolbarInt = 8;
		}
		if (GUI.Button(toggleRect, CamViewTex[0]))
		{
			toolbarInt = 8;
			showHelp = !showHelp;
		}
		if (GUI.Button(homeRect, CamViewTex[1]))
		{
			// Writes pending PlayerPrefs to disk before switching to the Menu scene.
			PlayerPrefs.Save();
			Application.LoadLevel("Menu");
		}
		if(GUI.Button(savingRect, CamViewTex[2]))
		{
			// Saving needs at least one placed block; with none the press is ignored.
			if(BuildTransform.childCount != 0)
			{
				Selectbox = !Selectbox;
				saveMode = true;
				toolbarInt = 8;
			}
		}
		if(GUI.Button(loadingRect, CamViewTex[3]))
		{
			// Load opens even on an empty build. Pressing either button while the grid is open
			// closes it, and the mode of the last button pressed is kept.
			Selectbox = !Selectbox;
			saveMode = false;
			toolbarInt = 8;
		}
		if(GUI.Button(playRect, CamViewTex[4]))
			if(GameObject.FindWithTag("Respawn") && GameObject.FindWithTag("Finish"))
			{
				PR.gameObject.SetActive(true);
				// Started on the play camera: this object is switched off below, which would stop
				// the coroutine before it clears its message.
				PR.StartCoroutine(XBuild.Test());
				PR.Reset();
				// With this object inactive, its OnGUI and Update stop until something activates
				// it again.
				gameObject.SetActive(false);
			} else
				StartCoroutine(XBuild.TestFailed());
		if(GUI.Button(uploadRect, CamViewTex[5]))
		{
			Toolbox = false;
			toolbarInt = 8;
			// Each press flips Frame between active and inactive and hides the tool grid.
			Frame.gameObject.SetActive(!Frame.gameObject.activeSelf);
		}
		if(GUI.Button(exitRect, CamViewTex[6]))
			StartCoroutine(XBuild.RemoveBlocks());
		
		levelNameInt = GUI.SelectionGrid(namingRect ,levelNameInt, levelNamesStringArray, 2);
		// A picked slot saves or loads the level under its name, then the slot grid slides out.
		if(levelNameInt != 8)
		{
			if(saveMode)
			{
				// Marks the slot at once, so the grid shows it as used without rereading prefs.
				StartCoroutine(XBuild.Build(levelNameInt));
				levelNamesStringArray[levelNameInt] = OverrideTex;
			} else
				StartCoroutine(XBuild.Load(levelNameInt));
			Selectbox = false;
			levelNameInt = 8;
		}
	}
	
	public void Update()
	{
		// The tool grid hangs under its toggle while Toolbox is on; the slot grid comes in from the
		// right to the middle while Selectbox is on (on a wide screen further right it would lie
		// under the help and home buttons).
		playerRect.y = Mathf.SmoothDamp(playerRect.y, Toolbox ? windowRect.height : -6 * SelectionSize - 5, ref SmoothSpeed, 0.2f);
		// Example: width 1000 and unit 200 give a 300-wide grid, which rests at x 350 and hides at
		// x 1005.
		namingRect.x = Mathf.SmoothDamp(namingRect.x, Selectbox ? (Screen.width - namingRect.width) / 2 : Screen.width + 5, ref SmoothSpeed2, 0.2f);
		
		// A tap in the build area that does not move (a moving touch pans the camera): on a placed
		// block it removes the block, on the build plane it puts the chosen block on the whole-unit
		// grid at height 0, where BuildX.Load puts blocks too. Taps on the open publish frame are its own.
		if(Input.GetMouseButtonDown(0))
			place = !Selectbox && !Frame.gameObject.activeSelf && activeRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		// Only the first touch is checked. With a mouse there are no touches, so place holds until
		// release.
		if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
			place = false;
		RaycastHit hit;
		// The ray is cast from the release point, not the press point.
		if(place && Input.GetMouseButtonUp(0) && Physics.Raycast(MainCam.ScreenPointToRay(Input.mousePosition), out hit))
		{
			place = false;
			// Only direct children of BuildTransform count as blocks to remove; any other hit
			// falls through to the placement check.
			if(hit.transform.parent == BuildTransform)
				Destroy(hit.transform.gameObject);
			else if(hit.transform.tag == "BuildPlane" && toolbarInt < 8)
			{
				// y is set to 0 in world space before converting to local space. Then x and z are
				// rounded to whole local units: a hit at local (2.4, 0, -1.6) gives (2, 0, -2).
				// Mathf.Round sends halves to the even number, so 2.5 gives 2.
				Vector3 cell = BuildTransform.InverseTransformPoint(new Vector3(hit.point.x, 0, hit.point.z));
				// The index comes from the toolbarTextures grid, so toolbarGameObjects must be in
				// the same order to place the pictured block.
				curhold = (Transform)Instantiate(toolbarGameObjects[toolbarInt]);
				curhold.parent = BuildTransform;
				curhold.localPosition = new Vector3(Mathf.Round(cell.x), cell.y, Mathf.Round(cell.z));
			}
		}
	}
	
	public void Main()
	{
		// Hides the text line shown above the on-screen keyboard.
		TouchScreenKeyboard.hideInput = true;
	}
}
