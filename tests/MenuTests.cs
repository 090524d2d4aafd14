/*
 * The level select menu and its settings (jobs 4 and 5), on menu scenes built from the game's
 * classes: the camera sits on the orbit rig, the frames and buttons stand in front of it.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Most tests build a scene through Load and then drive it only with Host presses, moves, releases
/// and simulated seconds, so every assert reads state after a known number of steps or seconds.
/// </summary>
public class MenuTests : GameTest
{
	/// <summary>
	/// Set by BuildMenu; levels stays null when BuildMenu runs with zero frames, so only tests that
	/// build frames may read it.
	/// </summary>
	OrbitController orbit;
	LevelManager levels;
	Camera cam;

	/// <summary>
	/// The 1 × 1 × 0.2 box collider is what lets a tap hit the object; callers add their own
	/// behaviour component to the returned object.
	/// </summary>
	static GameObject Button(string name, Vector3 position, Transform parent = null)
	{
		BoxCollider box = Make<BoxCollider>(name, position, parent);
		box.size = new Vector3(1f, 1f, 0.2f);
		return box.gameObject;
	}
	/// <summary>
	/// Each call creates its own Material from the "Unlit" shader, so the two pictures on a frame
	/// never share a texture; the first test reads the main frame's sharedMaterial to check that
	/// the template keeps its own art.
	/// </summary>
	static MeshRenderer Picture(string name, Transform parent, Texture texture)
	{
		MeshRenderer r = Make<MeshRenderer>(name, Vector3.zero, parent);
		r.sharedMaterial = new Material(Shader.Find("Unlit")) { mainTexture = texture };
		return r;
	}

	// The rig with the camera, the fader and the zoom; level frames from a template when frameCount > 0.
	void BuildMenu(int frameCount)
	{
		orbit = Make<OrbitController>("rig", Vector3.zero);
		cam = Make<Camera>("Main Camera", Vector3.zero, orbit.transform);
		cam.tag = "MainCamera";
		MakeFader();
		CamZoomEffect zoom = Make<CamZoomEffect>("zoom", Vector3.zero);
		zoom.cam = cam;
		zoom.fxImage = Make<Image>("fx", Vector3.zero);
		// With zero frames the scene has the rig, camera, fader and zoom, but no template frame
		// and no LevelManager.
		if (frameCount == 0) return;

		// The template sits 10 units in front of the camera at the rig origin, scaled 2 × 2, and
		// LevelManager renames it level_0. The label is created before the label shadow, so
		// GetComponentsInChildren<TextMesh>()[0] in the tests is the label.
		GameObject frame = Button("frame", new Vector3(0, 0, 10));
		frame.transform.localScale = new Vector3(2, 2, 1);
		FrameData data = frame.AddComponent<FrameData>();
		data.levelMaterial = Picture("picture", frame.transform, new Texture { name = "level art" });
		data.lockMaterial = Picture("lock", frame.transform, new Texture { name = "lock art" });
		Make<TextMesh>("label", Vector3.zero, frame.transform);
		Make<TextMesh>("label shadow", Vector3.zero, frame.transform);
		// The clip is 0.5 s long; the turnover test expects reverse play to start at time 0.5, the
		// clip's end.
		frame.AddComponent<Animation>().AddClip(new AnimationClip { length = 0.5f }, "turnanim");
		LevelStart start = frame.AddComponent<LevelStart>();
		start.oc = orbit;
		start.cze = zoom;

		levels = Make<LevelManager>("levels", Vector3.zero);
		levels.mainFrame = frame;
		Transform row = new GameObject("frames").transform;
		// Placeholders are 3 units apart along x, starting at x = 3, one per level texture, and
		// both arrays have frameCount entries. For example, 4 gives placeholders at x 3, 6, 9 and
		// 12 and textures "level 1" to "level 4".
		levels.frames = Enumerable.Range(1, frameCount).Select(i => Make<Transform>("placeholder", new Vector3(3 * i, 0, 10), row).gameObject).ToArray();
		levels.levelTextures = Enumerable.Range(1, frameCount).Select(i => new Texture { name = "level " + i }).ToArray();
	}
	/// <summary>
	/// Wraps BuildMenu so that the scene is built under the name "menu".
	/// </summary>
	void Load(int frameCount) { Load("menu", () => BuildMenu(frameCount)); }

	/// <summary>
	/// Press, one step, release, one step, with no move in between, so the pointer never travels
	/// during a tap.
	/// </summary>
	void Tap(GameObject target)
	{
		Host.Press(cam.WorldToScreenPoint(target.transform.position));
		Host.Step();
		Host.Release();
		Host.Step();
	}
	/// <summary>
	/// Presses at screen height 360 and moves toward toX by at most 20 pixels per step until it is
	/// within 1 pixel, then moves exactly to toX. From 1000 to 400 that is 30 moves (1000, 980 …
	/// 420), then the final move to 400, each followed by a step.
	/// </summary>
	static void Drag(float fromX, float toX)
	{
		Host.Press(new Vector2(fromX, 360));
		Host.Step();
		for (float x = fromX; Mathf.Abs(toX - x) > 1f; x += Mathf.Clamp(toX - x, -20f, 20f)) {
			Host.Move(new Vector2(x, 360));
			Host.Step();
		}
		Host.Move(new Vector2(toX, 360));
		Host.Step();
		Host.Release();
		Host.Step();
	}

	[Fact]
	public void FramesAreBuiltFromTheTemplateAndTurnOverAsTheDragCrosses0_2()
	{
		// With Level 3 the template counts as level 1 and frames[0] and frames[1] as levels 2 and
		// 3, so they show level art. frames[2] and frames[3] are levels 4 and 5 and show the lock
		// art. The labels read 2 to 5.
		PlayerPrefs.SetInt("Level", 3);
		Load(4);
		GameObject[] frames = levels.frames;
		Assert.Equal("level_0", levels.mainFrame.name);
		Assert.Equal(new[] { "level_1", "level_2", "level_3", "level_4" }, frames.Select(f => f.name));
		Assert.Equal(new[] { "level 1", "level 2", "lock art", "lock art" }, frames.Select(f => f.GetComponent<FrameData>().levelMaterial.material.mainTexture.name));
		Assert.Equal(new[] { "2", "3", "4", "5" }, frames.Select(f => f.GetComponentsInChildren<TextMesh>()[0].text));
		Assert.Equal("level art", levels.mainFrame.GetComponent<FrameData>().levelMaterial.sharedMaterial.mainTexture.name);

		// A 600-pixel drag to the left puts the track between 0.2 and 0.3 and turns the rig
		// roughly a quarter turn. Only the three unlocked frames start their turnover clip, at
		// speed 1.
		Drag(1000, 400);
		Host.Seconds(1.5f);
		Assert.InRange(OrbitController.track, 0.2f, 0.3f);
		Assert.InRange(orbit.transform.eulerAngles.y, 72f, 108f);
		Animation[] turning = new[] { levels.mainFrame }.Concat(frames).Select(f => f.GetComponent<Animation>()).ToArray();
		Assert.Equal(new[] { "turnanim", "turnanim", "turnanim", null, null }, turning.Select(a => a.playing));
		Assert.All(turning.Take(3), a => Assert.Equal(1f, a["turnanim"].speed));

		// Dragging back below 0.2 plays the same three clips backward at speed -1, starting from
		// 0.5 s, the clip's end.
		Drag(400, 800);
		Host.Seconds(1.5f);
		Assert.True(OrbitController.track < 0.2f);
		Assert.All(turning.Take(3), a => Assert.Equal(-1f, a["turnanim"].speed));
		Assert.Equal(0.5f, turning[0]["turnanim"].time);
	}

	[Fact]
	public void TappingAnOpenFrameScrollsZoomsAndLoadsItsLevel()
	{
		// frames[2] is level 4, above Level 3, so tapping it neither moves the track nor logs a
		// start; frames[1] is level 3 and starts at once.
		PlayerPrefs.SetInt("Level", 3);
		Load(4);
		Tap(levels.frames[2]);
		Host.Seconds(1f);
		Assert.Equal(0f, OrbitController.track);
		Assert.False(Logged("levelstarted_4"));

		Tap(levels.frames[1]);
		Assert.True(Logged("levelstarted_3"));
		Assert.True(Sent("levelstarted", "levelNo", 3));
		CamZoomEffect zoom = Object.FindObjectOfType<CamZoomEffect>();
		Host.Seconds(0.6f);
		// After 0.6 s the track is still on its way. The loop waits at most 60 steps for the zoom,
		// so a zoom that never starts fails the assert instead of hanging the test.
		Assert.InRange(OrbitController.track, 0.11f, 0.13f);
		for (int i = 0; i < 60 && !zoom.doAnim; i++) Host.Step();
		Assert.True(zoom.doAnim);
		// When the zoom begins, the track has reached 0.2 + 2 × 0.02 = 0.24. The scene loaded
		// about four seconds later is named after the frame, level_2, not after its level number
		// 3.
		Assert.Equal(0.2f + 2 * 0.02f, OrbitController.track);
		Host.Seconds(0.8f);
		Assert.True(cam.fieldOfView < 20f);
		Assert.Equal("menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Host.Seconds(4f);
		Assert.Equal("level_2", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		// Once level_2 is active, no LevelStart from the menu remains.
		Assert.Empty(Object.FindObjectsOfType<LevelStart>());
	}

	[Fact]
	public void ContinueScrollsToTheNewestLevelAndTurnsItsFrameOver()
	{
		// With Level 1 the newest level is the template itself, so Continue scrolls to track 0.2
		// and turns over only the main frame.
		PlayerPrefs.SetInt("Level", 1);
		Load(1);
		GameObject cont = Button("continue", new Vector3(0, -2, 10));
		cont.AddComponent<MouseClick>().oc = orbit;
		Tap(cont);
		Host.Seconds(1.1f);
		Assert.Equal(0.2f, OrbitController.track);
		Assert.Equal("turnanim", levels.mainFrame.GetComponent<Animation>().playing);
		Assert.Null(levels.frames[0].GetComponent<Animation>().playing);
	}

	[Fact]
	public void MenuButtonsToggleTheirPanelAndTheOrbitReportTheirTimeAndExit()
	{
		// Load(0) builds no frames. The three seconds waited below make the elapsed time read as 3
		// when getTimestamp is on, which gives the event suffix _3 and the string parameter "3".
		Load(0);
		GameObject panel = new GameObject("gallery panel");
		MouseClick toggle = Button("gallery", new Vector3(-2, 0, 10)).AddComponent<MouseClick>();
		toggle.oc = orbit;
		toggle.panel = panel;
		toggle.getTimestamp = true;
		toggle.eventname = "gallerybtn";
		Button("gallery_menu", new Vector3(2, 0, 10)).AddComponent<MouseClick>().oc = orbit;
		Host.Seconds(3f);

		Tap(toggle.gameObject);
		// A new GameObject starts active, so the first tap hides the panel and disables the orbit,
		// and the second tap restores both.
		Assert.False(panel.activeSelf);
		Assert.False(orbit.enabled);
		Assert.True(Logged("gallerybtn_3"));
		Assert.True(Sent("gallerybtn", "time", "3"));
		Tap(toggle.gameObject);
		Assert.True(panel.activeSelf);
		Assert.True(orbit.enabled);

		// The gallery_menu button has no panel of its own; after it is tapped, the gallery panel
		// can no longer be found by name.
		Tap(GameObject.Find("gallery_menu"));
		Assert.Null(GameObject.Find("gallery panel"));
	}

	[Fact]
	public void ProgressShowsThePercentFrom0_1AndFollowsTheLanguage()
	{
		// Level 25 must produce "49% done" at load. The text object starts hidden and appears only
		// after a 300-pixel drag has moved the track.
		PlayerPrefs.SetInt("Level", 25);
		ProgressManager progress = null;
		Load("menu", () => {
			BuildMenu(0);
			UniMulti um = Make<UniMulti>("unimulti", Vector3.zero);
			um.SceneNameOverride = "game";
			um.sceneUiTextFields = new Text[0];
			um.sceneTextMeshFields = new TextMesh[0];
			progress = Make<ProgressManager>("progress", Vector3.zero);
			progress.progresstextmesh = Make<TextMesh>("progress text", Vector3.zero);
			progress.progresstext = progress.progresstextmesh.gameObject;
			// GetField(string) finds only public fields, so these five ProgressManager fields must
			// stay public or SetValue is called on null; each field gets a fresh empty GameObject.
			foreach (string part in new[] { "treepoint", "textpoint_left", "textpoint_right", "origParent", "newParent" })
				typeof(ProgressManager).GetField(part).SetValue(progress, new GameObject(part));
		});
		Assert.Equal("49% done", progress.progresstextmesh.text);
		Assert.False(progress.progresstext.activeSelf);
		Drag(700, 400);
		Host.Seconds(1f);
		Assert.True(progress.progresstext.activeSelf);

		// Setting _lang to de and calling SetLanguage makes ProgressManager rewrite its text,
		// which then reads the asserted value.
		PlayerPrefs.SetString("_lang", "de");
		Object.FindObjectOfType<UniMulti>().SetLanguage();
		Assert.Equal("is4u8hmejtpt1m4gg588gt561jbhtwyr", progress.progresstextmesh.text);
	}

	// The settings panel hangs on the rig, in front of the camera: two sliders, OK and the option boxes.
	settingsScript BuildSettings(out AudioSource music, out AudioSource effect)
	{
		BuildMenu(0);
		GameObject panel = new GameObject("settings panel");
		panel.transform.parent = orbit.transform;
		settingsScript settings = panel.AddComponent<settingsScript>();
		// The sound slider sits at y = 1 and the effects slider at y = -1, both at x = 0 and 10
		// units ahead, so a press at world (0, 1, 10) lands only on the sound slider.
		settings.soundScrew = Slider("sound slider", 1f, panel.transform);
		settings.sfxScrew = Slider("sfx slider", -1f, panel.transform);
		// OK shares layer 5 with the sliders. The settings button is not parented to the panel, so
		// hiding the panel leaves it active.
		Button("okText", new Vector3(3, 0, 10), panel.transform).layer = 5;
		settings.mouseClick = Button("settings button", new Vector3(-5, 0, 10)).AddComponent<MouseClick>();
		settings.mouseClick.panel = panel;
		settings.mouseClick.oc = orbit;
		new GameObject("volumes").AddComponent<setVolumeManager>();
		music = Make<AudioSource>("music", Vector3.zero);
		// soundBool ties the music source to StorageManager.Sound. The effect source leaves it
		// false and starts at 0.8, which the slider test expects to stay unchanged.
		music.gameObject.AddComponent<setVolumeScript>().soundBool = true;
		effect = Make<AudioSource>("effect", Vector3.zero);
		effect.volume = 0.8f;
		effect.gameObject.AddComponent<setVolumeScript>();
		return settings;
	}
	static screwScript Slider(string name, float y, Transform parent)
	{
		GameObject slider = Button(name, new Vector3(0, y, 10), parent);
		slider.layer = 5;
		// The collider is widened to 4 × 0.5 so that a drag along x stays on the slider; moveGO is
		// the knob whose local x the test reads.
		slider.GetComponent<BoxCollider>().size = new Vector3(4f, 0.5f, 0.1f);
		screwScript screw = slider.AddComponent<screwScript>();
		screw.moveGO = new GameObject(name + " screw");
		return screw;
	}

	[Fact]
	public void DraggingTheSoundSliderSetsTheMusicVolumeAndOkHidesThePanel()
	{
		settingsScript settings = null;
		AudioSource music = null, effect = null;
		Load("menu", () => settings = BuildSettings(out music, out effect));

		// Press, three steps, a move half a unit right, a one-second hold, then release. The
		// result is Sound 0.75, music at 0.75, Sfx untouched at 1 and the knob near local x 0.7.
		Host.Press(cam.WorldToScreenPoint(new Vector3(0, 1, 10)));
		Host.Step(3);
		Host.Move(cam.WorldToScreenPoint(new Vector3(0.5f, 1, 10)));
		Host.Seconds(1f);
		Host.Release();
		Host.Step();
		Assert.Equal(0.75f, StorageManager.Sound, 2);
		Assert.Equal(0.75f, music.volume, 2);
		Assert.Equal(0.8f, effect.volume, 2);
		Assert.Equal(1f, StorageManager.Sfx);
		Assert.InRange(settings.soundScrew.moveGO.transform.localPosition.x, 0.68f, 0.71f);

		// OK hides the settings panel within the tap's two steps plus three more, and leaves the
		// orbit disabled.
		Tap(GameObject.Find("okText"));
		Host.Step(3);
		Assert.False(settings.gameObject.activeSelf);
		Assert.False(orbit.enabled);
	}

	[Fact]
	public void OptionsApplyAsTheMenuLoadsAndFlipOnATapButNotOnASlide()
	{
		// _shadows 0 is stored before load, and SettingsSolver applies it while the panel is still
		// inactive: shadows off, 60 fps and both check marks hidden.
		PlayerPrefs.SetInt("_shadows", 0);
		OptionChecks shadows = null, battery = null;
		Load("menu", () => {
			BuildMenu(0);
			GameObject panel = new GameObject("options panel");
			shadows = Button("shadows", new Vector3(-1, 0, 10), panel.transform).AddComponent<OptionChecks>();
			shadows.checkMark = new GameObject("shadows check");
			battery = Button("battery", new Vector3(1, 0, 10), panel.transform).AddComponent<OptionChecks>();
			battery.option = OptionChecks.Option.BatterySaver;
			battery.checkMark = new GameObject("battery check");
			panel.SetActive(false);
			SettingsSolver solver = new GameObject("solver").AddComponent<SettingsSolver>();
			solver.shdw = shadows;
			solver.btry = battery;
		});
		Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
		Assert.False(shadows.checkMark.activeSelf);
		Assert.Equal(60, Application.targetFrameRate);
		Assert.False(battery.checkMark.activeSelf);

		// The panel must be active again before taps can reach the boxes.
		shadows.transform.parent.gameObject.SetActive(true);
		Tap(shadows.gameObject);
		Tap(battery.gameObject);
		Assert.Equal(ShadowQuality.All, QualitySettings.shadows);
		Assert.Equal(1, PlayerPrefs.GetInt("_shadows"));
		Assert.Equal(30, Application.targetFrameRate);
		Assert.True(battery.checkMark.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("_batterysaver"));

		// Only the box's screen x is taken, so Drag's fixed height of 360 has to land on the box,
		// which sits level with the camera. A 150-pixel slide that starts on the box leaves
		// battery saver on at 30 fps.
		float x = cam.WorldToScreenPoint(battery.transform.position).x;
		Drag(x, x + 150f);
		Assert.True(battery.checkMark.activeSelf);
		Assert.Equal(30, Application.targetFrameRate);
	}

	[Fact]
	public void SoundAndEffectsAreKeptBetween0And1()
	{
		// The setters clamp their values: 1.5 reads back as 1 and -0.2 as 0.
		StorageManager.Sound = 1.5f;
		StorageManager.Sfx = -0.2f;
		Assert.Equal(1f, StorageManager.Sound);
		Assert.Equal(0f, StorageManager.Sfx);
	}

	[Fact]
	public void TreeLineEndsAtTheRowOfTheCurrentLevel()
	{
		// With Level 23 the line ends at rows[2]. Rows are placed at y equal to their index, so
		// the line's second point is (0, 2, 0).
		PlayerPrefs.SetInt("Level", 23);
		LineRenderePoint line = null;
		Transform[] rows = null;
		Load("menu", () => {
			line = new GameObject("tree line").AddComponent<LineRenderePoint>();
			line.gameObject.AddComponent<LineRenderer>();
			line.fromObj = new GameObject("from").transform;
			line.setoflevel = true;
			line.treepoints = rows = Enumerable.Range(0, 5).Select(i => Make<Transform>("row " + i, new Vector3(0, i, 0))).ToArray();
		});
		Assert.Same(rows[2], line.toObj);
		Assert.Equal(new Vector3(0, 2, 0), line.GetComponent<LineRenderer>().positions[1]);
	}
}
