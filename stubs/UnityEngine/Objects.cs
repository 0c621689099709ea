// Stand-in for Unity's object model: Object (with Unity's fake null), GameObject, Component,
// Behaviour, MonoBehaviour and Transform, plus the coroutine yield types. The host loop in Host.cs
// calls the scripts' messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return this == (o as Object); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		public static Object Instantiate(Object original) { return Host.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Instantiate(original, position, rotation); }

		/// <summary>Takes effect at the end of the frame, as in Unity.</summary>
		public static void Destroy(Object obj) { if (obj) Host.destroyQueue.Add(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.persistent = true;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool isPrefab, persistent;
		bool self = true;
		string objectTag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			Host.objects.Add(this);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get { return objectTag; } set { objectTag = value; } }
		public int layer { get; set; }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (self == value) return;
			bool was = activeInHierarchy;
			self = value;
			if (was != activeInHierarchy) Host.ActivationChanged(this, !was);
		}

		/// <summary>Sets the flag without running any message; for the copy that Instantiate makes.</summary>
		internal void SetActiveQuiet(bool value) { self = value; }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (!Host.building && !isPrefab && activeInHierarchy && c is Behaviour) Host.Awaken((Behaviour)c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Host.FindType(className)); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		/// <summary>Active scene objects only, in the order they were made.</summary>
		internal static IEnumerable<GameObject> Live()
		{
			foreach (GameObject g in Host.objects.ToArray()) if (!g.destroyed && g.activeInHierarchy) yield return g;
		}

		public static GameObject Find(string name)
		{
			// Only the whole name is compared. Unity's GameObject.Find treats a name containing
			// '/' as a path through the hierarchy, and this stub does not.
			foreach (GameObject g in Live()) if (g.name == name) return g;
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// This method and FindGameObjectsWithTag accept any tag string, and an unknown tag just
		/// finds nothing. Unity throws a UnityException when the tag is not defined in the tag
		/// manager.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in Live()) if (g.tag == tag) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject g in Live()) if (g.tag == tag) found.Add(g);
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.tr; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool active { get { return go.activeInHierarchy; } set { go.SetActive(value); } }
		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public Camera camera { get { return go.camera; } }
		public GUITexture guiTexture { get { return go.guiTexture; } }
		public GUIText guiText { get { return go.guiText; } }
		public AudioSource audio { get { return go.audio; } }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
	}

	public class Behaviour : Component
	{
		internal bool awoken, started;
		bool on = true;
		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (awoken && go.activeInHierarchy && !destroyed) Host.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal bool done;
		internal object wait;
		internal double resumeAt;
		internal int yieldFrame;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Affine map: three columns and a translation.</summary>
	internal struct Affine
	{
		public Vector3 c0, c1, c2, t;
		public static Affine TRS(Vector3 p, Quaternion r, Vector3 s)
		{
			return new Affine { c0 = r * Vector3.right * s.x, c1 = r * Vector3.up * s.y, c2 = r * Vector3.forward * s.z, t = p };
		}
		public Vector3 Vector(Vector3 v) { return c0 * v.x + c1 * v.y + c2 * v.z; }
		public Vector3 Point(Vector3 p) { return Vector(p) + t; }
		public static Affine operator *(Affine a, Affine b)
		{
			return new Affine { c0 = a.Vector(b.c0), c1 = a.Vector(b.c1), c2 = a.Vector(b.c2), t = a.Point(b.t) };
		}
		public Affine Inverse()
		{
			Vector3 r0 = Vector3.Cross(c1, c2), r1 = Vector3.Cross(c2, c0), r2 = Vector3.Cross(c0, c1);
			float det = Vector3.Dot(c0, r0);
			if (Math.Abs(det) < 1e-12f) det = 1e-12f;
			r0 /= det; r1 /= det; r2 /= det;
			// Rows r0..r2 of the inverse; written back as columns.
			Affine inv = new Affine
			{
				c0 = new Vector3(r0.x, r1.x, r2.x),
				c1 = new Vector3(r0.y, r1.y, r2.y),
				c2 = new Vector3(r0.z, r1.z, r2.z)
			};
			inv.t = -inv.Vector(t);
			return inv;
		}
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 lp;
		Quaternion lr = Quaternion.identity;
		Vector3 ls = Vector3.one;
		Transform p;
		internal readonly List<Transform> children = new List<Transform>();

		internal Affine LocalToWorld
		{
			get { Affine local = Affine.TRS(lp, lr, ls); return p == null ? local : p.LocalToWorld * local; }
		}

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 position
		{
			get { return p == null ? lp : p.LocalToWorld.Point(lp); }
			set { lp = p == null ? value : p.LocalToWorld.Inverse().Point(value); }
		}
		public Quaternion rotation
		{
			get { return p == null ? lr : p.rotation * lr; }
			set { lr = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
		}
		public Vector3 lossyScale { get { return p == null ? ls : Vector3.Scale(p.lossyScale, ls); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		/// <summary>Keeps the world position, rotation and (as far as it can) scale.</summary>
		public Transform parent
		{
			get { return p; }
			set
			{
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				SetParentQuiet(value);
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				ls = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
			}
		}

		internal void SetParentQuiet(Transform parent)
		{
			bool was = go.activeInHierarchy;
			if (p != null) p.children.Remove(this);
			p = parent;
			if (p != null) p.children.Add(this);
			if (was != go.activeInHierarchy) Host.ActivationChanged(go, !was);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform FindChild(string name)
		{
			foreach (Transform c in children) if (c.name == name) return c;
			return null;
		}
		/// <summary>
		/// Only direct children are searched, by whole name. Unity's Transform.Find also follows a
		/// '/'-separated path down through grandchildren.
		/// </summary>
		public Transform Find(string name) { return FindChild(name); }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 InverseTransformPoint(Vector3 v) { return LocalToWorld.Inverse().Point(v); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}
