/*
 * Drives a full-screen GUITexture overlay used for scene transitions. Start stretches the overlay
 * over the screen and applies saved music pitch and volume to an attached AudioSource. Each Update
 * moves alpha down in mode 1, or up to 0.6 in mode 2. On reaching 0.6 it either loads SceneLoad or
 * switches back to mode 1. Fade sets the mode and target, and Escape calls it with returnstring.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimTrans :  MonoBehaviour
{
    private Transform GUIFade;
    private GUITexture GUIFadeGT;
    public string SceneLoad;
    public int Anim;
    public Settings2 Sett;
    public string returnstring;
    
    public AnimTrans()
    {
    }
    
    public virtual void  Start ()
    {
        GUIFade = transform;
        GUIFadeGT = ((GUITexture) GUIFade.GetComponent(typeof(GUITexture))).guiTexture;
        GUIFadeGT.pixelInset = new Rect(-1, 0, Screen.width + 1, Screen.height);
        Anim = 1;
    
        if(PlayerPrefs.HasKey("MusicSpeed") && PlayerPrefs.HasKey("MusicVolume") && ((AudioSource) GUIFade.GetComponent(typeof(AudioSource))) != null)
        {
            ((AudioSource) GUIFade.GetComponent(typeof(AudioSource))).audio.pitch = PlayerPrefs.GetFloat("MusicSpeed");
            ((AudioSource) GUIFade.GetComponent(typeof(AudioSource))).audio.volume = PlayerPrefs.GetFloat("MusicVolume");
        }
        
        // With no saved volume, the music plays at half volume.
        if(!PlayerPrefs.HasKey("MusicVolume") && ((AudioSource) GUIFade.GetComponent(typeof(AudioSource))) != null)
            ((AudioSource) GUIFade.GetComponent(typeof(AudioSource))).audio.volume = 0.5f;
        
        if (Application.loadedLevelName == "Tutorial")
            ((AudioSource) GUIFade.GetComponent(typeof(AudioSource))).audio.pitch = 1;
        
        if (Application.loadedLevelName == "Thank")
        { 
            // In the Thank scene, pitch above 1.1 drops to 1.09 and pitch below 0.9 rises to 0.9,
            // so 1.5 becomes 1.09.
            if (((AudioSource) GUIFade.GetComponent(typeof(AudioSource))).audio.pitch > 1.1f)
                ((AudioSource) GUIFade.GetComponent(typeof(AudioSource))).audio.pitch = 1.09f;
            
            else if (((AudioSource) GUIFade.GetComponent(typeof(AudioSource))).audio.pitch < 0.9f)
                    ((AudioSource) GUIFade.GetComponent(typeof(AudioSource))).audio.pitch = 0.9f;
        }
        
        if (QualitySettings.antiAliasing > 0)
            Camera.main.renderingPath = RenderingPath.Forward;
        
        Application.targetFrameRate = -1;
        
    }
    
    public virtual void  Update ()
    {
        // Escape starts a fade toward returnstring only when one is set.
        if (Input.GetKeyDown(KeyCode.Escape) && returnstring != string.Empty)
        {
            Fade(2, returnstring);
        }

        if (Anim == 1)
        {
            if (GUIFadeGT.color.a > 0)
            {
                // At 0.9 alpha per second, a fully opaque overlay clears in about 1.1 seconds.
                float alpha = GUIFadeGT.color.a - Time.deltaTime * 0.9f;
                Color color = GUIFadeGT.color;
                color.a = alpha;
                GUIFadeGT.color = color;
            }
        }
    
        if (Anim == 2)
        { 
            if (GUIFadeGT.color.a < 0.6f)
            {
                float alpha = GUIFadeGT.color.a + Time.deltaTime * 0.9f;
                Color color = GUIFadeGT.color;
                color.a = alpha;
                GUIFadeGT.color = color;
            }
        }
        
        if (Anim == 2)
        {
            // Once the overlay reaches 0.6 alpha, preferences are saved through Sett when present,
            // then the target scene loads.
            if (GUIFadeGT.color.a >= 0.6f && SceneLoad != string.Empty)
            {
                if (Sett != null)
                    Sett.SavePrefs();

                Application.LoadLevel(SceneLoad);
            }
        }
        
        // With no target scene, reaching 0.6 alpha reverses the fade and gives a brief dimming.
        if (Anim == 2)
            if (GUIFadeGT.color.a >= 0.6f && SceneLoad == string.Empty)
                Anim = 1;
    
    }
    
    /// <summary>
    /// Request 1 clears the overlay and 2 darkens it toward loading scene; other values leave alpha
    /// unchanged.
    /// </summary>
    public virtual void  Fade (int request, string scene)
    {
        Anim = request;
        SceneLoad = scene;
    }
    
    public virtual void FadeCustom (int nom)
    {
    }
}
