// The Levels2 scene: the carousel of 120 level tiles (LevelMenu, or LevelMenu2 or LevelMenuClick
// in its place) with Lock, the 36 built-in levels, the play rig with its score screen, ExitLevel's
// buttons, and the BuildX that plays a downloaded level (37 on).
using UnityEngine;

public static partial class Scenes
{
	// Level layouts, one row a z step of 2 from the start: S start, F finish, # ground, R rail
	// (+z), O rotate, B broken, W warp, . gap. Levels 1 and 2 hold the special tiles; levels 3 to
	// 36 cycle the small shapes.
	static readonly string[] FirstLevels = { "S##R/...#/...#/.F#O", "S#BW.#F/#/#/B" };
	static readonly Vector2[] FirstPoints = { new Vector2(4, 6), new Vector2(5, 7) };
	static readonly string[] Shapes = { "S##F", "S/#/#/F", "S###/...#/...#/...F", "F##S" };
	static readonly Vector2[] ShapePoints = { new Vector2(2, 4), new Vector2(2, 4), new Vector2(4, 6), new Vector2(2, 4) };
	const string TileKinds = "SF#ROBW", TileTags = "Respawn,Finish,Untagged,Rail,Rotate,Broken,Warp",
		TileNames = "Start,Finish,Ground,Rail,Rotate,Broken,Warp";

	static void Levels2()
	{
		Rig r = PlayRig(false);
		r.Fade.returnstring = "Menu";
		PivotRearrange pr = r.Pivot;

		// The built-in levels, each an inactive root that the carousel opens.
		Transform levels = Obj("Levels").transform;
		pr.CurrentLevelTransform = new Transform[36];
		for (int n = 0; n < 36; n++)
		{
			Transform level = pr.CurrentLevelTransform[n] = Obj("Level-" + (n + 1), levels).transform;
			string[] rows = (n < 2 ? FirstLevels[n] : Shapes[(n - 2) % Shapes.Length]).Split('/');
			pr.CurrentLevelPoints[n] = n < 2 ? FirstPoints[n] : ShapePoints[(n - 2) % Shapes.Length];
			for (int j = 0; j < rows.Length; j++)
				for (int i = 0; i < rows[j].Length; i++)
				{
					int k = TileKinds.IndexOf(rows[j][i]);
					if (k >= 0) Tile(TileNames.Split(',')[k], level, new Vector3(2 * i, 0, 2 * j), TileTags.Split(',')[k]);
				}
			level.gameObject.SetActive(false);
		}

		// The rails' scrolling texture, and the BuildX that loads a downloaded level.
		Material railMat = new Material("Rail");
		Rail rail = pr.RailScr = Obj("Rails").AddComponent<Rail>();
		rail.RailMat = railMat;
		TilePrefabs();
		GameObject build = Obj("Build", null, new Vector3(0, 3, 0));
		build.transform.localScale = new Vector3(2, 2, 2);
		BuildX bx = pr.XBuild = build.AddComponent<BuildX>();
		bx.BuildTransform = build.transform;
		bx.Message = Mesh("Message", null, Vector3.zero, "").transform;
		bx.MaterialMesh = new[] { Host.Prefab(Box("Plain", null, Vector3.zero, Vector3.one)).transform };
		bx.RailMat = railMat;
		bx.RScript = rail;
		bx.CloneTransform = Host.Prefab(Tile("Start", null, Vector3.zero, "Respawn")).transform;
		bx.Pillar = Host.Prefab(Obj("Pillar")).transform;
		bx.Pillar.gameObject.AddComponent<MeshRenderer>().material = new Material("Pillar");
		bx.PivotController = pr;

		// ExitLevel's bar, shown in play: the level text on its banner, skip and reset.
		GameObject hold = Obj("GUIHold");
		ExitLevel exit = hold.AddComponent<ExitLevel>();
		exit.PivotController = pr;
		exit.GUIF = r.Fade;
		exit.Present = GuiTex("Present", 0.5f, 1, new Rect(), null, hold.transform);
		exit.PresentText = pr.levelTxt;
		pr.levelTxt.transform.parent = hold.transform;
		pr.levelTxt.transform.position = new Vector3(0.5f, 1, 0);
		exit.Skip = GuiTex("Skip", 0.5f, 1, new Rect(), null, hold.transform);
		exit.Reset = GuiTex("Reset", 0.5f, 1, new Rect(), null, hold.transform);
		hold.SetActive(false);

		// The carousel: its camera sees a strip of tiles, 3 a column, 1 apart; a page is 5 columns.
		Camera cam = Cam("LevelMenu", new Vector3(9.5f, 1, 90), Vector3.zero, true, 6.4f);
		Box("CalcPlane", cam.transform, new Vector3(0, 0, 12), new Vector3(60, 20, 0.1f));
		Box("SelectionBar", cam.transform, new Vector3(0, -5.4f, 9), new Vector3(19.2f, 1.2f, 0.1f));
		Box("CloseButton", cam.transform, new Vector3(9, 5.6f, 9), new Vector3(1, 1, 0.1f));
		Transform strip = Obj("LevelSelection", null, new Vector3(0, 0, 100)).transform;
		Transform tiles = Obj("Tiles", strip).transform;
		Transform[] tileList = new Transform[120];
		for (int k = 0; k < 120; k++)
		{
			tileList[k] = Box("Level-" + (k + 1), tiles, new Vector3(k / 3 + 0.5f, 3.2f - 1.2f * (k % 3), 0), new Vector3(0.9f, 0.9f, 0.2f), "BuildPlane").transform;
			Obj("Locked", tileList[k], new Vector3(0, 0, -0.2f)).AddComponent<MeshRenderer>().material = new Material("Lock");
		}

		// The tiles' stars, made as Unity's editor made them with ScoreSystemSpawner.
		GameObject score = Obj("ScoreSystem");
		for (int s = 0; s < 3; s++)
			Obj("Star" + (s + 1), score.transform, new Vector3(0.3f * s - 0.3f, -0.35f, -0.2f)).AddComponent<MeshRenderer>().material = new Material("StarEmpty");
		ScoreSystemSpawner spawner = Obj("ScoreSystemSpawner").AddComponent<ScoreSystemSpawner>();
		spawner.scoreSystemPrefab = Host.Prefab(score).transform;
		spawner.targetTransforms = new[] { tiles };
		spawner.spawnPending = true;
		spawner.Update();

		Lock lck = Obj("Lock").AddComponent<Lock>();
		lck.loadStars = new int[120];
		lck.LSGO = Obj("LockedIcons", strip).transform;
		lck.LevelsTF = tileList;
		lck.fullstarmat = new Material("StarFull");

		Transform playCam = pr.transform;
		switch (Carousel)
		{
			case "LevelMenu2":
				LevelMenu2 m2 = cam.gameObject.AddComponent<LevelMenu2>();
				m2.Levels = levels; m2.PlayCam = playCam; m2.LevelSelection = strip; m2.GUIF = r.Fade; m2.PR = pr; m2.cam = cam;
				break;
			case "LevelMenuClick":
				LevelMenuClick mc = cam.gameObject.AddComponent<LevelMenuClick>();
				mc.Levels = levels; mc.PlayCam = playCam; mc.LevelSelection = strip; mc.GUIF = r.Fade; mc.PR = pr;
				break;
			default:
				LevelMenu m = cam.gameObject.AddComponent<LevelMenu>();
				m.Levels = levels; m.PlayCam = playCam; m.LevelSelection = strip; m.GUIF = r.Fade; m.PR = pr; m.cam = cam;
				m.GUIHold = hold.transform;
				m.BuildX = bx;
				break;
		}
	}
}
