// The book editor that the book's scene holds in editor mode: under one canvas the main toolbar,
// the six editor windows with their toolbars, the content creator popup and the editor's prefabs.
// Every serialized reference of these scripts points at an object made here, as the scene sets it
// (buttons with their image, switches, sliders, text fields, blocks, and the hidden templates that
// the toolbars clone), and the text fields, sliders and event triggers call the handlers the scene
// wires them to.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SceneObjects;

public static class EditorObjects
{
	/// <summary>Makes the editor under parent; its scripts wake when parent is active.</summary>
	public static void Make(GameObject parent, Camera nGUICamera)
	{
		GameObject canvas = Child("BookEditor", parent);
		canvas.AddComponent<Canvas>();

		BookEditorToolbarMain main = Child("MainToolbar", canvas).AddComponent<BookEditorToolbarMain>();
		main.nGUICamera = nGUICamera;

		BookEditorToolbarCellEditor cellEditor = Window<BookEditorToolbarCellEditor>(canvas, "CellEditor", out main.cellEditor);
		cellEditor.childPrefab = Template<BookEditorToolbarCellCellChild>(cellEditor.gameObject, "Child").gameObject;

		BookEditorToolbarChapterEditor chapterEditor = Window<BookEditorToolbarChapterEditor>(canvas, "ChapterEditor", out main.chapterEditor);
		chapterEditor.sectionPrefab = Template<BookEditorToolbarChapterSectionEntry>(chapterEditor.gameObject, "Section", "book_static/editor/SectionEntry").gameObject;
		chapterEditor.titleInputField.onValueChanged.AddListener(chapterEditor.InputChangeTitle);
		chapterEditor.backgroundDragDropField.contentType = BookContentType.PICTURE;

		BookEditorToolbarPageEditor pageEditor = Window<BookEditorToolbarPageEditor>(canvas, "PageEditor", out main.pageEditor);
		pageEditor.titleInputField.onValueChanged.AddListener(pageEditor.InputChangeTitle);
		pageEditor.anchorInputField.onValueChanged.AddListener(pageEditor.InputChangeAnchor);
		pageEditor.textContentDragDropField.contentType = BookContentType.TEXT;

		BookEditorToolbarContentBrowser contentBrowser = Window<BookEditorToolbarContentBrowser>(canvas, "ContentBrowser", out main.contentBrowser);
		contentBrowser.contentEntryPrefab = Template<BookEditorToolbarContentBrowserEntry>(contentBrowser.gameObject, "Entry").gameObject;

		BookEditorToolbarContentEditor contentEditor = Window<BookEditorToolbarContentEditor>(canvas, "ContentEditor", out main.contentEditor);
		contentEditor.headlineInputField.onValueChanged.AddListener(contentEditor.InputChangeHeadline);
		contentEditor.textInputField.onValueChanged.AddListener(contentEditor.InputChangeText);
		contentEditor.titleInputField.onValueChanged.AddListener(contentEditor.InputChangeTitle);
		contentEditor.descriptionInputField.onValueChanged.AddListener(contentEditor.InputChangeDescription);
		contentEditor.referenceInputField.onValueChanged.AddListener(contentEditor.InputChangeReference);
		contentEditor.sceneNameInputField.onValueChanged.AddListener(contentEditor.InputChangeSceneName);
		contentEditor.stateInputField.onValueChanged.AddListener(contentEditor.InputChangeState);
		contentEditor.minInputField.onValueChanged.AddListener(contentEditor.InputChangeMin);
		contentEditor.maxInputField.onValueChanged.AddListener(contentEditor.InputChangeMax);
		contentEditor.eventInputField.onValueChanged.AddListener(contentEditor.InputChangeEvent);
		contentEditor.linkedIDInputField.onValueChanged.AddListener(contentEditor.InputChangeID);
		contentEditor.buttonTextInputField.onValueChanged.AddListener(contentEditor.InputChangeTitle);
		contentEditor.buttonSubtextInputField.onValueChanged.AddListener(contentEditor.InputChangeDescription);
		contentEditor.centerPositionSlider.slider.onValueChanged.AddListener(value => contentEditor.CenterPositionSliderValueChanged());

		BookEditorToolbarMediaBrowser mediaBrowser = Window<BookEditorToolbarMediaBrowser>(canvas, "MediaBrowser", out main.mediaBrowser);
		mediaBrowser.entryPrefab = Template<BookEditorMediaFileDragDropField>(mediaBrowser.gameObject, "Entry").gameObject;
		mediaBrowser.sizeSlider.slider.onValueChanged.AddListener(mediaBrowser.SizeSliderChange);

		// The rest of the main toolbar, whose camera and windows are set.
		Fill(main);
		Fill(Child("ContentCreator", canvas).AddComponent<BookEditorContentCreator>());

		// The template of an empty container, which BookEditorToolbarPrefab hands out.
		BookEditorToolbarPrefab prefabs = Child("Prefabs", canvas).AddComponent<BookEditorToolbarPrefab>();
		GameObject container = Child("Container", prefabs.gameObject);
		container.AddComponent<UIWidget>();
		container.SetActive(false);
		prefabs.containerPrefab = container.transform;
	}

