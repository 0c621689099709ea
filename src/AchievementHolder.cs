/*
 * Keeps a single persistent holder across scene loads, loads an eight-flag achievement array from
 * player prefs or saves an all-false one, and stores a pixel unit equal to one tenth of the screen
 * height.
 */
using System;
using UnityEngine;

[Serializable]
public class AchievementHolder :  MonoBehaviour
{
    private int ppi;
    
    public PlayerPrefsX prefs;
    private bool[] achievements;

    public AchievementHolder()
    {
        achievements = new bool[8];
    }
    
    public virtual void  Awake ()
    {
        DontDestroyOnLoad(transform.gameObject);
        // The tag search includes this object, so any count above one means another holder already
        // exists.
        GameObject[] objs = GameObject.FindGameObjectsWithTag("AchHolder");
        if (objs.Length > 1)
            Destroy(this.gameObject);
        achievements = new bool[8];
        if (PlayerPrefs.HasKey("Achievements"))
            achievements = PlayerPrefsX.GetBoolArray("Achievements");
        else
        {
            for (int i = 0; i < 8; i++)
            {
                achievements[i] = false;
                PlayerPrefsX.SetBoolArray("Achievements", achievements);
            }
        }
        
        // Height Proportional to Screen Height.
        ppi = Screen.height / 10;
        // For example, a 1080-pixel-high screen stores 108.
        PlayerPrefs.SetInt("PPI", ppi);
        PlayerPrefs.Save();
    }
}
