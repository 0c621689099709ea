/*
 * Loads, on Start, a Vector3 array keyed by LevelName and the string array keyed LevelNamesArray.
 */
using UnityEngine;

public class GetArrays : MonoBehaviour {

	public Vector3[] levelObjects;
	public string LevelName;
	public PlayerPrefsX PrefsX;
	public string[] levelNames;
	// Use this for initialization
	void  Start (){
		levelObjects = PlayerPrefsX.GetVector3Array(LevelName);
		levelNames = PlayerPrefsX.GetStringArray("LevelNamesArray");
	}
	
	void Main () {
		
	}
}
