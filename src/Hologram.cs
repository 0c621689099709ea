using System;
using System.Runtime.CompilerServices;
using System.Runtime;
using UnityEngine;
using Boo.Lang.Runtime;


[Serializable]
public class Hologram : MonoBehaviour
{
	public Material HoloMat;

	public virtual void Update()
	{
		// Scrolls the texture one unit per second; the shared material changes for every object
		// using it.
		float num = HoloMat.mainTextureOffset.x + Time.deltaTime;
		Vector2 mainTextureOffset = HoloMat.mainTextureOffset;
		float num2 = (mainTextureOffset.x = num);
		Vector2 vector = (HoloMat.mainTextureOffset = mainTextureOffset);
	}
}
