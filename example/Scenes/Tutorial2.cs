// The Tutorial2 scene: TutorialScript2's eight signs over a ring of tiles around a 7x7 square
// from the start (-6,0,0). A sign hangs at y 7 over each spot the block stands on when rolled
// two at a time round the ring (D D, D D, S S, S S, A A, A A, W W); its three lines fade in
// while the block stands under it, and the last one ends the tutorial.
using UnityEngine;

public static partial class Scenes
{
	static readonly string[][] SignTexts = {
		new[] { "Stand under a sign", "to read it,", "then roll on." },
		new[] { "A lying block", "covers two tiles,", "standing, just one." },
		new[] { "Off the edge, the", "block starts again", "on the start tile." },
		new[] { "Fewer moves", "give more stars:", "up to three." },
		new[] { "A warp tile gives", "a small block to", "fill a gap." },
		new[] { "A broken tile falls", "under a standing", "block." },
		new[] { "Rails carry the block;", "turn tiles spin", "a lying one." },
		new[] { "That is all.", "Now pick a level", "and have fun!" },
	};

	static void Tutorial2()
	{
		Rig rig = PlayRig();
		Transform level = Obj("Level").transform;
		for (int i = 0; i < 7; i++)
			for (int j = 0; j < 7; j++)
				if (i == 0 || i == 6 || j == 0 || j == 6)
					Tile("Tile" + i + "_" + j, level, new Vector3(-6 + 2 * i, 0, -2 * j), i == 0 && j == 0 ? "Respawn" : "Untagged");
		rig.Pivot.CurrentLevelTransform = new[] { level };

		Vector2[] spots = { new Vector2(-6, 0), new Vector2(0, 0), new Vector2(6, 0), new Vector2(6, -6),
			new Vector2(6, -12), new Vector2(0, -12), new Vector2(-6, -12), new Vector2(-6, -6) };
		TutorialScript2 t = Obj("TutorialScript2").AddComponent<TutorialScript2>();
		t.Texts = new Transform[8];
		for (int k = 0; k < 8; k++)
		{
			t.Texts[k] = Obj("Sign" + k, null, new Vector3(spots[k].x, 7, spots[k].y)).transform;
			for (int l = 0; l < 3; l++)
				Mesh("Sign" + k + "Line" + l, t.Texts[k], new Vector3(0, -l * 0.5f, 0), SignTexts[k][l]).color = new Color(1, 1, 1, 0);
		}
		t.Subtexts = new Transform[3];
		t.Kvader = rig.Kvader;
		t.GUIFADE = Fader("Menu");
	}
}
