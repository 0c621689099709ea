/*
 * Also runs in edit mode. When spawnPending is set, it adds a ScoreSystem instance to each direct
 * child of every target, then clears the flag so each request spawns once.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class ScoreSystemSpawner : MonoBehaviour {
	public bool spawnPending;
	public Transform scoreSystemPrefab;
	public Transform[] targetTransforms;
	
	public virtual void Update ()
	{
		if (spawnPending)
		{
			foreach (Transform target in targetTransforms )
			{
				foreach ( Transform t in target )
				{
					GameObject go;
					go = (GameObject) Instantiate( scoreSystemPrefab.gameObject );
					go.transform.parent = t;
					go.transform.position = t.position;
					go.transform.name = "ScoreSystem";
				}
			}
			
			spawnPending = false;
		}
	}
	
		 	
 	public virtual void Main () 
 	{
 	
 	}
}
