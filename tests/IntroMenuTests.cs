/*
 * Drives the Intro and Menu scenes with taps, drags, keys and waits, and checks where each path
 * lands. It also checks the prefs and persistent objects that Menu sets up and how Thank fades the
 * music.
 */
using UnityEngine;
using Xunit;

public class IntroMenuTests
{
	[Fact]
	public void IntroSkipGoesToMenu()
	{
		Play.Start("Intro");
		Play.Do("tap Skip", "wait 1");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void SkipLeftByTheFingerDoesNothing()
	{
		Play.Start("Intro");
		// Pressing Skip and lifting the finger elsewhere must not count as a tap.
		Play.Do("drag Skip 480,400", "wait 1");
		Assert.Equal("Intro", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeLeavesIntroForMenu()
	{
		Play.Start("Intro");
		Play.Do("key Escape", "wait 1");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void IntroRunsItsCutSceneUntilTheMusicEndsThenMenu()
	{
		Play.Start("Intro");
		// Eleven seconds in, the cell camera has taken over from the building camera and
		// Reflector0 has turned to 320 degrees about x.
		Play.Do("wait 11");
		Assert.False(Play.Find("BuildingCam").gameObject.activeSelf);
		Assert.True(Play.Find("CellCamera").gameObject.activeSelf);
		Assert.Equal(320, Play.Find("Reflector0").localEulerAngles.x, 2);
		Play.Do("wait 50");
		Assert.Equal("#713706", Play.Find("QueueNumber").GetComponent<TextMesh>().text);
		// At 61 s the intro still runs, and two seconds more end it and load Menu.
		Assert.Equal("Intro", Application.loadedLevelName);
		Play.Do("wait 2");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void PlayGoesToTutorialThenToLevels2FromLevelState2()
	{
		Play.Start("Menu");
		Play.Do("tap Play", "wait 1");
		Assert.Equal("Tutorial", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("LevelState"));

		Play.Start("Menu");
		// This is set after Menu loads but before Play is tapped, and it still decides the target,
		// so it is read at the tap.
		PlayerPrefs.SetInt("LevelState", 2);
		Play.Do("tap Play", "wait 1");
		Assert.Equal("Levels2", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("Build", "BuildLevels")]
	[InlineData("Thanks", "Thank")]
	[InlineData("Settings", "Settings")]
	public void MenuEntriesLead(string entry, string scene)
	{
		Play.Start("Menu");
		Play.Do("tap " + entry, "wait 1");
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void MenuSetsPrefsAndRollsItsBlock()
	{
		Play.Start("Menu");
		Assert.Equal(36, PlayerPrefs.GetInt("MaxLevel"));
		Assert.Equal(64, PlayerPrefs.GetInt("PPI"));
		Vector3 before = Play.Find("Kvader").position;
		Play.Do("wait 3");
		Assert.NotEqual(before, Play.Find("Kvader").position);
	}

	[Fact]
	public void KeptObjectsStaySingleAndMusicFadesOutInThank()
	{
		Play.Start("Menu");
		Play.Do("tap Settings", "wait 1", "load Menu", "wait 0.1");
		// Going to Settings and back into Menu must not duplicate the objects that outlive scene
		// loads.
		foreach (string tag in new[] { "MusicCont", "AchHolder", "FetchLevels" })
			Assert.Single(GameObject.FindGameObjectsWithTag(tag));
		Play.Do("tap Thanks", "wait 0.2");
		Assert.Equal("Thank", Application.loadedLevelName);
		Assert.NotNull(Host.Find("MusicCont"));
		Play.Do("wait 1");
		Assert.Null(Host.Find("MusicCont"));
	}
}
