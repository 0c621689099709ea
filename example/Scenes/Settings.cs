// The Settings scene: Settings2 with the speed and volume bars and knobs, two end markers, the
// reverse tick, its texts and the nickname box; connection2 posts the nickname, Dictionary filters it.
using UnityEngine;

public static partial class Scenes
{
	static void Settings()
	{
		Settings2 s = Obj("Settings").AddComponent<Settings2>();
		s.Bars = new[] { GuiTex("SpeedBar", 0.033f, 0.7f, new Rect(), "Bar").transform, GuiTex("VolumeBar", 0.033f, 0.5f, new Rect(), "Bar").transform };
		// Knobs at 0.45 of the width give pitch 1 and volume 0.5; markers and tick sit at the right edge.
		s.Squares = new[] {
			GuiTex("SpeedKnob", 0.45f, 0.7f, new Rect(), "Knob").transform,
			GuiTex("VolumeKnob", 0.45f, 0.5f, new Rect(), "Knob").transform,
			GuiTex("SpeedMarker", 0, 0.7f, new Rect(), "Marker").transform,
			GuiTex("VolumeMarker", 0, 0.5f, new Rect(), "Marker").transform,
			GuiTex("Reverse", 0, 0.32f, new Rect(), "TickOff").transform };
		s.Tick = Texs("TickOff", "TickOn", "TextboxPressed", "TextboxOpen");
		s.Textbox = GuiTex("Textbox", 0.5f, 0.2f, new Rect(), "Textbox");
		s.TextSettings = new[] {
			GuiTxt("Menu", 0.12f, 0.06f, "Menu").transform,
			GuiTxt("Title", 0.5f, 0.93f, "Settings").transform,
			GuiTxt("Speed", 0.5f, 0.84f, "Speed").transform,
			GuiTxt("Tutorial", 0.85f, 0.06f, "Tutorial").transform,
			GuiTxt("Volume", 0.5f, 0.64f, "Volume").transform,
			GuiTxt("Nickname", 0.5f, 0.2f, "Username").transform,
			GuiTxt("Status", 0.5f, 0.32f, "Nickname").transform };
		s.Connection = s.gameObject.AddComponent<connection2>();
		s.Connection.reportHolder = "";
		s.NameFilter = s.gameObject.AddComponent<Dictionary>();
		s.NameFilter.BlockedWordsText = "idiot\nstupid\n\ndumb";
		s.GUIF = Fader("Menu");
		s.GUIF.Sett = s;
		// Its own player, when none is carried from Menu: AnimTrans gives it the saved speed and volume.
		s.AudioSet = s.GUIF.gameObject.AddComponent<AudioSource>();
	}
}
