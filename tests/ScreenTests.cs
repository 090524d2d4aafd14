/*
 * The screens around the levels (jobs 1, 2, 3, 10 and 11): language screen, string tables, first
 * run and story, gallery and credits, each on a scene built from the game's classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each test builds a scene by name through Load, drives it with Host input and simulated time, and
/// checks the language, active scene, stored flags and logged events left behind.
/// </summary>
public class ScreenTests : GameTest
{
	/// <summary>
	/// Expected English text for the [story1] tag; both the language screen test and the story test
	/// assert against it.
	/// </summary>
	const string Story1 = "Have you heard Beydo's story?\nHe'll tell you how he became what he is.";
	Camera cam;

	/// <summary>
	/// Make returns the collider, so the behaviour is added to the object found under the same
	/// name. Names passed here must be unique among active objects, or Find may return a different
	/// one.
	/// </summary>
	T Tappable<T>(string name, Vector3 position) where T : Component
	{
		Make<BoxCollider>(name, position);
		return GameObject.Find(name).AddComponent<T>();
	}
	/// <summary>
	/// Places a camera 10 units behind the origin and a UniMulti that updates the given fields.
	/// OfType splits the fields into Text and TextMesh arrays and drops null entries, which the
	/// string-table test relies on.
	/// </summary>
	UniMulti Strings(params Component[] fields)
	{
		cam = Make<Camera>("Main Camera", new Vector3(0, 0, -10));
		cam.tag = "MainCamera";
		UniMulti um = Make<UniMulti>("unimulti");
		um.SceneNameOverride = "game";
		um.sceneUiTextFields = fields.OfType<Text>().ToArray();
		um.sceneTextMeshFields = fields.OfType<TextMesh>().ToArray();
		return um;
	}
	/// <summary>
	/// Unlike the menu helper, this tap can slide. The move and the release happen in the same
	/// step, so a dragPixels of 10 or 100 turns the tap into a short slide that the tested buttons
	/// ignore.
	/// </summary>
	void Tap(GameObject target, float dragPixels = 0)
	{
		Vector2 at = cam.WorldToScreenPoint(target.transform.position);
		Host.Press(at);
		Host.Step();
		Host.Move(at + new Vector2(dragPixels, 0));
		Host.Release();
		Host.Step();
	}
	/// <summary>
	/// Falls back to "en" when _lang was never stored.
	/// </summary>
	static string Lang() { return PlayerPrefs.GetString("_lang", "en"); }

	LanguageControl control;
	LangScreen screen;
	TextMesh line;
	/// <summary>
	/// The single line carries the [story1] tag, so a language switch shows up in its text. The
	/// language list holds every Locales name with an upper-case display name, and the left arrow
	/// keeps LangSelect's default direction.
	/// </summary>
	void BuildLanguageScreen()
	{
		line = Make<TextMesh>("line");
		line.gameObject.AddComponent<LangData>().uid = "[story1]";
		UniMulti um = Strings(line);
		control = Make<LanguageControl>("languages");
		control.languages = Enum.GetNames(typeof(Locales)).Select(n => new Lang { CodeName = n, DisplayName = n.ToUpper() }).ToArray();
		control.display = Make<TextMesh>("language name");
		control.um = um;
		Tappable<LangSelect>("left", new Vector3(-3, 0, 0)).lc = control;
		LangSelect right = Tappable<LangSelect>("right", new Vector3(3, 0, 0));
		right.lc = control;
		right.dir = LangSelect.direction.right;
		screen = Tappable<LangScreen>("start", new Vector3(0, -2, 0));
		screen.loadinganim = new GameObject("loading");
		screen.loadinganim.SetActive(false);
		screen.fader = Make<Image>("fader");
	}

	[Fact]
	public void ArrowsStepThroughTheLanguagesSkippingJpAndPtAndReloadTheStrings()
	{
		// Starting in en, one left step selects cn, where the line shows its bare tag. One right
		// step returns to en, five more reach rs, one left step reaches ru, and a 100-pixel slide
		// on the right arrow changes nothing.
		Load("startLanguage", BuildLanguageScreen);
		Assert.Equal("EN", control.display.text);
		Assert.Equal(Story1, line.text);

		Tap(GameObject.Find("left"));
		Assert.Equal("cn", Lang());
		Assert.Equal("CN", control.display.text);
		Assert.Equal("[story1]", line.text);
		Assert.True(Logged("lngsel_cn"));
		Assert.True(Sent("languageSelected", "language", "cn"));
		Tap(GameObject.Find("right"));
		Assert.Equal("en", Lang());
		Assert.Equal(Story1, line.text);
		for (int i = 0; i < 5; i++) Tap(GameObject.Find("right"));
		Assert.Equal("rs", Lang());
		Tap(GameObject.Find("left"));
		Assert.Equal("ru", Lang());
		Tap(GameObject.Find("right"), 100);
		Assert.Equal("ru", Lang());
	}

	[Fact]
	public void FirstLaunchRecordsTheInstallAndATapLoadsTheStory()
	{
		Load("startLanguage", BuildLanguageScreen);
		// The first launch writes one install entry under analitycs/app_installs/android, holding
		// a time string from the last minute.
		var installs = (Dictionary<string, object>)((Dictionary<string, object>)((Dictionary<string, object>)Firebase.Database.FirebaseDatabase.DefaultInstance.tree["analitycs"])["app_installs"])["android"];
		Assert.Single(installs);
		Assert.True(DateTime.Parse((string)installs.Values.Single()) > DateTime.UtcNow.AddMinutes(-1));

		// Tapping start stores _langselected as 1, shows the loading animation and logs the
		// selection; the switch to storyboard comes between 0.4 and 0.6 s later.
		Tap(screen.gameObject);
		Assert.Equal(1, PlayerPrefs.GetInt("_langselected"));
		Assert.True(screen.loadinganim.activeSelf);
		Assert.True(Logged(Firebase.Analytics.FirebaseAnalytics.EventSelectContent));
		Assert.True(Logged("startlngsel_en"));
		Assert.True(Sent("languageSelected", "scene", "startLanguage"));
		Host.Seconds(0.4f);
		Assert.Equal("startLanguage", SceneManager.GetActiveScene().name);
		Host.Seconds(0.2f);
		Assert.Equal("storyboard", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void LaterLaunchGoesStraightToLoadingTheMenu()
	{
		// With both flags already set, the screen shows loading at once, writes nothing to the
		// database tree and reaches menu within 0.6 s.
		PlayerPrefs.SetInt("_langselected", 1);
		PlayerPrefs.SetInt("_storyboard", 1);
		Load("startLanguage", BuildLanguageScreen);
		Assert.True(screen.loadinganim.activeSelf);
		Assert.Empty(Firebase.Database.FirebaseDatabase.DefaultInstance.tree);
		Host.Seconds(0.6f);
		Assert.Equal("menu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void StringTablesFillTaggedFieldsAndFollowTheLanguage()
	{
		Text caption = null, plain = null;
		TextMesh level = null;
		UniMulti um = null;
		int changes = 0;
		// The caption and the level field carry tags, while the plain field has none. The null
		// passed to Strings is dropped, and the override Strings set is cleared again inside the
		// builder.
		Load("game", () => {
			caption = Make<Text>("caption");
			caption.gameObject.AddComponent<LangData>().uid = "[story16]";
			level = Make<TextMesh>("level");
			level.gameObject.AddComponent<LangData>().uid = "[credits]";
			plain = Make<Text>("plain");
			plain.text = "kept";
			um = Strings(caption, plain, level, null);
			um.SceneNameOverride = null;
		});
		// Under en the [story16] tag resolves, the [credits] tag stays as written, the untagged
		// field keeps its text, and getString maps the given key to a format string.
		Assert.Equal("Loading...", caption.text);
		Assert.Equal("[credits]", level.text);
		Assert.Equal("kept", plain.text);
		Assert.Equal("Level {0}", um.getString("sss9hwwpsdjrz73uugoisfr0uvd01otb"));

		// One SetLanguage call raises LanguageChanged once. Under hu the caption shows its bare
		// tag and getString returns the key unchanged.
		um.LanguageChanged += () => changes++;
		PlayerPrefs.SetString("_lang", "hu");
		um.SetLanguage();
		Assert.Equal(1, changes);
		Assert.Equal("[story16]", caption.text);
		Assert.Equal("sss9hwwpsdjrz73uugoisfr0uvd01otb", um.getString("sss9hwwpsdjrz73uugoisfr0uvd01otb"));
	}

	[Fact]
	public void FirstRunShowsTheStoryAfterTheSplashAndLaterRunsGoToTheMenu()
	{
		GameObject story = null;
		// The same builder serves all three loads, and each load creates a fresh, hidden story
		// object.
		Action build = () => {
			story = new GameObject("story");
			story.SetActive(false);
			Make<SplashController>("splash").storygo = story;
		};
		// The first run stores _storyboard as 1 at load and keeps the story hidden while the
		// splash shows; the step after the splash ends reveals it.
		Application.isShowingSplashScreen = true;
		Load("storyboard", build);
		Assert.Equal(1, PlayerPrefs.GetInt("_storyboard"));
		Assert.False(story.activeSelf);
		Application.isShowingSplashScreen = false;
		Host.Step();
		Assert.True(story.activeSelf);

		// With _storyboard already 1, the scene moves on to menu; setting directRun to true keeps
		// it on storyboard.
		Load("storyboard", build);
		Assert.Equal("menu", SceneManager.GetActiveScene().name);
		SplashController.directRun = true;
		Load("storyboard", build);
		Assert.Equal("storyboard", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void StoryFadesPanelByPanelAndSkippingLoadsTheMenu()
	{
		storyScript story = null;
		GameObject[] panels = null;
		Load("storyboard", () => {
			UniMulti um = Strings();
			story = Make<storyScript>("story");
			story.gameObject.AddComponent<faderScript>().faderImg = Make<Image>("fade");
			// Sixteen hidden Text panels and eight voice clips; the panel text comes from the
			// UniMulti made by Strings.
			panels = Enumerable.Range(0, 16).Select(i => Make<Text>("panel " + i).gameObject).ToArray();
			foreach (GameObject p in panels) p.SetActive(false);
			story.allPanels = panels;
			story.um = um;
			story.nextButtonGO = new GameObject("next");
			story.finishButtonGO = new GameObject("finish");
			story.finishButtonGO2 = new GameObject("skip");
			story.musicAudio = Make<AudioSource>("music");
			story.otherAudio = Make<AudioSource>("voice");
			story.otherAudioClips = Enumerable.Range(0, 8).Select(i => new AudioClip()).ToArray();
		});
		// Half a second after load, panel 0 is visible with the first story text. The first
		// request for the next panel has still not shown panel 1 a second later.
		Host.Seconds(0.5f);
		Assert.True(panels[0].activeSelf);
		Assert.Equal(Story1, panels[0].GetComponent<Text>().text);
		story.prevNextStoryPanel(1);
		Host.Seconds(1f);
		Assert.False(panels[1].activeSelf);

		// The second request plays the first voice clip and keeps panel 0 up while it fades. 1.1 s
		// later, panel 1 has taken its place.
		story.prevNextStoryPanel(1);
		Assert.Same(story.otherAudioClips[0], story.otherAudio.clip);
		Assert.True(story.otherAudio.isPlaying);
		Assert.True(panels[0].activeSelf);
		Host.Seconds(1.1f);
		Assert.False(panels[0].activeSelf);
		Assert.StartsWith("I used to live on that glade.", panels[1].GetComponent<Text>().text);

		// After prevNextStoryPanel(13), the next button is hidden and the finish button shown.
		// After hideStory, panel 15 is visible with the next and skip buttons hidden, and menu
		// follows between 1 and 2.1 s later.
		story.prevNextStoryPanel(13);
		Assert.False(story.nextButtonGO.activeSelf);
		Assert.True(story.finishButtonGO.activeSelf);
		Host.Seconds(1.1f);
		story.hideStory();
		Host.Seconds(1f);
		Assert.True(panels[15].activeSelf);
		Assert.False(story.nextButtonGO.activeSelf);
		Assert.False(story.finishButtonGO2.activeSelf);
		Assert.Equal("storyboard", SceneManager.GetActiveScene().name);
		Host.Seconds(1.1f);
		Assert.Equal("menu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void MenuStoryButtonDarkensDropsTheMusicAndReplaysTheStory()
	{
		StoryClick click = null;
		Load("menu", () => {
			cam = Make<Camera>("Main Camera", new Vector3(0, 0, -10));
			cam.tag = "MainCamera";
			// SoundDestroy spawns the menu music object; loading menu again and stepping still
			// leaves exactly one object named menumusic.
			Make<SoundDestroy>("music maker").menumusic = new GameObject("music prefab");
			MakeFader();
			click = Tappable<StoryClick>("story button", Vector3.zero);
		});
		Host.LoadScene("menu");
		Host.Step();
		Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "menumusic");
		click.audioobj = GameObject.Find("menumusic");

		// A 10-pixel slide leaves the music alive for 2 s. A plain tap destroys it within a step,
		// which Unity's object bool reports as false, and shows the fader.
		Tap(click.gameObject, 10);
		Host.Seconds(2f);
		Assert.True(click.audioobj);
		Tap(click.gameObject);
		Host.Step();
		Assert.False(click.audioobj);
		Assert.True(Object.FindObjectOfType<ScreenFader>().faderObj.activeSelf);
		// The scene becomes storyboard between 1.4 and 1.6 s later, with directRun set so that the
		// storyboard does not forward to menu.
		Host.Seconds(1.4f);
		Assert.Equal("menu", SceneManager.GetActiveScene().name);
		Host.Seconds(0.2f);
		Assert.Equal("storyboard", SceneManager.GetActiveScene().name);
		Assert.True(SplashController.directRun);
	}

	GalleryLockControl locks;
	GalleryMouseControl swipe;
	InfoPanelManager info;
	/// <summary>
	/// Each item gets child 0, a picture renderer with its own Unlit material, and child 1, the
	/// lock, which the gallery test reads as GetChild(1).
	/// </summary>
	RotateAround Item(string name)
	{
		RotateAround r = Make<RotateAround>(name);
		Make<MeshRenderer>(name + " art").transform.parent = r.transform;
		r.transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit"));
		Make<Transform>(name + " lock").transform.parent = r.transform;
		return r;
	}
	void BuildGallery()
	{
		UniMulti um = Strings();
		locks = Make<GalleryLockControl>("locks");
		// Five trees, ten pictures and ten hidden new markers; the gallery strings in the tests
		// hold one flag per picture.
		locks.allTrees = Enumerable.Range(0, 5).Select(i => Item("tree " + i)).ToArray();
		locks.allUnlockables = Enumerable.Range(0, 10).Select(i => Item("picture " + i)).ToArray();
		locks.allNews = Enumerable.Range(0, 10).Select(i => new GameObject("new " + i)).ToArray();
		foreach (GameObject n in locks.allNews) n.SetActive(false);
		locks.unlockedDisplay = Make<TextMesh>("count");

		swipe = Make<GalleryMouseControl>("swipe");
		// Each circle and dot row gets four transforms.
		Func<string, Transform[]> row = name => Enumerable.Range(0, 4).Select(i => Make<Transform>(name + i)).ToArray();
		swipe.bottomCircles = row("bottom");
		swipe.dots1 = row("dots");
		swipe.middleCircles = row("middle");
		swipe.dots2 = row("dots2");
		swipe.upperCircles = row("upper");
		swipe.leftArrow = new GameObject("left arrow");
		swipe.rightArrow = new GameObject("right arrow");
		swipe.settingsbutton = Make<Transform>("settings");
		swipe.lockdisplay = Make<Transform>("lock display");
		swipe.infopanel = new GameObject("info panel");
		swipe.infopanel.SetActive(false);

		info = Tappable<InfoPanelManager>("picture button", new Vector3(0, -3, 0));
		info.infoPanel = swipe.infopanel;
		info.rmbtn = Make<ReadMoreButton>("read more");
		info.title = Make<Text>("title");
		info.desc = Make<Text>("description");
		info.img = Make<Image>("image");
		info.image = new Sprite();
		info.paneltitle = "[story11]";
		info.description = "[picture3]";
		info.openurl = "https://example.org/picture3";
	}

	[Fact]
	public void GalleryShowsTheCollectedPicturesNewOnesOnceAndTreesPerPair()
	{
		// Flags are read one per picture. Collected 1101000000 unlocks pictures 0, 1 and 3, and
		// seen 0100000000 leaves 0 and 3 marked new. Only tree 0, whose pictures 0 and 1 are both
		// collected, is enabled with its lock hidden; tree 1 stays at scale 0.7.
		PlayerPrefs.SetString("gallery_items", "1101000000");
		PlayerPrefs.SetString("gallery_items_seen", "0100000000");
		Load("gallery", BuildGallery);
		Assert.Equal(new[] { true, true, false, true }, locks.allUnlockables.Take(4).Select(u => u.isEnabled));
		Assert.Equal(new[] { true, false, false, true }, locks.allNews.Take(4).Select(n => n.activeSelf));
		Assert.Equal(new[] { true, false, false, false, false }, locks.allTrees.Select(t => t.isEnabled));
		Assert.Equal("3/10 pictures", locks.unlockedDisplay.text);
		Assert.False(locks.allTrees[0].transform.GetChild(1).gameObject.activeSelf);
		Assert.Equal(0.7f, locks.allTrees[1].transform.localScale.x, 3);

		// The first load records the new pictures as seen, so a second load shows no new markers.
		Load("gallery", BuildGallery);
		Assert.All(locks.allNews, n => Assert.False(n.activeSelf));
	}

	[Fact]
	public void SwipeSnapsToTheNearestPageWithItsArrows()
	{
		Load("gallery", BuildGallery);
		// A 300-pixel swipe to the left hides the left arrow while dragging. After release the
		// track snaps to the next page at -7, where the second circles sit at x = 0, and both
		// arrows show.
		Host.Press(new Vector2(800, 360));
		Host.Step();
		Host.Move(new Vector2(500, 360));
		Host.Step();
		Assert.False(swipe.leftArrow.activeSelf);
		Host.Release();
		Host.Seconds(2f);
		Assert.Equal(-7f, swipe.targetTrack);
		Assert.Equal(0f, swipe.bottomCircles[1].position.x, 2);
		Assert.Equal(0f, swipe.upperCircles[1].position.x, 2);
		Assert.True(swipe.leftArrow.activeSelf && swipe.rightArrow.activeSelf);

		// A 700-pixel swipe to the right from -7 snaps back to the first page at 0, where only the
		// right arrow shows.
		Host.Press(new Vector2(200, 360));
		Host.Step();
		Host.Move(new Vector2(900, 360));
		Host.Step();
		Host.Release();
		Host.Step();
		Assert.Equal(0f, swipe.targetTrack);
		Assert.False(swipe.leftArrow.activeSelf);
		Assert.True(swipe.rightArrow.activeSelf);
	}

	[Fact]
	public void TappingAPictureFillsTheInfoPanelAndReadMoreOpensItsLink()
	{
		Load("gallery", BuildGallery);
		// A 100-pixel slide does not open the panel. A plain tap fills the title from [story11],
		// keeps [picture3] as written and sets the sprite, and Read More opens openurl.
		Tap(info.gameObject, 100);
		Assert.False(info.infoPanel.activeSelf);
		Tap(info.gameObject);
		Assert.True(info.infoPanel.activeSelf);
		Assert.Equal("I was searching for my former home.", info.title.text);
		Assert.Equal("[picture3]", info.desc.text);
		Assert.Same(info.image, info.img.sprite);
		info.rmbtn.OpenTheUrl();
		Assert.Equal("https://example.org/picture3", Application.openedUrls.Single());
	}

	[Fact]
	public void CreditsButtonsReportAndOpenTheirPagesAndExitGoesToTheMenu()
	{
		Credits credits = null;
		TextMesh credsText = null;
		// The credits run inside the level_49 scene, whose CamMovement shows [credits] as written
		// after one step.
		LevelScene.Load("level_49", s => {
			credits = Make<Credits>("credits");
			credsText = Make<TextMesh>("credits text");
			Object.FindObjectOfType<CamMovement>().credsTexter = credsText;
		}, "grass", "point");
		Host.Step();
		Assert.Equal("[credits]", credsText.text);

		// Each click type logs creditsbtn_ followed by its enum name and sends buttonClick with
		// the page name; the three URLs are opened in order.
		foreach (var button in new[] { (Credits.clicktype.fb, "facebook"), (Credits.clicktype.tw, "twitter"), (Credits.clicktype.ws, "website") }) {
			credits.clicked = button.Item1;
			credits.OpenUrl("https://example.org/" + button.Item2);
			Assert.True(Logged("creditsbtn_" + button.Item1));
			Assert.True(Sent("buttonClick", "name", button.Item2));
		}
		Assert.Equal(new[] { "https://example.org/facebook", "https://example.org/twitter", "https://example.org/website" }, Application.openedUrls);
		// ExitToMenu makes menu the active scene within one step.
		credits.ExitToMenu();
		Host.Step();
		Assert.Equal("menu", SceneManager.GetActiveScene().name);
	}
}
