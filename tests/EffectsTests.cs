/*
 * Mesh combining, the maze generator, the Facebook start, the post-effects blit (jobs 12 to 15) and
 * the rules of the small effects that the jobs rest on (job 16), on scenes built from the game's
 * classes.
 */
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class EffectsTests : GameTest
{
	/// <summary>
	/// Each call builds a new material, so the tests can tell materials apart by reference with
	/// Assert.Same.
	/// </summary>
	static Material Mat(string name) { return new Material(Shader.Find("Standard")) { name = name }; }
	/// <summary>
	/// Puts a MeshRenderer on a new child of parent at the given local position, sets its shared
	/// materials in the order given and adds a MeshFilter holding the mesh.
	/// </summary>
	static MeshRenderer Piece(Transform parent, Vector3 position, Mesh mesh, params Material[] materials)
	{
		MeshRenderer r = Make<MeshRenderer>("piece", position, parent);
		r.sharedMaterials = materials;
		r.gameObject.AddComponent<MeshFilter>().sharedMesh = mesh;
		return r;
	}
	/// <summary>
	/// Three vertices at the origin, one unit right and one unit up, all with forward normals and
	/// the one triangle 0, 1, 2; the expected vertices and normals in the combine tests are traced
	/// from these values.
	/// </summary>
	static Mesh Triangle()
	{
		Mesh m = new Mesh { vertices = new[] { Vector3.zero, Vector3.right, Vector3.up }, normals = new[] { Vector3.forward, Vector3.forward, Vector3.forward } };
		m.triangles = new[] { 0, 1, 2 };
		return m;
	}

	[Fact]
	public void ChildrenWithOneMaterialBecomeOneMeshOnTheParent()
	{
		CombineChildren combine = null;
		MeshRenderer[] pieces = null;
		Material stone = Mat("stone");
		Load("scene", () => {
			combine = Make<CombineChildren>("island", new Vector3(10, 0, 0));
			combine.transform.eulerAngles = new Vector3(0, 90, 0);
			pieces = new[] { Piece(combine.transform, new Vector3(0, 0, 0), Triangle(), stone), Piece(combine.transform, new Vector3(0, 2, 0), Triangle(), stone) };
		});
		Mesh mesh = combine.GetComponent<MeshFilter>().mesh;
		// Both pieces use one material, so their triangles join into one list: the second piece's
		// three vertices follow the first piece's three, at indices 3 to 5, giving 0 to 5.
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, mesh.triangles);
		// Index 4 is the second piece's Vector3.right vertex, raised to y 2 by its local position,
		// and index 5 holds that piece's third normal, which began as Vector3.forward.
		Assert.Equal(new Vector3(0, 2, 1), mesh.vertices[4]);
		Assert.Equal(-Vector3.right, mesh.normals[5]);
		Assert.Same(stone, combine.GetComponent<Renderer>().sharedMaterial);
		Assert.True(combine.GetComponent<Renderer>().enabled);
		// The parent's renderer draws the combined mesh, and every piece's own renderer is
		// switched off.
		Assert.All(pieces, p => Assert.False(p.enabled));
	}

	[Fact]
	public void EachMaterialGetsACombinedChildWithItsOwnSubmesh()
	{
		CombineChildren combine = null;
		Material stone = Mat("stone"), grass = Mat("grass");
		Load("scene", () => {
			combine = Make<CombineChildren>("island");
			Mesh twoParts = Triangle();
			// Adds a fourth vertex, Vector3.one, and a second submesh 1, 2, 3; the stub's
			// SetTriangles grows the submesh list to index 1, so this piece has a stone part and a
			// grass part.
			twoParts.vertices = twoParts.vertices.Concat(new[] { Vector3.one }).ToArray();
			twoParts.SetTriangles(new[] { 1, 2, 3 }, 1);
			Piece(combine.transform, Vector3.zero, twoParts, stone, grass);
			Piece(combine.transform, new Vector3(5, 0, 0), Triangle(), grass);
		});
		// One child named Combined mesh is expected for each material, searched among all
		// renderers under the island.
		Renderer[] combined = combine.GetComponentsInChildren<Renderer>().Where(r => r.name == "Combined mesh").ToArray();
		Assert.Equal(2, combined.Length);
		Mesh stoneMesh = combined.Single(r => r.sharedMaterial == stone).GetComponent<MeshFilter>().mesh;
		Mesh grassMesh = combined.Single(r => r.sharedMaterial == grass).GetComponent<MeshFilter>().mesh;
		Assert.Equal(new[] { 0, 1, 2 }, stoneMesh.triangles);
		// The grass mesh takes all four vertices of the two-part piece and keeps its triangle 1,
		// 2, 3, then adds the second piece's three vertices at 4 to 6; index 4 is that piece's
		// origin vertex moved to its local x of 5.
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, grassMesh.triangles);
		Assert.Equal(new Vector3(5, 0, 0), grassMesh.vertices[4]);
	}

	[Fact]
	public void GenLevelPlacesABlockAtEachLightPixelInsideTheBorder()
	{
		MazeGen maze = null;
		Load("scene", () => {
			Texture2D texture = new Texture2D(6, 6);
			// Index 14 is pixel (2, 2), the only dark pixel.
			for (int i = 0; i < 36; i++) texture.SetPixel(i % 6, i / 6, i == 14 ? Color.black : Color.white);
			maze = Make<MazeGen>("maze");
			maze.mazeTexture = texture;
			maze.blockToSpawn = Make<BoxCollider>("block").gameObject;
		});
		// GenLevel is not public, so it is called by reflection after the scene has loaded and
		// stepped.
		typeof(MazeGen).GetMethod("GenLevel", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(maze, null);
		Transform lab = GameObject.Find("lab").transform;
		Vector3[] blocks = lab.Cast<Transform>().Select(t => t.position).ToArray();
		Assert.Equal(8, blocks.Length);
		// Eight blocks at height 0 fill a three-by-three grid around the origin, and the test
		// takes the empty cell at (-1, 0, -1) to be the dark pixel's.
		Assert.All(blocks, b => Assert.True(Math.Abs(b.x) <= 1 && Math.Abs(b.z) <= 1 && b.y == 0));
		Assert.DoesNotContain(new Vector3(-1, 0, -1), blocks);
	}

	[Fact]
	public void FacebookStartsOnceAndSendsTheActivation()
	{
		// The same builder is loaded twice, so the second load runs with FB already initialized.
		Action build = () => Make<FaceBookInitizer>("facebook");
		Load("scene", build);
		Assert.True(Facebook.Unity.FB.IsInitialized);
		Assert.Equal(1, Facebook.Unity.FB.activations);
		Load("scene", build);
		Assert.Equal(2, Facebook.Unity.FB.activations);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void FinalBlitCopiesTheCameraPictureThroughPass3WhenPostEffectsAreOn(bool postEffects)
	{
		IOSPostEffects effects = null;
		Load("scene", () => {
			// The effect sits on the object tagged MainCamera, which also gets the camera whose
			// picture it takes; a second, untagged camera carries the final blit.
			effects = Make<IOSPostEffects>("Main Camera");
			effects.tag = "MainCamera";
			effects.gameObject.AddComponent<Camera>();
			effects.UseIOSPostEffects = postEffects;
			effects.cameraBlitMat = Mat("blit");
			Make<Camera>("final camera").gameObject.AddComponent<IOSPostEffectsFinalBlit>();
		});
		if (!postEffects) {
			Assert.Empty(Graphics.blits);
			return;
		}
		Assert.Same(effects.cameraRenderTexture, effects.GetComponent<Camera>().targetTexture);
		Assert.Equal(1280, effects.cameraRenderTexture.width);
		// Only the last recorded blit is checked, so earlier blits in the same run do not affect
		// the result.
		Graphics.BlitCall blit = Graphics.blits.Last();
		Assert.Same(effects.cameraRenderTexture, blit.source);
		Assert.Same(effects.cameraBlitMat, blit.mat);
		Assert.Equal(3, blit.pass);
	}

	[Fact]
	public void FadersKeepTheirFloorsTimesAndOwners()
	{
		ColorFader colors = null;
		AnimMgr marker = null;
		GameObject fadingIn = null, fadingOut = null;
		CanvasGroup blink = null;
		Load("scene", () => {
			Make<Camera>("Main Camera", new Vector3(0, 10, 0)).tag = "MainCamera";
			colors = Make<MeshRenderer>("tile").gameObject.AddComponent<ColorFader>();
			colors.GetComponent<MeshRenderer>().sharedMaterial = Mat("tile");
			marker = Make<MeshRenderer>("marker").gameObject.AddComponent<AnimMgr>();
			marker.GetComponent<MeshRenderer>().sharedMaterial = Mat("marker");
			marker.isField = true;
			fadingIn = Make<MeshRenderer>("ghost in").gameObject;
			fadingIn.GetComponent<MeshRenderer>().sharedMaterial = Mat("ghost");
			fadingIn.AddComponent<AutoFadein>();
			fadingOut = Make<MeshRenderer>("ghost out").gameObject;
			fadingOut.GetComponent<MeshRenderer>().sharedMaterial = Mat("ghost");
			fadingOut.AddComponent<AutoFadeout>();
			blink = Make<CanvasGroup>("blink");
			blink.gameObject.AddComponent<TextFader>();
		});
		colors.init();
		colors.targetColor = new Vector3(0.5f, 0.9f, 1f);
		marker.Anim(new Vector3(0, 0, 0));
		// Times below add up: about 0.22 s, 0.62 s, 1.32 s, 2.47 s and 2.97 s after these five
		// frames.
		Host.Step(5);
		Assert.Equal(1f, marker.GetComponent<MeshRenderer>().material.color.r, 2);
		Host.Seconds(0.22f);
		Assert.InRange(marker.GetComponent<MeshRenderer>().material.color.r, 0.3f, 0.9f);
		Assert.InRange(marker.GetComponent<MeshRenderer>().material.color.a, 0.1f, 0.6f);
		Host.Seconds(0.4f);
		Assert.Null(fadingIn.GetComponent<AutoFadein>());
		// Assert.True on a UnityEngine.Object uses its bool conversion, which turns false once the
		// object is destroyed.
		Assert.True(fadingIn);
		Assert.True(fadingOut);
		Host.Seconds(0.7f);
		Assert.False(fadingOut);
		// The blink alpha is between 0.5 and 0.99 at about 1.32 s, under 0.3 at about 2.47 s and
		// back above 0.8 at about 2.97 s, so it fades down and then up again.
		Assert.InRange(blink.alpha, 0.5f, 0.99f);
		Host.Seconds(1.15f);
		Assert.True(blink.alpha < 0.3f);
		Assert.InRange(marker.GetComponent<MeshRenderer>().material.color.a, 0f, 0.05f);
		Color c = colors.GetComponent<MeshRenderer>().material.color;
		// With a target of (0.5, 0.9, 1), red settles at 0.8 and green reaches its target of 0.9.
		Assert.Equal(0.8f, c.r, 2);
		Assert.Equal(0.9f, c.g, 2);
		Host.Seconds(0.5f);
		Assert.True(blink.alpha > 0.8f);
	}

	[Fact]
	public void PanelsFlightsAndParticlesRunWhileTimeIsStopped()
	{
		ScriptAnimator panel = null;
		SetFlyTarget roll = null;
		ParticleSystem sparks = null;
		RandomRotate spin = null;
		ScreenFader fader = null;
		Load("scene", () => {
			panel = Make<ScriptAnimator>("panel");
			panel.targetPos = new Vector3(0, 5, 0);
			roll = Make<SetFlyTarget>("roll");
			sparks = Make<ParticleSystem>("sparks");
			sparks.gameObject.AddComponent<UnscaledTimeParticle>();
			spin = Make<RandomRotate>("spin");
			fader = MakeFader();
		});
		// One frame at the normal time scale leaves the particle simulation at 0 before time is
		// stopped.
		Host.Step();
		Assert.Equal(0f, sparks.simulatedTime);
		Time.timeScale = 0f;
		panel.Toggle();
		roll.SetTarget(panel.transform, Vector3.one * 0.5f);
		fader.ScreenDark(0f, -1);
		Host.Step();
		Assert.False(float.IsNaN(roll.transform.position.y));
		Host.Seconds(2f);
		Assert.False(fader.faderObj.activeSelf);
		Assert.False(float.IsNaN(spin.transform.rotation.w));
		Assert.NotEqual(Quaternion.identity.w, spin.transform.rotation.w);
		Assert.Equal(5f, panel.transform.localPosition.y, 1);
		Assert.Equal(5f, roll.transform.position.y, 1);
		Assert.Equal(0.5f, roll.transform.localScale.x, 1);
		// About two seconds of unscaled time reach the particles even though Time.timeScale is 0.
		Assert.InRange(sparks.simulatedTime, 1.9f, 2.1f);
		panel.Toggle();
		Host.Seconds(2f);
		Assert.Equal(0f, panel.transform.localPosition.y, 1);
	}

	[Fact]
	public void LockedLooksRenderQueuesAndPathMarkers()
	{
		RotateAround locked = null;
		Renderer twoMaterials = null;
		PathMarker marker = null;
		Transform follower = null;
		Load("scene", () => {
			locked = Make<RotateAround>("tree");
			Make<MeshRenderer>("art", Vector3.zero, locked.transform).sharedMaterial = Mat("tree");
			Make<Transform>("lock", Vector3.zero, locked.transform);
			twoMaterials = Make<MeshRenderer>("window");
			twoMaterials.sharedMaterials = new[] { Mat("glass"), Mat("frame") };
			twoMaterials.gameObject.AddComponent<SetRenderQueue>();
			follower = Make<Transform>("character", new Vector3(0, 0, 2));
			marker = Make<PathMarker>("marker");
			marker.obj = follower;
		});
		Host.Seconds(1f);
		// After one second the locked tree is scaled and tinted to 0.7, its lock child is active
		// and its rotation is still the identity.
		Assert.Equal(0.7f, locked.transform.localScale.x, 3);
		Assert.Equal(0.7f, locked.transform.GetChild(0).GetComponent<MeshRenderer>().material.color.r, 3);
		Assert.True(locked.transform.GetChild(1).gameObject.activeSelf);
		Assert.Equal(Quaternion.identity.eulerAngles, locked.transform.eulerAngles);
		// Reading materials gives the renderer its own copies; the first is moved to queue 3000,
		// while the second keeps the stub's default of 2000.
		Assert.Equal(new[] { 3000, 2000 }, twoMaterials.materials.Select(m => m.renderQueue));

		follower.position = new Vector3(0, 0, 0.5f);
		Host.Step();
		// The follower is 0.5 from the marker at the origin, and the marker's scale matches that
		// distance.
		Assert.Equal(0.5f, marker.transform.localScale.x, 3);
		follower.position = new Vector3(0, 0, 0.02f);
		Host.Step(2);
		Assert.False(marker);
	}
}
