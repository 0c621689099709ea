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

	/// <summary>Starts the host with these settings and loads the first scene.</summary>
	public static void Start(string prefsFile, string socialUser, string levelServer, string scene)
	{
		Host.Init(prefsFile, socialUser, levelServer);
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
