// Starts the game as the example does, with fresh prefs, and drives it with typed commands.
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	/// <summary>Loads the scene with an empty prefs file (or the given lines of one).</summary>
	public static void Start(string scene, string socialUser = null, string levelServer = null, string carousel = "LevelMenu", int width = 960, int height = 640)
	{
		string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + System.Guid.NewGuid().ToString("N") + ".txt");
		Host.Out = null;
		Scenes.Carousel = carousel;
		Scenes.Start(prefs, socialUser, levelServer, scene, width, height);
	}

	static Process server;

	static Play() { AppDomain.CurrentDomain.ProcessExit += (s, e) => Stop(); }

	/// <summary>A fresh level server on a free loopback port (or that port): "127.0.0.1:PORT". It is stopped by the next call or at the end.</summary>
	public static string Server(int port = 0)
	{
		Stop();
		// The tests run from tests/bin/CONFIG/TFM; the server is built beside them in stubs/LevelServer/bin/CONFIG/TFM.
		string bin = AppContext.BaseDirectory.TrimEnd('/', '\\'), tfm = Path.GetFileName(bin), config = Path.GetFileName(Path.GetDirectoryName(bin));
		string dll = Path.GetFullPath(Path.Combine(bin, "../../../../stubs/LevelServer/bin", config, tfm, "LevelServer.dll"));
		server = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" " + port) { RedirectStandardOutput = true, UseShellExecute = false });
		string line = server.StandardOutput.ReadLine() ?? "";
		Assert.StartsWith("listening on ", line);
		return line.Substring("listening on ".Length);
	}

	static void Stop()
	{
		if (server == null) return;
		try { server.Kill(); } catch (InvalidOperationException) { }
		server.Dispose();
		server = null;
	}

	public static void Do(params string[] commands)
	{
		foreach (string c in commands) Host.Command(c);
	}

	public static Transform Find(string name) { return Host.Find(name).transform; }

	/// <summary>True when some printed line so far contains the text.</summary>
	public static bool Printed(string text) { return Host.Lines.Exists(l => l.Contains(text)); }
}
