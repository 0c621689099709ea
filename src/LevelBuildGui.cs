/*
 * Shows a bottom tool window of block buttons, a draggable Test window, a camera toggle and a tool
 * grid, all drawn with IMGUI. Start sizes them from a sixth of the screen width. Clicking the tool
 * window's top strip slides it between a hidden and a shown height, and each block button stores
 * its texture index in BlockSelection.
 */
using UnityEngine;

[System.Serializable]
public class LevelBuildGui : MonoBehaviour
{
	
	public bool toggleCam = false;
	public Texture[] CamViewTex;
	public int BlockSelection = 0;
	public Texture[] TextureArray;
	
	public Rect windowRect;
	public Rect playerRect;
	
	public float SelectionSize;
	
	public float ReservedSpace;
	public float HideSpace;
	
	public bool MenuActive = false;
	
	public string levelCode;
	
	public GameObject[] objects;
	
	public int toolbarInt;
	public Texture[] toolbarTextures;
	
	
	public void Start () 
	{
		// Integer division: a 600-pixel-wide screen gives 100. On an 800-pixel-high screen,
		// ReservedSpace is 680 and HideSpace is 780. When shown, the 120-high window ends exactly
		// at the bottom edge; when hidden, only its 20-pixel strip stays on screen.
		SelectionSize = Screen.width / 6;
		
		ReservedSpace = Screen.height - 20 - SelectionSize;
		HideSpace = Screen.height - 20;
		windowRect = new Rect(0,
						  Screen.height - 20,
						  Screen.width,
						  SelectionSize + 20);
		playerRect = new Rect(0,
						  0,
						  SelectionSize,
						  3 * SelectionSize + 20);
	}
	
	public void OnGUI()
	{
		// GUI.Window returns the window's rect after any drag, so storing it keeps the window's
		// position across frames.
		windowRect = GUI.Window (0, windowRect, DoMyWindow1, "Tools");
		playerRect = GUI.Window (1, playerRect, DoMyWindow2, "Test");
		
		// The toggle shows CamViewTex[1] while on and CamViewTex[0] while off.
		if(toggleCam)
			toggleCam = GUI.Toggle(new Rect (10, 10, SelectionSize * 0.75f, SelectionSize * 0.75f), toggleCam, CamViewTex[1]);
		else
			toggleCam = GUI.Toggle(new Rect (10, 10, SelectionSize * 0.75f, SelectionSize * 0.75f), toggleCam, CamViewTex[0]);
		
		toolbarInt = GUI.SelectionGrid (new Rect(25, 25, 100, SelectionSize), toolbarInt, toolbarTextures, 2);
		
	}
	
	public void DoMyWindow1 (int windowID) {
		// The strip button covers the window's top 20 pixels. Each click swaps the window between
		// the two heights set in Start.
		if(GUI.Button(new Rect(0,0,Screen.width,20),""))
		{
			if(!MenuActive)
			{
				windowRect.y = ReservedSpace;
				MenuActive = !MenuActive;
			} else
			{
				windowRect.y = HideSpace;
				MenuActive = !MenuActive;
			}
		}
		
		// The buttons run left to right but set indexes 1, 4, 5, 2, 3 and 0, each matching the
		// texture it shows.
		if(GUI.Button(new Rect(0,20,SelectionSize,SelectionSize), TextureArray[1]))
		{
			BlockSelection = 1;
		}
		if(GUI.Button(new Rect(SelectionSize,20,SelectionSize,SelectionSize), TextureArray[4]))
		{
			BlockSelection = 4;
		}
		if(GUI.Button(new Rect(2 * SelectionSize,20,SelectionSize,SelectionSize), TextureArray[5]))
		{
			BlockSelection = 5;
		}
		if(GUI.Button(new Rect(3 * SelectionSize, 20, SelectionSize, SelectionSize), TextureArray[2]))
		{
			BlockSelection = 2;
		}
		if(GUI.Button(new Rect(4 * SelectionSize, 20, SelectionSize, SelectionSize), TextureArray[3]))
		{
			BlockSelection = 3;
		}
		if(GUI.Button(new Rect(5 * SelectionSize, 20, SelectionSize, SelectionSize), TextureArray[0]))
		{
			BlockSelection = 0;
		
			Build();
		}

	}
	
	public void DoMyWindow2 (int windowID) {
        // Only the top 20 pixels of the Test window act as a drag handle.
        GUI.DragWindow (new Rect (0,0, SelectionSize, 20));
    }
	
	public void Build() { }
}
