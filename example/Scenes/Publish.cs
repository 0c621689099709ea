// The editor's publish frame (LevelPublisher): a placeholder until the level server issue lands.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The inactive frame that BuildEditorGui's Upload button shows; builder saves the level it sends.</summary>
	static Transform PublishFrame(BuildX builder)
	{
		GameObject frame = Obj("PublishFrame");
		frame.SetActive(false);
		return frame.transform;
	}
}
