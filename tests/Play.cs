// Starts the game as the example does, with fresh prefs, and drives it with typed commands.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	/// <summary>Loads the scene with an empty prefs file (or the given lines of one).</summary>
	public static void Start(string scene, string socialUser = null, string levelServer = null, string carousel = "LevelMenu")
	{
		string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + System.Guid.NewGuid().ToString("N") + ".txt");
		Host.Out = null;
		Scenes.Carousel = carousel;
		Scenes.Start(prefs, socialUser, levelServer, scene);
	}

	public static void Do(params string[] commands)
	{
		foreach (string c in commands) Host.Command(c);
	}

	public static Transform Find(string name) { return Host.Find(name).transform; }

	/// <summary>True when some printed line so far contains the text.</summary>
	public static bool Printed(string text) { return Host.Lines.Exists(l => l.Contains(text)); }
}
