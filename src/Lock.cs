/*
 * Builds the level grid from saved progress. It loads per-level star counts and the unlocked level
 * count, caps that count at the saved MaxLevel, then walks the 120 tiles from last to first.
 * Locked tiles are destroyed after their Locked marker is moved under LSGO; unlocked tiles hide
 * the marker and fill in their earned stars.
 */
using System;
using System.Collections;
using UnityEngine;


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
			loadStars = PlayerPrefsX.GetIntArray("StarsState");
		}
		else
		{
			// When no stars are saved, the inspector-assigned array is written as the first save.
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
		// GetInt returns 0 for a missing MaxLevel key, which caps LevelState at 0 and locks every
		// tile.
		if (LevelState > PlayerPrefs.GetInt("MaxLevel"))
		{
			LevelState = PlayerPrefs.GetInt("MaxLevel");
		}
		// Walks all 120 tiles; LevelsTF and loadStars must hold at least 120 entries. Tile index is
		// unlocked when index + 1 is within LevelState.
		int index = 119;
		while (index >= 0)
		{
			if (index + 1 > LevelState)
			{
				// Reparenting first keeps the Locked marker alive when the tile is destroyed.
				LevelsTF[index].FindChild("Locked").parent = LSGO;
				UnityEngine.Object.Destroy(LevelsTF[index].gameObject);
			}
			else
			{
				LevelsTF[index].FindChild("Locked").gameObject.SetActive(false);
				Transform scoreSystem = LevelsTF[index].FindChild("ScoreSystem");
				// Star counts 1 to 3 fill that many stars with fullstarmat; any other value leaves
				// the stars as they are.
				if (loadStars[index] == 1)
				{
					scoreSystem.FindChild("Star1").renderer.material = fullstarmat;
				}
				if (loadStars[index] == 2)
				{
					scoreSystem.FindChild("Star1").renderer.material = fullstarmat;
					scoreSystem.FindChild("Star2").renderer.material = fullstarmat;
				}
				if (loadStars[index] == 3)
				{
					scoreSystem.FindChild("Star1").renderer.material = fullstarmat;
					scoreSystem.FindChild("Star2").renderer.material = fullstarmat;
					scoreSystem.FindChild("Star3").renderer.material = fullstarmat;
				}
			}
			index--;
		}
	}
}
