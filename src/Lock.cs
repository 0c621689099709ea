using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;


/// <summary>
/// Hides locked level tiles and fills earned stars from saved progress.
/// </summary>
[Serializable]
public class Lock : MonoBehaviour
{
	public PlayerPrefsX Xbuild;

	public int levelCountInt;

	private int LevelState;

	public int[] loadStars;

	public Transform LSGO;

	public Transform[] LevelsTF;

	public Material fullstarmat;

	public string[] levelCountStr;

	public Hashtable h;

	public virtual void Start()
	{
		if (PlayerPrefs.HasKey("StarsState"))
		{
			// Saved stars replace the inspector array; on first run the inspector values are saved
			// as the default.
			loadStars = PlayerPrefsX.GetIntArray("StarsState");
		}
		else
		{
			PlayerPrefsX.SetIntArray("StarsState", loadStars);
		}
		if (!PlayerPrefs.HasKey("LevelState"))
		{
			PlayerPrefs.SetInt("LevelState", 1);
			LevelState = 1;
		}
		else
		{
			LevelState = PlayerPrefs.GetInt("LevelState");
		}
		// Unlocked count is capped by MaxLevel.
		if (LevelState > PlayerPrefs.GetInt("MaxLevel"))
		{
			LevelState = PlayerPrefs.GetInt("MaxLevel");
		}
		// Walks all 120 tiles; LevelsTF and loadStars must hold at least 120 entries. Tile num is
		// unlocked when num + 1 is within LevelState.
		int num = 119;
		while (num >= 0)
		{
			if (num + 1 > LevelState)
			{
				// The lock icon is moved out to LSGO before its tile is destroyed so the icon
				// remains.
				LevelsTF[num].FindChild("Locked").parent = LSGO;
				UnityEngine.Object.Destroy(((Component)LevelsTF[num]).gameObject);
			}
			else
			{
				((Component)LevelsTF[num].FindChild("Locked")).gameObject.SetActive(false);
				Transform transform = LevelsTF[num].FindChild("ScoreSystem");
				// A star count of 1 to 3 fills that many stars; any other value leaves all empty.
				if (loadStars[num] == 1)
				{
					((Component)transform.FindChild("Star1")).renderer.material = fullstarmat;
				}
				if (loadStars[num] == 2)
				{
					((Component)transform.FindChild("Star1")).renderer.material = fullstarmat;
					((Component)transform.FindChild("Star2")).renderer.material = fullstarmat;
				}
				if (loadStars[num] == 3)
				{
					((Component)transform.FindChild("Star1")).renderer.material = fullstarmat;
					((Component)transform.FindChild("Star2")).renderer.material = fullstarmat;
					((Component)transform.FindChild("Star3")).renderer.material = fullstarmat;
				}
			}
			num--;
		}
	}
}
