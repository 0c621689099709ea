using UnityEngine;

/// <summary>
/// Attaches to a scene object but does nothing each frame.
/// </summary>
public class TutScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
