// Stand-in for Unity's static services: Time, Screen, Input and the on-screen keyboard,
// PlayerPrefs (kept in a text file), Application, Resources, QualitySettings, Debug, WWW over real
// HTTP, and Social (sign-in and achievement reports).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Both properties return the host's fixed step every frame. In Unity, deltaTime is the
		/// measured length of the last frame, and fixedDeltaTime is a separate physics interval.
		/// </summary>
		public static float deltaTime { get { return Host.Step; } }
		public static float fixedDeltaTime { get { return Host.Step; } }
		public static float time { get { return (float)Host.time; } }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 960;
		public static int height { get; internal set; } = 640;
		public static float dpi { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, S = 115, W = 119 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>This frame's input, set by the host before the frame runs.</summary>
	public static class Input
	{
		internal static Touch[] touchList = new Touch[0];
		internal static bool held, down, up;
		internal static Vector3 mouse;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// Only the left button (0) is ever reported, so buttons 1 and 2 always read false here,
		/// unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	/// <summary>The host's `type` command fills the open keyboard and closes it.</summary>
	public class TouchScreenKeyboard
	{
		public string text;
		public bool done;
		public bool active;
		public static bool hideInput;

		/// <summary>
		/// Only text is used. The keyboardType, autocorrection, multiline and secure arguments are
		/// ignored, whereas Unity passes them to the device keyboard.
		/// </summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false)
		{
			TouchScreenKeyboard kb = new TouchScreenKeyboard { text = text ?? "", active = true };
			Host.keyboard = kb;
			return kb;
		}
	}

	/// <summary>Kept in the file the host names, one key a line: key, type and value, tab-separated.</summary>
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		internal static string file;

		internal static void Load(string path)
		{
			file = path;
			values.Clear();
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[0]), v = Unescape(parts[2]);
				if (parts[1] == "int") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
				else if (parts[1] == "float") values[key] = float.Parse(v, CultureInfo.InvariantCulture);
				else values[key] = v;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		internal static string Show(object v)
		{
			return v is float ? ((float)v).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture);
		}

		public static void Save()
		{
			if (file == null) return;
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in values.OrderBy(kv => kv.Key, StringComparer.Ordinal))
				b.Append(Escape(kv.Key)).Append('\t').Append(kv.Value is int ? "int" : kv.Value is float ? "float" : "string").Append('\t').Append(Escape(Show(kv.Value))).Append('\n');
			File.WriteAllText(file, b.ToString());
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value ?? ""; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>Loads at the start of the next frame.</summary>
		public static void LoadLevel(string name) { Host.pendingLevel = name; }
	}

	public static class Resources
	{
		public static Object Load(string path) { GameObject g; return Host.prefabs.TryGetValue(path, out g) ? g : null; }
		/// <summary>
		/// The type argument is ignored, so this returns the same as Load(path). Unity returns only
		/// an asset of the requested type.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance) { return Load(path); }
	}

	public static class QualitySettings
	{
		public static int antiAliasing { get; set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Print("log: " + message); }
		public static void LogError(object message) { Host.Print("log: error: " + message); }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
	}

	/// <summary>A real HTTP GET, or a POST of the form's fields. Coroutines that yield it wait until it is done.</summary>
	public class WWW : IDisposable
	{
		/// <summary>Made anew by Host.Init, so it goes through the proxy of that start.</summary>
		internal static HttpClient client;
		readonly Task task;
		string body, failure;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			if (client == null) client = new HttpClient(new HttpClientHandler { Proxy = HttpClient.DefaultProxy }) { Timeout = TimeSpan.FromSeconds(10) };
			task = Fetch(url, form);
		}

		async Task Fetch(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				body = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				failure = e.InnerException != null ? e.InnerException.Message : e.Message;
				body = "";
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		internal void Wait() { try { task.Wait(TimeSpan.FromSeconds(15)); } catch (Exception) { } }
		public string text { get { Wait(); return body ?? ""; } }
		public string error { get { Wait(); return failure; } }
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
		/// <summary>
		/// This does nothing, so a running request goes on. Unity's Dispose aborts the download and
		/// frees it.
		/// </summary>
		public void Dispose() { }
	}

	public class LocalUser
	{
		public string userName { get; private set; } = "";
		public bool authenticated { get; private set; }
		/// <summary>Succeeds with the player the host names, fails with none; as in Unity, the answer comes later (next frame).</summary>
		public void Authenticate(Action<bool> callback)
		{
			Host.later.Add(() =>
			{
				authenticated = !string.IsNullOrEmpty(Host.socialUser);
				userName = authenticated ? Host.socialUser : "";
				if (callback != null) callback(authenticated);
			});
		}
	}

	public static class Social
	{
		public static LocalUser localUser { get; internal set; } = new LocalUser();
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Host.Print("social: achievement " + achievementID + " " + progress.ToString(CultureInfo.InvariantCulture) + "%");
			// The callback runs at once with the sign-in state, whatever the ID or progress. In
			// Unity the result comes from the platform's social service.
			if (callback != null) callback(localUser.authenticated);
		}
	}
}
