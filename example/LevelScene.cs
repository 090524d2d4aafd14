/*
 * Builds a level scene from the game's classes, as the engine would load level_N: a row of tiles
 * along z, the character with its controllers, the main camera, the progress bar, the string table,
 * the fader and the four panels MukiController pauses for. It also draws strokes with the pointer.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

public class LevelScene
{
	public const int CharacterLayer = 8;
	public MukiController muki;
	public PathController path;
	public Pathwalker walker;
	public List<GameObject> tiles = new List<GameObject>();
	public TextMesh progressText;
	public ScriptAnimator donePanel, failedPanel;
	public GameObject book;

	// Registers the builder under the scene's name and loads it; the character starts on the first tile.
	public static LevelScene Load(string scene, params string[] tags) { return Load(scene, null, tags); }
	// extra adds to the scene as it is built, before the engine wakes its objects.
	public static LevelScene Load(string scene, System.Action<LevelScene> extra, params string[] tags)
	{
		LevelScene level = null;
		Host.Register(scene, () => {
			level = Build(tags);
			if (extra != null) extra(level);
		});
		Host.LoadScene(scene);
		return level;
	}

	static T Make<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}
	static Material Mat() { return new Material(Shader.Find("Standard")); }

	// A tile's pivot is its corner: its box spans one unit down x and z and up y from there.
	public static GameObject Tile(string tag, int x, int z)
	{
		GameObject tile = new GameObject(tag + " " + x + "," + z);
		tile.tag = tag;
		tile.transform.position = new Vector3(x + 1, 0, z + 1);
		tile.AddComponent<BoxCollider>().center = new Vector3(-0.5f, 0.5f, -0.5f);
		tile.AddComponent<MeshRenderer>().sharedMaterial = Mat();
		return tile;
	}
	public static Vector3 Top(GameObject tile) { return tile.transform.position + new Vector3(-0.5f, 1f, -0.5f); }

	public static LevelScene Build(string[] tags)
	{
		LevelScene s = new LevelScene();
		for (int i = 0; i < tags.Length; i++) s.tiles.Add(Tile(tags[i], 0, i));
		s.tiles[tags.Length - 1].AddComponent<Animator>();
		Make<Transform>("endpoint").tag = "endpoint";

		ScriptAnimator[] panels = new ScriptAnimator[4];
		string[] panelNames = { "done panel", "failed panel", "pause panel", "help panel" };
		for (int i = 0; i < 4; i++) panels[i] = Make<ScriptAnimator>(panelNames[i]);
		s.donePanel = panels[0];
		s.failedPanel = panels[1];

		UniMulti um = Make<UniMulti>("unimulti");
		um.SceneNameOverride = "game";
		um.sceneUiTextFields = new Text[0];
		um.sceneTextMeshFields = new TextMesh[0];
		um.customTagTexts = new TagText[0];

		ScreenFader fader = Make<ScreenFader>("fader");
		fader.faderObj = new GameObject("black");
		fader.faderimg = fader.faderObj.AddComponent<Image>();

		ProgressBar bar = Make<ProgressBar>("progress");
		bar.fill = new GameObject("fill").transform;
		bar.fillText = s.progressText = Make<TextMesh>("progress text");
		Make<LevelDisplayText>("level caption").text = Make<Text>("level caption text");

		GameObject muki = new GameObject("muki");
		muki.layer = CharacterLayer;
		muki.transform.position = Top(s.tiles[0]);
		muki.AddComponent<BoxCollider>().size = new Vector3(0.4f, 1f, 0.4f);
		muki.GetComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
		muki.AddComponent<Rigidbody>().isKinematic = true;
		muki.AddComponent<Animator>().enabled = false;
		muki.AddComponent<AudioSource>();
		muki.AddComponent<thirdController>();
		s.walker = muki.AddComponent<Pathwalker>();
		CharacterInteraction ci = muki.AddComponent<CharacterInteraction>();
		ci.head = Make<Transform>("head", muki.transform);
		ci.head.localPosition = new Vector3(0, 1.5f, 0);
		muki.AddComponent<IceItem>().pathwalker = s.walker;

		MukiController mc = s.muki = muki.AddComponent<MukiController>();
		mc.layers = 1;
		mc.allSA = panels;
		mc.levelDonePanel = panels[0].gameObject;
		mc.levelFailedPanel = panels[1].gameObject;
		mc.tree = Make<Transform>("tree").gameObject;
		mc.tree.SetActive(false);
		mc.loadinganimator = Make<Animator>("loading");
		mc.dropinanimator = Make<Animator>("drop in");
		mc.dropinanimator.enabled = false;
		mc.lockobj = Make<Transform>("lock").gameObject;
		Make<Animator>("lock hinge", mc.lockobj.transform);
		mc.lockAnimator = Make<Animator>("cage animator");
		mc.cageObj = Make<Transform>("cage").gameObject;
		mc.debrisauso = Make<AudioSource>("debris sound");
		mc.debris1 = Make<ParticleSystem>("debris 1");
		mc.debris2 = Make<ParticleSystem>("debris 2");
		mc.debris3 = Make<ParticleSystem>("debris 3");
		mc.fallenSfx = new[] { new AudioClip() };
		mc.levelDoneText = Make<TextMesh>("done text");
		mc.uibtn1 = Make<Transform>("pause button").gameObject;
		mc.uibtn2 = Make<Transform>("help button").gameObject;
		mc.rollTargetPos1Obj = Make<Transform>("roll target");
		s.book = Make<Animator>("book").gameObject;
		Make<ParticleSystem>("book sparks", s.book.transform);
		mc.rollTargetPos2Obj = Make<Transform>("book target", s.book.transform);
		mc.bookObj = s.book;
		s.book.SetActive(false);

		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().fieldOfView = 30f;
		cam.transform.position = muki.transform.position + new Vector3(0, 24.03f, 0);
		cam.transform.eulerAngles = new Vector3(90, 0, 0);
		CamMovement cm = cam.AddComponent<CamMovement>();
		cm.character = muki.transform;
		cm.camanim = cam.AddComponent<Animator>();

		PathController pc = s.path = muki.AddComponent<PathController>();
		pc.mc = mc;
		pc.pw = s.walker;
		pc.ci = ci;
		pc.layers = 1;
		pc.detectPathpointer = 1;
		pc.pathMat = pc.pathMatStart = pc.unlitmat = Mat();
		pc.camMovement = cm;
		pc.pointer = Make<AnimMgr>("pointer").transform;
		pc.pointer.gameObject.AddComponent<MeshRenderer>().sharedMaterial = Mat();
		return s;
	}

	public static Vector2 OnScreen(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

	// Presses on the first tile and drags over the others one by one.
	public void Draw(params int[] tileIndexes)
	{
		Host.Press(OnScreen(Top(tiles[tileIndexes[0]])));
		Host.Step(2);
		DragOver(tileIndexes.Skip(1).ToArray());
	}
	public void DragOver(params int[] tileIndexes)
	{
		foreach (int i in tileIndexes) {
			Host.Move(OnScreen(Top(tiles[i])));
			Host.Step(2);
		}
	}
	public void Stroke(params int[] tileIndexes)
	{
		Draw(tileIndexes);
		Host.Release();
		Host.Step();
	}

	// Steps frames until the character has walked its path.
	public void Walk()
	{
		for (int i = 0; i < 1200 && walker.isMoving; i++) Host.Step();
		Host.Step(30);
	}
}
