/*
 * Holds two integer move counts that are set in the inspector; Main does nothing.
 */
using UnityEngine;

[System.Serializable]
public class MovesValue : MonoBehaviour {
	public int MovesThreeS;
	public int MovesTwoS;

	public void Main(){
	}
}
