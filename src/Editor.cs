/*
 * Holds inspector references to a level-select object and two materials, with no behavior.
 */
using UnityEngine;

[System.Serializable]
public class Editor : MonoBehaviour {
	public Transform LevelSelectObject;
	public Material EndMat;
	public Material GoMaterial;
	
	public virtual void Main () 
 	{
	
	}
	
}
