// Stand-in for Unity's immediate-mode GUI. Rectangles have a top-left origin; groups and windows
// offset and clip what is inside them. A control is pressed when this frame's mouse release falls
// inside it and no control drawn before it this frame took the release. Every control drawn is
// recorded for the host's `look` and `tap`.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize;
		public Font font;
		public bool wordWrap;
		public TextAnchor alignment;
	}

	public class GUISkin
	{
		public GUIStyle box = new GUIStyle(), button = new GUIStyle(), label = new GUIStyle(), textArea = new GUIStyle(), textField = new GUIStyle();
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static GUISkin skin = new GUISkin();
		static readonly Stack<Rect> groups = new Stack<Rect>();
		static int dragging = -1;
		internal static bool used;

		internal static void BeginFrame() { groups.Clear(); }

		/// <summary>Where the rectangle lies on screen, and the part of it that shows.</summary>
		static Rect Place(Rect r, out Rect visible)
		{
			Rect clip = new Rect(0, 0, Screen.width, Screen.height);
			if (groups.Count > 0)
			{
				Rect g = groups.Peek();
				r = new Rect(r.x + g.x, r.y + g.y, r.width, r.height);
				float gx = Math.Max(g.xMin, 0), gy = Math.Max(g.yMin, 0);
				clip = new Rect(gx, gy, Math.Min(g.xMax, Screen.width) - gx, Math.Min(g.yMax, Screen.height) - gy);
			}
			float x0 = Math.Max(r.xMin, clip.xMin), y0 = Math.Max(r.yMin, clip.yMin);
			visible = new Rect(x0, y0, Math.Min(r.xMax, clip.xMax) - x0, Math.Min(r.yMax, clip.yMax) - y0);
			return r;
		}

		static Vector2 Pointer { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }

		static bool Control(string kind, Rect r, string label, bool clickable)
		{
			Rect visible;
			Place(r, out visible);
			if (visible.width <= 0 || visible.height <= 0) return false;
			Host.controls.Add(new Host.GuiControl { kind = kind, label = label ?? "", rect = visible });
			// The first control the release falls in uses it up, as Unity's GUI events are used.
			if (!clickable || used || !Input.GetMouseButtonUp(0) || !visible.Contains(Pointer)) return false;
			return used = true;
		}

		static string Name(Texture t) { return t != null ? t.name : ""; }

		public static bool Button(Rect position, string text) { return Control("button", position, text, true); }
		public static bool Button(Rect position, Texture image) { return Control("button", position, Name(image), true); }
		public static bool Toggle(Rect position, bool value, Texture image) { return Control("toggle", position, Name(image), true) ? !value : value; }
		public static void Label(Rect position, string text) { Control("label", position, text, false); }
		public static void Box(Rect position, string text) { Control("box", position, text, false); }
		public static void DrawTexture(Rect position, Texture image) { Control("texture", position, Name(image), false); }
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { Control("texture", position, Name(image), false); }

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) { return Grid(position, selected, texts, xCount); }
		public static int SelectionGrid(Rect position, int selected, Texture[] images, int xCount)
		{
			string[] names = new string[images.Length];
			for (int i = 0; i < images.Length; i++) names[i] = Name(images[i]);
			return Grid(position, selected, names, xCount);
		}

		static int Grid(Rect r, int selected, string[] labels, int xCount)
		{
			if (labels.Length == 0) return selected;
			int rows = (labels.Length + xCount - 1) / xCount;
			float w = r.width / xCount, h = r.height / rows;
			for (int i = 0; i < labels.Length; i++)
				if (Control("grid", new Rect(r.x + i % xCount * w, r.y + i / xCount * h, w, h), labels[i], true)) selected = i;
			return selected;
		}

		public static void BeginGroup(Rect position)
		{
			Rect visible;
			Rect r = Place(position, out visible);
			groups.Push(r);
		}
		public static void EndGroup() { if (groups.Count > 0) groups.Pop(); }

		/// <summary>A window that DragWindow lets the pointer move while it is held.</summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			if (dragging == id)
			{
				if (Input.GetMouseButton(0)) clientRect = new Rect(clientRect.x + Host.pointerDelta.x, clientRect.y - Host.pointerDelta.y, clientRect.width, clientRect.height);
				else dragging = -1;
			}
			Control("window", clientRect, text, false);
			// Unity calls the window function after the script's OnGUI, so a change it makes to
			// the script's rect is not overwritten by what this returns.
			windows.Add(() => { BeginGroup(clientRect); windowId = id; func(id); EndGroup(); });
			return clientRect;
		}

		static readonly List<Action> windows = new List<Action>();

		internal static void EndFrame()
		{
			Action[] queued = windows.ToArray();
			windows.Clear();
			foreach (Action w in queued) w();
		}

		static int windowId;

		public static void DragWindow(Rect position)
		{
			Rect visible;
			Place(position, out visible);
			if (Input.GetMouseButtonDown(0) && visible.Contains(Pointer)) dragging = windowId;
		}
	}
}
