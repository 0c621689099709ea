// The Tutorial scene: TutorialScript's twelve events over the play rig. The block starts on a
// practice row at x -30 (TutorialScript.Start puts it there); rolling off it resets it to the
// level's start tile. The level: start (6,0), warp tile (12,0), the gap at (14,0) that
// CheckWarp reads, the marked tile (16,2) of CheckWarp2, the corner (22,-10) of CheckWarp3 and
// the finish (24,-10). Arrows are TextMeshes "v". The rig comes first, so PivotRearrange.Start
// (the block to the start tile) runs before TutorialScript.Start disables it.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Fills every TextField member in one call; sub, arrow and lerp default to null, 0 and null,
	/// so a field that needs only its text and special event passes two arguments, as Zoom's does.
	/// </summary>
	static TextField TutField(string text, SpecialEvent special, string sub = null, int arrow = 0, Transform lerp = null)
	{
		return new TextField { text = text, special = special, SubText = sub, typeOfArrow = arrow, LerpObject = lerp };
	}

	/// <summary>
	/// Wraps the fields, in the order given, in a named Branch; the events below pass one or two
	/// fields each.
	/// </summary>
	static Branch TutEvent(string name, params TextField[] fields) { return new Branch { name = name, textFields = fields }; }

	static void Tutorial()
	{
		// Unlike the Levels2, Extras and BuildLevels scenes, this uses PlayRig's default, so the
		// play camera that t.cam takes below stays active.
		Rig rig = PlayRig();
		Transform practice = Obj("Practice").transform;
		// Steps by 2 from -30: tiles at -30, -28 and -26, then x reaches -24 and the loop stops.
		for (int x = -30; x <= -26; x += 2) Tile("Practice" + x, practice, new Vector3(x, 0, 0));
		Transform level = Obj("Level").transform;
		// Each row is an (x, z) pair, 17 in all; (14, 0) is left out, which is the gap between the
		// warp tile (12, 0) and (16, 0).
		int[,] tiles = { { 6, 0 }, { 8, 0 }, { 10, 0 }, { 12, 0 }, { 16, 0 }, { 14, 2 }, { 16, 2 }, { 18, 2 },
			{ 18, 0 }, { 18, -2 }, { 18, -4 }, { 18, -6 }, { 18, -8 }, { 18, -10 }, { 20, -10 }, { 22, -10 }, { 24, -10 } };
		for (int i = 0; i < tiles.GetLength(0); i++)
		{
			// The tag is chosen by row index: row 0 (6,0) is the start, row 3 (12,0) the warp and
			// row 16 (24,-10) the finish. Reordering or inserting rows above moves these tags.
			string tag = i == 0 ? "Respawn" : i == 3 ? "Warp" : i == 16 ? "Finish" : "Untagged";
			// Names join x and z with an underscore, so (18, -10) gives "Tile18_-10".
			Tile("Tile" + tiles[i, 0] + "_" + tiles[i, 1], level, new Vector3(tiles[i, 0], 0, tiles[i, 1]), tag);
		}
		// The scene holds a single level at index 0; of the 36 point entries PlayRig made, only
		// the first is set.
		rig.Pivot.CurrentLevelTransform = new[] { level };
		rig.Pivot.CurrentLevelPoints[0] = new Vector2(12, 16);

		AnimTrans fader = Fader("Menu");
		fader.gameObject.AddComponent<AudioSource>();
		Transform views = Obj("Views").transform;
		Transform practiceView = Obj("PracticeView", views, new Vector3(-30, 2, 0)).transform;
		Transform warpView = Obj("WarpView", views, new Vector3(12, 0, 0)).transform;
		Transform startView = Obj("StartView", views, new Vector3(6, 2, 0)).transform;
		Transform markView = Obj("MarkView", views, new Vector3(16, 0, 2)).transform;

		// The first two arrows sit one 2-unit step past each end of the practice row (-26 + 2 and
		// -30 - 2); the third sits beside its middle tile at z 2.
		Transform[] arrows = { Mesh("EdgeArrow1", null, new Vector3(-24, 3, 0), "v").transform,
			Mesh("EdgeArrow2", null, new Vector3(-32, 3, 0), "v").transform, Mesh("EdgeArrow3", null, new Vector3(-28, 3, 2), "v").transform };
		foreach (Transform a in arrows) a.gameObject.SetActive(false);
		Transform[] arrows2 = { Mesh("StartArrow", null, new Vector3(6, 5, 0), "v").transform,
			Mesh("GapArrow", null, new Vector3(14, 3, 0), "v").transform, Mesh("MarkArrow", null, new Vector3(16, 3, 2), "v").transform,
			Mesh("CornerArrow", null, new Vector3(22, 3, -10), "v").transform, Mesh("FinishArrow", null, new Vector3(24, 3, -10), "v").transform };
		// Starts at 1, so StartArrow stays visible and the gap, mark, corner and finish arrows
		// begin hidden.
		for (int i = 1; i < arrows2.Length; i++) arrows2[i].gameObject.SetActive(false);

		GameObject sound = Obj("TutorialSound");
		AudioSource player = sound.AddComponent<AudioSource>();
		player.clip = new AudioClip("TutorialTune", 60);
		player.loop = true;
		// The looping tune is added disabled; TutorialScript receives it as SoundPlayer.
		player.enabled = false;

		TutorialScript t = Obj("TutorialScript").AddComponent<TutorialScript>();
		t.TransitionAnimator = fader;
		t.PivotController = rig.Pivot;
		t.cam = rig.Pivot.camera;
		t.comunicator = GuiTex("Communicator", 1, 1, new Rect());
		t.FontSet = new Font("TutorialFont");
		t.SoundPlayer = player;
		t.Arrows = arrows;
		t.Arrows2 = arrows2;
		t.SubText = GuiTxt("SubText", 0.5f, 0.1f, "");
		t.SubTextBG = GuiTxt("SubTextBG", 0.5f, 0.1f, "");
		// The background text shares SubText's position and differs only in this near-transparent
		// black.
		t.SubTextBG.color = new Color(0, 0, 0, 0.1f);
		t.ForwardMarker = GuiTxt("ForwardMarker", 0.95f, 0.7f, "");
		t.ForwardMarkerBackground = GuiTxt("ForwardMarkerBG", 0.95f, 0.7f, "");
		// Holds 12 flags, the same count as the events array assigned next.
		t.check = new bool[12];
		// The camera views passed as lerp are practiceView, warpView, startView and markView,
		// placed above at the practice row, the warp tile, the start tile and the marked tile (16,
		// 2).
		t.events = new[] {
			TutEvent("Welcome", TutField("Welcome to Kvader!\nRoll the block onto the\nfinish tile, standing.", SpecialEvent.LerpCamera, lerp: practiceView),
				TutField("Tap the screen to read on.", SpecialEvent.PlayAudio)),
			TutEvent("Slow", TutField("Take your time: one swipe\nor key is one roll.", SpecialEvent.SubText, "Fewer moves, more stars")),
			TutEvent("Zoom", TutField("Pinch with two fingers\nto zoom in or out.", SpecialEvent.SetActiveMainScriptObjectImmobile)),
			TutEvent("Roll", TutField("Swipe, or press W A S D,\nto roll the block.", SpecialEvent.SubTextPlusObjectMobile, "Roll: W A S D")),
			TutEvent("Reset", TutField("Roll off the edge: the\nblock starts again.", SpecialEvent.Arrow, arrow: 1)),
			TutEvent("Back", TutField("Back on the start tile.", SpecialEvent.Arrow, arrow: -1), TutField("", SpecialEvent.SetInactiveAfterXSeconds)),
			TutEvent("Warp", TutField("This is a warp tile.", SpecialEvent.LerpCameraPlusSetInactiveMainScript, lerp: warpView),
				TutField("Stand on it and a small\nblock takes your place.", SpecialEvent.LerpCameraPlusSetActiveMainScript, lerp: startView)),
			TutEvent("Fill", TutField("Roll the small block\ninto the gap in the row.", SpecialEvent.SubTextPlusArrow, "Fill the gap", 21)),
			TutEvent("Again", TutField("That was not the gap:\nthe block starts again.", SpecialEvent.SetInactiveMainScript),
				TutField("", SpecialEvent.SetActiveMainScriptObjectMobile)),
			TutEvent("Cross", TutField("The gap is filled.\nRoll over it to the\nmarked tile.", SpecialEvent.LerpCameraPlusSetActiveMainScriptPlusArrow, arrow: 22, lerp: markView)),
			TutEvent("Corner", TutField("Now roll down to\nthe far corner.", SpecialEvent.SubTextPlusArrow, "To the corner", 23)),
			TutEvent("Finish", TutField("Last: stand on the\nfinish tile.", SpecialEvent.ReportAch), TutField("", SpecialEvent.SubTextPlusArrow, "Stand on the finish", 24)),
		};
	}
}
