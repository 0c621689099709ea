// The BuildLevels scene: a placeholder until its issue lands.
using UnityEngine;

public static partial class Scenes
{
	static void BuildLevels()
	{
		Obj("BuildLevels");
	}
}
