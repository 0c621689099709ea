/*
 * Scrolls the material's texture offset sideways by elapsed seconds every frame.
 */
using System;
using UnityEngine;


[Serializable]
public class Hologram : MonoBehaviour
{
	public Material HoloMat;

	public virtual void Update()
	{
		Vector2 offset = HoloMat.mainTextureOffset;
		offset.x += Time.deltaTime;
		HoloMat.mainTextureOffset = offset;
	}
}
