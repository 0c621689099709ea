using System;
using UnityEngine;

[Serializable]
public class Rail : MonoBehaviour
{
	// Texture lengths per second; PivotRearrange halves it while a split plays.
	public float speed = 0.75f;
	public Material RailMat;

	public virtual void Update()
	{
		// Scrolls the rail texture along the rail; every rail sharing the material moves with it.
		Vector2 offset = RailMat.mainTextureOffset;
		offset.y += speed * Time.deltaTime;
		RailMat.mainTextureOffset = offset;
	}
}
