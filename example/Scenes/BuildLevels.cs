// The BuildLevels scene, the level editor. The editor camera looks straight down on the build
// plane and holds BuildEditorGui (its panels and taps) and CameraManip. "Build" holds the placed
// blocks and BuildX. The play rig's camera holds the test play's PivotRearrange, StopScript,
// LevelBuildGui (its windows sit there: over the editor they would cover the tool grid and the
// bottom buttons); the test ends with StopScript's Stop. TestView is what only the test shows
// (BuildX's TLights): the rig's score screen.
using UnityEngine;

public static partial class Scenes
{
	static void BuildLevels()
	{
		TilePrefabs();
		string[] tools = { "Plain", "Start", "Finish", "Rail", "Rotate", "RailBack", "Warp", "Broken" };
		string[] tags = { "Untagged", "Respawn", "Finish", "Rail", "Rotate", "Rail", "Warp", "Broken" };
		Transform[] blocks = new Transform[8];
		for (int i = 0; i < 8; i++)
			blocks[i] = Host.Prefab(Tile(tools[i], null, Vector3.zero, tags[i])).transform;
		blocks[5].localScale = new Vector3(2, 2, -2);
		Box("BuildPlane", null, new Vector3(0, -0.1f, 0), new Vector3(200, 0.1f, 200), "BuildPlane");

		GameObject build = Obj("Build", null, new Vector3(0, 3, 0));
		build.transform.localScale = new Vector3(2, 2, 2);
		BuildX x = build.AddComponent<BuildX>();
		x.BuildTransform = build.transform;
		x.Message = Mesh("Message", null, new Vector3(0, 5, 6), "").transform;
		x.MaterialMesh = new[] { blocks[0] };
		x.RailMat = new Material("Rail");
		x.CloneTransform = blocks[1];
		x.levelNames = new[] { "L1", "L2", "L3", "L4", "L5", "L6", "L7", "L8" };
		x.BLights = Obj("BuildLights").transform;
		Transform test = x.TLights = Obj("TestView").transform;
		test.gameObject.SetActive(false);

		Rig r = PlayRig(false);
		r.Kvader.gameObject.SetActive(false);
		x.Kvader = r.Kvader;
		r.Pivot.CurrentLevelTransform = new[] { build.transform };
		foreach (string n in new[] { "LevelText", "ScoreFade", "Star1", "Star2", "Star3", "Grade", "MenuButton", "NextButton", "RetryButton", "AdHandler" })
			Host.Find(n).transform.parent = test;
		Camera play = r.Pivot.camera;

		Camera edit = Cam("EditCam", new Vector3(0, 20, 0), new Vector3(90, 0, 0), true, 10);
		BuildEditorGui gui = edit.gameObject.AddComponent<BuildEditorGui>();
		gui.MainCam = edit;
		gui.BuildTransform = build.transform;
		gui.CamViewTex = Texs("Help", "Home", "Save", "Load", "Play", "Upload", "Remove");
		gui.toolbarTextures = Texs(tools);
		gui.toolbarGameObjects = blocks;
		gui.XBuild = x;
		gui.levelNamesStringArray = Texs("Slot1", "Slot2", "Slot3", "Slot4", "Slot5", "Slot6", "Slot7", "Slot8");
		gui.OverrideTex = Tex("SlotSaved");
		gui.DescPic = Tex("HelpPic");
		gui.PR = r.Pivot;
		gui.Frame = PublishFrame(x);
		Transform texts = Obj("PublishTexts").transform;
		texts.gameObject.SetActive(false);
		gui.GUIarray = new GUIText[9];
		for (int i = 0; i < 9; i++) gui.GUIarray[i] = GuiTxt("Text" + i, 0.5f, 0.5f, "", texts);
		gui.nameTex = GuiTex("NameInset", 0.5f, 0.5f, new Rect(), null, texts);
		gui.descTex = GuiTex("DescInset", 0.5f, 0.5f, new Rect(), null, texts);

		CameraManip manip = edit.gameObject.AddComponent<CameraManip>();
		manip.RotateP = edit.transform;
		manip.MainCamera = edit;
		Obj("Arrays").AddComponent<GetArrays>().LevelName = "L1";

		StopScript stop = play.gameObject.AddComponent<StopScript>();
		stop.CamViewTex = Tex("Stop");
		stop.MainCamera = edit.transform;
		stop.BuildT = build.transform;
		stop.Kvader = r.Kvader;
		stop.BLights = x.BLights;
		stop.TLights = test;
		stop.PivotRearranger = r.Pivot;
		LevelBuildGui window = play.gameObject.AddComponent<LevelBuildGui>();
		window.CamViewTex = Texs("ViewTop", "ViewSide");
		window.TextureArray = Texs("Block0", "Block1", "Block2", "Block3", "Block4", "Block5");
		window.toolbarTextures = Texs("Grid1", "Grid2");
	}
}
