// The editor's publish frame (LevelPublisher): the connection check, GameCenter sign-in, the
// nickname and the upload of the level that the builder saves under "Temporary".
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The inactive frame that BuildEditorGui's Upload button shows; builder saves the level it sends.</summary>
	public static Transform PublishFrame(BuildX builder)
	{
		GameObject frame = Obj("PublishFrame");
		LevelPublisher p = frame.AddComponent<LevelPublisher>();
		p.state = StateToActivate.Connection;
		p.Spinner = Obj("Spinner", frame.transform).AddComponent<RotatableGuiItem>();
		p.Spinner.texture = Tex("Spinner");
		p.Spinner.relativePosition = new Vector2(Screen.width / 2 - Screen.width / 10, Screen.height / 2);
		p.Spinner.enabled = false;
		p.WordFilter = Obj("WordFilter", frame.transform).AddComponent<Dictionary>();
		p.WordFilter.BlockedWordsText = "crap\ndamn";
		p.Builder = builder;
		p.Connection = Obj("Connection", frame.transform).AddComponent<connection2>();
		p.publishbck = Tex("publishbck");
		p.closeX = Tex("closeX");
		p.Podlaga = Tex("Podlaga");
		p.NetRestart = Tex("NetRestart");
		p.Blocked = Tex("Blocked");
		p.Checked = Tex("Checked");
		frame.SetActive(false);
		return frame.transform;
	}
}
