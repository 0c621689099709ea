// The start: plays Unity's part. It registers the scenes the scripts name, loads the first one
// and runs the typed commands (see README) read from standard input, one a line.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string scene = "Intro";
		for (int i = 0; i < args.Length; i++)
			if (args[i] == "--carousel" && i + 1 < args.Length) Scenes.Carousel = args[++i];
			else scene = args[i];
		string[] screen = (Environment.GetEnvironmentVariable("SCREEN") ?? "960x640").Split('x');
		Scenes.Start(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt",
			Environment.GetEnvironmentVariable("SOCIAL_USER"),
			Environment.GetEnvironmentVariable("LEVEL_SERVER"), scene, int.Parse(screen[0]), int.Parse(screen[1]));
		Host.Pace = 0.1;
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!Host.Command(line)) return 0;
		Host.Quit();
		return 0;
	}
}
