// The level editor (BuildLevels) as a user drives it: tools and taps on the build area, the slot
// grid, test play and its Stop, the camera, and the scripts beside them.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BuildLevelsTests
{
	/// <summary>
	/// The parent of every placed block. Its child order follows the order of placement and
	/// loading, which the tag lists and GetChild indexes below rely on.
	/// </summary>
	static Transform Build { get { return Play.Find("Build"); } }
	static string Message { get { return Play.Find("Message").GetComponent<TextMesh>().text; } }
	static bool Shown(string label) { return Host.Controls.Any(c => c.label == label); }
	static bool Active(string name) { return Host.Find(name).activeInHierarchy; }

	/// <summary>Taps grid cell (i, j): the editor camera looks down on the origin, 64 px a cell.</summary>
	static string Cell(int i, int j) { return "tap " + (480 + 64 * i) + "," + (320 + 64 * j); }

	/// <summary>A start, two ground blocks, a rail and, one cell along the rail, the finish.</summary>
	static void Level()
	{
		Play.Start("BuildLevels");
		// Each tool tap chooses what the following cell taps place: a start at x 0, plain blocks
		// at x 2 and 4, a rail at x 6 and the finish at x 6, z 2. A block that reaches the rail
		// can then ride it to the finish.
		Play.Do("wait 1", "tap Start", Cell(0, 0), "tap Plain", Cell(1, 0), Cell(2, 0), "tap Rail", Cell(3, 0), "tap Finish", Cell(3, 1));
	}

	[Fact]
	public void BuildSaveRemoveLoadThenTestPlayToTheFinishAndStop()
	{
		Level();
		Play.Do("tap Save", "wait 1", "tap Slot1", "wait 0.1");
		Assert.Equal("LEVEL SAVED", Message);
		// Each entry is code,x,z in placement order. Start is 2, Plain 1, Rail 4 and Finish 3, the
		// same codes the eight-tool test checks.
		Assert.Equal("2,0,0;1,2,0;1,4,0;4,6,0;3,6,2", PlayerPrefs.GetString("L1"));
		// The two-second wait outlasts the save message, which clears by itself as the no-finish
		// test shows, so Remove's own message can be read.
		Play.Do("wait 2", "tap Remove", "wait 0.1");
		Assert.Equal("Removed 5 blocks", Message);
		Assert.Equal(0, Build.childCount);
		// The 3.1 s wait covers the load time, the same wait BuildTests uses after Load.
		Play.Do("wait 3", "tap Load", "wait 1", "tap SlotSaved", "wait 3.1");
		Transform rail = Build.GetChild(3);
		string[] tags = { "Respawn", "Untagged", "Untagged", "Rail", "Finish" };
		Assert.Equal(tags, Build.Cast<Transform>().Select(t => t.tag));
		Assert.Equal(new Vector3(6, 0, 0), rail.position);
		Play.Do("tap Play", "wait 2.5");
		Assert.Equal("", Message);
		// The first D tips the standing block down across the plain blocks. The second stands it
		// on the rail, which carries it along z to the finish.
		Play.Do("key D", "wait 1", "key D", "wait 3");
		Assert.Equal(new Vector3(6, 2, 2), Play.Find("Kvader").position);
		Assert.Equal(2, PlayerPrefs.GetInt("LevelState"));
		Play.Do("tap Stop", "wait 0.1");
		Assert.True(Active("EditCam") && Active("Build"));
		Assert.False(Active("PlayCam") || Active("Kvader") || Active("TestView"));
		// The test play's copy of the layout is not the start block that loading copies.
		Play.Do("tap Load", "wait 1", "tap SlotSaved", "wait 3.1");
		Assert.Equal(tags, Build.Cast<Transform>().Select(t => t.tag));
	}

	[Fact]
	public void ABlockThatDiesHalfOnARailStartsOverWithoutARide()
	{
		Play.Start("BuildLevels");
		// A lone rail at x 2 and a finish at z 2 beside the start, so one D lays the block onto
		// the rail.
		Play.Do("wait 1", "tap Start", Cell(0, 0), "tap Rail", Cell(1, 0), "tap Finish", Cell(0, 1), "tap Play", "wait 2.5", "key D", "wait 3");
		// After the fall the block stands on the start again instead of riding toward the finish,
		// and no LevelState is written.
		Assert.Equal(new Vector3(0, 2, 0), Play.Find("Kvader").position);
		Assert.False(PlayerPrefs.HasKey("LevelState"));
	}

	[Fact]
	public void TappingThePlaneWithAToolPlacesOnTheGridAndTappingABlockRemovesIt()
	{
		Play.Start("BuildLevels");
		// 548,250 is 4 px right of and 6 px above the centre of cell (1, -1), which is 544,256,
		// and the block still snaps to that cell.
		Play.Do("wait 1", "tap Plain", "tap 548,250");
		Transform b = Build.GetChild(0);
		Assert.Equal(new Vector3(1, -1.5f, -1), b.localPosition);
		Assert.Equal(new Vector3(2, 0, -2), b.position);
		Assert.Equal(Vector3.one, b.localScale);
		// Tapping the same cell removes the block. After Help is opened and closed, a tap on cell
		// (0, 0) must not place one, even though Plain was the last tool chosen.
		Play.Do(Cell(1, -1), "tap Help", "tap Help", Cell(0, 0));
		Assert.Equal(0, Build.childCount);
	}

	[Fact]
	public void EachOfTheEightToolsGivesBuildXItsCodeOnAPortraitPhone()
	{
		Host.Out = null;
		// A fresh prefs file and a 640x960 portrait screen. The grid centre is then 320,480 with
		// 64 px cells, as the publishing tests also use.
		Host.Init(Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt"), null, null, 640, 960);
		Scenes.Register();
		Application.LoadLevel("BuildLevels");
		Play.Do("wait 1");
		string[] tools = { "Plain", "Start", "Finish", "Rail", "Rotate", "RailBack", "Warp", "Broken" };
		// k = 5 (RailBack) lands on 320,480, the grid origin. k = 7 lands on 512,480, and the
		// first four tools go in the row at y 384.
		for (int k = 0; k < 8; k++) Play.Do("tap " + tools[k], "tap " + (224 + 96 * (k % 4)) + "," + (384 + 96 * (k / 4)));
		Play.Do("tap Save", "wait 1", "tap Slot1", "wait 0.1");
		Vector3[] saved = PlayerPrefsX.GetVector3Array("L1");
		// The x of each saved Vector3 is the tool code, so placement order gives codes 1 to 8 in
		// the tools' order.
		Assert.Equal(new float[] { 1, 2, 3, 4, 5, 6, 7, 8 }, saved.Select(v => v.x));
		Assert.Equal(new Vector3(6, 0, 0), saved[5]);
		// RailBack is stored as code 6 at the origin, and its block carries a negative z scale.
		Assert.True(Play.Find("Build").GetChild(5).localScale.z < 0);
	}

	[Fact]
	public void TheToolboxToggleSlidesTheToolGridOutAndIn()
	{
		Play.Start("BuildLevels");
		Play.Do("wait 1");
		Assert.True(Shown("Plain"));
		Play.Do("tap ˇ", "wait 1");
		Assert.False(Shown("Plain"));
		Play.Do("tap ˇ", "wait 1");
		Assert.True(Shown("Plain"));
	}

	[Fact]
	public void SaveNeedsBlocksAndASavedSlotKeepsItsPictureAndGetArraysReadsIt()
	{
		Play.Start("BuildLevels");
		Play.Do("wait 1", "tap Save", "wait 1");
		Assert.False(Shown("Slot1"));
		Play.Do("tap Start", Cell(0, 0), "tap Save", "wait 1", "tap Slot1", "wait 1");
		// Picking a slot closes the slot list. After a reload, the used slot shows as SlotSaved
		// and the next free one as Slot2.
		Assert.False(Shown("SlotSaved"));
		Play.Do("load BuildLevels", "wait 1", "tap Load", "wait 1");
		Assert.True(Shown("SlotSaved") && Shown("Slot2"));
		Assert.Equal(new[] { new Vector3(2, 0, 0) }, Play.Find("Arrays").GetComponent<GetArrays>().levelObjects);
	}

	[Fact]
	public void HelpShowsAndHidesTheOverlay()
	{
		Play.Start("BuildLevels");
		Play.Do("wait 1", "tap Help", "wait 0.1");
		Assert.Equal(9, Host.Controls.Count(c => c.label == "HelpPic"));
		Play.Do("tap Help", "wait 0.1");
		Assert.False(Shown("HelpPic"));
	}

	[Fact]
	public void HomeGoesToTheMenu()
	{
		Play.Start("BuildLevels");
		Play.Do("wait 1", "tap Home", "wait 0.1");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void PlayWithoutAFinishSaysSoAndStaysInTheEditor()
	{
		Play.Start("BuildLevels");
		Play.Do("wait 1", "tap Start", Cell(0, 0), "tap Play", "wait 0.1");
		Assert.Equal("NO START or END", Message);
		Assert.True(Active("EditCam"));
		Assert.False(Active("PlayCam"));
		Play.Do("wait 2");
		Assert.Equal("", Message);
	}

	[Fact]
	public void UploadTogglesThePublishFrameAndPutsTheToolsAway()
	{
		Play.Start("BuildLevels");
		Play.Do("wait 1", "tap Upload", "wait 1");
		Assert.True(Active("PublishFrame"));
		Assert.False(Shown("Plain"));
		Play.Do("tap Upload");
		Assert.False(Active("PublishFrame"));
	}

	[Fact]
	public void PinchTwistAndDragMoveTheEditorCameraWithoutPlacing()
	{
		Play.Start("BuildLevels");
		Play.Do("wait 1", "tap Plain", "pinch 0.5");
		Camera cam = Play.Find("EditCam").camera;
		Assert.True(cam.orthographicSize > 10 && cam.orthographicSize <= 30);
		Play.Do("twist 30");
		Assert.Equal(54, cam.transform.eulerAngles.y, 1);
		Play.Do("twist -30", "drag 600,300 700,300");
		Assert.True(cam.transform.position.x < -1);
		// None of the gestures counts as a tap, so nothing is placed while Plain is chosen.
		Assert.Equal(0, Build.childCount);
	}

	[Fact]
	public void TheToolWindowRisesDuringTheTestAndTakesABlockChoice()
	{
		Level();
		// A tap at 480,10, the top middle of the 960x640 screen, raises the tool window during the
		// test play, and Block4 then picks block 4 in it.
		Play.Do("tap Play", "wait 1", "tap 480,10", "wait 0.1", "tap Block4");
		LevelBuildGui window = Play.Find("PlayCam").GetComponent<LevelBuildGui>();
		Assert.True(window.MenuActive);
		Assert.Equal(4, window.BlockSelection);
		Play.Do("tap Stop", "wait 0.1");
		Assert.True(Active("EditCam"));
	}
}
