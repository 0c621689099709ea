/*
 * Animates a material by moving its texture offset through 36 cells of an 8-column sheet, one cell
 * per physics step while Anim is true.
 */
using UnityEngine;

[System.Serializable]
public class AnimWebStat : MonoBehaviour {
	
	
	private Vector2[] Chunk;
	public bool Anim;
	
	public Material AnimMat;
	
	private int count;
	
		
	public int conStat;
		
	void Start () {
		
	Chunk = new Vector2[36];
	for (int i = 0; i < 36; i++)
	{
		
		 // Cell i uses column i%8 and rows going down from 0.875; for example, i=10 gives (0.25,
		 // 0.75), and the last row holds four cells.
		 if (i < 8)
			Chunk[i] = new Vector2(i*.125f, .875f);
		
		else if (i > 7 && i < 16)
			Chunk[i] = new Vector2((i-8)*.125f, .75f);
		
		else if (i > 15 && i < 24)
			Chunk[i] = new Vector2((i-16)*.125f, .625f);
		
		else if (i > 23 && i < 32)
			Chunk[i] = new Vector2((i-24)*.125f, .5f);
		
		else if (i > 31 && i < 36)
			Chunk[i] = new Vector2((i-32)*.125f, .375f);
		
		
	}
	
	}
	
		
	void FixedUpdate() {
		
		if (Anim)
		{
		// The counter wraps after cell 35.
		if (count > 35) count = 0;
		AnimMat.mainTextureOffset = Chunk[count];
		count++;
		}
		
		
	}
 
}
