using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BookEditorTests : StandIn, IDisposable
{
	readonly StringWriter log = new StringWriter();
	readonly string project;

	/// <summary>The book's scene in editor mode on a copy of the intern book as external project.</summary>
	public BookEditorTests()
	{
		Console.SetOut(log);
		SetStatic(typeof(CoreLanguageSystem), "initialized", false);
		CoreLanguagePackage.allPackages.Clear();
		CoreLanguageArticle.SetArticles(new CoreLanguageArticle[0]);
		CoreLanguageParagraph.SetParagraphs(new CoreLanguageParagraph[0]);
		CoreLanguageText.SetTexts(new CoreLanguageText[0]);
		Application.systemLanguage = SystemLanguage.English;
		CoreLanguageSystem.StaticInit();
		SetStatic(typeof(BookSketchData), "instance", null);
		project = Path.Combine(folder, "Project");
		Directory.CreateDirectory(project);
		File.WriteAllText(Path.Combine(project, "BookData.xml"), ResourceSupplier.LoadText(BookEditor.internBookDataPath));
		SceneObjects.editorProject = project;
		SceneObjects.Make(SceneObjects.bookSceneName);
		RunUntil(() => BookChapterView.activeChapter != null);
		StandInPlayer.Frame();
		SceneObjects.editorProject = null;
	}

	/// <summary>The book's start sets these for its scene; the other tests run with their defaults.</summary>
	public new void Dispose()
	{
		CoreMarker.displayType = CoreMarkerDisplayType.ALL;
		CoreUIWidget.controlDisplayType = CoreUIWidgetDisplayType.Full;
		CoreUIWidget.informationDisplayType = CoreUIWidgetDisplayType.Full;
		BookControl.editMode = false;
		BookControl.projectName = "MyBook";
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		base.Dispose();
	}

	/// <summary>No editor part failed along the way (missing thumbnails of the project only log).</summary>
	void NoEditorFault()
	{
		Assert.DoesNotContain("at BookEditor", log.ToString());
	}

	static void Click(CoreUIButton button)
	{
		Assert.True(button.interactable, button.name + " is not interactable");
		button.Execute();
	}

	static void MouseAt(float x, float y)
	{
		Input.mousePosition = new Vector3(x, y, 0);
	}

	[Fact]
	public void EditorWindowsOpenCloseMinimizeDragResizeAndComeToFront()
	{
		BookEditorToolbar window = BookEditorToolbarMain.instance.contentBrowser;
		BookEditorToolbar other = BookEditorToolbarMain.instance.mediaBrowser;
		// Every window starts closed after its first frame.
		Assert.False(window.panel.activeSelf);
		Assert.False(window.titleBar.gameObject.activeSelf);

		window.Open();
		other.Open();
		Assert.True(window.panel.activeSelf && window.titleBar.gameObject.activeSelf);
		Assert.Equal(ContentSizeFitter.FitMode.PreferredSize, window.GetComponent<ContentSizeFitter>().horizontalFit);
		window.OnPointerDown(null);
		Assert.Equal(window.transform.parent.childCount - 1, window.transform.GetSiblingIndex());

		// Dragged by the title bar: far left is held at the screen's edge, then it follows the mouse.
		MouseAt(500, 300);
		window.TitleBarPointerDown();
		MouseAt(-10000, 300);
		window.TitleBarDrag();
		StandInPlayer.Frame();
		Assert.Equal(0, window.rectTransform.anchoredPosition.x);
		window.TitleBarPointerUp();
		MouseAt(0, 300);
		window.TitleBarPointerDown();
		MouseAt(50, 300);
		window.TitleBarDrag();
		window.TitleBarPointerUp();
		MouseAt(400, 300);
		window.TitleBarDrag();
		StandInPlayer.Frame();
		Assert.Equal(50, window.rectTransform.anchoredPosition.x);

		// Resized from its corner: right and down make it wider and taller.
		LayoutElement layout = window.GetComponent<LayoutElement>();
		float width = layout.preferredWidth, height = layout.preferredHeight;
		MouseAt(400, 300);
		window.ResizerDown();
		MouseAt(440, 280);
		window.ResizerDrag();
		StandInPlayer.Frame();
		Assert.Equal(width + 40, layout.preferredWidth);
		Assert.Equal(height + 20, layout.preferredHeight);

		// Minimized, only the title bar stays and counts as the window's rect.
		window.minimizeButton.Execute();
		StandInPlayer.Frame();
		Assert.False(window.panel.activeSelf);
		Assert.Same(window.titleBar, window.containerRectTransform);
		window.minimizeButton.Execute();
		StandInPlayer.Frame();
		Assert.True(window.panel.activeSelf);
		Assert.Same(window.rectTransform, window.containerRectTransform);

		window.closeButton.Execute();
		Assert.False(window.panel.activeSelf || window.titleBar.gameObject.activeSelf);
		NoEditorFault();
	}

	[Fact]
	public void MainToolbarZoomsRefreshesSavesUndoesRedoesSwitchesViewAndDeletesPrefs()
	{
		BookEditorToolbarMain main = BookEditorToolbarMain.instance;
		// The start zooms out twice, from 1 to 2.
		Assert.Equal(2f, main.nGUICamera.orthographicSize);
		Click(main.zoomInButton);
		Assert.Equal(1.5f, main.nGUICamera.orthographicSize);
		Click(main.zoomOutButton);
		Click(main.zoomOutButton);
		Click(main.zoomOutButton);
		Click(main.zoomOutButton);
		Assert.Equal(3f, main.nGUICamera.orthographicSize);

		Assert.False(main.saveButton.interactable);
		Assert.False(main.undoButton.interactable);
		string title = BookData.instance.chapters[0].title;
		Click(main.chapterEditorButton);
		BookEditorToolbarChapterEditor.instance.titleInputField.text = "Cells";
		RunUntil(() => main.undoButton.interactable);
		Assert.True(main.saveButton.interactable);
		Click(main.undoButton);
		Assert.Equal(title, BookData.instance.chapters[0].title);
		Click(main.redoButton);
		Assert.Equal("Cells", BookData.instance.chapters[0].title);
		Click(main.saveButton);
		Assert.False(main.saveButton.interactable);
		Assert.Contains("Cells", File.ReadAllText(Path.Combine(project, "BookTexts.xml")));
		Click(main.refreshButton);
		Assert.Equal("Cells", BookChapterView.activeChapter.chapterData.title);

		Click(main.switchViewButton);
		Assert.Equal(BookView.PageView, BookControl.currentView);
		Assert.True(main.pageGroup.activeSelf && !main.chapterGroup.activeSelf);
		Click(main.switchViewButton);
		Assert.Equal(BookView.ChapterView, BookControl.currentView);
		Assert.True(main.chapterGroup.activeSelf && !main.pageGroup.activeSelf);

		PlayerPrefs.SetInt("editorTest", 1);
		Click(main.deletePlayerPrefsButton);
		Assert.False(PlayerPrefs.HasKey("editorTest"));
		NoEditorFault();
	}
}
