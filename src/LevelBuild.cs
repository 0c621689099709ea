using UnityEngine;

/// <summary>
/// Start and Main are empty, so this behaviour does nothing.
/// </summary>
public class LevelBuild : MonoBehaviour {

	// Use this for initialization
	void  Start (){
	
	}
	
	void Main () {
		
	}
}
