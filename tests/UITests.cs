/*
 * Tests for the core UI that run against the StandIn player. Most tests start the scene through
 * StartCore, then drive it with frames, key presses, pointer actions and direct button invokes,
 * and check the open infoboxes, text fields, layout sizes and static flags. Tests run one at a
 * time because of the assembly attribute in StandIn, yet statics carry over from one test to the
 * next. So tests that change display types, the pause state, markers, the standalone flag or
 * listeners put them back in finally blocks. The slider, control and NGUI tests build bare objects
 * by hand with MakeSlider and UIObject and do not use the scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// StandIn's constructor runs before this one, so the temporary folder, PlayerPrefs and the
/// 1024x768 screen are already set when these lines change them.
/// </summary>
public class UITests : StandIn
{
	public UITests()
	{
		// Unlike ResetLanguage, this only clears the two initialized flags and leaves packages,
		// texts and PlayerPrefs as they are, so the scene's CoreBase starts the language system
		// again in English.
		SetStatic(typeof(CoreLanguageSystem), "initialized", false);
		SetStatic(typeof(CoreLanguage), "initialized", false);
		Application.systemLanguage = SystemLanguage.English;
		// 720 is the layout's reference height, so at this size the layout test expects the
		// unscaled 10.
		Screen.SetResolution(1280, 720, false);
	}

	/// <summary>The scene as the player starts it, once the boxes that CoreUI opens have started.</summary>
	static GameObject StartCore()
	{
		// Without this, an earlier test that opened the welcome box would keep it from opening,
		// and the first test expects it among the open boxes.
		SetStatic(typeof(CoreUI), "showedWelcomeInfobox", false);
		SetStatic(typeof(CoreSceneManager), "_currentSceneEstimated", false);
		GameObject core = null;
		// The handler keeps the root object that SceneObjects.Make builds for the loaded scene, so
		// tests can find children such as Modules/CoreUI. It is removed right after the load, so
		// later loads in the same test cannot replace it.
		System.Action<string> makeScene = name => core = SceneObjects.Make(name);
		StandInPlayer.sceneLoaded += makeScene;
		StandInPlayer.LoadScene(CoreSceneData.startScene.sceneName);
		StandInPlayer.sceneLoaded -= makeScene;
		// This fails after 600 frames if the main infobox never appears. The two frames after it
		// give the boxes CoreUI opens time to start.
		RunUntil(() => CoreUIMainInfoboxContent.instance != null);
		StandInPlayer.Frame();
		StandInPlayer.Frame();
		return core;
	}

	static string[] OpenBoxes()
	{
		// The list holds names in the manager's order. It skips destroyed entries, which Unity's
		// equality treats as null, and boxes already closing, so a box counts as gone as soon as
		// its close begins.
		return CoreUIInfoboxManager.infoboxes.Where(b => b != null && !b.isClosing).Select(b => b.name).ToArray();
	}

	static CoreUITextButton[] Buttons(CoreUIInfobox infobox)
	{
		// The buttons come in hierarchy order, so index 0 is the first button laid out, such as
		// "Yes" in the quit box.
		return infobox.buttonPanel.GetComponentsInChildren<CoreUITextButton>();
	}

	[Fact]
	public void CoreUIStartsFromCoreBaseAndOpensTheMainAndWelcomeBoxes()
	{
		GameObject core = StartCore();

		Assert.Contains(CoreModuleManager.moduleVersions, m => m.id == CoreUI.moduleName);
		// This must be the component already in the scene, not a new instance.
		Assert.Same(core.transform.Find("Modules/CoreUI").GetComponent<CoreUI>(), CoreUI.instance);
		// The scene's canvas is kept: the stored version matches, so nothing is rebuilt.
		Assert.Single(CoreUI.instance.GetComponentsInChildren<Canvas>());
		// The main box comes first and the welcome box second, which is why infoboxes[1] is taken
		// as the welcome box.
		Assert.Equal(new[] { "MainInfobox", "CoreUIWelcomeInfoboxContent" }, OpenBoxes());
		// The welcome box closes by its button.
		CoreUITextButton close = Buttons(CoreUIInfoboxManager.infoboxes[1]).Single();
		Assert.Equal("Close", close.text.text);
		// Invoke calls the handlers directly, with no frame in between, so the closing flag must
		// be set at once for OpenBoxes to drop the box.
		close.button.onClick.Invoke();
		Assert.Equal(new[] { "MainInfobox" }, OpenBoxes());
		Assert.Equal(CoreUIMainInfoboxPanelContent.ButtonType.SETTINGS, CoreUI.mainInfoBoxPanelButtons.Last());
		Assert.NotNull(CoreUIOptionsMenu.GetOptionsEntry("version_info"));
		Assert.NotNull(CoreUINavigator.instance);
		Assert.Equal("Start", CoreUINavigator.instance.textSetter.textField.text);

		// A CoreUI without its tree builds it from the canvas prefab.
		CoreUI bare = new GameObject("bare").AddComponent<CoreUI>();
		// The object has no children, so every part of the tree found below must come from this
		// call.
		bare.RebuildObjectTree();
		Assert.NotNull(bare.transform.Find("CoreUICanvas/MainContainer/InfoboxContainer").GetComponent<CoreUIInfoboxManager>());
	}

	[Fact]
	public void EscapeOpensAndClosesTheQuitBoxWhoseButtonsQuitOrClose()
	{
		StartCore();
		// The press is read during a frame, and the second frame lets the quit box register before
		// the check.
		Input.PressKey(KeyCode.Escape);
		StandInPlayer.Frame();
		StandInPlayer.Frame();
		Assert.Contains("QuitInfobox", OpenBoxes());

		Input.PressKey(KeyCode.Escape);
		StandInPlayer.Frame();
		// The instance becomes null only once the close has finished, not at the press, hence the
		// wait.
		RunUntil(() => CoreUIQuitInfoboxContent.instance == null);
		Assert.DoesNotContain("QuitInfobox", OpenBoxes());

		CoreUIInfobox quit = CoreUIInfoboxManager.CreateQuitInfobox();
		// One frame lets the box build its buttons before they are read.
		StandInPlayer.Frame();
		CoreUITextButton[] buttons = Buttons(quit);
		Assert.Equal(new[] { "Yes", "No" }, buttons.Select(b => b.text.text));
		// Index 1 is "No": it closes the box without asking to quit.
		buttons[1].button.onClick.Invoke();
		Assert.True(quit.isClosing);

		CoreUIInfoboxManager.CreateQuitInfobox();
		StandInPlayer.Frame();
		try
		{
			// Index 0 is "Yes", which sets the player's quit request.
			Buttons(CoreUIQuitInfoboxContent.instance.infobox)[0].button.onClick.Invoke();
			Assert.True(Application.quitRequested);
		}
		finally
		{
			// The flag is put back through reflection inside finally, so later tests never see a
			// quit request.
			typeof(Application).GetProperty("quitRequested").SetValue(null, false);
		}
	}

	[Fact]
	public void LayoutSizesFollowTheScreenAndTheUserSizes()
	{
		StartCore();
		// With both user sizes at 0.5 and a 1280x720 screen, the layout scales by height: 10 / 720
		// * 720 = 10.
		CoreUILayout.userFontSize = 0.5f;
		CoreUILayout.userTouchSize = 0.5f;
		CoreUILayout.UpdateSizes();
		// Scaled to the reference height of 720.
		Assert.Equal(10f, CoreUILayout.layoutSize, 3);

		Screen.SetResolution(1280, 1440, false);
		// The event is what makes the layout compute its sizes again; changing the resolution
		// alone is not checked here.
		CoreEventSystem.DispatchEvent("CoreScreenEvent_resolutionChange");
		Assert.False(CoreUILayout.isLandscape);
		// Portrait scales by the width: 10 / 1280 * 1280.
		Assert.Equal(10f, CoreUILayout.layoutSize, 3);
		// 2560x1440 is landscape again and scales by height: 10 / 720 * 1440 = 20. The navigator's
		// font size follows that value.
		Screen.SetResolution(2560, 1440, false);
		CoreEventSystem.DispatchEvent("CoreScreenEvent_resolutionChange");
		Assert.Equal(20f, CoreUILayout.layoutSize, 3);
		Assert.Equal(20, CoreUINavigator.instance.textSetter.textField.fontSize);

		// 0 gives 0.7 times, 1 twice the preferred size, 0.75 half way from preferred to twice.
		CoreUILayout.userTouchSize = 0f;
		// The preferred size is now 20. Touch size 0 gives 0.7 * 20 = 14 for layoutSize, and font
		// 0.75 lies half way from 20 to 40, giving 30.
		CoreUILayout.userFontSize = 0.75f;
		CoreUILayout.UpdateSizes();
		Assert.Equal(14f, CoreUILayout.layoutSize, 3);
		Assert.Equal(30f, CoreUILayout.textSize, 3);
		CoreUILayout.userFontSize = 1f;
		CoreUILayout.UpdateSizes();
		Assert.Equal(40f, CoreUILayout.textSize, 3);

		// Without reference scaling a desktop screen keeps 10.
		SetStatic(typeof(CoreUILayout), "scaleWithScreenSize", false);
		try
		{
			// Reset has to bring the user sizes back too: with userFontSize still at 1, textSize
			// would be twice the preferred size rather than 10.
			CoreUILayout.Reset();
			Assert.Equal(10f, CoreUILayout.layoutSize, 3);
			Assert.Equal(10f, CoreUILayout.textSize, 3);
		}
		finally
		{
			// Reference scaling is switched back on in finally, because the flag is static and
			// later tests rely on it.
			SetStatic(typeof(CoreUILayout), "scaleWithScreenSize", true);
		}
	}

	[Fact]
	public void TextSettersShowPlainTermAndMixedTextAndMirrorRightToLeft()
	{
		StartCore();
		// The term text prefab goes into the content container, and one frame lets it start before
		// its text is set.
		CoreUITextSetter setter = CoreUISupplier.InstantiateObject<CoreUITextSetter>(CoreUILayout.coreUITermText, CoreUIContentContainer.rectTransform);
		StandInPlayer.Frame();

		setter.SetNormalText("plain");
		Assert.Equal("plain", setter.textField.text);
		// A paragraph id picks that paragraph of the term; with only a term id, the next call
		// shows the term's title.
		setter.SetTermText("core_system", "yes");
		Assert.Equal("Yes", setter.textField.text);
		setter.SetTermText("core_options");
		Assert.Equal("Options", setter.textField.text);
		// An integer picks by paragraph index. Index 2 of core_system reads "No", where the id
		// "yes" reads "Yes".
		setter.SetTermText("core_system", 2);
		Assert.Equal("No", setter.textField.text);

		// Mixed text: tags by title, paragraph id (before an index) and index; whitespace inside a
		// tag is dropped; an unknown term shows "[]" and an unclosed tag is shown as written.
		setter.SetCombinedText("<term>termID: core_options</term>: <term>termID:core_system,paragraphID:yes,paragraphIndex:2</term>/<term>termID:core_system,paragraphIndex:2</term>!");
		// Traced: the space after "termID:" is dropped, giving "Options". In the second tag both
		// paragraphID and paragraphIndex are given and the id wins, giving "Yes". The third tag
		// has only index 2, giving "No".
		Assert.Equal("Options: Yes/No!", setter.textField.text);
		setter.SetCombinedText("a <term>termID:nothing</term> b <term>termID:core_options");
		Assert.Equal("a [] b <term>termID:core_options", setter.textField.text);

		// A right-to-left language reverses the text and mirrors a left alignment.
		object current = typeof(CoreLanguageSystem).GetField("_currentLanguage", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
		// The language info is written straight into the private field, so only the current
		// language changes and no switch logic runs. The old value is put back in finally.
		CoreLanguageInfo arabic = new CoreLanguageInfo { id = CoreLanguageID.A };
		SetStatic(typeof(CoreLanguageSystem), "_currentLanguage", arabic);
		try
		{
			setter.SetNormalText("abc");
			// A right-to-left language shows "abc" reversed, and the left alignment becomes
			// UpperRight.
			Assert.Equal("cba", setter.textField.text);
			Assert.Equal(TextAnchor.UpperRight, setter.textField.alignment);
		}
		finally
		{
			SetStatic(typeof(CoreLanguageSystem), "_currentLanguage", current);
		}
	}

	[Fact]
	public void MainPanelButtonsResetPlayMarkSettingsAndSelectScenes()
	{
		StartCore();
		CoreUIMainInfoboxPanelContent panel = Object.FindObjectOfType<CoreUIMainInfoboxPanelContent>();
		// The pause state is saved before the test, so finally can put it back.
		bool paused = CoreBasePrefs.applicationPaused;
		int playPause = 0, restart = 0;
		System.Action onPlayPause = () => playPause++;
		System.Action<CoreEvent> onRestart = e => restart++;
		// The counters show how often each event fires. Both listeners are removed in finally so
		// they do not count in later tests.
		CoreEventSystem.AddEventListener("playPause", onPlayPause);
		CoreEventSystem.AddEventListener("CoreSceneEvent_restartScene", onRestart);
		try
		{
			// Held for 10 frames (and the press's frame), the fast-forward button speeds time up; released, it stops.
			float start = Time.time;
			// Eleven frames at normal speed would move time by 11 steps. More than 13 steps is
			// only possible if the held button raised the time scale.
			Pointer.Drag(panel.fastForwardButton.gameObject, Vector2.zero, 10);
			Assert.True(Time.time - start > 13 * StandInPlayer.frameStep);
			Assert.False(CoreBasePrefs.fastForward);

			// Exactly one of play and pause is visible, so the click below uses whichever one
			// shows.
			Assert.True(panel.pauseButton.gameObject.activeSelf != panel.playButton.gameObject.activeSelf);
			(paused ? panel.playButton : panel.pauseButton).onClick.Invoke();
			// The click flips the pause state, raises playPause once, and shows the play button
			// only when the app is now paused.
			Assert.Equal(!paused, CoreBasePrefs.applicationPaused);
			Assert.Equal(1, playPause);
			Assert.Equal(!paused, panel.playButton.gameObject.activeSelf);

			panel.resetButton.onClick.Invoke();
			Assert.Equal(1, restart);


			CoreMarker.displayType = CoreMarkerDisplayType.ALL;
			// Starting from ALL, this button sets NONE and shows the hide button.
			panel.showMarkerButton.onClick.Invoke();
			Assert.Equal(CoreMarkerDisplayType.NONE, CoreMarker.displayType);
			Assert.True(panel.hideMarkerButton.gameObject.activeSelf);

			panel.settingsButton.onClick.Invoke();
			Assert.True(CoreUIMainInfoboxContent.instance.showingOptions);
			// A second click on settings hides the options again.
			panel.settingsButton.onClick.Invoke();
			Assert.False(CoreUIMainInfoboxContent.instance.showingOptions);

			panel.sceneSelectionButton.onClick.Invoke();
			// The scene selection box registers on the next frame.
			StandInPlayer.Frame();
			Assert.Contains("SceneSelectionInfobox", OpenBoxes());
		}
		finally
		{
			CoreBasePrefs.applicationPaused = paused;
			CoreMarker.displayType = CoreMarkerDisplayType.ALL;
			CoreEventSystem.RemoveEventListener("playPause", onPlayPause, true);
			CoreEventSystem.RemoveEventListener("CoreSceneEvent_restartScene", onRestart, true);
		}
	}

	[Fact]
	public void NewsAndUpdateEventsOpenTheirBoxes()
	{
		StartCore();
		// The entry has two paragraphs; the header is built from the entry's position, the entry
		// count and the entry's date text.
		CoreNewsManager.news = new[] { new CoreNewsEntry { date = "2026-12-01", paragraphs = new[] { new CoreLanguageParagraphOld { text = "first" }, new CoreLanguageParagraphOld { text = "second" } } } };
		CoreEventSystem.DispatchEvent("coreBase_newNews");
		StandInPlayer.Frame();
		Assert.Contains("NewsInfobox", OpenBoxes());
		CoreUINewsInfoboxContent news = CoreUINewsInfoboxContent.instance;
		Assert.Equal("1/1 - 2026-12-01", news.dateText.textField.text);
		// Each paragraph becomes its own text setter, in order.
		Assert.Equal(new[] { "first", "second" }, news.contentContainer.GetComponentsInChildren<CoreUITextSetter>().Select(t => t.textField.text));
		// A second signal does not open a second box.
		CoreEventSystem.DispatchEvent("coreBase_newNews");
		// Single with a value counts only the matching names, so the main box, still open, does
		// not break the check.
		Assert.Single(OpenBoxes(), "NewsInfobox");

		// newVersion must be set before the event is sent, because the box reads it when it opens.
		CoreUpdateManager.newVersion = new CoreVersionEntry { version = "2.0", whatsNew = "more", download = "http://localhost/get" };
		CoreEventSystem.DispatchEvent("coreBase_newVersion");
		StandInPlayer.Frame();
		CoreUIUpdateInfoboxContent update = CoreUIUpdateInfoboxContent.instance;
		Assert.Equal("UpdateInfobox", update.infobox.name);
		Assert.Equal("2.0", update.newVersion.textField.text);
		Assert.Equal(new[] { "Ignore", "Download" }, Buttons(update.infobox).Select(b => b.text.text));
	}

	[Fact]
	public void OptionsMenuShowsAboutAndVersionsResetsPrefsAndChecksForUpdates()
	{
		// The update entry is for standalone players (Windows and macOS).
		bool standalone = CoreBase.isStandalone;
		// The flag must be set before StartCore so the options menu includes the update entry that
		// is clicked at the end of this test. It is put back right after.
		SetStatic(typeof(CoreBase), "_isStandalone", true);
		StartCore();
		SetStatic(typeof(CoreBase), "_isStandalone", standalone);
		CoreUIMainInfoboxContent.instance.ShowOptionsContent();
		StandInPlayer.Frame();
		CoreUIOptionsMenuContent menu = Object.FindObjectOfType<CoreUIOptionsMenuContent>();
		// First throws if the entry is not shown, so each lookup needs a frame after the menu
		// changes.
		System.Func<string, Button> entry = id => menu.GetComponentsInChildren<CoreUIOptionsButton>().First(b => b.optionsEntry != null && b.optionsEntry.uniqueID == id).button;
		Assert.Equal("Options", CoreUIMainInfoboxContent.instance.infobox.titleTextSetter.textField.text);

		entry("about").onClick.Invoke();
		StandInPlayer.Frame();
		StandInPlayer.Frame();
		// Two frames let the about page build its link button.
		Assert.StartsWith("http://", menu.GetComponentInChildren<CoreUILinkButton>().url);

		menu.BackClick();
		StandInPlayer.Frame();
		entry("system").onClick.Invoke();
		StandInPlayer.Frame();
		entry("version_info").onClick.Invoke();
		StandInPlayer.Frame();
		StandInPlayer.Frame();
		string[] rows = menu.GetComponentInChildren<CoreUIVersionsInfoboxContent>().GetComponentsInChildren<CoreUITextSetter>().Select(t => t.textField.text).ToArray();
		// Each row starts with a tab; there is one for the application name and one for each
		// module, CoreUI among them.
		Assert.Contains("\t" + CoreBase.applicationName, rows);
		Assert.Contains("\tCoreUI", rows);

		// Each language has its entry; choosing one switches the language and the menu's texts.
		CoreUIOptionsMenu.currentOptionsEntry = CoreUIOptionsMenu.GetOptionsEntry("language");
		// Setting the current entry navigates to it directly, and the frame rebuilds the buttons.
		StandInPlayer.Frame();
		entry("language_German").onClick.Invoke();
		StandInPlayer.Frame();
		Assert.Equal(CoreLanguage.GERMAN, CoreLanguage.actualLanguage.name);
		Assert.Equal("German", CoreLanguageSystem.currentLanguage.name);
		// The choice is stored under this PlayerPrefs key as well as applied.
		Assert.Equal(CoreLanguage.GERMAN, PlayerPrefs.GetString("CoreLanguage_selectedLanguage"));
		// Opening the options again rebuilds the title text in German.
		CoreUIMainInfoboxContent.instance.ShowOptionsContent();
		StandInPlayer.Frame();
		Assert.Equal("Optionen", CoreUIMainInfoboxContent.instance.infobox.titleTextSetter.textField.text);

		PlayerPrefs.SetInt("someSetting", 1);
		CoreUILayout.userFontSize = 1;
		CoreUIOptionsMenu.currentOptionsEntry = CoreUIOptionsMenu.GetOptionsEntry("settings");
		StandInPlayer.Frame();
		// Reset removes every PlayerPrefs key, returns the font size to 0.5 and leaves the menu on
		// the system entry.
		entry("reset").onClick.Invoke();
		Assert.False(PlayerPrefs.HasKey("someSetting"));
		Assert.Equal(0.5f, CoreUILayout.userFontSize);
		Assert.Equal("system", CoreUIOptionsMenu.currentOptionsEntry.uniqueID);

		// A check that finds no versions file still answers the user, with the update box.
		CoreUIOptionsMenu.currentOptionsEntry = CoreUIOptionsMenu.root;
		StandInPlayer.Frame();
		// StandIn points versionsLocation at a file that does not exist, so the check finds
		// nothing. The answer comes over several frames, and its buttons are in German because of
		// the earlier switch in this test.
		entry("update").onClick.Invoke();
		RunUntil(() => CoreUIUpdateInfoboxContent.instance != null && CoreUIUpdateInfoboxContent.instance.infobox.name == "UpdateInfobox");
		Assert.False(CoreUIMainInfoboxContent.instance.showingOptions);
		Assert.Equal(new[] { "Neu laden", "OK" }, Buttons(CoreUIUpdateInfoboxContent.instance.infobox).Select(b => b.text.text));
	}

	[Fact]
	public void EventButtonsTriggerTheGlobalEvent()
	{
		StartCore();
		// Every event that reaches this scene controller is recorded.
		RecordingController recorder = new GameObject("controller").AddComponent<RecordingController>();
		GameObject next = Pointer.Find("CS_nextState");
		// Clicks on a button that is not interactable do nothing, so the test waits, for at most
		// 60 frames, until both the button and its CanvasGroup accept input.
		RunUntil(() => next.GetComponent<CoreUIEventButton>().interactable && next.GetComponent<CanvasGroup>().interactable, 60);
		// A click raises the button's event on every scene controller; a button that is not interactable does nothing.
		Pointer.Click(next);
		Assert.Equal(new[] { "CS_nextState" }, recorder.events);
		// With the Button component turned off, the second click must add nothing.
		next.GetComponent<Button>().interactable = false;
		Pointer.Click(next);
		Assert.Single(recorder.events);
	}

	[Fact]
	public void MarkerLabelsFollowTheMarkersAndShowTheirTerm()
	{
		StartCore();
		// The main camera sits at z = -10, so a marker at the origin is in front of it. Two frames
		// let the label manager create its label.
		Camera camera = new GameObject("camera").AddComponent<Camera>();
		camera.gameObject.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		CoreMarker marker = new GameObject("marker").AddComponent<CoreMarker>();
		marker.text = "valve";
		try
		{
			StandInPlayer.Frame();
			StandInPlayer.Frame();
			CoreUIMarker label = CoreUIMarkerManager.instance.GetComponentInChildren<CoreUIMarker>();
			Assert.Same(marker, label.markerInstance);
			Assert.Equal("valve", label.textSetter.textField.text);

			// A click on a label with a term shows the term in the main infobox.
			marker.useTerm = true;
			marker.termID = "vitamin_c";
			// MarkerClick is called directly, so no pointer is needed.
			label.MarkerClick();
			Assert.Equal("Vitamin C", CoreUIMainInfoboxContent.instance.infobox.titleTextSetter.textField.text);
			// The last text setter in the main infobox holds the term's body.
			Assert.StartsWith("Vitamin C is needed", CoreUIMainInfoboxContent.instance.GetComponentsInChildren<CoreUITextSetter>().Last().textField.text);
			// Shown again after a language switch, it is in the new language.
			CoreLanguage.SetActualLanguage(CoreLanguage.GERMAN);
			// Showing the term again builds it in the language now in use.
			CoreUIMainInfoboxContent.instance.ShowLanguageTermContent();
			Assert.StartsWith("Vitamin C wird", CoreUIMainInfoboxContent.instance.GetComponentsInChildren<CoreUITextSetter>().Last().textField.text);

			CoreMarker.displayType = CoreMarkerDisplayType.NONE;
			// Labels go away over two frames when markers are hidden. After ALL is set again, a
			// single frame brings one back.
			StandInPlayer.Frame();
			StandInPlayer.Frame();
			Assert.Null(CoreUIMarkerManager.instance.GetComponentInChildren<CoreUIMarker>());
			CoreMarker.displayType = CoreMarkerDisplayType.ALL;
			StandInPlayer.Frame();
			Assert.NotNull(CoreUIMarkerManager.instance.GetComponentInChildren<CoreUIMarker>());

			// Unity's Destroy is deferred to the end of the frame, so two frames pass before the
			// label is checked.
			Object.Destroy(marker.gameObject);
			StandInPlayer.Frame();
			StandInPlayer.Frame();
			Assert.Null(CoreUIMarkerManager.instance.GetComponentInChildren<CoreUIMarker>());
		}
		finally
		{
			// The display type is static, so it is put back for later tests.
			CoreMarker.displayType = CoreMarkerDisplayType.ALL;
		}
	}

	static T MakeSlider<T>() where T : CoreUISlider
	{
		GameObject go = new GameObject("slider");
		// AddComponent on an inactive object holds back Awake until the object is activated. That
		// way the widget starts only after its slider, area, handle and title button are all set.
		go.SetActive(false);
		go.AddComponent<RectTransform>();
		Slider slider = go.AddComponent<Slider>();
		T widget = go.AddComponent<T>();
		widget.slider = slider;
		widget.sliderArea = new GameObject("area").AddComponent<RectTransform>();
		widget.sliderHandle = new GameObject("handle").AddComponent<RectTransform>();
		widget.titleButton = go.AddComponent<CoreUIButton>();
		go.SetActive(true);
		return widget;
	}

	[Fact]
	public void SlidersScaleTheirValuesAndFollowTheWidgetDisplayTypes()
	{
		CoreUISpeedSlider speed = MakeSlider<CoreUISpeedSlider>();
		// With a maximum of 8, the value at each percent can be traced below.
		speed.maxValue = 8;
		Assert.Same(speed, CoreUISpeedSlider.instance);
		// Half way is normal speed; below it the value falls quadratically, above it rises to the maximum.
		speed.percentValue = 0.5f;
		// At half way the value is normal speed, 1. At 0.25 it is quadratic: (0.25 / 0.5)^2 =
		// 0.25.
		Assert.Equal(1f, speed.value, 3);
		speed.percentValue = 0.25f;
		Assert.Equal(0.25f, speed.value, 3);
		speed.value = 4;
		Assert.Equal(4f, speed.value, 3);
		// A value of 20 is above the maximum of 8, so the percent stops at 1.
		speed.value = 20;
		Assert.Equal(1f, speed.percentValue, 3);
		// Only the user's changes reach the user's callback, as the scenes wire the slider.
		int byUser = 0;
		// This wires the listener the way the scenes do. Reset changes the value without counting
		// it, and the user's change on the next line fires the callback exactly once.
		speed.slider.onValueChanged.AddListener(v => speed.SliderValueChanged());
		speed.valueChangedByUserCallbackFunction = () => byUser++;
		speed.Reset();
		speed.slider.value = 0.3f;
		Assert.Equal(1, byUser);

		MicronutrientSlider micronutrients = MakeSlider<MicronutrientSlider>();
		// This slider is linear: 1 of a maximum of 2 gives a percent of 0.5.
		micronutrients.maxValue = 2;
		micronutrients.value = 1;
		Assert.Same(micronutrients, MicronutrientSlider.instance);
		Assert.Equal(0.5f, micronutrients.percentValue, 3);

		CoreUIWidgetDisplayType control = CoreUIWidget.controlDisplayType;
		try
		{
			micronutrients.showType = CoreUIWidgetShowType.MediumAndFull;
			StandInPlayer.Frame();
			Assert.False(micronutrients.isHiding || micronutrients.hidingPercent > 0);
			// Minimal hides the widget fully through hidingPercent, yet the hidden flag stays
			// false. Hiding by display type and hiding by the scene are separate.
			CoreUIWidget.controlDisplayType = CoreUIWidgetDisplayType.Minimal;
			RunUntil(() => micronutrients.hidingPercent == 1);
			Assert.False(micronutrients.hidden);
			CoreUIWidget.controlDisplayType = CoreUIWidgetDisplayType.Medium;
			RunUntil(() => micronutrients.hidingPercent == 0);

			// Hidden by the scene, it stays hidden whatever the display type.
			micronutrients.hidden = true;
			// Full would show the widget, but the hidden flag still hides it fully.
			CoreUIWidget.controlDisplayType = CoreUIWidgetDisplayType.Full;
			RunUntil(() => micronutrients.hidingPercent == 1);
			micronutrients.hidden = false;
			RunUntil(() => micronutrients.hidingPercent == 0);
		}
		finally
		{
			// The display type is static, so the old value is put back.
			CoreUIWidget.controlDisplayType = control;
		}
	}

	static T UIObject<T>(string name, Vector2 position) where T : Component
	{
		// The object has no parent and sits at the given anchored position. The Tab test uses that
		// position to tell which selectable lies below.
		GameObject go = new GameObject(name);
		go.AddComponent<RectTransform>().anchoredPosition = position;
		return go.AddComponent<T>();
	}

	[Fact]
	public void ControlsSwitchPasteAndTabOn()
	{
		// The check box sits on a Button object, and a frame lets it start before the first
		// Switch.
		CoreUICheckBox checkBox = UIObject<Button>("checkBox", Vector2.zero).gameObject.AddComponent<CoreUICheckBox>();
		checkBox.button = checkBox.GetComponent<Button>();
		checkBox.checkedImage = UIObject<Image>("checked", Vector2.zero);
		checkBox.uncheckedImage = UIObject<Image>("unchecked", Vector2.zero);
		bool? reported = null;
		checkBox.callbackFunction = value => reported = value;
		StandInPlayer.Frame();
		// Switching reports true through the callback and makes the checked image the button's
		// target graphic.
		checkBox.Switch();
		Assert.True(checkBox.isChecked && reported == true);
		Assert.Same(checkBox.checkedImage, checkBox.button.targetGraphic);
		checkBox.switchable = false;
		// When switchable is false, Switch leaves the state unchanged.
		checkBox.Switch();
		Assert.True(checkBox.isChecked);

		CoreUISwitch toggle = UIObject<CoreUISwitch>("switch", Vector2.zero);
		toggle.background = UIObject<Image>("background", Vector2.zero);
		toggle.thumb = UIObject<Image>("thumb", Vector2.zero);
		StandInPlayer.Frame();
		// A press and release without moving switches it on.
		Pointer.Click(toggle.gameObject);
		Assert.True(toggle.switchedOn);
		Assert.Equal(toggle.activeBackgroundColor, toggle.background.color);

		// Ctrl+V in a clicked field pastes the clipboard.
		CoreUIInputField field = UIObject<CoreUIInputField>("field", Vector2.zero);
		StandInPlayer.Frame();
		Pointer.Click(field.gameObject);
		GUIUtility.systemCopyBuffer = "pasted text";
		// Control is held while V is pressed and released only after the frame has read both keys.
		Input.KeyDown(KeyCode.LeftControl);
		Input.PressKey(KeyCode.V);
		StandInPlayer.Frame();
		Input.KeyUp(KeyCode.LeftControl);
		Assert.Equal("pasted text", field.text);

		// Tab goes to the selectable below and puts an input field's caret there.
		UnityEngine.EventSystems.EventSystem events = new GameObject("events").AddComponent<UnityEngine.EventSystems.EventSystem>();
		// At y = -200 this field lies below the clicked field, which is at the origin.
		InputField below = UIObject<InputField>("below", new Vector2(0, -200));
		events.gameObject.AddComponent<TabNavigation>();
		StandInPlayer.Frame();
		// The selection starts on the first field; Tab has to move it.
		events.SetSelectedGameObject(field.gameObject, null);
		Input.PressKey(KeyCode.Tab);
		StandInPlayer.Frame();
		Assert.Same(below.gameObject, events.currentSelectedGameObject);
		// Typed input reaches the field below, which shows that it holds the caret.
		Input.inputString = "x";
		StandInPlayer.Frame();
		Assert.Equal("x", below.text);
	}

	[Fact]
	public void NGUIHelpersAnchorCleanBBCodeAndMeasureTheDisplay()
	{
		UIWidget target = new GameObject("target").AddComponent<UIWidget>();
		UIWidget widget = new GameObject("widget").AddComponent<UIWidget>();
		// The right anchor ends at relative 1 with absolute -10, and the top anchor gets -5.
		NGUISupplier.SetAnchors(widget, target, 10, -10, 5, -5);
		Assert.Same(target.transform, widget.leftAnchor.target);
		Assert.Equal(1f, widget.rightAnchor.relative);
		Assert.Equal(-10, widget.rightAnchor.absolute);
		// The anchor info taken here is enough to restore the target and offsets after the anchors
		// are cleared.
		NGUIAnchorInfo info = NGUISupplier.GetAnchorInfo(widget);
		NGUISupplier.SetAnchors(widget, null, false);
		Assert.Null(widget.topAnchor.target);
		NGUISupplier.SetAnchorInfo(widget, info);
		Assert.Same(target.transform, widget.topAnchor.target);
		Assert.Equal(-5, widget.topAnchor.absolute);

		// The center tags are dropped, the color tag becomes a hex tag closed by [-], and strike
		// becomes [s].
		Assert.Equal("[ff0000]red[-] [s]x[/s]", NGUISupplier.CleanBBCode("[center][color=#ff0000]red[/color] [strike]x[/strike][/center]"));
		string text = null;
		// A null text becomes empty, and the call returns false.
		Assert.True(NGUISupplier.CleanSingleText(ref text) == false && text == string.Empty);

		// The UI height is the root's; the width follows the screen's shape, and the event goes out on a change.
		int changes = 0;
		System.Action onChange = () => changes++;
		CoreEventSystem.AddEventListener("UIScreenEvent_resolutionChange", onChange);
		try
		{
			GameObject rootObject = new GameObject("root");
			// The root is kept inactive until its manual height is set, so UIDisplayInfo starts
			// with 1080 already in place.
			rootObject.SetActive(false);
			rootObject.AddComponent<UIRoot>().manualHeight = 1080;
			rootObject.AddComponent<UIDisplayInfo>();
			rootObject.SetActive(true);
			// The width follows the screen's shape: 1080 * 1280 / 720 = 1920. The screen center
			// (640, 360) maps to the UI origin.
			Assert.Equal(1920, UIDisplayInfo.screenWidth);
			Assert.Equal(new Vector2(0, 0), UIDisplayInfo.ConvertScreenToUIPoint(new Vector2(640, 360)));
			StandInPlayer.Frame();
			// A frame with an unchanged resolution sends no event.
			Assert.Equal(0, changes);
			Screen.SetResolution(1440, 1080, false);
			StandInPlayer.Frame();
			// At 4:3 the width becomes 1080 * 1440 / 1080 = 1440, and one event goes out for the
			// change.
			Assert.Equal(1440, UIDisplayInfo.screenWidth);
			Assert.Equal(1, changes);
		}
		finally
		{
			// The listener is removed in finally so it does not count changes in later tests.
			CoreEventSystem.RemoveEventListener("UIScreenEvent_resolutionChange", onChange, true);
		}
	}
}
