// Levels2 as a player coming from Menu uses it (MaxLevel and PPI set): the carousel, playing the
// built-in levels and a downloaded one, the score screen, the other carousels, and the star rule.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class Levels2Tests
{
	static Transform Kvader { get { return Play.Find("Kvader"); } }
	static PivotRearrange Pivot { get { return Play.Find("PlayCam").GetComponent<PivotRearrange>(); } }
	static Transform Tiles { get { return Play.Find("Tiles"); } }
	static string Scene { get { return Application.loadedLevelName; } }

	/// <summary>
	/// Prefs are set after the first start. Levels2 is then loaded again so it builds from them, as
	/// after Menu.
	/// </summary>
	static void Open(int levelState, string carousel = "LevelMenu", Action more = null)
	{
		Play.Start("Levels2", carousel: carousel);
		PlayerPrefs.SetInt("MaxLevel", 36);
		PlayerPrefs.SetInt("PPI", 64);
		PlayerPrefs.SetInt("LevelState", levelState);
		if (more != null) more();
		Play.Do("load Levels2", "wait 1");
	}

	static string Star(int level, int star)
	{
		// A star is judged by its material's name, StarFull or StarEmpty.
		return Tiles.FindChild("Level-" + level).FindChild("ScoreSystem").FindChild("Star" + star).renderer.material.name;
	}

	[Fact]
	public void CarouselShowsEarnedLevelsPagesAndKeepsItsPlaceForTheReturn()
	{
		// LevelState 40 is above MaxLevel 36. StarsState has 120 entries, with level 1 holding 2
		// stars and level 2 holding 3.
		Open(40, more: () => PlayerPrefsX.SetIntArray("StarsState", new[] { 2, 3 }.Concat(new int[118]).ToArray()));
		Assert.NotNull(Tiles.FindChild("Level-36"));
		Assert.Null(Tiles.FindChild("Level-37"));
		Assert.False(Tiles.FindChild("Level-1").FindChild("Locked").gameObject.activeSelf);
		Assert.Equal(new[] { "StarFull", "StarFull", "StarEmpty" }, new[] { Star(1, 1), Star(1, 2), Star(1, 3) });
		Assert.Equal("StarFull", Star(2, 3));
		// A 250 px drag to the left moves the carousel one page, to x -5.
		Play.Do("drag 700,300 450,300", "wait 2");
		Assert.Equal(-5f, Play.Find("LevelSelection").position.x, 2);
		Play.Do("tap SelectionBar", "wait 1");
		Assert.Equal("Extras", Scene);
		// Leaving for Extras stores the carousel position, and the reload below restores it.
		Assert.Equal(-5, PlayerPrefs.GetInt("Levels2MP"));
		Play.Do("load Levels2", "wait 1");
		Assert.Equal(-5f, Play.Find("LevelSelection").position.x, 2);
		Play.Do("tap CloseButton", "wait 1");
		Assert.Equal("Menu", Scene);
	}

	[Fact]
	public void PlayingRollsRidesTurnsFallsWarpsAndLeaves()
	{
		Open(2);
		Play.Do("tap Level-1", "wait 1");
		Assert.Same(Play.Find("PlayCam"), Camera.main.transform);
		Play.Do("key A", "wait 1");
		Assert.Equal(new Vector3(0, 2, 0), Kvader.position);
		Play.Do("key D", "wait 1", "tap Reset", "wait 1");
		Assert.Equal(new Vector3(0, 2, 0), Kvader.position);
		Play.Do("key D", "wait 1", "key D", "wait 2.5");
		// Two rolls and the rail ride bring the block to (6, 2, 2).
		Assert.Equal(new Vector3(6, 2, 2), Kvader.position);
		Play.Do("key W", "wait 2");
		Assert.Equal(new Vector3(5, 1, 6), Kvader.position);
		Play.Do("key A", "wait 3");
		Assert.True(Play.Find("NextButton").gameObject.activeSelf);
		Play.Do("tap Skip", "wait 1", "tap Level-2", "wait 1", "key W", "wait 1", "key W", "wait 1");
		// Two W rolls on level 2 run the block off the tiles: it gets a Gravity component and
		// drops, then resets to the start two seconds later.
		Assert.NotNull(Kvader.GetComponent("Gravity"));
		Assert.True(Kvader.position.y < 2);
		Play.Do("wait 2");
		Assert.Equal(new Vector3(0, 2, 0), Kvader.position);
		Play.Do("key D", "wait 1", "key D", "wait 1");
		// Two D rolls reach the warp, which hands control to the Tiny block.
		Assert.Equal("Tiny", Pivot.CurrentObject.tag);
		Play.Do("key D", "wait 1", "key D", "wait 1", "key D", "wait 3");
		Assert.True(Play.Find("NextButton").gameObject.activeSelf);
		Assert.Equal(3, PlayerPrefs.GetInt("LevelState"));
		Play.Do("key Escape", "wait 1.5");
		Assert.True(Play.Find("LevelSelection").gameObject.activeSelf);
	}

	[Fact]
	public void ScoringSavesStarsThenRetryNextMenuThankAndEveryFourthShowsTheAd()
	{
		Open(36);
		Play.Do("tap Level-35", "wait 1", "key D", "wait 1", "key D", "wait 4");
		// StarsState is indexed from 0, so level 35 is entry 34. A two-move finish earns 3 stars.
		Assert.Equal(3, PlayerPrefsX.GetIntArray("StarsState")[34]);
		Assert.Equal("EXCELLENT", Play.Find("Grade").guiText.text);
		Play.Do("tap RetryButton", "wait 1.5", "key D", "wait 1", "key A", "wait 1", "key D", "wait 1", "key D", "wait 4");
		Assert.Equal("GREAT", Play.Find("Grade").guiText.text);
		// The four-move retry grades lower, but the stored 3 stars stay, and replaying does not
		// raise LevelState.
		Assert.Equal(3, PlayerPrefsX.GetIntArray("StarsState")[34]);
		Assert.Equal(36, PlayerPrefs.GetInt("LevelState"));
		Play.Do("tap NextButton", "wait 1.5", "key W", "wait 1", "key W", "wait 4");
		Assert.Equal(37, PlayerPrefs.GetInt("LevelState"));
		// No ad shows here. The retry below, the fourth finish in this scene, shows it.
		Assert.False(Play.Find("AdHandler").gameObject.activeSelf);
		Play.Do("tap RetryButton", "wait 1.5", "key W", "wait 1", "key W", "wait 1.5");
		Assert.True(Play.Find("AdHandler").gameObject.activeSelf);
		Play.Do("wait 3", "tap NextButton", "wait 1");
		// NextButton after level 36, the last under MaxLevel 36, leads to Thank.
		Assert.Equal("Thank", Scene);
		Play.Do("load Levels2", "wait 1", "tap Level-1", "wait 1", "key D", "wait 1", "key D", "wait 2.5", "key W", "wait 2", "key A", "wait 4", "tap MenuButton", "wait 1");
		Assert.Equal("Menu", Scene);
	}

	[Fact]
	public void ADownloadedLevelLoadsWithItsPillarsAndScoresByItsMoves()
	{
		Open(37, more: () =>
		{
			PlayerPrefs.SetInt("MaxLevel", 37);
			// Level 37 is read from prefs: its layout under "37" and its move figures under
			// "37Moves".
			PlayerPrefs.SetString("37", "2,0,0;1,2,0;1,4,0;3,6,0");
			PlayerPrefs.SetString("37Moves", "2|3");
		});
		Play.Do("tap Level-37", "wait 4");
		// The four entries become four blocks under Build, plus a pillar below the finish at x 6.
		Assert.Equal(4, Play.Find("Build").childCount);
		Assert.Equal(new Vector3(6, -4.05f, 0), Play.Find("Pillar(Clone)").position);
		Assert.Equal(new Vector3(0, 2, 0), Kvader.position);
		Play.Do("key D", "wait 1", "key D", "wait 4");
		// Two moves earn 3 stars in entry 36 and lift LevelState past 37.
		Assert.Equal(3, PlayerPrefsX.GetIntArray("StarsState")[36]);
		Assert.Equal(38, PlayerPrefs.GetInt("LevelState"));
	}

	[Theory]
	[InlineData("LevelMenu2")]
	[InlineData("LevelMenuClick")]
	public void TheOtherCarouselsPageAndOpenALevel(string carousel)
	{
		Open(20, carousel);
		Play.Do("drag 700,300 450,300", "wait 2");
		Assert.Equal(-5f, Play.Find("LevelSelection").position.x, 1);
		Play.Do("tap Level-20", "wait 1");
		Assert.False(Play.Find("LevelSelection").gameObject.activeSelf);
		Assert.Same(Play.Find("PlayCam"), Camera.main.transform);
		// The level label names the level chosen in this carousel.
		Assert.Equal("level 20", Pivot.levelTxt.text);
		Play.Do("key W", "wait 1", "key W", "wait 3");
		Assert.Equal(21, PlayerPrefs.GetInt("LevelState"));
	}

	[Fact]
	public void StarsAtTheThresholdEdgesAndNeverLowered()
	{
		Open(1);
		AnimTrans2 at = Play.Find("ScoreFade").GetComponent<AnimTrans2>();
		at.StarThresholds = new Vector2(4, 6);
		int[] moves = { 4, 5, 6, 7, 7 }, levels = { 0, 1, 2, 3, 0 };
		for (int i = 0; i < moves.Length; i++)
		{
			at.CurrentLevel = levels[i];
			// ScoreDisplay gets the move count plus one. The runs are 4, 5, 6 and 7 moves on
			// levels 0 to 3, then 7 on level 0 again.
			at.StartCoroutine(at.ScoreDisplay(moves[i] + 1));
		}
		// 4 moves, at the first threshold, give 3 stars. 5 and 6 give 2, and 7 gives 1. The later
		// 7-move run leaves level 0's 3 stars untouched.
		Assert.Equal(new[] { 3, 2, 2, 1 }, PlayerPrefsX.GetIntArray("StarsState").Take(4));
	}
}
