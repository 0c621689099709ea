/*
 * Runs a screen that returns to Menu when its audio ends or Escape is pressed. It loads
 * LevelToLoad when a touch starts on the Skip button and ends without leaving a small box around
 * its start point. Start sizes the button and its text from a stored pixel-density value.
 */
using UnityEngine;
 
[System.Serializable]
public class LevelCheck : MonoBehaviour
{
	private string BlockTag;
	
	private Rect TempRect;
	private int TouchState = 0;
	
	public AnimTrans2 GUIF;
	public AnimTrans GUIF2;
	public string LevelToLoad;
	public GUITexture Skip;
	public GUIText SkpTxt;
	private int ppi;
	public AudioSource audioSource;
	public void Start () 
	{
		// Without a PPI key, ppi stays 0 and the button and its text get zero size.
		if(PlayerPrefs.HasKey("PPI"))
				ppi = PlayerPrefs.GetInt("PPI");
		
		// Centred on the texture's position. With ppi 100 the inset is 300 by 100 pixels starting
		// at x -150, and the text is 80 pixels high.
		Skip.pixelInset = new Rect(-ppi * 1.5f, ppi * 0.5f, ppi * 3, ppi);
		SkpTxt.fontSize = (int)(ppi * 0.8f);
		Vector2 offset = SkpTxt.pixelOffset;
		offset.y = ppi * 0.9f;
		SkpTxt.pixelOffset = offset;
		
	}
	
	public void Update()
	{
		if(audioSource != null)
			if(audioSource.audio.isPlaying == false)
			{
				Application.targetFrameRate = 30;
				GUIF2.Fade(2, "Menu");
			}
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.targetFrameRate = 30;
			GUIF2.Fade(2, "Menu");
		}
		
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				// A 30-pixel box around the touch start; moving out of it drops TouchState back to
				// 0.
				TempRect =  new Rect(Input.GetTouch(0).position.x - 15, Input.GetTouch(0).position.y - 15, 30,30);
			
				
				if(Skip.HitTest(Input.GetTouch(0).position))
					TouchState = 1;
			}
		}
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Moved)
				if(!TempRect.Contains(Input.GetTouch(0).position))
					TouchState = 0;
		}
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				switch(TouchState)
				{
					// GUIF is used when it is set, otherwise GUIF2.
					case 1:
						if(GUIF != null)
							GUIF.Fade(2, LevelToLoad);
						else 
							GUIF2.Fade(2,LevelToLoad);
						break;
					case 0:
						break;
				}
			}
		}
	}
}
