// The objects that every scene of the program holds, made as the scene would make them: the root
// "Core" with CoreBase, and under Core/Modules the camera (CoreCamera makes its helper children from
// their prefabs) and CoreUI with its canvas (from the prefab "CoreUICanvas", saved there by
// CoreUI.RebuildObjectTree). The loading scene also holds CoreLoadingScene, the start scene the
// collagen stages (CollagenObjects). Child, Button, TextSetter and Slider make the parts of every
// player file's scene.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class SceneObjects
{
	public static GameObject Make(string sceneName)
	{
		GameObject core = new GameObject("Core");
		core.SetActive(false);
		core.AddComponent<CoreBase>();

		GameObject modules = Child("Modules", core);
		GameObject cameraObject = Child("CoreCamera", modules);
		cameraObject.AddComponent<CoreCamera>();

		GameObject ui = Child("CoreUI", modules);
		RectTransform canvas = Object.Instantiate(Resources.Load<GameObject>("CoreUICanvas"), ui.transform, false).GetComponent<RectTransform>();
		canvas.name = "CoreUICanvas";
		CoreUI coreUI = ui.AddComponent<CoreUI>();
		Serialize(coreUI, "actualVersion", CoreUI.moduleVersion);
		Serialize(coreUI, "canvasTransform", canvas);
		Serialize(coreUI, "mainContainer", canvas.Find("MainContainer"));
		Serialize(coreUI, "markerContainer", canvas.Find("MainContainer/MarkerContainer"));
		Serialize(coreUI, "contentContainer", canvas.Find("MainContainer/ContentContainer"));
		Serialize(coreUI, "infoboxContainer", canvas.Find("MainContainer/InfoboxContainer"));
		Serialize(coreUI, "navigatorTransform", canvas.Find("MainContainer/Navigator"));

		if (sceneName == CoreSceneData.loadingSceneName)
		{
			new GameObject("LoadingScene").AddComponent<CoreLoadingScene>();
		}
		core.SetActive(true);
		// CoreCamera has made its helper children from their prefabs. A prefab can't point at the
		// scene's objects, so the scene sets the target of each camera input: the manager's method
		// that the input's object is named after.
		CoreCameraInputManager manager = cameraObject.GetComponent<CoreCameraInputManager>();
		foreach (CoreInput input in cameraObject.transform.Find("CoreCameraInput").GetComponentsInChildren<CoreInput>())
		{
			input.callFunction.AddListener((UnityAction<float>)System.Delegate.CreateDelegate(typeof(UnityAction<float>), manager, input.name));
		}
		if (sceneName == CoreSceneData.startScene.sceneName)
		{
			CollagenObjects.Make();
		}
		if (sceneName == bookSceneName)
		{
			MakeBook();
		}
		if (sceneName == LanguageEditorObjects.sceneName)
		{
			LanguageEditorObjects.Make();
		}
		return core;
	}

	/// <summary>The book's scene: started with its name as the player's argument.</summary>
	public const string bookSceneName = "Book";

	/// <summary>
	/// The external project (BookControl.projectName, a folder in the persistent data path) that the
	/// book's scene opens in the editor; null starts the reader on the intern book.
	/// </summary>
	public static string editorProject;

	/// <summary>
	/// What the book's scene holds: the NGUI root with its camera (the views go under it), the book's
	/// root with BookControl (the reader on the intern book, with the developer keys), the toolbar
	/// with its four contents (a button for each of their *ButtonClick handlers, the share button,
	/// the language switcher), the note of a marking with its focus and shield handlers and the
	/// editor (EditorObjects), which the reader hides.
	/// </summary>
	static void MakeBook()
	{
		// In the book's scene the camera turns by the drags on a page's 3D cell, which
		// BookContentScene3D hands on as override input.
		CoreCamera.instance.cameraInputManager.rotateType = CoreCameraInputManager.InputType.OVERRIDE;
		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.SetActive(false);
		// The root's scale, which NGUI's UIRoot keeps (in the editor too, so the scene holds it), fits
		// its height in UI units to the orthographic camera's height of 2.
		uiRoot.transform.localScale = Vector3.one * 2f / uiRoot.AddComponent<UIRoot>().activeHeight;
		uiRoot.AddComponent<UIDisplayInfo>();
		Camera uiCamera = Child("Camera", uiRoot).AddComponent<Camera>();
		uiCamera.orthographic = true;
		uiCamera.orthographicSize = 1f;
		uiCamera.gameObject.AddComponent<UICamera>();
		UICamera.currentCamera = uiCamera;
		uiRoot.SetActive(true);

		GameObject book = new GameObject("Book");
		book.SetActive(false);
		BookControl control = book.AddComponent<BookControl>();
		control.internProject = editorProject == null;
		control.startEditor = editorProject != null;
		control.startDeveloperMode = true;
		if (editorProject != null)
		{
			BookControl.projectName = editorProject;
		}

		GameObject canvas = Child("BookCanvas", book);
		canvas.AddComponent<RectTransform>();
		canvas.AddComponent<Canvas>();

		BookToolbar toolbar = Child("BookToolbar", canvas).AddComponent<BookToolbar>();
		toolbar.topPanelRepresentative = Child("ToolbarRepresentative", uiRoot).AddComponent<UIPanel>();
		toolbar.topPanel = Child("TopPanel", toolbar.gameObject);
		toolbar.topPanelLayoutSetter = toolbar.topPanel.AddComponent<CoreUILayoutSetter>();
		toolbar.topPanelLayoutSetter.rectTransform = toolbar.topPanel.GetComponent<RectTransform>();

		BookToolbarChapterViewContent chapterContent = toolbar.chapterViewContent = Child("ChapterViewContent", toolbar.topPanel).AddComponent<BookToolbarChapterViewContent>();
		chapterContent.titleTextSetter = TextSetter(Child("Title", chapterContent.gameObject));
		BookLanguageSwitcher switcher = Button("LanguageSwitcher", chapterContent.gameObject).gameObject.AddComponent<BookLanguageSwitcher>();
		switcher.flagImage = switcher.gameObject.AddComponent<Image>();
		switcher.GetComponent<Button>().onClick.AddListener(switcher.SwitchLanguage);

		BookToolbarPageViewContent pageContent = toolbar.pageViewContent = Child("PageViewContent", toolbar.topPanel).AddComponent<BookToolbarPageViewContent>();
		pageContent.titleTextSetter = TextSetter(Child("Title", pageContent.gameObject));
		BookToolbarShareButton share = Button("ShareButton", pageContent.gameObject).gameObject.AddComponent<BookToolbarShareButton>();
		share.GetComponent<Button>().onClick.AddListener(share.Share);

		BookToolbarSketchContent sketchContent = toolbar.sketchContent = Child("SketchContent", toolbar.topPanel).AddComponent<BookToolbarSketchContent>();
		sketchContent.sizeSlider = Child("SizeSlider", sketchContent.gameObject).AddComponent<Slider>();
		sketchContent.sizeSlider.onValueChanged.AddListener(value => sketchContent.SizeSliderValueChange());
		sketchContent.sizeSliderThumb = Child("Thumb", sketchContent.sizeSlider.gameObject).AddComponent<Image>();
		sketchContent.selectionRadiusImage = Child("SelectionRadius", sketchContent.gameObject).AddComponent<RectTransform>();

		BookToolbarMarkingContent markingContent = toolbar.markingContent = Child("MarkingContent", toolbar.topPanel).AddComponent<BookToolbarMarkingContent>();
		markingContent.checkmark = Child("Checkmark", markingContent.gameObject).AddComponent<Image>();
		for (int color = 0; color < 6; color++)
		{
			int c = color;
			ToolbarButton(markingContent, "Color" + (c + 1) + "Button", () => markingContent.ColorButtonClick(c));
		}
		foreach (BookToolbarContent content in new BookToolbarContent[] { chapterContent, pageContent, sketchContent, markingContent })
		{
			foreach (MethodInfo click in content.GetType().GetMethods().Where(m => m.Name.EndsWith("ButtonClick") && m.GetParameters().Length == 0))
			{
				ToolbarButton(content, click.Name.Replace("Click", string.Empty), (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), content, click));
			}
		}

		GameObject noteObject = Child("MarkingNote", uiRoot);
		noteObject.SetActive(false);
		BookMarkingNote note = noteObject.AddComponent<BookMarkingNote>();
		note.panel = noteObject.AddComponent<UIPanel>();
		note.scrollView = Child("ScrollView", noteObject).AddComponent<UIScrollView>();
		note.minSpace = Child("MinSpace", note.scrollView.gameObject).AddComponent<UIWidget>();
		note.input = Child("Input", note.scrollView.gameObject).AddComponent<UIInput>();
		note.input.label = Child("Label", note.input.gameObject).AddComponent<UILabel>();
		note.input.gameObject.AddComponent<BookMarkingNoteFocusHandler>();
		note.background = Child("Background", noteObject).AddComponent<UISprite>();
		note.shieldCollider = Child("Shield", noteObject).AddComponent<BoxCollider>();
		note.shieldCollider.gameObject.AddComponent<BookMarkingNoteShieldHandler>();
		noteObject.SetActive(true);

		EditorObjects.Make(canvas, uiCamera);

		book.SetActive(true);
	}

	/// <summary>
	/// A button of a toolbar content that calls click; the content's field of that name points at it,
	/// and the field of its selection mark (e.g. drawButtonSelection) at the mark on it.
	/// </summary>
	static void ToolbarButton(BookToolbarContent content, string name, UnityAction click)
	{
		Button button = Button(name, content.gameObject);
		button.onClick.AddListener(click);
		foreach (FieldInfo field in content.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			// The sketch content spells its deselect button's field "deseleteButton".
			if (string.Equals(field.Name, name.Replace("Deselect", "Deselete"), System.StringComparison.OrdinalIgnoreCase))
			{
				field.SetValue(content, button);
			}
			else if (string.Equals(field.Name, name + "Selection", System.StringComparison.OrdinalIgnoreCase))
			{
				field.SetValue(content, Child("Selection", button.gameObject).AddComponent<Image>());
			}
		}
	}

	/// <summary>A serialized field's value, as the scene file holds it.</summary>
	static void Serialize(Object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	/// <summary>A button under parent; its caller adds what its onClick calls.</summary>
	public static Button Button(string name, GameObject parent)
	{
		return Child(name, parent).AddComponent<Button>();
	}

	/// <summary>A text setter on o with the Text it sets.</summary>
	public static CoreUITextSetter TextSetter(GameObject o)
	{
		CoreUITextSetter setter = o.AddComponent<CoreUITextSetter>();
		setter.textField = o.AddComponent<Text>();
		return setter;
	}

	/// <summary>
	/// A slider T on o with its uGUI slider (200 by 20 units), whose changes it takes, the slider's area
	/// and handle and its title button.
	/// </summary>
	public static T Slider<T>(GameObject o) where T : CoreUISlider
	{
		T slider = o.AddComponent<T>();
		slider.slider = Child("Slider", o).AddComponent<Slider>();
		((RectTransform)slider.slider.transform).sizeDelta = new Vector2(200, 20);
		slider.sliderArea = Child("Area", slider.slider.gameObject).GetComponent<RectTransform>();
		slider.sliderHandle = Child("Handle", slider.sliderArea.gameObject).GetComponent<RectTransform>();
		slider.titleButton = Child("Title", o).AddComponent<CoreUIButton>();
		slider.slider.onValueChanged.AddListener(value => slider.SliderValueChanged());
		return slider;
	}

	/// <summary>
	/// A new object under parent; under a uGUI object (one laid out by a RectTransform) it gets a
	/// RectTransform too, as an object made there in Unity's editor does. Every player file makes its
	/// scene's objects with it.
	/// </summary>
	public static GameObject Child(string name, GameObject parent)
	{
		GameObject child = new GameObject(name);
		if (parent.transform is RectTransform)
		{
			child.AddComponent<RectTransform>();
		}
		child.transform.SetParent(parent.transform, false);
		return child;
	}
}
