// Stand-in for Unity's built-in components and assets that the scripts use: renderers and
// materials, box colliders and Physics.Raycast, cameras, GUITexture/GUIText/TextMesh, audio. No
// rendering: each keeps the values the scripts set and does the geometry they rely on.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2 }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Texture : Object
	{
		public Texture() { }
		public Texture(string name) { this.name = name; }
	}

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
	}

	public class Gradient { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		public Texture mainTexture;
		public Material() { }
		public Material(string name) { this.name = name; }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTextureOffset = source.mainTextureOffset;
			mainTexture = source.mainTexture;
		}
	}

	/// <summary>
	/// In this stub material is a plain property, unlike Unity, where reading renderer.material
	/// first copies the shared material for that renderer; here two renderers given the same
	/// Material object keep sharing it.
	/// </summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		/// <summary>Each renderer owns its material, so changing one block's colour leaves the others.</summary>
		public Material material { get; set; }
	}

	public class MeshRenderer : Renderer { }

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public abstract Bounds bounds { get; }
		/// <summary>Distance along the ray to the collider's surface, or -1.</summary>
		internal abstract float Cast(Vector3 origin, Vector3 direction);
	}

	/// <summary>A box given by centre and size in the object's local space.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Affine m = transform.LocalToWorld;
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = center + new Vector3((i & 1) == 0 ? -size.x : size.x, (i & 2) == 0 ? -size.y : size.y, (i & 4) == 0 ? -size.z : size.z) / 2;
					Vector3 w = m.Point(corner);
					min = Vector3.Min(min, w);
					max = Vector3.Max(max, w);
				}
				return new Bounds((min + max) / 2, max - min);
			}
		}

		internal override float Cast(Vector3 origin, Vector3 direction)
		{
			Affine inv = transform.LocalToWorld.Inverse();
			Vector3 o = inv.Point(origin) - center, d = inv.Vector(direction), h = size / 2;
			double near = double.NegativeInfinity, far = double.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9)
				{
					if (o[i] < -h[i] || o[i] > h[i]) return -1;
					continue;
				}
				double t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			// A ray that starts inside the box does not hit it.
			if (near > far || near < 0) return -1;
			return (float)near;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Cast(ray.origin, ray.direction, distance, out hitInfo); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Cast(origin, direction, float.PositiveInfinity, out hitInfo); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { RaycastHit h; return Cast(origin, direction, distance, out h); }
		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Cast(origin, direction, float.PositiveInfinity, out h); }

		/// <summary>The nearest active collider along the ray.</summary>
		static bool Cast(Vector3 origin, Vector3 direction, float distance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			direction = direction.normalized;
			float best = distance;
			bool found = false;
			foreach (GameObject g in GameObject.Live())
				foreach (Component c in g.components.ToArray())
				{
					Collider col = c as Collider;
					if (col == null || col.destroyed || !col.enabled) continue;
					float t = col.Cast(origin, direction);
					if (t < 0 || t > best) continue;
					best = t;
					found = true;
					hit = new RaycastHit { collider = col, distance = t, point = origin + direction * t };
				}
			return found;
		}
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;

		/// <summary>The first active, enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject g in GameObject.Live())
					if (g.tag == "MainCamera")
					{
						Camera c = g.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}

		float Aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// The ray starts at the camera's own position, unlike Unity, whose ray starts on the
		/// camera's near clip plane.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Transform t = transform;
			float nx = position.x / Screen.width * 2 - 1, ny = position.y / Screen.height * 2 - 1;
			if (orthographic)
				return new Ray(t.position + t.right * (nx * orthographicSize * Aspect) + t.up * (ny * orthographicSize), t.forward);
			float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Ray(t.position, t.forward + t.right * (nx * tan * Aspect) + t.up * (ny * tan));
		}

		/// <summary>Screen pixels, and in z the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 v = position - t.position;
			float x = Vector3.Dot(v, t.right), y = Vector3.Dot(v, t.up), z = Vector3.Dot(v, t.forward);
			float sx, sy;
			if (orthographic)
			{
				sx = x / (orthographicSize * Aspect);
				sy = y / orthographicSize;
			}
			else
			{
				float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
				sx = x / (z * tan * Aspect);
				sy = y / (z * tan);
			}
			return new Vector3((sx + 1) / 2 * Screen.width, (sy + 1) / 2 * Screen.height, z);
		}
	}

	public class GUIElement : Behaviour
	{
		/// <summary>Screen rectangle, bottom-left origin.</summary>
		internal virtual Rect ScreenRect { get { return new Rect(); } }
		public bool HitTest(Vector3 screenPosition) { return ScreenRect.Contains(screenPosition); }
		internal Vector2 Anchor { get { Vector3 p = transform.position; return new Vector2(p.x * Screen.width, p.y * Screen.height); } }
	}

	/// <summary>Placed at its viewport position times the screen size, plus pixelInset.</summary>
	public class GUITexture : GUIElement
	{
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
		internal override Rect ScreenRect
		{
			get { Vector2 a = Anchor; return new Rect(a.x + pixelInset.x, a.y + pixelInset.y, pixelInset.width, pixelInset.height); }
		}
	}

	/// <summary>Its hit box comes from the text, the font size and the pixel offset.</summary>
	public class GUIText : GUIElement
	{
		public string text = "";
		public int fontSize;
		public Vector2 pixelOffset;
		public Color color = Color.white;
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public Font font;
		public Material material;
		/// <summary>
		/// The size is estimated rather than measured. Width is 0.6 of the font size for each
		/// character of the longest line, and height is the font size for each line, using 16 when
		/// fontSize is 0. Unity instead measures the font's glyphs. For example, "Play" at size 20
		/// gives a 48 by 20 pixel box.
		/// </summary>
		internal override Rect ScreenRect
		{
			get
			{
				string[] lines = (text ?? "").Replace("\r", "").Split('\n');
				int longest = 0;
				foreach (string l in lines) longest = Math.Max(longest, l.Length);
				float size = fontSize > 0 ? fontSize : 16;
				float w = longest * size * 0.6f, h = lines.Length * size;
				Vector2 a = Anchor + pixelOffset;
				int col = (int)anchor % 3, row = (int)anchor / 3;
				return new Rect(a.x - w * col / 2, a.y - h + h * row / 2, w, h);
			}
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
		Color tint = Color.white;
		/// <summary>Kept as 32-bit colour, as Unity does: each channel is held within 0..1.</summary>
		public Color color { get { return tint; } set { tint = new Color(Mathf.Clamp01(value.r), Mathf.Clamp01(value.g), Mathf.Clamp01(value.b), Mathf.Clamp01(value.a)); } }
		public int fontSize;
		public TextAnchor anchor = TextAnchor.UpperLeft;
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip() { }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	/// <summary>Plays its clip for the clip's length in game time, scaled by the pitch.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		public float volume = 1;
		public bool playOnAwake = true;
		public bool loop;
		double endsAt = -1;

		public bool isPlaying { get { return endsAt >= 0 && (loop || Host.time < endsAt); } }
		public void Play()
		{
			float p = Math.Abs(pitch) > 0.01f ? Math.Abs(pitch) : 0.01f;
			endsAt = clip != null ? Host.time + clip.length / p : -1;
		}
		public void Stop() { endsAt = -1; }
		void OnEnable() { if (playOnAwake) Play(); }
		void OnDisable() { Stop(); }
	}
}
