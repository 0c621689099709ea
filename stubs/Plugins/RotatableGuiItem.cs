// Stands in for RotatableGuiItem, the community script that draws a GUI texture turned about its
// centre (here a spinner). Nothing is rendered, so the turn is kept in angle but not drawn.
using UnityEngine;

public class RotatableGuiItem : MonoBehaviour
{
	public Texture texture;
	public float angle;
	public Vector2 relativePosition;
	public Vector2 size;

	void OnGUI()
	{
		GUI.DrawTexture(new Rect(relativePosition.x, relativePosition.y, size.x, size.y), texture);
	}
}
