// Stand-in for the Unity player's loop: the host that the example and the tests drive. It keeps
// the scene's objects, loads the scenes that the example registers, runs frames (Awake, OnEnable,
// Main, Start, FixedUpdate, Update, coroutines, LateUpdate, OnGUI), feeds input, and reads the
// typed commands that README lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs the scene frame by frame for the example and the tests, which drive it through Frame,
	/// Run, the touch and key helpers, or Command, which turns a typed line into those calls. The
	/// scene's objects, coroutines, destroy queue, deferred callbacks, drawn GUI controls and the
	/// input held in Input are static and last across frames; Init wipes most of them. Each Frame
	/// first loads any pending scene and runs queued callbacks. It then starts new behaviours and
	/// runs FixedUpdate, Update, coroutines, LateUpdate and OnGUI, destroys what was queued, and
	/// clears the input. Messages are found by reflection and cached by type and name. Look and
	/// Locate read what the last frame left.
	/// </summary>
	public static class Host
	{
		public const float Step = 0.02f;

		public class GuiControl
		{
			public string kind, label;
			/// <summary>GUI coordinates, top-left origin.</summary>
			public Rect rect;
			public Vector2 TapPoint { get { return new Vector2(rect.center.x, Screen.height - rect.center.y); } }
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		/// <summary>Callbacks that the next frame runs first (Social's answers).</summary>
		internal static readonly List<Action> later = new List<Action>();
		internal static List<GuiControl> controls = new List<GuiControl>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static string pendingLevel;
		internal static bool building;
		internal static int frame;
		internal static double time;
		internal static string socialUser;
		internal static TouchScreenKeyboard keyboard;
		internal static Vector2 pointerDelta;

		/// <summary>Where printed lines go; every line is also kept in Lines.</summary>
		public static TextWriter Out = Console.Out;
		public static readonly List<string> Lines = new List<string>();
		/// <summary>The GUI controls drawn in the last frame.</summary>
		public static IList<GuiControl> Controls { get { return controls; } }

		public static void Print(string line)
		{
			Lines.Add(line);
			if (Out != null) Out.WriteLine(line);
		}

		public static void Register(string scene, Action build) { scenes[scene] = build; }

		/// <summary>Takes the object out of the scene; Resources.Load finds it under resourceName.</summary>
		public static GameObject Prefab(GameObject go, string resourceName = null)
		{
			foreach (GameObject g in Tree(go)) { g.isPrefab = true; objects.Remove(g); }
			if (resourceName != null) prefabs[resourceName] = go;
			return go;
		}

		/// <summary>Starts afresh: no objects, prefs from the file, the signed-in player, the level server as proxy.</summary>
		public static void Init(string prefsFile, string player, string levelServer, int width = 960, int height = 640, float dpi = 0)
		{
			objects.Clear(); prefabs.Clear(); destroyQueue.Clear(); coroutines.Clear(); later.Clear(); controls.Clear(); Lines.Clear();
			pendingLevel = null; building = false; frame = 0; time = 0; keyboard = null;
			socialUser = string.IsNullOrEmpty(player) ? null : player;
			Social.localUser = new LocalUser();
			Screen.width = width; Screen.height = height; Screen.dpi = dpi;
			Application.loadedLevelName = "";
			// A fixed seed makes every run draw the same numbers, unlike Unity, which seeds its
			// Random differently on each launch.
			UnityEngine.Random.source = new System.Random(1);
			GUI.skin = new GUISkin();
			TouchScreenKeyboard.hideInput = false;
			ClearInput();
			PlayerPrefs.Load(prefsFile);
			IWebProxy proxy = string.IsNullOrEmpty(levelServer) ? new WebProxy() : new WebProxy("http://" + levelServer);
			HttpClient.DefaultProxy = proxy;
			WWW.client = null;
#pragma warning disable SYSLIB0014
			WebRequest.DefaultWebProxy = proxy;
#pragma warning restore SYSLIB0014
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			throw new ArgumentException("no class named " + name);
		}

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform c in go.transform.children.ToArray())
				foreach (GameObject g in Tree(c.gameObject)) yield return g;
		}

		/// <summary>The object and the children that are active when it is.</summary>
		static IEnumerable<GameObject> ActiveTree(GameObject go)
		{
			yield return go;
			foreach (Transform c in go.transform.children.ToArray())
				if (c.gameObject.activeSelf)
					foreach (GameObject g in ActiveTree(c.gameObject)) yield return g;
		}

		// ---- messages ----

		internal static object Call(Behaviour b, string message)
		{
			string key = b.GetType().FullName + "." + message;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = b.GetType(); t != null && m == null && t != typeof(Behaviour); t = t.BaseType)
					foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (c.Name == message && (c.GetParameters().Length == 0 || (c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType == typeof(bool))))
						{
							m = c;
							break;
						}
				methods[key] = m;
			}
			if (m == null) return null;
			try
			{
				return m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { true });
			}
			catch (TargetInvocationException e)
			{
				Exception inner = e.InnerException ?? e;
				string at = inner.StackTrace == null ? "" : inner.StackTrace.Split('\n')[0].Trim();
				Print("exception: " + inner.GetType().Name + ": " + inner.Message + " " + at);
				return null;
			}
		}

		internal static void Awaken(Behaviour b)
		{
			if (b.awoken) return;
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (building || go.isPrefab || go.destroyed) return;
			foreach (GameObject g in ActiveTree(go).ToArray())
				foreach (Component c in g.components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b == null || b.destroyed) continue;
					if (nowActive) { if (!b.awoken) Awaken(b); else if (b.enabled) Call(b, "OnEnable"); }
					else
					{
						if (b.awoken && b.enabled) Call(b, "OnDisable");
						if (b is MonoBehaviour) StopCoroutines((MonoBehaviour)b);
					}
				}
		}

		static IEnumerable<Behaviour> LiveBehaviours()
		{
			foreach (GameObject g in GameObject.Live())
				foreach (Component c in g.components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b != null && !b.destroyed && b.enabled && g.activeInHierarchy) yield return b;
				}
		}

		static void Phase(string message)
		{
			foreach (Behaviour b in LiveBehaviours())
				if (b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Call(b, message);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner };
			if (routine == null) { co.done = true; return co; }
			co.stack.Push(routine);
			Advance(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines) if (co.owner == (object)owner) co.done = true;
		}

		static void Advance(Coroutine co)
		{
			co.wait = null;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
					Print("exception: " + e.GetType().Name + ": " + e.Message + " " + at);
					co.done = true;
					return;
				}
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.yieldFrame = frame;
				co.wait = y;
				if (y is WaitForSeconds) co.resumeAt = time + ((WaitForSeconds)y).seconds;
				return;
			}
			co.done = true;
		}

		static bool Ready(Coroutine co)
		{
			object w = co.wait;
			if (w is WaitForSeconds) return time >= co.resumeAt - 1e-6;
			if (w is WWW) { ((WWW)w).Wait(); return true; }
			if (w is Coroutine) return ((Coroutine)w).done;
			return frame > co.yieldFrame;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				MonoBehaviour o = co.owner;
				if (o.destroyed || o.gameObject.destroyed || !o.gameObject.activeInHierarchy) { co.done = true; continue; }
				if (Ready(co)) Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- objects ----

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Copy(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localScale = source.transform.localScale;
			copy.transform.position = position ?? source.transform.position;
			copy.transform.rotation = rotation ?? source.transform.rotation;
			foreach (Object o in map.Values)
				if (o is MonoBehaviour) Relink(o, map);
			if (!building && copy.activeInHierarchy) ActivationChanged(copy, true);
			return map[original];
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(source.name);
			g.tag = source.tag;
			g.layer = source.layer;
			g.SetActiveQuiet(source.activeSelf);
			map[source] = g;
			map[source.transform] = g.transform;
			if (parent != null) g.transform.SetParentQuiet(parent);
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localRotation = source.transform.localRotation;
			g.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component d = (Component)c.ShallowCopy();
				d.go = g;
				if (d is Behaviour) { ((Behaviour)d).awoken = false; ((Behaviour)d).started = false; }
				if (d is Renderer && ((Renderer)d).material != null) ((Renderer)d).material = new Material(((Renderer)d).material);
				g.components.Add(d);
				map[c] = d;
			}
			foreach (Transform child in source.transform.children)
				Copy(child.gameObject, g.transform, map);
			return g;
		}

		/// <summary>Points the copy's references into the copied tree, and gives it arrays of its own.</summary>
		static void Relink(Object o, Dictionary<Object, Object> map)
		{
			for (Type t = o.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(o);
					Object target;
					if (v is Object && map.TryGetValue((Object)v, out target)) f.SetValue(o, target);
					else if (v is System.Array && !(f.FieldType.GetElementType() ?? typeof(object)).IsValueType)
					{
						System.Array a = (System.Array)((System.Array)v).Clone();
						for (int i = 0; i < a.Length; i++)
							if (a.GetValue(i) is Object && map.TryGetValue((Object)a.GetValue(i), out target)) a.SetValue(target, i);
						f.SetValue(o, a);
					}
				}
		}

		/// <summary>
		/// Destroying sends OnDisable to live scripts but never OnDestroy, unlike Unity, which
		/// calls OnDestroy on each destroyed script.
		/// </summary>
		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				if (g.activeInHierarchy) ActivationChanged(g, false);
				foreach (Transform c in g.transform.children.ToArray()) DestroyNow(c.gameObject);
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				foreach (Component c in g.components) c.destroyed = true;
				g.destroyed = true;
				objects.Remove(g);
				return;
			}
			Component comp = o as Component;
			if (comp == null || comp is Transform) { o.destroyed = true; return; }
			Behaviour b = comp as Behaviour;
			if (b != null && b.awoken && b.enabled && comp.gameObject.activeInHierarchy) Call(b, "OnDisable");
			if (comp is MonoBehaviour) StopCoroutines((MonoBehaviour)comp);
			comp.gameObject.components.Remove(comp);
			comp.destroyed = true;
		}

		// ---- frames ----

		static void LoadPending()
		{
			string name = pendingLevel;
			pendingLevel = null;
			string key = scenes.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
			if (key == null)
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.parent == null && !g.persistent) DestroyNow(g);
			Application.loadedLevelName = key;
			keyboard = null;
			building = true;
			try { scenes[key](); }
			finally { building = false; }
			Print("scene: " + key);
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
						if (c is Behaviour && !c.destroyed && g.activeInHierarchy) Awaken((Behaviour)c);
		}

		/// <summary>One frame of 0.02 s with the input that is set.</summary>
		public static void Frame()
		{
			frame++;
			// Game time moves a fixed 0.02 s per frame and FixedUpdate runs exactly once per
			// frame, unlike Unity, where frame time follows the clock and FixedUpdate can run zero
			// or several times in one frame.
			time = frame * (double)Step;
			if (pendingLevel != null) LoadPending();
			foreach (Action a in later.ToArray()) { later.Remove(a); a(); }
			foreach (Behaviour b in LiveBehaviours().ToArray())
			{
				if (b.started || !b.enabled || b.destroyed || !b.gameObject.activeInHierarchy) continue;
				b.started = true;
				Call(b, "Main");
				object r = Call(b, "Start");
				if (r is IEnumerator && b is MonoBehaviour) StartCoroutine((MonoBehaviour)b, (IEnumerator)r);
			}
			Phase("FixedUpdate");
			Phase("Update");
			RunCoroutines();
			Phase("LateUpdate");
			controls = new List<GuiControl>();
			GUI.used = false;
			// OnGUI runs once per behaviour per frame, unlike Unity, which calls it several times
			// a frame, once for each GUI event such as layout, repaint and input.
			foreach (Behaviour b in LiveBehaviours())
				if (b.started)
				{
					GUI.BeginFrame();
					Call(b, "OnGUI");
					GUI.EndFrame();
				}
			while (destroyQueue.Count > 0)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queue) DestroyNow(o);
			}
			ClearInput();
		}

		/// <summary>
		/// Real seconds spent on each second of game time at least: 0 (the tests) runs frames as
		/// fast as they go; the example runs ten times faster than real time, so that work the
		/// scripts leave to background threads comes back within a few seconds of game time.
		/// </summary>
		public static double Pace;

		public static void Run(float seconds)
		{
			int n = (int)Math.Round(seconds / Step);
			System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
			for (int i = 1; i <= n; i++)
			{
				Frame();
				int ahead = (int)(i * Step * Pace * 1000 - clock.ElapsedMilliseconds);
				if (ahead > 0) System.Threading.Thread.Sleep(ahead);
			}
		}

		// ---- input ----

		static void ClearInput()
		{
			Input.touchList = new Touch[0];
			Input.down = Input.up = false;
			Input.keys.Clear();
			pointerDelta = Vector2.zero;
		}

		/// <summary>One frame with these touches; the first one drives the mouse, as on a phone.</summary>
		public static void TouchFrame(params Touch[] touches)
		{
			Input.touchList = touches;
			if (touches.Length > 0)
			{
				Touch t = touches[0];
				pointerDelta = t.position - (Vector2)Input.mouse;
				Input.mouse = t.position;
				Input.down = t.phase == TouchPhase.Began;
				Input.up = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
				Input.held = !Input.up;
			}
			Frame();
		}

		static Touch MakeTouch(int finger, Vector2 at, Vector2 delta, TouchPhase phase)
		{
			return new Touch { fingerId = finger, position = at, deltaPosition = delta, phase = phase, deltaTime = Step, tapCount = 1 };
		}

		public static void Tap(Vector2 at)
		{
			TouchFrame(MakeTouch(0, at, Vector2.zero, TouchPhase.Began));
			TouchFrame(MakeTouch(0, at, Vector2.zero, TouchPhase.Ended));
		}

		/// <summary>Press, move to the end over 10 frames, release.</summary>
		public static void Drag(Vector2 from, Vector2 to)
		{
			TouchFrame(MakeTouch(0, from, Vector2.zero, TouchPhase.Began));
			Vector2 last = from;
			for (int i = 1; i <= 10; i++)
			{
				Vector2 p = from + (to - from) * (i / 10f);
				TouchFrame(MakeTouch(0, p, p - last, TouchPhase.Moved));
				last = p;
			}
			TouchFrame(MakeTouch(0, to, Vector2.zero, TouchPhase.Ended));
		}

		/// <summary>Two touches about the screen centre, spread by scale and turned by degrees over 10 frames.</summary>
		public static void TwoFingers(float scale, float degrees)
		{
			Vector2 c = new Vector2(Screen.width / 2f, Screen.height / 2f);
			float r0 = Screen.height / 8f;
			Func<int, Vector2> offset = i =>
			{
				float f = i / 10f, r = r0 * (1 + (scale - 1) * f), a = degrees * f * Mathf.Deg2Rad;
				return new Vector2((float)Math.Cos(a) * r, (float)Math.Sin(a) * r);
			};
			TouchFrame(MakeTouch(0, c + offset(0), Vector2.zero, TouchPhase.Began), MakeTouch(1, c - offset(0), Vector2.zero, TouchPhase.Began));
			for (int i = 1; i <= 10; i++)
			{
				Vector2 o = offset(i), d = o - offset(i - 1);
				TouchFrame(MakeTouch(0, c + o, d, TouchPhase.Moved), MakeTouch(1, c - o, -d, TouchPhase.Moved));
			}
			TouchFrame(MakeTouch(0, c + offset(10), Vector2.zero, TouchPhase.Ended), MakeTouch(1, c - offset(10), Vector2.zero, TouchPhase.Ended));
		}

		public static void Key(KeyCode key)
		{
			Input.keys.Add(key);
			Frame();
		}

		/// <summary>The open on-screen keyboard gets the text, as typed, then is done a frame later.</summary>
		public static bool Type(string text)
		{
			TouchScreenKeyboard kb = keyboard;
			if (kb == null || kb.done) return false;
			kb.text = text;
			Frame();
			kb.done = true;
			kb.active = false;
			Frame();
			return true;
		}

		public static void Pause()
		{
			// Call passes true to a message that takes a bool, so OnApplicationPause always hears
			// a pause, unlike Unity, which also sends false when the application resumes.
			foreach (Behaviour b in LiveBehaviours().ToArray()) Call(b, "OnApplicationPause");
		}

		public static void Quit()
		{
			foreach (Behaviour b in LiveBehaviours().ToArray()) Call(b, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		// ---- looking ----

		/// <summary>Any scene object of that name, active or not.</summary>
		public static GameObject Find(string name)
		{
			return objects.FirstOrDefault(g => !g.destroyed && g.name == name);
		}

		static bool OnScreen(Rect r)
		{
			return r.width > 0 && r.height > 0 && r.xMax > 0 && r.yMax > 0 && r.xMin < Screen.width && r.yMin < Screen.height;
		}

		static Vector2 Centre(Rect r)
		{
			float x0 = Math.Max(r.xMin, 0), y0 = Math.Max(r.yMin, 0), x1 = Math.Min(r.xMax, Screen.width), y1 = Math.Min(r.yMax, Screen.height);
			return new Vector2((x0 + x1) / 2, (y0 + y1) / 2);
		}

		/// <summary>A screen point from which Camera.main's ray hits this collider first, if any.</summary>
		static Vector2? SeenAt(Collider col)
		{
			Camera cam = Camera.main;
			if (cam == null) return null;
			Bounds b = col.bounds;
			List<Vector3> probes = new List<Vector3> { b.center };
			for (int i = 0; i < 8; i++)
				probes.Add(b.center + Vector3.Scale(b.extents * 0.8f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
			foreach (Vector3 p in probes)
			{
				Vector3 s = cam.WorldToScreenPoint(p);
				if (s.z <= 0 || s.x < 0 || s.y < 0 || s.x >= Screen.width || s.y >= Screen.height) continue;
				RaycastHit hit;
				if (Physics.Raycast(cam.ScreenPointToRay(s), out hit) && hit.collider == col) return new Vector2(s.x, s.y);
			}
			return null;
		}

		static string Point(Vector2 p) { return string.Format(CultureInfo.InvariantCulture, "{0:0},{1:0}", p.x, p.y); }

		/// <summary>The tap point of a GUI control, GUITexture, GUIText or seen collider of that name.</summary>
		public static Vector2? Locate(string what)
		{
			string[] xy = what.Split(',');
			float x, y;
			if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
				return new Vector2(x, y);
			foreach (GuiControl c in controls.AsEnumerable().Reverse())
				if (c.label == what && c.kind != "label" && c.kind != "box" && c.kind != "window") return c.TapPoint;
			foreach (GuiControl c in controls.AsEnumerable().Reverse())
				if (c.label == what) return c.TapPoint;
			foreach (GameObject g in GameObject.Live())
				if (g.name == what)
				{
					GUIElement e = (GUIElement)g.GetComponent(typeof(GUIElement));
					if (e != null && e.enabled && OnScreen(e.ScreenRect)) return Centre(e.ScreenRect);
				}
			foreach (GameObject g in GameObject.Live())
				if (g.name == what && g.collider != null)
				{
					Vector2? p = SeenAt(g.collider);
					if (p != null) return p;
				}
			return null;
		}

		public static void Look()
		{
			Print("scene: " + Application.loadedLevelName);
			foreach (GuiControl c in controls)
				Print("gui " + c.kind + " \"" + c.label + "\" at " + Point(c.TapPoint));
			foreach (GameObject g in GameObject.Live())
				foreach (Component c in g.components)
				{
					GUIText t = c as GUIText;
					GUITexture x = c as GUITexture;
					TextMesh m = c as TextMesh;
					if (t != null && t.enabled && !string.IsNullOrEmpty(t.text)) Print("guitext " + g.name + " \"" + t.text.Replace("\r", "").Replace("\n", "\\n") + "\" at " + Point(Centre(t.ScreenRect)));
					if (x != null && x.enabled && OnScreen(x.ScreenRect)) Print("guitexture " + g.name + (x.texture != null ? " [" + x.texture.name + "]" : "") + " at " + Point(Centre(x.ScreenRect)));
					if (m != null && !string.IsNullOrEmpty(m.text) && m.color.a > 0) Print("textmesh " + g.name + " \"" + m.text.Replace("\n", "\\n") + "\"");
				}
			foreach (GameObject g in GameObject.Live())
			{
				Collider col = g.collider;
				if (col == null || !col.enabled) continue;
				Vector2? p = SeenAt(col);
				if (p != null) Print("collider " + g.name + (g.tag != "Untagged" ? " (" + g.tag + ")" : "") + " at " + Point(p.Value));
			}
		}

		static string Vec(Vector3 v) { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", v.x, v.y, v.z); }

		/// <summary>Runs one typed command; false once the player quits.</summary>
		public static bool Command(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return true;
			string arg = words.Length > 1 ? words[1].Trim() : "";
			switch (words[0])
			{
				case "load":
					Application.LoadLevel(arg);
					Frame();
					break;
				case "wait":
					Run(float.Parse(arg, CultureInfo.InvariantCulture));
					break;
				case "tap":
				{
					Vector2? p = Locate(arg);
					if (p == null) Print("nothing called " + arg);
					else Tap(p.Value);
					break;
				}
				case "drag":
				{
					int cut = arg.LastIndexOf(' ');
					Vector2? from = cut > 0 ? Locate(arg.Substring(0, cut)) : null, to = cut > 0 ? Locate(arg.Substring(cut + 1)) : null;
					if (from == null || to == null) Print("usage: drag WHAT X,Y");
					else Drag(from.Value, to.Value);
					break;
				}
				case "pinch":
					TwoFingers(float.Parse(arg, CultureInfo.InvariantCulture), 0);
					break;
				case "twist":
					TwoFingers(1, float.Parse(arg, CultureInfo.InvariantCulture));
					break;
				case "key":
				{
					KeyCode k;
					if (Enum.TryParse(arg, true, out k)) Key(k);
					else Print("no key " + arg);
					break;
				}
				case "type":
					if (!Type(arg)) Print("no keyboard is open");
					break;
				case "look":
					Look();
					break;
				case "find":
				{
					GameObject g = Find(arg);
					if (g == null) Print("nothing called " + arg);
					else Print(g.name + " position " + Vec(g.transform.position) + " euler " + Vec(g.transform.eulerAngles) + " scale " + Vec(g.transform.localScale) + " tag " + g.tag + (g.activeInHierarchy ? " active" : " inactive"));
					break;
				}
				case "prefs":
					foreach (KeyValuePair<string, object> kv in PlayerPrefs.values.OrderBy(kv => kv.Key, StringComparer.Ordinal))
						Print(kv.Key + " = " + PlayerPrefs.Show(kv.Value));
					break;
				case "pause":
					Pause();
					break;
				case "quit":
					Quit();
					return false;
				default:
					Print("unknown command: " + words[0]);
					break;
			}
			return true;
		}
	}
}
