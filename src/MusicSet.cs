/*
 * Keeps one music object alive across scene loads and applies the saved pitch and volume at start.
 * It fades the music out and destroys the object once certain scenes are loaded.
 */
using UnityEngine;
	
[System.Serializable]
public class MusicSet : MonoBehaviour {

	public bool FadeOut;
	public void Awake(){

		DontDestroyOnLoad (transform.gameObject);
		if(PlayerPrefs.HasKey("MusicSpeed")&&PlayerPrefs.HasKey("MusicVolume")&&(AudioSource)transform.GetComponent(typeof(AudioSource))!=null)
		{
			((AudioSource)transform.GetComponent(typeof(AudioSource))).audio.pitch=PlayerPrefs.GetFloat("MusicSpeed");
			((AudioSource)transform.GetComponent(typeof(AudioSource))).audio.volume=PlayerPrefs.GetFloat("MusicVolume");
		}
		// With no saved volume, playback starts at half volume.
		if(!PlayerPrefs.HasKey("MusicVolume"))
			((AudioSource)transform.GetComponent(typeof(AudioSource))).audio.volume=0.5f;


		// In Tutorial the volume starts at 0, so on the first Update the fade finds it below 0.01
		// and destroys the object at once.
		if(Application.loadedLevelName=="Tutorial")
			((AudioSource)transform.GetComponent(typeof(AudioSource))).audio.volume=0;

		GameObject[] players= GameObject.FindGameObjectsWithTag("MusicCont");
		// A second object tagged MusicCont means a copy from an earlier scene is already playing,
		// so this newer one removes itself.
		if(players.Length>1)
		{
			Destroy(this.gameObject);
		}

		
	}
	public void Update() {
		if(FadeOut)
		{
			// The volume drops by 0.9 per second, so a volume of 0.5 fades out in about 0.55 s
			// before the object is destroyed.
			if(((AudioSource)transform.GetComponent(typeof(AudioSource))).audio.volume>=0.01f)
				((AudioSource)transform.GetComponent(typeof(AudioSource))).audio.volume=((AudioSource)transform.GetComponent(typeof(AudioSource))).audio.volume-Time.deltaTime*0.9f;
			else
				Destroy(this.gameObject);
		}
		else if(Application.loadedLevelName=="Thank"||Application.loadedLevelName=="Tutorial"||Application.loadedLevelName=="Tutorial2"||Application.loadedLevelName=="BuildLevels")
		{
			FadeOut=true;
		}
		
	}

	public void Main(){
	}
}
