// The Extras scene: user levels from the level server (Recent and User tabs), one picked is
// loaded by BuildX, rated with stars and played with the play rig; ExitLevel2 brings the list back.
using UnityEngine;

public static partial class Scenes
{
	static void Extras()
	{
		TilePrefabs();
		Rig rig = PlayRig(false);
		GameObject ach = Obj("AchHolder");
		ach.tag = "AchHolder";
		ach.AddComponent<AchCustomReport>();

		// The loaded level: BuildX clears its own children and rebuilds the layout under itself.
		GameObject level = Obj("Level", null, new Vector3(0, 3, 0));
		level.transform.localScale = new Vector3(2, 2, 2);
		BuildX build = level.AddComponent<BuildX>();
		build.BuildTransform = level.transform;
		build.MaterialMesh = new[] { Host.Prefab(Box("Plain", null, Vector3.zero, Vector3.one)).transform };
		build.RailMat = new Material("Rail");
		build.CloneTransform = Host.Prefab(Tile("Start", null, Vector3.zero, "Respawn")).transform;
		rig.Pivot.XBuild = build;

		// The list: its camera sees the close button, the selection bar and the messages.
		Camera cam = Cam("ListCam", new Vector3(0, 100, 0), Vector3.zero, false, 60);
		Transform c = cam.transform;
		Box("CloseButton", c, new Vector3(-3.4f, 5.4f, 10), new Vector3(0.5f, 0.5f, 0.1f));
		Box("SelectionBar", c, new Vector3(0, -5, 10), new Vector3(10, 1, 0.1f));
		ExtrasMenu menu = cam.gameObject.AddComponent<ExtrasMenu>();
		menu.GUIF2 = rig.Fade;
		AnimWebStat web = Obj("WebStat", c, new Vector3(3, -4, 10)).AddComponent<AnimWebStat>();
		web.AnimMat = new Material("WebStat");
		web.gameObject.AddComponent<MeshRenderer>().material = web.AnimMat;
		web.Anim = true;

		Extras_levelfetch f = cam.gameObject.AddComponent<Extras_levelfetch>();
		f.WebSiteLink = "levels-server.example";
		f.Mssg = new[] { Mesh("Mssg1", c, new Vector3(0, 1, 10), "You must be logged-in"),
			Mesh("Mssg2", c, new Vector3(0, 0, 10), "GameCenter to share or play"),
			Mesh("Mssg3", c, new Vector3(0, -1, 10), "user-built levels") };
		f.arr = Obj("Spinner", c).AddComponent<RotatableGuiItem>();
		f.arr.texture = Tex("Spinner");
		f.arr.relativePosition = new Vector2(Screen.width / 2 - 40, Screen.height / 2 - 40);
		f.arr.size = new Vector2(80, 80);
		f.arr.enabled = false;
		f.UserLevelId = f.UserLevelNames = f.UserLevelStr = f.UserLevelDesc = f.UserLevelNick = new string[0];
		f.UserLevelRate = new float[0];
		f.levelLoader = build;
		f.StarSys = Texs("Rate1", "Rate2", "Rate3", "Rate4", "Rate5");
		f.HomePic = Tex("Play");
		f.HomePic2 = Tex("Back");
		f.PlayCam = rig.Pivot.camera;
		f.pivotRearranger = rig.Pivot;
		f.screenFader = rig.Fade;
		f.lNameGuiText = rig.Pivot.levelTxt;

		// The play buttons; ExitLevel2 hands back to the list camera when the level ends.
		GameObject gui = Obj("PlayGui");
		ExitLevel2 exit = gui.AddComponent<ExitLevel2>();
		exit.PixelsPerInch = 100;
		exit.Present = GuiTex("Present", 0.5f, 0.9f, new Rect(), null, gui.transform);
		exit.PresentText = GuiTxt("PresentText", 0.5f, 0.9f, "", gui.transform);
		exit.Skip = GuiTex("Skip", 0.5f, 0.9f, new Rect(), null, gui.transform);
		exit.Reset = GuiTex("Reset", 0.5f, 0.9f, new Rect(), null, gui.transform);
		exit.PivotController = rig.Pivot;
		exit.Cams = new[] { rig.Pivot.camera, cam };
		exit.BuildTransform = rig.Pivot.level1;
		gui.SetActive(false);
		f.PlayGui = gui.transform;
		rig.Fade.LevelExit = exit;
	}
}
