// The Tutorial and Tutorial2 scenes played as a new player would: taps page the texts, a pinch
// zooms, keys roll the block.
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	/// <summary>
	/// Every page turn in these tests is a tap at this one screen point.
	/// </summary>
	const string Tap = "tap 480,320";

	/// <summary>From the load through the welcome, zoom, first roll and reset texts, to the roll off the edge that resets the block.</summary>
	static void PlayToReset(float dawdle)
	{
		Play.Start("Tutorial");
		Play.Do("wait 7", Tap, "wait 1", Tap, "wait 1");
		Assert.StartsWith("Pinch", Label());
		Play.Do("pinch 1.5", "wait 1");
		Assert.StartsWith("Swipe", Label());
		Play.Do(Tap, "wait 0.5", "key D", "wait 4");
		Assert.StartsWith("Roll off the edge", Label());
		// This wait decides what follows the reset: 0 goes straight to the warp text, while 12
		// brings the "Take your time" hint first.
		Play.Do(Tap, "wait " + dawdle, "key D", "wait 1");
		Assert.Equal("Back on the start tile.", Label());
		// The reset puts the block back at (6, 2, 0).
		Assert.Equal(new Vector3(6, 2, 0), Play.Find("Kvader").position);
		Play.Do(Tap, "wait 1.5");
	}

	/// <summary>
	/// The newest label control is the text currently shown.
	/// </summary>
	static string Label() { return Host.Controls.Last(c => c.kind == "label").label; }

	static void Roll(params string[] keys)
	{
		// Each key is followed by a one-second wait so that each roll finishes before the next.
		foreach (string k in keys) Play.Do("key " + k, "wait 1");
	}

	[Fact]
	public void TutorialRunsToTheScoreScreenAndOpensTheFirstLevelsOnly()
	{
		PlayToReset(0);
		Assert.Equal("This is a warp tile.", Label());
		Play.Do("wait 2", Tap, "wait 2.5", Tap, "wait 1", Tap, "wait 1");
		Roll("D", "D", "W");
		Assert.StartsWith("That was not the gap", Label());
		Play.Do(Tap, "wait 1");
		Assert.Equal("Warp", Play.Find("Tile12_0").tag);
		Roll("D", "D", "D");
		Assert.StartsWith("The gap is filled", Label());
		Assert.True(Play.Find("GapArrow").gameObject.activeSelf);
		Play.Do("wait 3", Tap, "wait 1");
		Roll("D", "W");
		Assert.StartsWith("Now roll down", Label());
		Play.Do(Tap, "wait 1");
		Roll("D", "S", "S", "S", "S", "D");
		Assert.StartsWith("Last: stand on the", Label());
		// LevelState stays unset until the last roll onto the goal, after which it becomes 2.
		Assert.False(PlayerPrefs.HasKey("LevelState"));
		Play.Do(Tap, "wait 1");
		Roll("D");
		Play.Do("wait 3");
		Assert.Equal(2, PlayerPrefs.GetInt("LevelState"));
		Assert.Equal("EXCELLENT", Play.Find("Grade").GetComponent<GUIText>().text);
		Play.Do("tap MenuButton", "wait 1");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void ASlowResetGivesTheHintBeforeTheWarp()
	{
		PlayToReset(12);
		Assert.StartsWith("Take your time", Label());
		Play.Do(Tap, "wait 1");
		Assert.Equal("This is a warp tile.", Label());
	}

	[Fact]
	public void Tutorial2ShowsEachSignUnderTheBlockAndEndsInLevels2()
	{
		Play.Start("Tutorial2");
		Play.Do("wait 1");
		TextMesh first = Play.Find("Sign0Line0").GetComponent<TextMesh>(), second = Play.Find("Sign1Line0").GetComponent<TextMesh>();
		Assert.Equal(1f, first.color.a);
		Roll("D");
		// Leaving the first sign hides its text, and the second stays hidden until the block
		// stands on it.
		Assert.Equal(0f, first.color.a);
		Assert.Equal(0f, second.color.a);
		Roll("D");
		Assert.Equal(1f, second.color.a);
		Roll("D", "D", "S", "S", "S", "S", "A", "A", "A", "A", "W");
		// The scene is still Tutorial2 before the last roll, which loads Levels2 once the extra
		// wait has passed.
		Assert.Equal("Tutorial2", Application.loadedLevelName);
		Roll("W");
		Play.Do("wait 1");
		Assert.Equal("Levels2", Application.loadedLevelName);
	}
}
