// Stands in for PlayerPrefsX, the community script that keeps arrays in PlayerPrefs. Each array is
// one PlayerPrefs string; a missing key reads as an empty array. Formats:
// Vector3 "x,y,z;x,y,z" (invariant floats), int "1;2;3", bool "1;0;1", string: each item
// URI-escaped and followed by ";" ("a;b;"), so the text holds no "|" or line break.
using System;
using System.Globalization;
using UnityEngine;

public class PlayerPrefsX : MonoBehaviour
{
	public static void SetVector3Array(string key, Vector3[] values)
	{
		string[] items = new string[values.Length];
		for (int i = 0; i < values.Length; i++)
			items[i] = Text(values[i].x) + "," + Text(values[i].y) + "," + Text(values[i].z);
		PlayerPrefs.SetString(key, string.Join(";", items));
	}

	public static Vector3[] GetVector3Array(string key)
	{
		string[] items = Items(key);
		Vector3[] values = new Vector3[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			string[] c = items[i].Split(',');
			values[i] = new Vector3(Number(c[0]), Number(c[1]), Number(c[2]));
		}
		return values;
	}

	public static void SetIntArray(string key, int[] values)
	{
		PlayerPrefs.SetString(key, string.Join(";", Array.ConvertAll(values, v => v.ToString(CultureInfo.InvariantCulture))));
	}

	public static int[] GetIntArray(string key)
	{
		return Array.ConvertAll(Items(key), s => int.Parse(s, CultureInfo.InvariantCulture));
	}

	public static void SetBoolArray(string key, bool[] values)
	{
		PlayerPrefs.SetString(key, string.Join(";", Array.ConvertAll(values, v => v ? "1" : "0")));
	}

	public static bool[] GetBoolArray(string key)
	{
		return Array.ConvertAll(Items(key), s => s == "1");
	}

	public static void SetStringArray(string key, string[] values)
	{
		string text = "";
		foreach (string s in values) text += Uri.EscapeDataString(s ?? "") + ";";
		PlayerPrefs.SetString(key, text);
	}

	public static string[] GetStringArray(string key)
	{
		string[] items = Items(key);
		// Every item ends with ";", so the piece after the last one is dropped.
		string[] values = new string[Math.Max(items.Length - 1, 0)];
		for (int i = 0; i < values.Length; i++) values[i] = Uri.UnescapeDataString(items[i]);
		return values;
	}

	static string[] Items(string key)
	{
		string text = PlayerPrefs.GetString(key);
		return string.IsNullOrEmpty(text) ? new string[0] : text.Split(';');
	}

	static string Text(float f)
	{
		return f.ToString(CultureInfo.InvariantCulture);
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
}
