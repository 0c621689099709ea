/*
 * A serializable, named group of TextField entries.
 */
using UnityEngine;

[System.Serializable]
public class Branch {
	public string name;
	public TextField[] textFields;
}
