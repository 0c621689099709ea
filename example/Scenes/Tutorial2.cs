// The Tutorial2 scene: a placeholder until its issue lands.
using UnityEngine;

public static partial class Scenes
{
	static void Tutorial2()
	{
		Obj("Tutorial2");
	}
}
