/*
 * Draws a full-screen window titled Game paused whose single control is a Quality button that only
 * prints a line when clicked; Start sizes the button and window once.
 */
using UnityEngine;

public class Gui : MonoBehaviour
{
 
    public Texture[] btnTexture;
    
    public Rect buttonRect;
    public Rect windowRect;
 
    // Use this for initialization
    void Start()
    {
	

		// A dpi of 0 means unknown; the button then becomes a strip 10 px narrower than the screen
		// and a tenth of its height tall.
		if (Screen.dpi != 0) buttonRect = new Rect(20, 
                          20, 
                          Screen.dpi/2, 
                          Screen.dpi/2);
		else buttonRect = new Rect(5, 
		                              Screen.height/15, 
		                              Screen.width-10, 
		                              Screen.height/10);
       windowRect = new Rect(0, 0, Screen.width, Screen.height);
    }
 
    void OnGUI()
    {
		if  (btnTexture == null)
			Debug.LogError("Please assign textures on the inspector");
		else windowRect = GUI.Window(0, windowRect, DoMyWindow, "Game paused");
    }
    
    void DoMyWindow(int windowID) {
    
   		if (GUI.Button(buttonRect, "Quality")) 
	        print("Got a click");
	}

	void Main () {
		
	}
}
