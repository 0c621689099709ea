// The rules the whole game rests on, each on a small level that the test builds through the
// stand-in: rolling onto the finish, a broken tile, a warp, and BuildX's save and load.
using System;
using UnityEngine;
using Xunit;

public class BuildTests
{
	/// <summary>
	/// Each Row scene sets this when it loads, so every test reads the rig of its own freshly
	/// loaded Trial.
	/// </summary>
	static Scenes.Rig rig;

	/// <summary>Loads a scene "Trial" holding the play rig and a row of tiles along x, 2 apart, from x = 0.</summary>
	static void Row(params string[] tags)
	{
		Host.Register("Trial", () =>
		{
			rig = Scenes.PlayRig();
			Transform level = Scenes.Obj("Level").transform;
			// A null tag leaves that x empty, giving a gap to fall into or for a warp to fill.
			for (int i = 0; i < tags.Length; i++)
				if (tags[i] != null) Scenes.Tile("Tile" + i, level, new Vector3(2 * i, 0, 0), tags[i]);
		});
		Play.Start("Trial");
		Play.Do("wait 0.2");
	}

	[Fact]
	public void RollingOntoTheFinishStandingRaisesLevelState()
	{
		Row("Respawn", "Untagged", "Untagged", "Finish");
		Play.Do("key D", "wait 1");
		// After one roll the block lies 2 high across the tiles at x 2 and 4. Lying there is not a
		// finish.
		Assert.Equal(2f, rig.Kvader.collider.bounds.size.y, 3);
		Assert.False(PlayerPrefs.HasKey("LevelState"));
		Play.Do("key D", "wait 2");
		// The second roll stands it on the finish at x 6, two moves in all.
		Assert.Equal(new Vector3(6, 2, 0), rig.Kvader.position);
		Assert.Equal(2, rig.Pivot.Moves);
		Assert.Equal(2, PlayerPrefs.GetInt("LevelState"));
	}

	[Fact]
	public void StandingOnABrokenTileFallsThenResetsWithTheTileBack()
	{
		Row("Respawn", "Untagged", "Untagged", "Broken");
		// Two rolls stand the block on the broken tile at x 6, and both sink.
		Play.Do("key D", "wait 1", "key D", "wait 1");
		Transform tile = Play.Find("Tile3");
		Assert.True(rig.Kvader.position.y < 1.5f);
		Assert.True(tile.position.y < -0.5f);
		// Within 2.5 s the fall ends in a reset that puts back the block and the tile and clears
		// the tile's Gravity component and brokebool.
		Play.Do("key D", "wait 2.5");
		Assert.Equal(new Vector3(0, 2, 0), rig.Kvader.position);
		Assert.Equal(new Vector3(6, 0, 0), tile.position);
		Assert.Null(tile.GetComponent("Gravity"));
		Assert.False(rig.Pivot.brokebool);
	}

	[Fact]
	public void WarpGivesTheTinyBlockThatFillsAGapAndHandsBack()
	{
		// x 8 is left empty between the warp at x 6 and the finish at x 10.
		Row("Respawn", "Untagged", "Untagged", "Warp", null, "Finish");
		Play.Do("key D", "wait 1", "key D", "wait 1");
		// Standing on the warp hands control to a Tiny block and hides the main one.
		Transform tiny = rig.Pivot.CurrentObject;
		Assert.Equal("Tiny", tiny.tag);
		Assert.False(rig.Kvader.gameObject.activeSelf);
		Play.Do("key D", "wait 1");
		Assert.True(rig.Pivot.Addition);
		Assert.Equal(rig.Kvader, rig.Pivot.CurrentObject);
		Assert.True(rig.Kvader.gameObject.activeSelf);
		// A ray straight down at x 8 now hits something, so the gap is filled.
		Assert.True(Physics.Raycast(new Vector3(8, 5, 0), Vector3.down, 6));
	}

	[Fact]
	public void BuildThenLoadGivesBackTheSameKindsAtTheSamePlaces()
	{
		// RailBack has no tag of its own. Index 5 is a second Rail, told apart by the negative z
		// scale given below.
		string[] tags = { "Untagged", "Respawn", "Finish", "Rail", "Rotate", "Rail", "Warp", "Broken" };
		BuildX build = null;
		Host.Register("Trial", () =>
		{
			Scenes.TilePrefabs();
			GameObject root = Scenes.Obj("Build");
			build = root.AddComponent<BuildX>();
			build.BuildTransform = root.transform;
			build.Message = Scenes.Mesh("Message", null, Vector3.zero, "").transform;
			build.MaterialMesh = new[] { Scenes.Box("Plain", null, Vector3.zero, Vector3.one).transform };
			build.RailMat = new Material("Rail");
			build.CloneTransform = Host.Prefab(Scenes.Tile("Start", null, Vector3.zero, "Respawn")).transform;
			for (int i = 0; i < tags.Length; i++)
				Scenes.Tile("Block" + i, root.transform, new Vector3(2 * i, 0, 2), tags[i]).transform.localScale = new Vector3(2, 2, i == 5 ? -1 : 1);
		});
		Play.Start("Trial");
		// Build writes the children of BuildTransform to slot "Slot". Load rebuilds them from it
		// within the 3.1 s wait.
		build.Build("Slot");
		build.StartCoroutine(build.Load("Slot"));
		Play.Do("wait 3.1");
		Assert.Equal(tags.Length, build.BuildTransform.childCount);
		for (int i = 0; i < tags.Length; i++)
		{
			Transform b = build.BuildTransform.GetChild(i);
			Assert.Equal(tags[i], b.tag);
			Assert.Equal(new Vector3(2 * i, 0, 2), b.position);
		}
		// Direction survives the round trip: index 5 keeps its negative z scale, and the plain
		// rail at index 3 stays positive.
		Assert.True(build.BuildTransform.GetChild(5).localScale.z < 0);
		Assert.True(build.BuildTransform.GetChild(3).localScale.z > 0);
	}
}
