// The Levels2 scene: a placeholder until its issue lands.
using UnityEngine;

public static partial class Scenes
{
	static void Levels2()
	{
		Obj("Levels2");
	}
}
