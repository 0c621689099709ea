/*
 * Xunit tests drive the Settings and Thank scenes through step strings passed to Play.Do, then
 * check the music source's pitch and volume, PlayerPrefs keys, status texts and the loaded scene.
 * Settings tests cover the speed and volume knobs, the reverse tick, nickname submission against
 * the server address given to Play.Start, and the word filter. Thank tests cover the pitch it
 * holds, escaping to the menu, the dimming overlay and a pause-window button. Several tests set
 * PlayerPrefs after Play.Start and before the steps or reload that read them, so that order
 * matters.
 */
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class SettingsThankTests
{
	/// <summary>
	/// Carriage returns are stripped so the expected strings, written with bare "\n", compare
	/// equal.
	/// </summary>
	static string Text(string name) { return Host.Find(name).GetComponent<GUIText>().text.Replace("\r", ""); }
	/// <summary>
	/// The source is looked up on every access, so values checked after a reload come from whatever
	/// object then carries the GUIFade name.
	/// </summary>
	static AudioSource Music { get { return Host.Find("GUIFade").GetComponent<AudioSource>(); } }

	[Fact]
	public void KnobsSetPitchAndVolumeSavedOnMenuAndRestoredOnReturn()
	{
		Play.Start("Settings");
		// With these drags, the music reaches pitch 2 and volume 0; after the reload, the knobs
		// sit at x 0.8 and 0.1.
		Play.Do("drag SpeedKnob 864,470", "drag VolumeKnob 96,350");
		Assert.Equal(2, Music.pitch, 3);
		Assert.Equal(0, Music.volume, 3);
		Play.Do("tap Menu", "wait 1");
		Assert.Equal("Menu", Application.loadedLevelName);
		// Leaving through Menu stores both the pitch (MusicSpeed) and the knob position
		// (SliderSpeed).
		Assert.Equal(2, PlayerPrefs.GetFloat("MusicSpeed"), 3);
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("SliderSpeed"), 3);
		Play.Do("load Settings", "wait 0.1");
		Assert.Equal(0.8f, Play.Find("SpeedKnob").position.x, 3);
		Assert.Equal(0.1f, Play.Find("VolumeKnob").position.x, 3);
		Assert.Equal(2, Music.pitch, 3);
		Assert.Equal(0, Music.volume, 3);
	}

	[Fact]
	public void PauseAndQuitSaveOnlyDraggedSounds()
	{
		Play.Start("Settings");
		Play.Do("tap Reverse", "drag VolumeKnob 864,350", "pause");
		// MusicSpeed stays 1 although Reverse was tapped, because pause stores only the volume
		// that was dragged.
		Assert.Equal(1, PlayerPrefs.GetFloat("MusicSpeed"));
		Assert.Equal(1, PlayerPrefs.GetFloat("MusicVolume"), 3);
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("SliderVolume"), 3);
		Play.Do("drag SpeedKnob 96,470", "quit");
		// The speed drag is stored when the game quits, here as a negative value of -0.5.
		Assert.Equal(-0.5f, PlayerPrefs.GetFloat("MusicSpeed"), 3);
	}

	[Fact]
	public void ReverseTickSavedOnTutorialAndKeptOnReturn()
	{
		Play.Start("Settings");
		Play.Do("tap Reverse");
		Assert.Equal(-1, Music.pitch);
		Play.Do("tap Tutorial", "wait 1");
		Assert.Equal("Tutorial", Application.loadedLevelName);
		Play.Do("load Settings", "wait 0.1");
		// The reload restores both the tick texture and the reversed pitch, and a second tap sets
		// the pitch back to 1.
		Assert.Equal("TickOn", Host.Find("Reverse").GetComponent<GUITexture>().texture.name);
		Assert.Equal(-1, Music.pitch);
		Play.Do("tap Reverse");
		Assert.Equal(1, Music.pitch);
	}

	[Fact]
	public void NicknameNeedsSignedInPlayer()
	{
		Play.Start("Settings", "bob", Play.Server());
		// No GCname pref is set in this test, so the login prompt shows at once. Typing then only
		// updates the Nickname label and sends nothing.
		Assert.Equal("Log in to \n gamecenter first", Text("Status"));
		Play.Do("tap Textbox", "type Kvadro", "wait 0.1");
		Assert.Equal("Kvadro", Text("Nickname"));
		Assert.Equal("Log in to \n gamecenter first", Text("Status"));
		Assert.False(Play.Printed("log: nick"));
	}

	[Fact]
	public void OffensiveNicknameIsNotSent()
	{
		Play.Start("Settings", null, Play.Server());
		// GCname is set after start but before typing, which is what lets the nickname be sent.
		PlayerPrefs.SetString("GCname", "bob");
		Play.Do("tap Textbox", "type xstupidx", "wait 0.1");
		Assert.Equal("Nickname contains\n offensive words", Text("Status"));
		Assert.False(Play.Printed("log: nick"));
	}

	[Fact]
	public void NicknamePostedAnswersShownAndSaved()
	{
		Play.Start("Settings", null, Play.Server());
		PlayerPrefs.SetString("GCname", "bob");
		Play.Do("tap Textbox", "type", "wait 0.1");
		Assert.Equal("Nickname can't \nbe empty", Text("Status"));
		Play.Do("tap Textbox", "type Kvadro", "wait 0.1");
		Assert.Equal("Nickname changed", Text("Status"));
		// The same nickname typed under a different GCname is answered as taken.
		PlayerPrefs.SetString("GCname", "carol");
		Play.Do("tap Textbox", "type Kvadro", "wait 0.1");
		Assert.Equal("Nickname already\n taken", Text("Status"));
		Play.Do("tap Menu", "wait 1");
		// On leaving, the last accepted nickname is kept, not the later refused attempt.
		Assert.Equal("Kvadro", PlayerPrefs.GetString("NN"));
		Play.Do("load Settings", "wait 0.1");
		Assert.Equal("Kvadro", Text("Nickname"));
	}

	[Fact]
	public void NicknameWithoutServerCantConnect()
	{
		// Binding to port 0 gets a free port, and stopping the listener leaves nothing there, so
		// the connection attempt fails.
		TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		int port = ((IPEndPoint)closed.LocalEndpoint).Port;
		closed.Stop();
		Play.Start("Settings", null, "127.0.0.1:" + port);
		PlayerPrefs.SetString("GCname", "bob");
		Play.Do("tap Textbox", "type Kvadro", "wait 0.1");
		Assert.Equal("Can't connect to\n the internet", Text("Status"));
	}

	[Fact]
	public void WordFilterMatchesSubstringsAndSkipsEmptyLines()
	{
		Play.Start("Settings");
		Dictionary filter = Host.Find("Settings").GetComponent<Dictionary>();
		// The list holds an empty entry, yet the empty string and ordinary names pass. Empty
		// entries are therefore skipped; otherwise every string would contain "".
		Assert.Contains("", filter.BlockedWords);
		Assert.True(filter.IsStringOk("Kvadro"));
		Assert.True(filter.IsStringOk(""));
		Assert.False(filter.IsStringOk("mydumbname"));
		// A blocked word is caught inside a longer string, but "Dumb" passes, so a different
		// letter case is not matched.
		Assert.True(filter.IsStringOk("Dumb"));
	}

	[Fact]
	public void ThankHoldsPitchAndEscapeGoesToMenu()
	{
		Play.Start("Thank");
		PlayerPrefs.SetFloat("MusicSpeed", 2);
		PlayerPrefs.SetFloat("MusicVolume", 0.7f);
		Play.Do("load Thank");
		// A stored speed of 2 gives pitch 1.09 and -1 gives 0.9, so Thank does not copy the speed,
		// while volume 0.7 is copied as is.
		Assert.Equal(1.09f, Music.pitch);
		Assert.Equal(0.7f, Music.volume);
		Play.Do("key Escape", "wait 1");
		Assert.Equal("Menu", Application.loadedLevelName);
		PlayerPrefs.SetFloat("MusicSpeed", -1);
		Play.Do("load Thank");
		Assert.Equal(0.9f, Music.pitch);
	}

	[Fact]
	public void ThankBlackOutDimsTheScreen()
	{
		Play.Start("Thank");
		Play.Do("wait 0.1");
		GUITexture dim = Host.Find("BlackOut").GetComponent<GUITexture>();
		Assert.Equal(0.7f, dim.color.a);
		// The overlay is 5 pixels wider than the screen.
		Assert.Equal(new Rect(0, 0, Screen.width + 5, Screen.height), dim.pixelInset);
	}

	[Fact]
	public void ThankPauseWindowQualityButton()
	{
		Play.Start("Thank");
		Play.Do("wait 0.1", "tap Quality");
		// The Quality button is checked only by the line it prints.
		Assert.True(Play.Printed("log: Got a click"));
	}
}
