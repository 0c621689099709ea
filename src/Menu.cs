using System;
using System.Runtime.CompilerServices;
using System.Runtime;
using UnityEngine;
using Boo.Lang.Runtime;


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
		// One tenth of screen height, so the two trigger buttons are 15% of screen height square
		// on any device.
		Dpi = Screen.height / 10;
		((Component)(GUITexture)((Component)Trigger[0]).GetComponent(typeof(GUITexture))).guiTexture.pixelInset = new Rect(0f, 0f, Dpi * 1.5f, Dpi * 1.5f);
		((Component)(GUITexture)((Component)Trigger[1]).GetComponent(typeof(GUITexture))).guiTexture.pixelInset = new Rect(0f, 0f, Dpi * 1.5f, Dpi * 1.5f);
	}

	public virtual void Update()
	{
		Transform[] array;
		int num;
		Vector3 vector;
		float num2;
		Vector3 position;
		if (Input.GetMouseButton(0))
		{
			int j = 0;
			array = Text;
			for (int length = array.Length; j < length; j++)
			{
				// While held, every menu entry resets to -7 and only the one under the pointer
				// slides to -6.25.
				num = -7;
				vector = array[j].localPosition;
				float num3 = (vector.x = num);
				Vector3 localPosition = (array[j].localPosition = vector);
			}
			RaycastHit raycastHit = default(RaycastHit);
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out raycastHit) && raycastHit.transform.parent == Text[0].parent)
			{
				num2 = -6.25f;
				position = raycastHit.transform.localPosition;
				float num4 = (position.x = num2);
				Vector3 localPosition2 = (raycastHit.transform.localPosition = position);
			}
		}
		// On release an entry still out of its -7 rest position is the one chosen; this fires each
		// frame until the fade moves off this screen.
		if (!Input.GetMouseButton(0) && !(Text[0].localPosition.x <= -7f))
		{
			// Players who have passed the first level go to level select, everyone else to the
			// tutorial.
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
			if (((GUIElement)((Component)(GUITexture)((Component)Trigger[0]).GetComponent(typeof(GUITexture))).guiTexture).HitTest(Input.mousePosition))
			{
				GUIF.Fade(2, "Settings");
			}
		}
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
