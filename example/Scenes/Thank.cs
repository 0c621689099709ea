// The Thank scene: the fader with its own music (AnimTrans holds its pitch between 0.9 and 1.09,
// Escape goes to Menu), BlackOut's dimming, and Gui's pause window with its Quality button.
using UnityEngine;

public static partial class Scenes
{
	static void Thank()
	{
		Fader("Menu").gameObject.AddComponent<AudioSource>();
		BlackOut b = GuiTex("BlackOut", 0, 0, new Rect(), "Dim").gameObject.AddComponent<BlackOut>();
		b.GradientTrans = b.transform;
		b.GradientFloat = 0.7f;
		Obj("Pause").AddComponent<Gui>().btnTexture = Texs("Quality");
	}
}
