// The scenes that Unity would load: each builder makes just the objects and inspector values its
// scripts read. Missing art is a blank Texture named for its use.
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The carousel script of Levels2: LevelMenu, or LevelMenu2 or LevelMenuClick in its place.</summary>
	public static string Carousel = "LevelMenu";

	public static void Register()
	{
		Host.Register("Intro", Intro);
		Host.Register("Menu", Menu);
		Host.Register("Tutorial", Tutorial);
		Host.Register("Tutorial2", Tutorial2);
		Host.Register("Levels2", Levels2);
		Host.Register("Settings", Settings);
		Host.Register("BuildLevels", BuildLevels);
		Host.Register("Extras", Extras);
		Host.Register("Thank", Thank);
	}

	/// <summary>Starts the host with these settings (and screen size) and loads the first scene.</summary>
	public static void Start(string prefsFile, string socialUser, string levelServer, string scene, int width = 960, int height = 640)
	{
		Host.Init(prefsFile, socialUser, levelServer, width, height);
		Register();
		Application.LoadLevel(scene);
		Host.Frame();
	}

	// ---- small builders shared by the scenes ----

	public static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3))
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent;
		g.transform.localPosition = position;
		return g;
	}

	public static Texture Tex(string name) { return new Texture(name); }

	public static Texture[] Texs(params string[] names) { return Array.ConvertAll(names, n => new Texture(n)); }

	/// <summary>A GUITexture at viewport (x, y) with that inset.</summary>
	public static GUITexture GuiTex(string name, float x, float y, Rect inset, string texture = null, Transform parent = null)
	{
		GameObject g = Obj(name, parent, new Vector3(x, y, 0));
		GUITexture t = g.AddComponent<GUITexture>();
		t.pixelInset = inset;
		t.texture = Tex(texture ?? name);
		return t;
	}

	/// <summary>A GUIText at viewport (x, y), anchored at its middle.</summary>
	public static GUIText GuiTxt(string name, float x, float y, string text, Transform parent = null)
	{
		GameObject g = Obj(name, parent, new Vector3(x, y, 0));
		GUIText t = g.AddComponent<GUIText>();
		t.text = text;
		t.anchor = TextAnchor.MiddleCenter;
		return t;
	}

	public static TextMesh Mesh(string name, Transform parent, Vector3 position, string text)
	{
		TextMesh m = Obj(name, parent, position).AddComponent<TextMesh>();
		m.text = text;
		return m;
	}

	/// <summary>A box collider object of that size, tagged, with a renderer.</summary>
	public static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, string tag = "Untagged")
	{
		GameObject g = Obj(name, parent, position);
		g.tag = tag;
		g.AddComponent<BoxCollider>().size = size;
		g.AddComponent<MeshRenderer>().material = new Material(name);
		return g;
	}

	public static Camera Cam(string name, Vector3 position, Vector3 euler, bool orthographic, float size, bool main = true, Transform parent = null)
	{
		GameObject g = Obj(name, parent, position);
		g.transform.eulerAngles = euler;
		if (main) g.tag = "MainCamera";
		Camera c = g.AddComponent<Camera>();
		c.orthographic = orthographic;
		if (orthographic) c.orthographicSize = size; else c.fieldOfView = size;
		return c;
	}

	/// <summary>The full-screen fader with AnimTrans; Escape goes to back when it is set.</summary>
	public static AnimTrans Fader(string back = "")
	{
		GUITexture t = GuiTex("GUIFade", 0, 0, new Rect(), "Fade");
		t.color = new Color(0, 0, 0, 1);
		AnimTrans a = t.gameObject.AddComponent<AnimTrans>();
		a.returnstring = back;
		a.SceneLoad = "";
		return a;
	}
}

public static partial class Scenes
{
	/// <summary>
	/// A 2-unit tile whose transform sits on its top face, as the block's rays expect: a warp
	/// tile's gap filler goes one unit below it. BuildX's prefabs have this shape too.
	/// </summary>
	public static GameObject Tile(string name, Transform parent, Vector3 position, string tag = "Untagged")
	{
		GameObject g = Obj(name, parent, position);
		g.tag = tag;
		g.transform.localScale = new Vector3(2, 2, 2);
		BoxCollider c = g.AddComponent<BoxCollider>();
		c.center = new Vector3(0, -0.5f, 0);
		g.AddComponent<MeshRenderer>().material = new Material(tag);
		return g;
	}

