// The objects that every scene of the program holds, made as the scene would make them: the root
// "Core" with CoreBase, and under Core/Modules the camera (CoreCamera makes its helper children from
// their prefabs) and CoreUI with its canvas (from the prefab "CoreUICanvas", saved there by
// CoreUI.RebuildObjectTree). The loading scene also holds CoreLoadingScene, the start scene the collagen stages
// (CollagenObjects).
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
		if (sceneName == LanguageEditorObjects.sceneName) LanguageEditorObjects.Make();
		return core;
	}

	/// <summary>The book's scene: started with its name as the player's argument.</summary>
	public const string bookSceneName = "Book";

	/// <summary>
	/// The external project's folder (absolute, or in the persistent data path) that the book's
	/// scene opens in the editor; null starts the reader on the intern book.
	/// </summary>
	public static string editorProject;

	/// <summary>
	/// What the book's scene holds: the NGUI root with its camera (the views go under it), the book's
	/// root with BookControl (the reader on the intern book, with the developer keys), the toolbar
	/// with its four contents, the note of a marking and the editor (EditorObjects), which the reader
	/// hides.
	/// </summary>
	static void MakeBook()
	{
		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.SetActive(false);
		uiRoot.AddComponent<UIRoot>();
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
		toolbar.topPanel.AddComponent<RectTransform>();
		toolbar.topPanelLayoutSetter = toolbar.topPanel.AddComponent<CoreUILayoutSetter>();
		toolbar.topPanelLayoutSetter.rectTransform = toolbar.topPanel.GetComponent<RectTransform>();

		toolbar.chapterViewContent = Child("ChapterViewContent", toolbar.topPanel).AddComponent<BookToolbarChapterViewContent>();
		toolbar.chapterViewContent.titleTextSetter = TextSetter("Title", toolbar.chapterViewContent.gameObject);

		BookToolbarPageViewContent pageContent = toolbar.pageViewContent = Child("PageViewContent", toolbar.topPanel).AddComponent<BookToolbarPageViewContent>();
		pageContent.titleTextSetter = TextSetter("Title", pageContent.gameObject);
		pageContent.closeButton = Button("CloseButton", pageContent.gameObject);
		pageContent.sketchButton = Button("SketchButton", pageContent.gameObject);
		pageContent.markingButton = Button("MarkingButton", pageContent.gameObject);

		BookToolbarSketchContent sketchContent = toolbar.sketchContent = Child("SketchContent", toolbar.topPanel).AddComponent<BookToolbarSketchContent>();
		foreach (FieldInfo field in typeof(BookToolbarSketchContent).GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (field.FieldType == typeof(Button)) field.SetValue(sketchContent, Button(field.Name, sketchContent.gameObject));
			else if (field.FieldType == typeof(Image)) field.SetValue(sketchContent, Child(field.Name, sketchContent.gameObject).AddComponent<Image>());
		}
		sketchContent.sizeSlider = Child("SizeSlider", sketchContent.gameObject).AddComponent<Slider>();
		sketchContent.selectionRadiusImage = Child("SelectionRadius", sketchContent.gameObject).AddComponent<RectTransform>();

		BookToolbarMarkingContent markingContent = toolbar.markingContent = Child("MarkingContent", toolbar.topPanel).AddComponent<BookToolbarMarkingContent>();
		foreach (FieldInfo field in typeof(BookToolbarMarkingContent).GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (field.FieldType == typeof(Button)) field.SetValue(markingContent, Button(field.Name, markingContent.gameObject));
			else if (field.FieldType == typeof(Image)) field.SetValue(markingContent, Child(field.Name, markingContent.gameObject).AddComponent<Image>());
		}

		GameObject noteObject = Child("MarkingNote", uiRoot);
		noteObject.SetActive(false);
		BookMarkingNote note = noteObject.AddComponent<BookMarkingNote>();
		note.panel = noteObject.AddComponent<UIPanel>();
		note.scrollView = Child("ScrollView", noteObject).AddComponent<UIScrollView>();
		note.minSpace = Child("MinSpace", note.scrollView.gameObject).AddComponent<UIWidget>();
		note.input = Child("Input", note.scrollView.gameObject).AddComponent<UIInput>();
		note.input.label = Child("Label", note.input.gameObject).AddComponent<UILabel>();
		note.background = Child("Background", noteObject).AddComponent<UISprite>();
		note.shieldCollider = Child("Shield", noteObject).AddComponent<BoxCollider>();
		noteObject.SetActive(true);

		EditorObjects.Make(canvas.transform, uiCamera);

		book.SetActive(true);
	}

	static CoreUITextSetter TextSetter(string name, GameObject parent)
	{
		GameObject go = Child(name, parent);
		go.AddComponent<RectTransform>();
		CoreUITextSetter setter = go.AddComponent<CoreUITextSetter>();
		setter.textField = go.AddComponent<Text>();
		return setter;
	}

	static Button Button(string name, GameObject parent)
	{
		GameObject go = Child(name, parent);
		go.AddComponent<Image>();
		return go.AddComponent<Button>();
	}

	/// <summary>A serialized field's value, as the scene file holds it.</summary>
	static void Serialize(Object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	static GameObject Child(string name, GameObject parent)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		return child;
	}
}
