using UnityEngine;

/// <summary>
/// Start, Update and Main are empty, so attaching this does nothing.
/// </summary>
public class GUIInput : MonoBehaviour {
	// Use this for initialization
	void  Start (){
	
	}
	
	// Update is called once per frame
	void  Update (){
	
	}
	void Main () {
		
	}
}
