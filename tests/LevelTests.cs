/*
 * Playing a level (jobs 6 to 9): strokes drawn with the pointer over level scenes built from the
 * game's classes, the walk, the falling grass, the cage, the point, the fall, the logic items, the
 * paper roll, the level's set-up and the rate prompt; then the rules the strokes rest on.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
	/// <summary>
	/// Passes when the two points are closer than tolerance, 0.15 by default, and prints both
	/// points when they are not.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.15f)
	{
		Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + ", got " + actual);
	}
	/// <summary>
	/// Drops the height, so only the position over the tiles is compared.
	/// </summary>
	static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }

	static LevelScene Started(string scene, System.Action<LevelScene> extra, params string[] tags)
	{
		LevelScene level = LevelScene.Load(scene, extra, tags);
		// Waits 1.5 seconds of game time after loading before the test acts; the set-up and rate
		// tests call LevelScene.Load directly instead.
		Host.Seconds(1.5f);
		return level;
	}

	[Fact]
	public void WalkedPathDropsTheGrassLeftBehindAndCountsIt()
	{
		LevelScene level = Started("level_0", null, "grass", "grass", "grass", "oneway", "point");
		// Three grass tiles give 0 of 3; the oneway and point tiles are not counted.
		Assert.Equal("0/3", level.progressText.text);

		level.Stroke(0, 1, 2);
		Assert.True(level.walker.isMoving);
		level.Walk();

		// After the walk the character stands on tile 2, at (0.5, 2.5); the two tiles left behind
		// turn fallen and are counted, while the tile stood on stays grass.
		Near(new Vector3(0.5f, 0, 2.5f), Flat(level.muki.transform.position));
		Assert.Equal(new[] { "fallen", "fallen", "grass" }, level.tiles.Take(3).Select(t => t.tag));
		Assert.Equal("2/3", level.progressText.text);
		Host.Seconds(2f);
		Assert.True(level.tiles[0].transform.position.y < -1f);
	}

	[Fact]
	public void NoGrassLeftOpensTheCageAndThePointEndsTheLevel()
	{
		LevelScene level = Started("level_2", null, "grass", "grass", "oneway", "point");
		level.Stroke(0, 1, 2);
		level.Walk();
		// With both grass tiles fallen, the cage is hidden, the lock animator gets the open
		// trigger and the debris emits 10 particles.
		Assert.False(level.muki.cageObj.activeSelf);
		Assert.Contains("open", level.muki.lockAnimator.triggers);
		Assert.Equal(10, level.muki.debris1.emitted);

		level.Stroke(2, 3);
		level.Walk();
		Host.Seconds(3.5f);
		// Finishing level_2 stores 4 as StorageManager.Level, while the text and the leveldone
		// event call it level 3.
		Assert.Equal(4, StorageManager.Level);
		Assert.Equal("Level 3 done", level.muki.levelDoneText.text);
		Assert.Equal(1, level.donePanel.phase);
		Assert.True(Sent("leveldone", "levelNo", "3"));
		Assert.True(level.muki.tree.activeSelf);
	}

	[Fact]
	public void FallingBelowHalfShowsTheFailedPanel()
	{
		LevelScene level = Started("level_6", null, "grass", "grass", "oneway", "point");
		// Puts the character beside the row of tiles at height 1; level_6 is reported as level 7,
		// and the stored level stays 1.
		level.muki.transform.position = new Vector3(3f, 1f, 0.5f);
		Host.Seconds(1f);
		Assert.Equal(1, level.failedPanel.phase);
		Assert.True(Sent("levelfailed", "levelNo", "7"));
		Assert.True(Logged("levelfailed_7"));
		Assert.Equal(1, StorageManager.Level);
	}

	// A switch tile at z 2, out of a stroke's first step, with a LogicItem; item makes what it moves.
	static LevelScene WithSwitch(System.Action<LevelScene, LogicItem> item)
	{
		return Started("level_0", s => {
			LogicItem logic = s.tiles[2].AddComponent<LogicItem>();
			logic.pathMat = new Material(Shader.Find("Standard"));
			item(s, logic);
		}, "grass", "grass", "levitation", "grass", "oneway", "point");
	}

	[Fact]
	public void LevitationPreviewsOnPressAndRisesToGrassWhenSteppedOn()
	{
		GameObject lifted = null;
		LevelScene level = WithSwitch((s, logic) => {
			lifted = LevelScene.Tile("sunk", 1, 2);
			lifted.transform.position += new Vector3(0, -1f, 0);
			logic.li = lifted.AddComponent<LevitationItem>();
			logic.li.targetY = 0f;
			logic.li.taggableObj = lifted;
		});

		// A press on the switch tile, with no drag, shows a preview: one path line and a fading-in
		// ghost whose collider is off.
		Host.Press(LevelScene.OnScreen(LevelScene.Top(level.tiles[2])));
		Host.Step(10);
		Assert.Single(Object.FindObjectsOfType<LineRenderer>());
		GameObject ghost = Object.FindObjectOfType<AutoFadein>().gameObject;
		Assert.False(ghost.GetComponent<BoxCollider>().enabled);
		Host.Release();
		Host.Seconds(1.2f);
		Assert.False(ghost);
		Assert.Empty(Object.FindObjectsOfType<LineRenderer>());
		Assert.Equal(-1f, lifted.transform.position.y);

		level.Stroke(0, 1, 2);
		level.Walk();
		Host.Seconds(2.5f);
		// Walking onto tile 2 lifts the sunk tile to its target y of 0 and tags it grass.
		Assert.True(lifted.transform.position.y > -0.05f);
		Assert.Equal("grass", lifted.tag);
	}

	[Fact]
	public void RotationItemTurnsWhenSteppedOn()
	{
		GameObject turned = null;
		LevelScene level = WithSwitch((s, logic) => {
			turned = LevelScene.Tile("bridge", 1, 2);
			logic.ri = turned.AddComponent<RotationItem>();
			logic.ri.targetRotation = new Vector3(0, 90, 0);
			logic.ri.taggableObj = turned;
		});
		level.Stroke(0, 1, 2);
		level.Walk();
		Host.Seconds(2.5f);
		Assert.InRange(turned.transform.localEulerAngles.y, 88f, 92f);
		Assert.Equal("grass", turned.tag);
	}

	[Fact]
	public void PropellerSpinsAndCarriesItsObjectWhenSteppedOn()
	{
		Propeller prop = null;
		GameObject carried = null;
		LevelScene level = WithSwitch((s, logic) => {
			prop = new GameObject("propeller").AddComponent<Propeller>();
			prop.ac = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
			prop.m_object = carried = LevelScene.Tile("platform", 3, 3);
			logic.prop = prop;
			logic.propsound = prop.gameObject.AddComponent<AudioSource>();
		});
		Quaternion still = prop.transform.rotation;

		level.Stroke(0, 1, 2);
		level.Walk();
		Host.Seconds(1.5f);
		// The platform, made at tile (3, 3), ends at local (4, 0, 0) after the curve, while the
		// propeller spins faster than 100 and its sound plays.
		Near(new Vector3(4, 0, 0), carried.transform.localPosition, 0.01f);
		Assert.True(prop.speed > 100f);
		Assert.NotEqual(still.eulerAngles, prop.transform.rotation.eulerAngles);
		Assert.True(prop.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void IceSlidesTheCharacterOneTileAndTheWalkGoesOn()
	{
		LevelScene level = Started("level_0", s => {
			// Tile 1's LogicItem points at the IceItem on the character itself.
			s.tiles[1].AddComponent<LogicItem>().ii = s.muki.GetComponent<IceItem>();
		}, "grass", "ice", "grass", "grass", "oneway", "point");
		Animator animator = level.muki.GetComponent<Animator>();

		level.Stroke(0, 1, 2, 3);
		// Steps at most 300 frames until a trigger starting with ice is set, so a slide that never
		// starts fails the asserts below instead of looping forever.
		for (int i = 0; i < 300 && !animator.triggers.Any(t => t.StartsWith("ice")); i++) Host.Step();
		float slideStart = level.muki.transform.position.z;
		Assert.False(level.walker.enabled);
		Host.Seconds(2.05f);
		// The walker is off during the slide; about two seconds later the character has moved one
		// tile along z, and walking is on again.
		Assert.InRange(level.muki.transform.position.z - slideStart, 0.9f, 1.1f);
		Assert.True(level.walker.enabled);

		level.Walk();
		Near(new Vector3(0.5f, 0, 3.5f), Flat(level.muki.transform.position));
		Assert.Equal("fallen", level.tiles[1].tag);
	}

	[Fact]
	public void PaperRollFliesToTheBookAndIsRecordedWithItsPairsAchievement()
	{
		// Gallery progress is a string of ten flags, with the first already set here.
		PlayerPrefs.SetString("gallery_items", "1000000000");
		GameObject roll = null;
		LevelScene level = Started("level_0", s => {
			roll = new GameObject("paper roll");
			roll.tag = "paperroll";
			roll.layer = LayerMask.NameToLayer("Ignore Raycast");
			// The roll hangs over tile 1 inside a half-unit trigger box.
			roll.transform.position = new Vector3(0.5f, 1.25f, 1.5f);
			BoxCollider box = roll.AddComponent<BoxCollider>();
			box.size = Vector3.one * 0.5f;
			box.isTrigger = true;
			roll.AddComponent<GalleryCollect>().id = 1;
		}, "grass", "grass", "oneway", "point");

		level.Stroke(0, 1, 2);
		level.Walk();
		Host.Seconds(1f);
		Assert.True(level.book.activeSelf);
		Assert.Null(roll.GetComponent<BoxCollider>());
		Near(level.muki.rollTargetPos1Obj.position, roll.transform.position, 0.05f);

		level.Stroke(2, 3);
		level.Walk();
		Host.Seconds(5f);
		// Id 1 sets the second flag, giving 1100000000, and achi1 is the only achievement
		// reported, at 100.
		Assert.Equal("1100000000", PlayerPrefs.GetString("gallery_items"));
		Assert.Equal(100.0, Social.progress["com.pelrevel.leashedsoul.achi1"]);
		Assert.Single(Social.progress);
		Assert.Contains("bookhit", level.book.GetComponent<Animator>().triggers);
		Assert.False(roll);
	}

	[Fact]
	public void LevelSetUpPlacesTheCharacterTreeAndPointAndCaptionsTheLevel()
	{
		LevelSettingsModule settings = null;
		LevelScene level = LevelScene.Load("level_3", s => {
			settings = new GameObject("settings").AddComponent<LevelSettingsModule>();
			settings.backgrounds = new Texture[] { new Texture(), new Texture(), new Texture(), new Texture() };
			settings.bgMaterial = new Material(Shader.Find("Background"));
			settings.selectedBackground = LevelSettingsModule.Background.Winter;
			settings.charPos = new GameObject("char pos").transform;
			settings.charPos.position = new Vector3(0.5f, 5f, 2.5f);
			settings.charPos.eulerAngles = new Vector3(0, 90, 0);
			settings.treePos = new GameObject("tree pos").transform;
			settings.treePos.position = new Vector3(4, 2, 4);
			settings.pointPos = new GameObject("point pos").transform;
			settings.pointPos.position = new Vector3(0.5f, 1, 3.5f);
		}, "grass", "grass", "grass", "oneway", "point");
		// The set-up gets only the load's frame and this one before the asserts.
		Host.Step();

		// Winter picks backgrounds[1].
		Assert.Same(settings.backgrounds[1], settings.bgMaterial.mainTexture);
		// The character is expected one unit along -x from charPos and at height 1 rather than
		// charPos's 5, turned to its 90 degrees.
		Near(new Vector3(-0.5f, 1f, 2.5f), level.muki.transform.position, 0.01f);
		Assert.InRange(level.muki.transform.eulerAngles.y, 89.9f, 90.1f);
		Near(new Vector3(4, 2, 4), level.muki.tree.transform.position, 0.01f);
		Near(settings.pointPos.position, GameObject.FindGameObjectWithTag("endpoint").transform.position, 0.01f);
		Assert.Equal("Level 4", Object.FindObjectOfType<LevelDisplayText>().text.text);
	}

	static RateModule AddRate(LevelScene s)
	{
		RateModule rate = new GameObject("rate").AddComponent<RateModule>();
		rate.rt = rate.gameObject.AddComponent<RectTransform>();
		rate.sa = s.donePanel;
		// Five stars, indexed 0 to 4, for SetRate to light.
		rate.overlayStars = Enumerable.Range(0, 5).Select(i => new GameObject("star " + i)).ToArray();
		return rate;
	}

	[Fact]
	public void RatePromptSlidesInWithTheDonePanelAndFourStarsOpenTheStore()
	{
		RateModule rate = null;
		LevelScene level = LevelScene.Load("level_4", s => rate = AddRate(s), "grass", "grass", "oneway", "point");
		Host.Seconds(1f);
		// Before the done panel shows, the prompt sits at y -100; two seconds after Show it has
		// slid up to between 110 and 115.
		Assert.Equal(-100f, rate.rt.anchoredPosition.y, 1);
		level.donePanel.Show();
		Host.Seconds(2f);
		Assert.InRange(rate.rt.anchoredPosition.y, 110f, 115f);
		Assert.True(Sent("rateVisible", "visible", "yes"));

		rate.SetRate(3);
		Assert.Equal(1, PlayerPrefs.GetInt("rated2"));
		// SetRate(3) lights stars 0 to 3, which is four stars; this rating marks rated2 and opens
		// the Android store page.
		Assert.Equal(new[] { true, true, true, true, false }, rate.overlayStars.Select(s => s.activeSelf));
		Assert.Equal("market://details?id=" + rate.androidStoreID, Application.openedUrls.Single());
		Assert.True(Logged("userrated_4"));
	}

	[Fact]
	public void RatePromptStaysOffOnOtherLevelsAndOnceRated()
	{
		RateModule rate = null;
		LevelScene.Load("level_5", s => rate = AddRate(s), "grass", "point");
		// level_5 keeps the prompt hidden; after a reset, a stored rated2 hides it on level_9 too,
		// and SetRate then opens no page.
		Assert.False(rate.gameObject.activeSelf);
		Host.Reset();
		PlayerPrefs.SetInt("rated2", 1);
		LevelScene.Load("level_9", s => rate = AddRate(s), "grass", "point");
		Assert.False(rate.gameObject.activeSelf);
		rate.SetRate(1);
		Assert.Empty(Application.openedUrls);
	}

	// start (0,0); oneway (0,1) above it; oneway_vert (1,0) right of it; grass beside both.
	static LevelScene Crossroads()
	{
		return Started("level_0", s => {
			// Added after the two tagged tiles, these become tiles 2 to 5: oneway_vert, then grass
			// at (1, 1), (0, 2) and (2, 0).
			s.tiles.Add(LevelScene.Tile("oneway_vert", 1, 0));
			s.tiles.Add(LevelScene.Tile("grass", 1, 1));
			s.tiles.Add(LevelScene.Tile("grass", 0, 2));
			s.tiles.Add(LevelScene.Tile("grass", 2, 0));
		}, "grass", "oneway");
	}

	[Fact]
	public void OnewayTilesAreCrossedAlongTheirAxisAndSteppingBackRemovesThePoint()
	{
		LevelScene level = Crossroads();
		// From 0 to 1 runs along the oneway tile's axis, but from 1 to 3 would leave it sideways,
		// so only two points are kept.
		level.Draw(0, 1, 3);
		Assert.Equal(2, level.path.pointList.Count);
		level.DragOver(4);
		Assert.Equal(3, level.path.pointList.Count);
		// Dragging back onto the previous tile removes the last point, each time, down to the
		// start alone.
		level.DragOver(1);
		Assert.Equal(2, level.path.pointList.Count);
		level.DragOver(0);
		Assert.Single(level.path.pointList);
		// Tile 2 is entered along x, which oneway_vert allows, but leaving it on z toward tile 3
		// is refused.
		level.DragOver(2, 3);
		Assert.Equal(2, level.path.pointList.Count);
		level.DragOver(5);
		Assert.Equal(3, level.path.pointList.Count);
		// The last point sits 0.1 above the top of tile 5.
		Near(LevelScene.Top(level.tiles[5]) + new Vector3(0, 0.1f, 0), level.path.pointList.Last().currentPoint, 0.01f);
	}

	[Fact]
	public void PointIsRefusedWhileGrassRemainsAndNopeFiresAtMostEvery1_2Seconds()
	{
		LevelScene level = Started("level_0", null, "grass", "oneway", "point");
		Animator animator = level.muki.GetComponent<Animator>();
		level.Draw(0, 1, 2);
		Host.Seconds(1f);
		Assert.Equal(2, level.path.pointList.Count);
		Assert.Single(animator.triggers, "nope");
		Host.Seconds(0.5f);
		// While the pointer is held there, nope fires once in the first second and a second time
		// by 1.5 seconds.
		Assert.Equal(2, animator.triggers.Count(t => t == "nope"));
	}
}
