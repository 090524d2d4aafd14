/*
 * Playing a level (job 6): strokes drawn with the pointer over a level scene built from the game's
 * classes, the walk, the falling grass, the cage, the point and the fall.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	[Fact]
	public void WalkedPathDropsTheGrassLeftBehindAndCountsIt()
	{
		LevelScene level = LevelScene.Load("level_0", "grass", "grass", "grass", "oneway", "point");
		Host.Seconds(1.5f);
		Assert.Equal("0/3", level.progressText.text);

		level.Stroke(0, 1, 2);
		Assert.True(level.walker.isMoving);
		level.Walk();

		Assert.Equal(Vector3.zero, new Vector3(0.5f, 0, 2.5f) - Flat(level.muki.transform.position), new VectorRounding());
		Assert.Equal(new[] { "fallen", "fallen", "grass" }, level.tiles.Take(3).Select(t => t.tag));
		Assert.NotNull(level.tiles[0].GetComponent<Rigidbody>());
		Assert.Equal("2/3", level.progressText.text);
		Host.Seconds(2f);
		Assert.True(level.tiles[0].transform.position.y < -1f);
	}

	static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }
}

public class VectorRounding : System.Collections.Generic.IEqualityComparer<Vector3>
{
	public bool Equals(Vector3 a, Vector3 b) { return (a - b).magnitude < 0.15f; }
	public int GetHashCode(Vector3 v) { return 0; }
}
