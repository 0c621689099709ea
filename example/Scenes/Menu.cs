// The Menu scene: Menu's three 3D text entries and its Settings trigger, faded through AnimTrans;
// MenuKvader rolling a block about a walled floor; the kept music, achievement holder and level
// fetcher; a hologram material.
using UnityEngine;

public static partial class Scenes
{
	static void Menu()
	{
		Cam("Main Camera", new Vector3(0, 20, -16), new Vector3(50, 0, 0), false, 60);

		Menu menu = Obj("Menu").AddComponent<Menu>();
		menu.GUIF = Fader();
		// The entries rest at x -7; Menu slides the one under the finger to -6.25.
		Transform entries = Obj("MenuText", null, new Vector3(2, 14, -11)).transform;
		menu.Text = new Transform[3];
		string[] names = { "Play", "Build", "Thanks" };
		for (int i = 0; i < 3; i++)
		{
			GameObject e = Box(names[i], entries, new Vector3(-7, 1.5f - 1.5f * i, 0), new Vector3(4, 1.2f, 0.2f));
			e.AddComponent<TextMesh>().text = names[i];
			menu.Text[i] = e.transform;
		}
		// Trigger[1] is only sized by Menu.
		menu.Trigger = new[] { GuiTex("Settings", 0.88f, 0.03f, new Rect()).transform, GuiTex("Trigger1", 0.02f, 0.03f, new Rect()).transform };

		// A 5 by 5 floor of 2-unit cells walled in: MenuKvader tips the block only toward a wall
		// far enough away, so it stays on the floor.
		Box("Floor", null, new Vector3(0, -0.5f, 0), new Vector3(10, 1, 10));
		Box("WallN", null, new Vector3(0, 1.25f, 5.5f), new Vector3(12, 2.5f, 1));
		Box("WallS", null, new Vector3(0, 1.25f, -5.5f), new Vector3(12, 2.5f, 1));
		Box("WallE", null, new Vector3(5.5f, 1.25f, 0), new Vector3(1, 2.5f, 12));
		Box("WallW", null, new Vector3(-5.5f, 1.25f, 0), new Vector3(1, 2.5f, 12));
		GameObject block = Box("Kvader", null, new Vector3(2, 2, 0), new Vector3(2, 4, 2));
		MenuKvader roller = Obj("MenuKvader").AddComponent<MenuKvader>();
		roller.CurrentObject = block.transform;
		roller.boxes = new[] { Obj("Box0", block.transform, new Vector3(0, -1, 0)).transform, Obj("Box1", block.transform, new Vector3(0, 1, 0)).transform };

		GameObject music = Obj("MusicCont");
		music.tag = "MusicCont";
		AudioSource track = music.AddComponent<AudioSource>();
		track.clip = new AudioClip("MenuMusic", 120);
		track.loop = true;
		music.AddComponent<MusicSet>();

		AchHolder();

		GameObject fetch = Obj("FetchLevels");
		fetch.tag = "FetchLevels";
		FetchLevels fetcher = fetch.AddComponent<FetchLevels>();
		fetcher.arr = Obj("Spinner", fetch.transform).AddComponent<RotatableGuiItem>();
		fetcher.arr.texture = Tex("Spinner");
		fetcher.arr.relativePosition = new Vector2(Screen.width / 2 - 32, Screen.height / 2 - 32);
		fetcher.arr.size = new Vector2(64, 64);
		fetcher.UpdateNotice = GuiTxt("UpdateNotice", 0.5f, 0.9f, "New levels!", fetch.transform).transform;
		fetcher.UpdateNotice.gameObject.SetActive(false);

		GameObject holo = Obj("Hologram");
		holo.AddComponent<MeshRenderer>().material = new Material("Hologram");
		holo.AddComponent<Hologram>().HoloMat = holo.renderer.material;
	}

	/// <summary>The object tagged AchHolder with AchievementHolder (which sets PPI) and AchCustomReport.</summary>
	public static GameObject AchHolder()
	{
		GameObject g = Obj("AchHolder");
		g.tag = "AchHolder";
		g.AddComponent<AchievementHolder>();
		g.AddComponent<AchCustomReport>();
		return g;
	}
}