	/// <summary>
	/// A floating editor window holding the toolbar T in its content; its title bar and the resizer
	/// in its panel's corner call the window through their event triggers.
	/// </summary>
	static T Window<T>(GameObject canvas, string name, out BookEditorToolbar window) where T : MonoBehaviour
	{
		GameObject windowObject = Child(name, canvas);
		windowObject.AddComponent<LayoutElement>();
		windowObject.AddComponent<ContentSizeFitter>();
		window = windowObject.AddComponent<BookEditorToolbar>();
		Fill(window);
		EventTrigger titleBar = window.titleBar.gameObject.AddComponent<EventTrigger>();
		On(titleBar, EventTriggerType.PointerDown, window.TitleBarPointerDown);
		On(titleBar, EventTriggerType.PointerUp, window.TitleBarPointerUp);
		On(titleBar, EventTriggerType.Drag, window.TitleBarDrag);
		EventTrigger resizer = Child("Resizer", window.panel).AddComponent<EventTrigger>();
		On(resizer, EventTriggerType.PointerDown, window.ResizerDown);
		On(resizer, EventTriggerType.Drag, window.ResizerDrag);
		T toolbar = Child(typeof(T).Name, window.contentMask).AddComponent<T>();
		Fill(toolbar);
		return toolbar;
	}

	static void On(EventTrigger trigger, EventTriggerType id, UnityAction call)
	{
		EventTrigger.Entry entry = new EventTrigger.Entry { eventID = id };
		entry.callback.AddListener(data => call());
		trigger.triggers.Add(entry);
	}

	/// <summary>
	/// The hidden entry that a toolbar clones for each item of its list; one whose fields call it
	/// is an instance of its prefab, as the calls go with the clones.
	/// </summary>
	static T Template<T>(GameObject toolbar, string name, string prefab = null) where T : MonoBehaviour
	{
		GameObject list = Child(name + "s", toolbar);
		T entry = prefab == null ? Child(name, list).AddComponent<T>() : UnityEngine.Object.Instantiate(Resources.Load<GameObject>(prefab), list.transform, false).GetComponent<T>();
		entry.name = name;
		Fill(entry);
		entry.gameObject.SetActive(false);
		return entry;
	}

	/// <summary>Points every empty serialized reference of the script at a new child made for it.</summary>
	static void Fill(MonoBehaviour script)
	{
		foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.GetValue(script) as UnityEngine.Object != null)
			{
				continue;
			}
			if (field.FieldType == typeof(GameObject))
			{
				field.SetValue(script, Child(field.Name, script.gameObject));
			}
			else if (typeof(Component).IsAssignableFrom(field.FieldType) && field.Name != "rectTransform" && field.Name != "containerRectTransform")
			{
				field.SetValue(script, Part(field.FieldType, Child(field.Name, script.gameObject)));
			}
		}
	}

	/// <summary>One part of a toolbar with what it holds itself.</summary>
	static Component Part(Type type, GameObject o)
	{
		if (type == typeof(RectTransform))
		{
			return o.GetComponent<RectTransform>();
		}
		if (type == typeof(CoreUIIconButton))
		{
			o.AddComponent<Button>();
			CoreUIIconButton button = o.AddComponent<CoreUIIconButton>();
			button.image = Child("Icon", o).AddComponent<Image>();
			return button;
		}
		if (type == typeof(CoreUISwitch))
		{
			CoreUISwitch toggle = o.AddComponent<CoreUISwitch>();
			toggle.background = o.AddComponent<Image>();
			toggle.thumb = Child("Thumb", o).AddComponent<Image>();
			return toggle;
		}
		if (type == typeof(CoreUITextSetter))
		{
			return TextSetter(o);
		}
		if (type == typeof(CoreUISlider))
		{
			return Slider<CoreUISlider>(o);
		}
		Component part = o.AddComponent(type);
		if (part is MonoBehaviour && type.Name.StartsWith("BookEditor"))
		{
			Fill((MonoBehaviour)part);
		}
		return part;
	}
}
