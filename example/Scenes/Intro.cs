// The Intro scene: Temp's timed cut scene (about 65.7 s, ending in Tutorial) and LevelCheck's skip
// button, Escape and move to Menu once the intro music stops. The music (62 s, on the fader, whose
// AnimTrans sets its volume) ends in the last shot's hold, so an intro left to run out fades to
// Menu, as skip and Escape do, before Temp's own load of Tutorial.
using UnityEngine;

public static partial class Scenes
{
	static void Intro()
	{
		// Sets PPI in its Awake, before LevelCheck's Start sizes the skip button from it.
		AchHolder();

		Camera building = Cam("BuildingCam", new Vector3(0, 10, -30), new Vector3(10, 0, 0), false, 60);
		Camera cell = Cam("CellCamera", new Vector3(-15, 3, -10), Vector3.zero, false, 60);
		Camera dump = Cam("DumpCameraRig", new Vector3(0, 70, -20), new Vector3(350, 0, 0), false, 60);
		cell.gameObject.SetActive(false);
		dump.gameObject.SetActive(false);

		GUITexture blind = GuiTex("Blind", 0.5f, 0.5f, new Rect(), "White");
		blind.color = new Color(1, 1, 1, 0);
		GUITexture dark = GuiTex("BlindDark", 0.5f, 0.5f, new Rect(), "Black");
		dark.color = new Color(0, 0, 0, 0);

		Transform[] blocks = new Transform[5];
		for (int i = 0; i < 5; i++)
		{
			blocks[i] = Obj("Block" + i, null, new Vector3(-8 + 4 * i, 1, 0)).transform;
			blocks[i].gameObject.SetActive(false);
		}
		GameObject spawn = Obj("Spawn");
		spawn.SetActive(false);

		Temp temp = Obj("Temp").AddComponent<Temp>();
		temp.BuildingCam = building.transform;
		temp.CellCamera = cell.transform;
		temp.DumpCameraRig = dump.transform;
		temp.BuildingReflectors = new[] { Obj("Reflector0", null, new Vector3(-5, 20, 0)).transform, Obj("Reflector1", null, new Vector3(5, 20, 0)).transform };
		foreach (Transform r in temp.BuildingReflectors) r.localEulerAngles = new Vector3(-70, 0, 0);
		temp.Blind = blind.transform;
		temp.BlindDark = dark.transform;
		temp.bloxez = blocks;
		temp.SpawnPrefab = spawn.transform;
		temp.dumpqueue = Mesh("QueueNumber", null, new Vector3(0, 66, -5), "#713708").transform;

		AnimTrans fader = Fader();
		AudioSource music = fader.gameObject.AddComponent<AudioSource>();
		music.clip = new AudioClip("IntroMusic", 62);

		LevelCheck check = Obj("LevelCheck").AddComponent<LevelCheck>();
		check.GUIF2 = fader;
		check.LevelToLoad = "Menu";
		check.audioSource = music;
		check.Skip = GuiTex("Skip", 0.5f, 0, new Rect());
		check.SkpTxt = GuiTxt("SkipText", 0.5f, 0, "Skip");
	}
}
