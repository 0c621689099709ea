/*
 * Main menu driven by pressing and releasing on text entries. While the button is held, every
 * entry returns to x -7 and the one under the cursor slides to -6.25. After release, an entry left
 * out of place starts a fade to its screen, and a click on the first trigger opens Settings.
 */
using System;
using UnityEngine;


[Serializable]
public class Menu : MonoBehaviour
{
	public AnimTrans GUIF;

	public Transform[] Text;

	public int help;

	public Transform[] Trigger;

	private float Dpi;

	public Transform Title;

	public Camera cam;

	public virtual void Start()
	{
		// Integer division: a 1080-pixel-high screen gives 108, so each trigger is 162 pixels
		// square.
		Dpi = Screen.height / 10;
		Trigger[0].guiTexture.pixelInset = new Rect(0f, 0f, Dpi * 1.5f, Dpi * 1.5f);
		Trigger[1].guiTexture.pixelInset = new Rect(0f, 0f, Dpi * 1.5f, Dpi * 1.5f);
	}

	public virtual void Update()
	{
		if (Input.GetMouseButton(0))
		{
			for (int j = 0; j < Text.Length; j++)
			{
				Vector3 entryPosition = Text[j].localPosition;
				entryPosition.x = -7;
				Text[j].localPosition = entryPosition;
			}
			RaycastHit raycastHit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out raycastHit) && raycastHit.transform.parent == Text[0].parent)
			{
				Vector3 hitPosition = raycastHit.transform.localPosition;
				hitPosition.x = -6.25f;
				raycastHit.transform.localPosition = hitPosition;
			}
		}
		if (!Input.GetMouseButton(0) && !(Text[0].localPosition.x <= -7f))
		{
			// Players who have reached LevelState 2 go to the level picker. All others, including
			// those with no saved key, are reset to 1, saved and sent to the tutorial.
			if (PlayerPrefs.GetInt("LevelState") >= 2)
			{
				GUIF.Fade(2, "Levels2");
			}
			else
			{
				if (PlayerPrefs.GetInt("LevelState") < 2 || !PlayerPrefs.HasKey("LevelState"))
				{
					PlayerPrefs.SetInt("LevelState", 1);
					PlayerPrefs.Save();
					GUIF.Fade(2, "Tutorial");
				}
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			if (Trigger[0].guiTexture.HitTest(Input.mousePosition))
			{
				GUIF.Fade(2, "Settings");
			}
		}
		// Text[1] and Text[2] open BuildLevels and Thank in the same way.
		if (!Input.GetMouseButton(0) && !(Text[1].localPosition.x <= -7f))
		{
			GUIF.Fade(2, "BuildLevels");
		}
		if (!Input.GetMouseButton(0) && !(Text[2].localPosition.x <= -7f))
		{
			GUIF.Fade(2, "Thank");
		}
	}
}