	/// <summary>The block prefabs that BuildX loads from Resources, one for each kind it saves.</summary>
	public static void TilePrefabs()
	{
		Host.Prefab(Tile("Cube01", null, Vector3.zero), "Cube01");
		Host.Prefab(Tile("Destination", null, Vector3.zero, "Finish"), "Destination");
		Host.Prefab(Tile("Player", null, Vector3.zero), "Player");
		Host.Prefab(Tile("Portal", null, Vector3.zero, "Warp"), "Portal");
		Host.Prefab(Tile("Broken", null, Vector3.zero, "Broken"), "Broken");
	}

	/// <summary>A block of that size whose children cast the rays down: one at its centre, or two along its height.</summary>
	static GameObject Block(string name, Vector3 position, Vector3 size)
	{
		GameObject g = Box(name, null, position, size);
		if (size.y > size.x)
		{
			Obj("Bottom", g.transform, new Vector3(0, -size.y / 4, 0));
			Obj("Top", g.transform, new Vector3(0, size.y / 4, 0));
		}
		else Obj("Centre", g.transform, Vector3.zero);
		return g;
	}

	public class Rig
	{
		public Transform Kvader;
		public PivotRearrange Pivot;
		public AnimTrans2 Fade;
	}

	/// <summary>
	/// What every scene that plays a level holds: the 2x4x2 block Kvader, the play camera with
	/// PivotRearrange following it, the Tiny block's FillCube prefab, the level text, and the
	/// score screen (AnimTrans2 with three stars, the grade and the menu, next and retry buttons).
	/// </summary>
	public static Rig PlayRig(bool active = true)
	{
		Rig r = new Rig();
		r.Kvader = Block("Kvader", new Vector3(0, 2, 0), new Vector3(2, 4, 2)).transform;
		Camera cam = Cam("PlayCam", r.Kvader.position, new Vector3(35, 45, 0), true, 10);
		cam.gameObject.SetActive(active);
		r.Pivot = cam.gameObject.AddComponent<PivotRearrange>();
		r.Pivot.cameraTransform = cam.transform;
		r.Pivot.CurrentObject = r.Kvader;
		r.Pivot.SpareT = r.Kvader;
		r.Pivot.FillCube = Host.Prefab(Block("FillCube", Vector3.zero, new Vector3(2, 2, 2)));
		r.Pivot.levelTxt = GuiTxt("LevelText", 0.5f, 0.95f, "");
		r.Pivot.CurrentLevelPoints = new Vector2[36];
		r.Pivot.level1 = Obj("Decor").transform;
		GUITexture fade = GuiTex("ScoreFade", 0, 0, new Rect(), "Fade");
		fade.color = new Color(0, 0, 0, 1);
		AnimTrans2 a = r.Fade = fade.gameObject.AddComponent<AnimTrans2>();
		a.GUIFadeGT = fade;
		a.SceneLoad = a.returnstring = "";
		a.PivotRearranger = r.Pivot;
		a.FillTex = Tex("StarFull");
		a.EmpTex = Tex("StarEmpty");
		a.Stars = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			a.Stars[i] = GuiTex("Star" + (i + 1), 0.5f, 0.55f, new Rect(), "StarEmpty").transform;
			a.Stars[i].guiTexture.color = new Color(1, 1, 1, 0);
		}
		a.Grade = GuiTxt("Grade", 0.5f, 0.8f, "").transform;
		string[] buttons = { "MenuButton", "NextButton", "RetryButton" };
		a.ButtonsTexture = new GUITexture[3];
		for (int i = 0; i < 3; i++)
		{
			a.ButtonsTexture[i] = GuiTex(buttons[i], 0.5f, 0.3f, new Rect());
			a.ButtonsTexture[i].gameObject.SetActive(false);
		}
		a.AdHandler = Obj("AdHandler").transform;
		a.AdHandler.gameObject.SetActive(false);
		r.Pivot.AT = a;
		return r;
	}
}
