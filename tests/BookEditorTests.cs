/*
 * Drives the book's editor scene end to end through its toolbars. Each test clicks, drags or types
 * as a user would, then checks the book's data, the editor's widgets and the project folder on
 * disk. The constructor copies the intern book into a fresh project folder and starts the editor
 * on it. Everything written to the console goes into one log, and every test ends with
 * NoEditorFault, which fails on any stack frame of a BookEditor type in that log. Dispose puts the
 * shared static settings and the console back, so the next test starts from defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit builds one instance per test, so each test gets its own project folder, log and editor
/// start; folder comes from the base class.
/// </summary>
public class BookEditorTests : StandIn, IDisposable
{
	/// <summary>
	/// Takes all console output from the constructor on, so exceptions that are only logged still
	/// fail the test through NoEditorFault.
	/// </summary>
	readonly StringWriter log = new StringWriter();
	/// <summary>
	/// Not readonly because the last test points it at a second folder before restarting the
	/// editor.
	/// </summary>
	string project;

	/// <summary>The book's scene in editor mode on an external project, a copy of the intern book.</summary>
	public BookEditorTests()
	{
		// Must come before the editor starts, or faults logged during its first frames would be
		// missed.
		Console.SetOut(log);
		project = Path.Combine(folder, "Project");
		Directory.CreateDirectory(project);
		// The project's texts are its own package, which the editor starts empty.
		string book = ResourceSupplier.LoadText(BookEditor.internBookDataPath);
		// Reads the book once to get its languageDataGuid, then swaps every occurrence of that
		// text in the raw XML for a new guid, so the saved file refers to a language package of
		// its own.
		book = book.Replace(XMLSupplier.DeserializeObject<BookData>(book, true).languageDataGuid, Guid.NewGuid().ToString());
		File.WriteAllText(Path.Combine(project, "BookData.xml"), book);
		// The book file has to be written before the start, since the scene loads it from the
		// project.
		StartEditor();
	}

	/// <summary>
	/// Used by the constructor and by RestartEditor, so a restart goes through the same steps as
	/// the first start.
	/// </summary>
	void StartEditor()
	{
		// Clears what a previous start left in the scene before a new one is made.
		ResetBookScene();
		// Only the folder's name is given, which works here because project lies directly inside
		// folder.
		SceneObjects.editorProject = Path.GetFileName(project);
		SceneObjects.Make(SceneObjects.bookSceneName);
		// Waits as long as needed for the scene to show a chapter; the extra frame then lets the
		// toolbars finish their first frame, after which all windows are closed.
		RunUntil(() => BookChapterView.activeChapter != null);
		StandInPlayer.Frame();
		// Cleared once the scene is running; the loaded book stays in memory.
		SceneObjects.editorProject = null;
	}

	/// <summary>The book's start sets these for its scene; the other tests run with their defaults.</summary>
	public new void Dispose()
	{
		// Loops over a copy of the list, so the loop still works if Kill removes elements from
		// bookInteractionElements.
		foreach (BookInteractionElement element in BookInteractionElement.bookInteractionElements.ToArray())
		{
			element.Kill();
		}
		// The media file list is static and would otherwise carry files into the next test.
		BookMediaFile.allMediaFiles.Clear();
		CoreMarker.displayType = CoreMarkerDisplayType.ALL;
		CoreUIWidget.controlDisplayType = CoreUIWidgetDisplayType.Full;
		CoreUIWidget.informationDisplayType = CoreUIWidgetDisplayType.Full;
		BookControl.editMode = false;
		BookControl.projectName = "MyBook";
		// Puts a fresh auto-flushing writer on standard output in place of the log, so later tests
		// don't write into a disposed test's StringWriter.
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		// Hides the base Dispose; because the class lists IDisposable again, xUnit's call lands
		// here, and this line still runs the base cleanup last.
		base.Dispose();
	}

	/// <summary>No editor part failed along the way (missing thumbnails of the project only log).</summary>
	void NoEditorFault()
	{
		// A stack trace lists frames as "at Type.Method", so this matches any exception that
		// passed through a type whose name starts with BookEditor.
		Assert.DoesNotContain("at BookEditor", log.ToString());
	}

	static void Click(CoreUIButton button)
	{
		// Fails with the button's name instead of letting a click on a disabled or hidden button
		// pass unnoticed.
		Assert.True(button.interactable && button.gameObject.activeInHierarchy, button.name + " cannot be clicked");
		Pointer.Click(button.gameObject);
	}

	/// <summary>
	/// Uses two windows so that bringing one to the front can be checked against the other.
	/// </summary>
	[Fact]
	public void EditorWindowsOpenCloseMinimizeDragResizeAndComeToFront()
	{
		// These are the window components of the two browsers, not the browsers' content.
		BookEditorToolbar window = BookEditorToolbarMain.instance.contentBrowser;
		BookEditorToolbar other = BookEditorToolbarMain.instance.mediaBrowser;
		// Every window starts closed after its first frame.
		Assert.False(window.panel.activeSelf);
		Assert.False(window.titleBar.gameObject.activeSelf);

		window.Open();
		other.Open();
		Assert.True(window.panel.activeSelf && window.titleBar.gameObject.activeSelf);
		// With preferred-size fitting, the LayoutElement's preferred width and height set the
		// window's size, which is what the resize below changes.
		Assert.Equal(ContentSizeFitter.FitMode.PreferredSize, window.GetComponent<ContentSizeFitter>().horizontalFit);
		// A click on a window brings it in front of the one opened later.
		Assert.True(window.transform.GetSiblingIndex() < other.transform.GetSiblingIndex());
		Pointer.Click(window.gameObject);
		// Coming to front means becoming the parent's last child, which is drawn on top.
		Assert.Equal(window.transform.parent.childCount - 1, window.transform.GetSiblingIndex());

		// Dragged by the title bar: far left is held at the screen's edge, then it follows the mouse.
		Pointer.Drag(window.titleBar.gameObject, new Vector2(-10000, 0), 1);
		// A move of -10000 would put the window far off screen; it stops at x = 0.
		Assert.Equal(0, window.rectTransform.anchoredPosition.x);
		Pointer.Drag(window.titleBar.gameObject, new Vector2(50, 0), 2);
		// Starting from 0, a move of 50 with 2 as the last argument has to end at 100.
		Assert.Equal(100, window.rectTransform.anchoredPosition.x);

		// Resized from its corner: right and down make it wider and taller.
		LayoutElement layout = window.GetComponent<LayoutElement>();
		float width = layout.preferredWidth, height = layout.preferredHeight;
		// The screen's y axis points up, so -20 in y drags the corner down by 20, and the height
		// grows by 20.
		Pointer.Drag(window.panel.transform.Find("Resizer").gameObject, new Vector2(40, -20), 1);
		Assert.Equal(width + 40, layout.preferredWidth);
		Assert.Equal(height + 20, layout.preferredHeight);

		// Minimized, only the title bar stays.
		Click(window.minimizeButton);
		// The first click on minimize hides the panel, and a second click shows it again.
		Assert.False(window.panel.activeSelf);
		Click(window.minimizeButton);
		Assert.True(window.panel.activeSelf);

		Click(window.closeButton);
		// Closed, both the panel and the title bar are hidden.
		Assert.False(window.panel.activeSelf || window.titleBar.gameObject.activeSelf);
		NoEditorFault();
	}

	/// <summary>
	/// All the main toolbar's buttons are checked in one scene start, in an order where each step
	/// depends on the one before.
	/// </summary>
	[Fact]
	public void MainToolbarZoomsRefreshesSavesUndoesRedoesSwitchesViewAndDeletesPrefs()
	{
		BookEditorToolbarMain main = BookEditorToolbarMain.instance;
		// The start zooms out twice, from 1 to 2.
		Assert.Equal(2f, main.nGUICamera.orthographicSize);
		Click(main.zoomInButton);
		// One zoom in from 2 gives 1.5, so a step is 0.5.
		Assert.Equal(1.5f, main.nGUICamera.orthographicSize);
		Click(main.zoomOutButton);
		Click(main.zoomOutButton);
		Click(main.zoomOutButton);
		Click(main.zoomOutButton);
		// From 1.5, three steps of 0.5 already reach 3, and the fourth click does not take it any
		// further.
		Assert.Equal(3f, main.nGUICamera.orthographicSize);

		// Right after the start nothing has been changed, so there is nothing to save or undo.
		Assert.False(main.saveButton.interactable);
		Assert.False(main.undoButton.interactable);
		string title = BookData.instance.chapters[0].title;
		Click(main.chapterEditorButton);
		BookEditorToolbarChapterEditor.instance.titleInputField.text = "Cells";
		// The undo step is not recorded at once when the title is typed; the loop waits for it by
		// polling the undo button.
		RunUntil(() => main.undoButton.interactable);
		Assert.True(main.saveButton.interactable);
		// Undo puts back the loaded title, and redo brings back "Cells".
		Click(main.undoButton);
		Assert.Equal(title, BookData.instance.chapters[0].title);
		Click(main.redoButton);
		Assert.Equal("Cells", BookData.instance.chapters[0].title);
		Click(main.saveButton);
		// Saving turns the save button off until the next change.
		Assert.False(main.saveButton.interactable);
		// Chapter titles are written to BookTexts.xml, not to BookData.xml.
		Assert.Contains("Cells", File.ReadAllText(Path.Combine(project, "BookTexts.xml")));
		Click(main.refreshButton);
		// Refresh rebuilds the view from the data, and the saved title comes through.
		Assert.Equal("Cells", BookChapterView.activeChapter.chapterData.title);

		// Each click of the switch button toggles between the chapter and page views and shows
		// only the matching group of editor buttons.
		Click(main.switchViewButton);
		Assert.Equal(BookView.PageView, BookControl.currentView);
		Assert.True(main.pageGroup.activeSelf && !main.chapterGroup.activeSelf);
		Click(main.switchViewButton);
		Assert.Equal(BookView.ChapterView, BookControl.currentView);
		Assert.True(main.chapterGroup.activeSelf && !main.pageGroup.activeSelf);

		PlayerPrefs.SetInt("editorTest", 1);
		Click(main.deletePlayerPrefsButton);
		// The key is set just before the click, so this checks that the button deletes all player
		// prefs.
		Assert.False(PlayerPrefs.HasKey("editorTest"));
		NoEditorFault();
	}

	/// <summary>The entries that a toolbar has cloned from its hidden template, after the frame that destroys old ones.</summary>
	static T[] Entries<T>(GameObject template) where T : Component
	{
		// Toolbars rebuild their lists by destroying old entries and cloning new ones; waiting one
		// frame lets Unity's deferred Destroy take place, so old entries aren't counted.
		StandInPlayer.Frame();
		// Searching from the template's parent finds every clone; GetComponentsInChildren skips
		// inactive objects by default, so the hidden template itself is left out.
		return template.transform.parent.GetComponentsInChildren<T>();
	}

	/// <summary>Drags the source field's object onto the target, as the pointer would.</summary>
	static void Drag(Component source, Component target)
	{
		// A zero move ending on the target's object, so only the drop matters, not how far the
		// pointer travels.
		Pointer.Drag(source.gameObject, Vector2.zero, 1, target.gameObject);
	}

	static BookEditorToolbarContentBrowserEntry BrowserEntry(BookContentType type, string guid)
	{
		BookEditorToolbarMain.instance.contentBrowser.Open();
		BookEditorToolbarContentBrowser.instance.SetContentType(type);
		// Array.Find gives null when no entry has the guid, which the deletion checks rely on.
		return Array.Find(Entries<BookEditorToolbarContentBrowserEntry>(BookEditorToolbarContentBrowser.instance.contentEntryPrefab), e => e.contentDragDropField.contentGuid == guid);
	}

	[Fact]
	public void CellEditorEditsContentChildrenSizesAndOrientation()
	{
		// Shows page 2 of chapter 0, whose content cell has a text child and a picture child.
		BookControl.SetView(BookView.PageView, 0, 2);
		BookCellData root = BookPageView.activePage.pageData.contentCell;
		BookCellData text = root.children[0], picture = root.children[1];
		Click(BookEditorToolbarMain.instance.cellEditorButton);
		BookEditorToolbarCellEditor editor = BookEditorToolbarCellEditor.instance;

		editor.SetCellData(picture);
		Assert.Same(picture, editor.cellContent.cellData);
		// The parent button moves the editor up one level; at the root it is turned off, because
		// there is no parent above.
		Click(editor.parentCellButton);
		Assert.Same(root, editor.cellContent.cellData);
		Assert.False(editor.parentCellButton.interactable);
		// The child entries are listed in the same order as the cell's children.
		Assert.Equal(new[] { text, picture }, Array.ConvertAll(Entries<BookEditorToolbarCellCellChild>(editor.childPrefab), c => c.cellData));

		// Copy the picture cell, paste it over the text cell, clear it again.
		editor.SetCellData(picture);
		Click(editor.copyContentButton);
		editor.SetCellData(text);
		// Paste copies both the content type and the guid from the copied cell.
		Click(editor.pasteContentButton);
		Assert.Equal(BookContentType.PICTURE, text.contentType);
		Assert.Equal(picture.contentGuid, text.contentGuid);
		// Clearing sets the content type back to NONE.
		Click(editor.clearContentButton);
		Assert.Equal(BookContentType.NONE, text.contentType);

		// Create: the creator makes a new text, the cell shows it and the content editor opens on it.
		int texts = BookData.instance.texts.Count;
		// The creator is a separate dialog that closes itself after a type is chosen.
		Click(editor.createContentButton);
		BookEditorContentCreator creator = UnityEngine.Object.FindObjectOfType<BookEditorContentCreator>();
		Click(creator.textButton);
		Assert.False(creator.gameObject.activeSelf);
		Assert.Equal(texts + 1, BookData.instance.texts.Count);
		Assert.Equal(BookContentType.TEXT, text.contentType);
		// The new text is added at the end of the list, at the old count's index.
		Assert.Equal(BookData.instance.texts[texts].guid, text.contentGuid);
		Assert.True(BookEditorToolbarMain.instance.contentEditor.panel.activeSelf);
		// The content editor is opened on the content that was just created.
		Assert.Equal(text.contentGuid, BookEditorToolbarContentEditor.instance.contentReference.contentGuid);
		editor.SetCellData(picture);
		// Edit opens the content editor on the cell's present content.
		Click(editor.editContentButton);
		Assert.Equal(picture.contentGuid, BookEditorToolbarContentEditor.instance.contentReference.contentGuid);
		Click(editor.openContentBrowserButton);
		Assert.True(BookEditorToolbarMain.instance.contentBrowser.panel.activeSelf);

		// A cell with content splits into two children, the first keeping the content; then a
		// third child halves the last wide one; sizes made uniform; orientation turned.
		string pictureGuid = picture.contentGuid;
		// Adding to a cell that holds content moves that content into the first of two new
		// children and leaves the cell itself empty.
		Click(editor.addChildButton);
		Assert.Equal(BookContentType.NONE, picture.contentType);
		Assert.Equal(2, picture.children.Length);
		Assert.Equal(pictureGuid, picture.children[0].contentGuid);
		Click(editor.addChildButton);
		// The third child comes from halving the last wide one: [0.5, 0.5] becomes [0.5, 0.25,
		// 0.25].
		Assert.Equal(new[] { 0.5f, 0.25f, 0.25f }, Array.ConvertAll(picture.children, c => c.percentSize));
		Click(editor.uniformChildSizesButton);
		// Each child is 1/3 after making sizes uniform, compared to 4 decimal places because the
		// float sum is inexact.
		Assert.All(picture.children, c => Assert.Equal(1f / 3, c.percentSize, 4));
		bool horizontal = picture.horizontal;
		Click(editor.childOrientationButton);
		Assert.NotEqual(horizontal, picture.horizontal);

		// Drop a text from the content browser on the last child; resize the first; delete the second.
		BookEditorToolbarCellCellChild[] children = Entries<BookEditorToolbarCellCellChild>(editor.childPrefab);
		Drag(BrowserEntry(BookContentType.TEXT, text.contentGuid).contentDragDropField, children[2].contentDragDropField);
		// Only the content of the last child changes; the cell keeps its three children.
		Assert.Equal(BookContentType.TEXT, picture.children[2].contentType);
		Assert.Equal(text.contentGuid, picture.children[2].contentGuid);
		// Fetched again after the drop for the same reason.
		children = Entries<BookEditorToolbarCellCellChild>(editor.childPrefab);
		// Setting the first child to 0.5 leaves 0.5 for the other two, shared evenly from 1/3
		// each: 0.25 and 0.25.
		children[0].slider.slider.value = 0.5f;
		// Rounded to 4 places, as the rescaled sizes are floats.
		Assert.Equal(new[] { 0.5f, 0.25f, 0.25f }, Array.ConvertAll(picture.children, c => (float)Math.Round(c.percentSize, 4)));
		BookCellData second = picture.children[1];
		Click(children[1].deleteCellButton);
		Assert.Equal(2, picture.children.Length);
		Assert.DoesNotContain(second, picture.children);
		// The list rebuilds after the delete, with one entry per remaining child.
		Assert.Equal(2, Entries<BookEditorToolbarCellCellChild>(editor.childPrefab).Length);

		// The page's root cell cannot be deleted.
		editor.SetCellData(root);
		// The root is read through cellContent, the editor's own entry for the edited cell.
		Assert.False(editor.cellContent.deleteCellButton.interactable);
		NoEditorFault();
	}

	[Fact]
	public void ChapterEditorSelectsCreatesMovesDeletesAndEditsChaptersAndSections()
	{
		// Opening the chapter editor shows the active chapter, the first one.
		Click(BookEditorToolbarMain.instance.chapterEditorButton);
		BookEditorToolbarChapterEditor editor = BookEditorToolbarChapterEditor.instance;
		BookChapterData first = BookData.instance.chapters[0], second = BookData.instance.chapters[1];
		Assert.Same(first, editor.chapterData);
		// There is no chapter before the first, so previous is turned off.
		Assert.False(editor.selectPreviousChapterButton.interactable);
		Click(editor.selectNextChapterButton);
		// The editor picks up the new chapter one frame after the view changes.
		StandInPlayer.Frame();
		Assert.Same(second, editor.chapterData);
		Click(editor.selectPreviousChapterButton);
		StandInPlayer.Frame();
		Assert.Same(first, editor.chapterData);

		// A new chapter comes once, right after the current one.
		Click(editor.createChapterButton);
		// The book had 3 chapters; the new one goes in at index 1 and pushes the second chapter to
		// index 2.
		Assert.Equal(4, BookData.instance.chapters.Count);
		Assert.Same(first, BookData.instance.chapters[0]);
		Assert.Same(second, BookData.instance.chapters[2]);
		BookChapterData created = BookData.instance.chapters[1];
		// After the create, the editor is on the created chapter at index 1, so previous goes to
		// first and move right swaps first with created.
		Click(editor.selectPreviousChapterButton);
		Click(editor.moveRightButton);
		Assert.Equal(new[] { created, first, second }, BookData.instance.chapters.Take(3));
		Click(editor.moveLeftButton);
		Assert.Equal(new[] { first, created, second }, BookData.instance.chapters.Take(3));
		Click(editor.selectNextChapterButton);
		// Next goes from first back to created, and deleting it leaves [first, second].
		Click(editor.deleteButton);
		Assert.Equal(new[] { first, second }, BookData.instance.chapters.Take(2));

		// Introduction; background picture dropped from the content browser, created new, edited.
		// The editor follows the chapter shown.
		BookChapterView.SetActiveChapter(0, false);
		StandInPlayer.Frame();
		Assert.Same(first, editor.chapterData);
		bool introduction = first.hasIntroduction;
		// Switch toggles the state, so the check only asks for a change, not for a given value.
		editor.hasIntroductionSwitch.Switch();
		Assert.NotEqual(introduction, first.hasIntroduction);
		BookPictureData picture = BookData.instance.pictures[BookData.instance.pictures.Count - 1];
		// The last picture is dropped as the background, and the edit button then becomes usable.
		Drag(BrowserEntry(BookContentType.PICTURE, picture.guid).contentDragDropField, editor.backgroundDragDropField);
		Assert.Equal(picture.guid, first.pictureGuid);
		Assert.True(editor.editBackgroundContentButton.interactable);
		// A text is refused as background.
		BookTextData text = BookData.instance.texts[0];
		Drag(BrowserEntry(BookContentType.TEXT, text.guid).contentDragDropField, editor.backgroundDragDropField);
		// After the text drop the background is still the picture.
		Assert.Equal(picture.guid, first.pictureGuid);
		int pictures = BookData.instance.pictures.Count;
		Click(editor.createBackgroundContentButton);
		// The created picture is added at the end and becomes the chapter's background.
		Assert.Equal(pictures + 1, BookData.instance.pictures.Count);
		Assert.Equal(BookData.instance.pictures[pictures].guid, first.pictureGuid);
		Assert.Equal(first.pictureGuid, BookEditorToolbarContentEditor.instance.contentReference.contentGuid);
		Click(editor.openBackgroundContentBrowserButton);
		// A browser tab that is turned off is the selected one, so the browser opens on pictures.
		Assert.False(BookEditorToolbarContentBrowser.instance.pictureTabButton.interactable);

		// Sections: a new one at the end, one entry each; the entries move, copy, paste (a copy
		// with its own title), duplicate and delete them, and open a section's first page.
		int sections = first.sections.Count;
		Click(editor.createSectionButton);
		Assert.Equal(sections + 1, first.sections.Count);
		BookEditorToolbarChapterSectionEntry[] entries = Entries<BookEditorToolbarChapterSectionEntry>(editor.sectionPrefab);
		// The entries are in the same order as the chapter's sections.
		Assert.Equal(first.sections, Array.ConvertAll(entries, e => e.sectionData));
		BookSectionData a = first.sections[0], b = first.sections[1];
		// Moving the first entry down swaps a and b; each later click fetches the entries again,
		// as the list is rebuilt after every change.
		Click(entries[0].moveDownButton);
		Assert.Equal(new[] { b, a }, first.sections.GetRange(0, 2));
		Click(Entries<BookEditorToolbarChapterSectionEntry>(editor.sectionPrefab)[1].moveUpButton);
		Assert.Equal(new[] { a, b }, first.sections.GetRange(0, 2));
		Click(Entries<BookEditorToolbarChapterSectionEntry>(editor.sectionPrefab)[0].copyButton);
		// The pasted section is added at the end, with the same text but a new title guid, so its
		// title can differ from the original.
		Click(editor.pasteSectionButton);
		BookSectionData pasted = first.sections[first.sections.Count - 1];
		Assert.Equal(a.textGuid, pasted.textGuid);
		Assert.NotEqual(a.titleGuid, pasted.titleGuid);
		Assert.Equal(a.title + " (" + BookLanguageSystem.text_copy + ")", pasted.title);
		Click(Entries<BookEditorToolbarChapterSectionEntry>(editor.sectionPrefab)[1].duplicateButton);
		// Duplicating b puts a copy right after it, at index 2, with b's content and the same
		// number of pages.
		Assert.Equal(b.contentGuid, first.sections[2].contentGuid);
		Assert.Equal(b.pages.Count, first.sections[2].pages.Count);
		// Deletes the duplicate; b stays at 1.
		Click(Entries<BookEditorToolbarChapterSectionEntry>(editor.sectionPrefab)[2].deleteButton);
		Assert.Same(b, first.sections[1]);
		Assert.NotSame(b, first.sections[2]);
		// The count changed by +1 created, +1 pasted, +1 duplicated and -1 deleted, so it is now
		// sections + 2.
		Assert.Equal(sections + 2, first.sections.Count);
		// A section's title typed into its entry.
		Entries<BookEditorToolbarChapterSectionEntry>(editor.sectionPrefab)[0].titleInputField.text = "Start";
		// Waits past the typing pause, so the title is stored and the entry is not rebuilt with
		// the old one.
		StandInPlayer.Frames(40);
		Assert.Equal("Start", a.title);
		Assert.Equal("Start", Entries<BookEditorToolbarChapterSectionEntry>(editor.sectionPrefab)[0].titleInputField.text);
		Click(Entries<BookEditorToolbarChapterSectionEntry>(editor.sectionPrefab)[1].editButton);
		// An entry's edit button switches to the page view on that section's opener page.
		Assert.Equal(BookView.PageView, BookControl.currentView);
		Assert.Same(b.sectionOpenerPage, BookPageView.activePage.pageData);

		// A typed title is one undo step, recorded half a second after typing stops.
		BookControl.SetView(BookView.ChapterView, 0, -1);
		Click(BookEditorToolbarMain.instance.chapterEditorButton);
		string title = first.title;
		editor.titleInputField.text = "Ce";
		// 10 frames is less than the pause, so "Ce" and "Cells" count as one typing run.
		StandInPlayer.Frames(10);
		editor.titleInputField.text = "Cells";
		StandInPlayer.Frames(40);
		Click(BookEditorToolbarMain.instance.undoButton);
		// One undo brings back the title from before "Ce", which shows that no separate step was
		// recorded for "Ce".
		Assert.Equal(title, BookData.instance.chapters[0].title);
		NoEditorFault();
	}

	/// <summary>Shows the page of the first chapter in the page view; the page editor follows it.</summary>
	static BookEditorToolbarPageEditor ShowPage(int pageIndex)
	{
		// The index is within the chapter, so 1 is the first section's opener and 2 and 3 are its
		// pages a and b.
		BookControl.SetView(BookView.PageView, 0, pageIndex);
		StandInPlayer.Frame();
		return BookEditorToolbarPageEditor.instance;
	}

	[Fact]
	public void PageEditorSelectsMovesCopiesCutsPastesDeletesAndCreatesPages()
	{
		// The page editor is opened from the page view.
		Click(BookEditorToolbarMain.instance.switchViewButton);
		Click(BookEditorToolbarMain.instance.pageEditorButton);
		BookChapterData chapter = BookData.instance.chapters[0];
		BookSectionData first = chapter.sections[0];
		BookPageData a = chapter.pages[2], b = chapter.pages[3];
		BookEditorToolbarPageEditor editor = ShowPage(2);
		Assert.Same(a, editor.pageData);
		Click(editor.selectNextButton);
		// The page editor picks up the selected page one frame later, in the same way as the
		// chapter editor.
		StandInPlayer.Frame();
		Assert.Same(b, editor.pageData);
		Click(editor.selectPreviousButton);
		StandInPlayer.Frame();
		Assert.Same(a, editor.pageData);

		// Within a section pages swap places.
		Click(editor.moveRightButton);
		// Moving a right makes [b, a]; a is now at chapter index 3, which is why the next line
		// shows page 3.
		Assert.Equal(new[] { b, a }, first.pages);
		Click(ShowPage(3).moveLeftButton);
		Assert.Equal(new[] { a, b }, first.pages);

		// Copy and paste: a new page after the current one with the same cells.
		Click(ShowPage(2).copyButton);
		// The paste goes in right after a, at section index 1; it is a new page object with a's
		// cells.
		Click(editor.pasteButton);
		Assert.Equal(3, first.pages.Count);
		BookPageData pasted = first.pages[1];
		Assert.NotSame(a, pasted);
		Assert.Equal(a.contentCell.children.Length, pasted.contentCell.children.Length);
		Assert.Equal(a.contentCell.children[0].contentGuid, pasted.contentCell.children[0].contentGuid);
		// Cut takes it out; pasted again it comes after the page shown.
		Click(ShowPage(3).cutButton);
		Assert.Equal(new[] { a, b }, first.pages);
		// Chapter page 3 is now b, so the page pasted again goes to section index 2, after b.
		Click(ShowPage(3).pasteButton);
		Assert.Equal(3, first.pages.Count);
		Assert.Same(b, first.pages[1]);
		// Chapter page 4 is that pasted page.
		Click(ShowPage(4).deleteButton);
		Assert.Equal(new[] { a, b }, first.pages);

		// New page after the current one; anchor typed in.
		Click(ShowPage(2).createButton);
		Assert.Equal(3, first.pages.Count);
		Assert.Same(a, first.pages[0]);
		Assert.Same(b, first.pages[2]);
		editor = ShowPage(2);
		editor.anchorInputField.text = "start";
		// The anchor is set on the data at once, without waiting for the pause.
		Assert.Equal("start", a.anchor);
		StandInPlayer.Frames(40);
		// Chapter page 3 is the new page; the 40 frames before this let the anchor edit finish
		// first.
		Click(ShowPage(3).deleteButton);
		Assert.Equal(new[] { a, b }, first.pages);

		// On a section's opener: its title, its text and second content created, dropped, cleared.
		editor = ShowPage(1);
		// The section block is only shown on a section's opener page.
		Assert.True(editor.sectionBlock.activeSelf);
		editor.titleInputField.text = "Blocks";
		Assert.Equal("Blocks", first.title);
		int texts = BookData.instance.texts.Count;
		Click(editor.createTextContentButton);
		// The created text is added at the end of the list and becomes the section's text.
		Assert.Equal(BookData.instance.texts[texts].guid, first.textGuid);
		Assert.Equal(first.textGuid, BookEditorToolbarContentEditor.instance.contentReference.contentGuid);
		// Each ShowPage(1) shows the page again and returns the editor that follows it before the
		// next click.
		Click(ShowPage(1).clearTextContentButton);
		Assert.Null(first.textGuid);
		// Uses the editor from before the re-shows; its drop field is the one that takes the text.
		Drag(BrowserEntry(BookContentType.TEXT, BookData.instance.texts[0].guid).contentDragDropField, editor.textContentDragDropField);
		Assert.Equal(BookData.instance.texts[0].guid, first.textGuid);
		Click(ShowPage(1).createSecondContentButton);
		// The second content is created through the creator dialog, here as a video, which is
		// added at the end of the videos.
		Click(UnityEngine.Object.FindObjectOfType<BookEditorContentCreator>().videoButton);
		Assert.Equal(BookContentType.VIDEO, first.contentType);
		Assert.Equal(BookData.instance.videos[BookData.instance.videos.Count - 1].guid, first.contentGuid);
		BookPictureData picture = BookData.instance.pictures[0];
		// A picture dropped on the second content replaces the video and its type.
		Drag(BrowserEntry(BookContentType.PICTURE, picture.guid).contentDragDropField, ShowPage(1).secondContentDragDropField);
		Assert.Equal(BookContentType.PICTURE, first.contentType);
		Assert.Equal(picture.guid, first.contentGuid);
		Click(ShowPage(1).editSecondContentButton);
		Assert.Equal(picture.guid, BookEditorToolbarContentEditor.instance.contentReference.contentGuid);
		// Clearing resets the content type to NONE.
		Click(ShowPage(1).clearSecondContentButton);
		Assert.Equal(BookContentType.NONE, first.contentType);
		NoEditorFault();
	}

	[Fact]
	public void PagesMoveAcrossSectionsAndSectionsSplitCopyAndPaste()
	{
		// The same chapter layout as the page editor test: opener 1, pages a and b at 2 and 3,
		// then the second section's opener at 3 + 1.
		Click(BookEditorToolbarMain.instance.switchViewButton);
		Click(BookEditorToolbarMain.instance.pageEditorButton);
		BookChapterData chapter = BookData.instance.chapters[0];
		BookSectionData first = chapter.sections[0], second = chapter.sections[1];
		BookPageData a = chapter.pages[2], b = chapter.pages[3];
		int secondPages = second.pages.Count;

		// The last page of a section moved right becomes the first page of the next; moved left
		// past that section's opener it joins the end of the previous one again.
		Click(ShowPage(3).moveRightButton);
		Assert.Equal(new[] { a }, first.pages);
		Assert.Same(b, second.pages[0]);
		Assert.Same(b, chapter.pages[4]);
		// Moving it left past the opener gives it back to the first section, and the second
		// section's page count is as before.
		Click(ShowPage(4).moveLeftButton);
		Assert.Equal(new[] { a, b }, first.pages);
		Assert.Equal(secondPages, second.pages.Count);

		// An opener moved left past its previous section's last page takes that page in; moved
		// right again it hands the page back.
		Click(ShowPage(4).moveLeftButton);
		Assert.Equal(new[] { a }, first.pages);
		Assert.Same(b, second.pages[0]);
		// The opener is now at 3, and moving it right puts b back in the first section.
		Click(ShowPage(3).moveRightButton);
		Assert.Equal(new[] { a, b }, first.pages);

		// A new section splits the current one after the page shown.
		Click(ShowPage(2).createSectionButton);
		Assert.Equal(3, chapter.sections.Count);
		Assert.Equal(new[] { a }, first.pages);
		BookSectionData split = chapter.sections[1];
		Assert.Equal(new[] { b }, split.pages);
		Assert.Equal(BookLanguageSystem.text_section, split.title);

		// A section's opener copied and pasted: a new section with the same texts and content and
		// a title marked as copy; a cut section keeps its title.
		Click(ShowPage(1).copyButton);
		// Pasting on a inserts the copied opener as a new section right after the first, with no
		// pages, so split moves to index 2.
		Click(ShowPage(2).pasteButton);
		Assert.Equal(4, chapter.sections.Count);
		BookSectionData copy = chapter.sections[1];
		Assert.Equal(first.textGuid, copy.textGuid);
		Assert.Equal(first.contentGuid, copy.contentGuid);
		Assert.Equal(first.title + " (" + BookLanguageSystem.text_copy + ")", copy.title);
		Assert.Empty(copy.pages);
		string title = split.title;
		// Cutting split's opener removes the section, and its page b joins the section before it,
		// which is the copy.
		Click(ShowPage(split.sectionOpenerPage.indexInChapter).cutButton);
		Assert.DoesNotContain(split, chapter.sections);
		Assert.Contains(b, chapter.sections[chapter.sections.IndexOf(copy)].pages);
		Click(ShowPage(2).pasteButton);
		// Pasted back, a section that is not the cut object has the cut title unchanged, without
		// the copy mark.
		Assert.Contains(chapter.sections, s => s != split && s.title == title);
		NoEditorFault();
	}

	[Fact]
	public void ContentBrowserListsAddsSortsFiltersEditsAndDeletesContentOfSevenTypes()
	{
		BookEditorToolbarContentBrowser browser = BookEditorToolbarContentBrowser.instance;
		Click(BookEditorToolbarMain.instance.contentBrowserButton);
		// Adds one button, slider and switch before the refresh, so the counts read below include
		// them.
		BookData.CreateNewButtonData();
		BookData.CreateNewSliderData();
		BookData.CreateNewSwitchData();
		Click(browser.refreshButton);
		var tabs = new (CoreUIIconButton tab, BookContentType type, int count)[]
		{
			(browser.textTabButton, BookContentType.TEXT, BookData.instance.texts.Count),
			(browser.pictureTabButton, BookContentType.PICTURE, BookData.instance.pictures.Count),
			(browser.videoTabButton, BookContentType.VIDEO, BookData.instance.videos.Count),
			(browser.scene3DTabButton, BookContentType.SCENE3D, BookData.instance.scenes3D.Count),
			(browser.buttonTabButton, BookContentType.BUTTON, BookData.instance.buttons.Count),
			(browser.sliderTabButton, BookContentType.SLIDER, BookData.instance.sliders.Count),
			(browser.switchTabButton, BookContentType.SWITCH, BookData.instance.switches.Count),
		};
		foreach (var t in tabs)
		{
			Click(t.tab);
			// The clicked tab is turned off while it is selected.
			Assert.False(t.tab.interactable);
			BookEditorToolbarContentBrowserEntry[] entries = Entries<BookEditorToolbarContentBrowserEntry>(browser.contentEntryPrefab);
			Assert.Equal(t.count, entries.Length);
			// Each tab lists only entries of its own content type, one for each item in the book's
			// list.
			Assert.All(entries, e => Assert.Equal(t.type, e.contentDragDropField.contentType));
		}

		// Add a picture: a new entry, unused, so the filter for unused ones shows only it and
		// the others nobody uses.
		Click(browser.pictureTabButton);
		Click(browser.addContentButton);
		BookPictureData added = BookData.instance.pictures[BookData.instance.pictures.Count - 1];
		// The added picture gives one more entry, so the list still matches the count of pictures.
		Assert.Equal(BookData.instance.pictures.Count, Entries<BookEditorToolbarContentBrowserEntry>(browser.contentEntryPrefab).Length);
		Click(browser.filterButton);
		// The filter button's text names the filter in use.
		Assert.Equal("Unused", browser.filterButtonTextSetter.text);
		BookEditorToolbarContentBrowserEntry[] unused = Entries<BookEditorToolbarContentBrowserEntry>(browser.contentEntryPrefab);
		Assert.Contains(unused, e => e.contentDragDropField.contentGuid == added.guid);
		// Every entry left by the filter has no object in the book that refers to it.
		Assert.All(unused, e => Assert.Empty(BookData.GetObjectsThatReferToContent(BookContentType.PICTURE, e.contentDragDropField.contentGuid)));
		Click(browser.filterButton);
		// A second click ends the filter and shows all pictures again.
		Assert.Equal(BookData.instance.pictures.Count, Entries<BookEditorToolbarContentBrowserEntry>(browser.contentEntryPrefab).Length);

		// Sorting numbers the pictures in the order the book uses them, the chapter pictures first, unused ones last.
		BookData.instance.pictures.Reverse();
		Click(browser.sortButton);
		// After sorting, readableId follows the list index: 0, 1, 2 and so on.
		Assert.Equal(Enumerable.Range(0, BookData.instance.pictures.Count), BookData.instance.pictures.Select(p => p.readableId));
		Assert.Equal(BookData.instance.chapters[0].pictureGuid, BookData.instance.pictures[0].guid);
		// The new picture is unused, so it is sorted to the end.
		Assert.Same(added, BookData.instance.pictures[BookData.instance.pictures.Count - 1]);

		// Edit opens the content editor on it; an entry dragged onto the editor shows there too.
		BookEditorToolbarContentBrowserEntry entry = BrowserEntry(BookContentType.PICTURE, added.guid);
		Click(entry.editButton);
		Assert.Equal(added.guid, BookEditorToolbarContentEditor.instance.contentReference.contentGuid);
		BookTextData text = BookData.instance.texts[0];
		// Dropping an entry on the editor's content reference switches the editor to that content,
		// even of another type.
		Drag(BrowserEntry(BookContentType.TEXT, text.guid).contentDragDropField, BookEditorToolbarContentEditor.instance.contentReference);
		Assert.Equal(BookContentType.TEXT, BookEditorToolbarContentEditor.instance.contentReference.contentType);
		Assert.Equal(text.guid, BookEditorToolbarContentEditor.instance.contentReference.contentGuid);

		// Delete takes it out of the book and its list.
		Click(BrowserEntry(BookContentType.PICTURE, added.guid).deleteButton);
		Assert.Null(BookData.GetPictureDataByGuid(added.guid));
		// The list has no entry left with that guid, so Array.Find gives null.
		Assert.Null(BrowserEntry(BookContentType.PICTURE, added.guid));
		NoEditorFault();
	}

	[Fact]
	public void RemovingContentClearsEveryReferenceToIt()
	{
		BookChapterData chapter = BookData.instance.chapters[0];
		BookSectionData section = chapter.sections[0];
		string picture = chapter.pictureGuid;
		string text = section.textGuid;
		// The first chapter's background and the first section's text are both in use before the
		// deletes.
		Assert.NotEmpty(BookData.GetObjectsThatReferToContent(BookContentType.PICTURE, picture));
		// The users are kept, so their cells can be checked after the text is gone.
		List<object> textUsers = BookData.GetObjectsThatReferToContent(BookContentType.TEXT, text);
		Assert.Contains(textUsers, o => o is BookCellData);

		Click(BrowserEntry(BookContentType.PICTURE, picture).deleteButton);
		Click(BrowserEntry(BookContentType.TEXT, text).deleteButton);
		// A chapter without background gets a new, empty picture when the book is rebuilt.
		Assert.NotEqual(picture, chapter.pictureGuid);
		Assert.Empty(BookData.GetObjectsThatReferToContent(BookContentType.PICTURE, picture));
		Assert.Null(section.textGuid);
		Assert.Empty(BookData.GetObjectsThatReferToContent(BookContentType.TEXT, text));
		// Every cell that showed the text now has no content type.
		Assert.All(textUsers.OfType<BookCellData>(), c => Assert.Equal(BookContentType.NONE, c.contentType));
		Assert.Null(BookData.GetTextDataByGuid(text));
		NoEditorFault();
	}

	/// <summary>Types into a field of the content editor: the data changes at once, one undo step follows the pause.</summary>
	static void Type(InputField field, string text)
	{
		// Fails with the field's name if the field is hidden in the current block.
		Assert.True(field.gameObject.activeInHierarchy, field.name + " is hidden");
		field.text = text;
	}

	[Fact]
	public void ContentEditorEditsEveryFieldOfTheSevenTypes()
	{
		Click(BookEditorToolbarMain.instance.contentEditorButton);
		BookEditorToolbarContentEditor editor = BookEditorToolbarContentEditor.instance;

		// Each content type is created new, so the edits start from default values.
		BookTextData text = BookData.CreateNewTextData();
		editor.SetContent(BookContentType.TEXT, text.guid);
		// Switching the content type shows only the blocks that belong to it.
		Assert.True(editor.textBlock.activeSelf && !editor.mediaFieldBlock.activeSelf);
		Type(editor.headlineInputField, "Head");
		Type(editor.textInputField, "<p>Body</p>");
		Assert.Equal("Head", text.headline);
		Assert.Equal("<p>Body</p>", text.originalText);
		Click(editor.copyHTMLTextButton);
		// The copy button writes the HTML to GUIUtility.systemCopyBuffer, and the paste button
		// reads from it.
		Assert.Contains("Body", GUIUtility.systemCopyBuffer);
		GUIUtility.systemCopyBuffer = "<p>Pasted</p>";
		Click(editor.pasteHTMLTextButton);
		Assert.Contains("Pasted", text.originalText);
		// Lets the typing pause pass before the editor is set on the text again.
		StandInPlayer.Frames(40);
		// The text field is filled two frames after the editor is set on a content.
		editor.SetContent(BookContentType.TEXT, text.guid);
		StandInPlayer.Frames(3);
		Assert.Equal(text.originalText, editor.textInputField.text);

		BookPictureData picture = BookData.CreateNewPictureData();
		editor.SetContent(BookContentType.PICTURE, picture.guid);
		// Pictures show the media field and background blocks but not the text block.
		Assert.True(editor.mediaFieldBlock.activeSelf && editor.mediaBackgroundBlock.activeSelf && !editor.textBlock.activeSelf);
		Type(editor.titleInputField, "Cell");
		Type(editor.descriptionInputField, "A cell");
		Type(editor.referenceInputField, "Lab");
		Assert.Equal(new[] { "Cell", "A cell", "Lab" }, new[] { picture.title, picture.description, picture.reference });
		Assert.Equal(BookInteractionElement.BackgroundType.BLACK, picture.backgroundType);
		// Only the button for the current background shows, and a click switches to the other
		// color.
		Assert.False(editor.mediaBackgroundButtonWhite.gameObject.activeSelf);
		Click(editor.mediaBackgroundButtonBlack);
		Assert.Equal(BookInteractionElement.BackgroundType.WHITE, picture.backgroundType);
		Click(editor.mediaBackgroundButtonWhite);
		Assert.Equal(BookInteractionElement.BackgroundType.BLACK, picture.backgroundType);
		Assert.True(editor.mediaPositionBlock.activeSelf);
		// The slider writes centerPercent at once.
		editor.centerPositionSlider.value = 0.25f;
		Assert.Equal(0.25f, picture.centerPercent);
		Click(editor.mediaScaleModeButton);
		Assert.Equal(BookContentScaleMode.Fit, picture.scaleMode);
		// The position block is hidden once the scale mode is Fit.
		Assert.False(editor.mediaPositionBlock.activeSelf);

		BookVideoData video = BookData.CreateNewVideoData();
		editor.SetContent(BookContentType.VIDEO, video.guid);
		Assert.True(editor.videoBlock.activeSelf);
		Type(editor.titleInputField, "Film");
		Type(editor.descriptionInputField, "A film");
		Type(editor.referenceInputField, "Lab");
		Assert.Equal(new[] { "Film", "A film", "Lab" }, new[] { video.title, video.description, video.reference });
		BookVideoContentControlMode control = video.controlMode;
		Click(editor.videoControlModeButton);
		// Control and scaling mode buttons step their values on, so the checks only ask for a
		// change.
		Assert.NotEqual(control, video.controlMode);
		BookVideoContentScalingMode scaling = video.videoScaleMode;
		Click(editor.videoScaleModeButton);
		Assert.NotEqual(scaling, video.videoScaleMode);

		BookScene3DData scene = BookData.CreateNewScene3DData();
		editor.SetContent(BookContentType.SCENE3D, scene.guid);
		// 3D scenes have a block of their own and no media field.
		Assert.True(editor.scene3DBlock.activeSelf && !editor.mediaFieldBlock.activeSelf);
		Type(editor.sceneNameInputField, "Heart");
		Type(editor.stateInputField, "open");
		Type(editor.titleInputField, "Heart");
		Type(editor.descriptionInputField, "Beating");
		Type(editor.referenceInputField, "Lab");
		Assert.Equal(new[] { "Heart", "open", "Heart", "Beating", "Lab" }, new[] { scene.sceneName, scene.state, scene.title, scene.description, scene.reference });

		BookButtonData button = BookData.CreateNewButtonData();
		editor.SetContent(BookContentType.BUTTON, button.guid);
		// Buttons show the event and text blocks but not the media field.
		Assert.True(editor.eventBlock.activeSelf && editor.buttonTextInputBlock.activeSelf && !editor.mediaFieldBlock.activeSelf);
		Type(editor.buttonTextInputField, "Go");
		Type(editor.buttonSubtextInputField, "on");
		Type(editor.eventInputField, "Play");
		// Text and subtext are stored in title and description.
		Assert.Equal(new[] { "Go", "on", "Play" }, new[] { button.title, button.description, button.eventString });
		BookEventType eventType = button.eventType;
		Click(editor.eventTypeButton);
		Assert.NotEqual(eventType, button.eventType);
		editor.buttonHighlightedSwitch.Switch();
		Assert.True(button.highlighted);
		// Another button shows its own event and highlight, not those of the button before.
		BookButtonData other = BookData.CreateNewButtonData();
		other.eventString = "Stop";
		editor.SetContent(BookContentType.BUTTON, other.guid);
		// Setting the editor on another button fills the event field and highlight from that
		// button.
		Assert.Equal("Stop", editor.eventInputField.text);
		Assert.False(editor.buttonHighlightedSwitch.switchedOn);
		editor.SetContent(BookContentType.BUTTON, button.guid);
		Assert.Equal("Play", editor.eventInputField.text);
		editor.isIconButtonSwitch.Switch();
		Assert.True(button.isIconButton);
		// An icon button shows the media field instead of text input.
		Assert.True(editor.mediaFieldBlock.activeSelf && !editor.buttonTextInputBlock.activeSelf);
		editor.linkedToWidgetSwitch.Switch();
		Assert.True(button.linkedToWidget);
		// A button linked to a widget shows the link ID block and hides the event block.
		Assert.True(editor.linkedIDInputBlock.activeSelf && !editor.eventBlock.activeSelf);
		Type(editor.linkedIDInputField, "widget");
		Assert.Equal("widget", button.linkID);

		BookSliderData slider = BookData.CreateNewSliderData();
		editor.SetContent(BookContentType.SLIDER, slider.guid);
		Assert.True(editor.minMaxInputBlock.activeSelf && editor.mediaFieldBlock.activeSelf);
		Type(editor.titleInputField, "Speed");
		Type(editor.minInputField, "slow");
		Type(editor.maxInputField, "fast");
		Assert.Equal(new[] { "Speed", "slow", "fast" }, new[] { slider.title, slider.min, slider.max });
		// Calls the change handler directly with a value to check that it becomes the slider's
		// eventString.
		editor.InputChangeEvent("Speed");
		Assert.Equal("Speed", slider.eventString);
		// Each of these switches starts off for a new item, so one toggle links it.
		editor.linkedToWidgetSwitch.Switch();
		Type(editor.linkedIDInputField, "speed");
		Assert.Equal("speed", slider.linkID);

		BookSwitchData toggle = BookData.CreateNewSwitchData();
		editor.SetContent(BookContentType.SWITCH, toggle.guid);
		Assert.True(editor.titleInputBlock.activeSelf && !editor.minMaxInputBlock.activeSelf);
		Type(editor.titleInputField, "Light");
		Assert.Equal("Light", toggle.title);
		// The same handler stores the switch's event string.
		editor.InputChangeEvent("Light");
		Assert.Equal("Light", toggle.eventString);
		editor.linkedToWidgetSwitch.Switch();
		Type(editor.linkedIDInputField, "light");
		Assert.Equal("light", toggle.linkID);

		// Typing is recorded as one undo step once it pauses.
		StandInPlayer.Frames(40);
		Click(BookEditorToolbarMain.instance.undoButton);
		// Read again through the book by guid, so the check shows what the undone book holds, not
		// what the old reference holds.
		Assert.Equal(string.Empty, BookData.GetSwitchDataByGuid(toggle.guid).linkID);
		NoEditorFault();
	}

	[Fact]
	public void MediaBrowserListsTheProjectsFilesWhichDropOnContentsAndAreRemoved()
	{
		// The media browser lists files from the project's Media/pictures and Media/videos
		// folders.
		string pictures = Path.Combine(project, "Media", "pictures");
		Directory.CreateDirectory(pictures);
		// A real PNG, made from the placeholder texture so that it can load.
		File.WriteAllBytes(Path.Combine(pictures, "cell.png"), ResourceSupplier.LoadTexture2D(BookEditor.internPicturesPath + "/placeholder").EncodeToPNG());
		Directory.CreateDirectory(Path.Combine(project, "Media", "videos"));
		// One zero byte is enough for the file to be listed by name.
		File.WriteAllBytes(Path.Combine(project, "Media", "videos", "heart.mp4"), new byte[] { 0 });

		BookPictureData picture = BookData.CreateNewPictureData();
		Click(BookEditorToolbarMain.instance.contentEditorButton);
		BookEditorToolbarContentEditor editor = BookEditorToolbarContentEditor.instance;
		editor.SetContent(BookContentType.PICTURE, picture.guid);
		// Opened from the picture editor, the media browser starts on the picture tab.
		Click(editor.mediaBrowserOpener);
		BookEditorToolbarMediaBrowser browser = BookEditorToolbarMediaBrowser.instance;
		Assert.True(BookEditorToolbarMain.instance.mediaBrowser.panel.activeSelf);
		Assert.False(browser.pictureTabButton.interactable);
		BookEditorMediaFileDragDropField[] entries = Entries<BookEditorMediaFileDragDropField>(browser.entryPrefab);
		Assert.Equal(new[] { "cell.png" }, entries.Select(e => e.mediaFile.fileName));
		Click(browser.videoTabButton);
		Assert.Equal(new[] { "heart.mp4" }, Entries<BookEditorMediaFileDragDropField>(browser.entryPrefab).Select(e => e.mediaFile.fileName));
		Click(browser.pictureTabButton);
		browser.sizeSlider.slider.value = 1f;
		// A size slider at 1 gives a cell width factor of 20 in the grid layout.
		Assert.Equal(20f, browser.gridLayoutSetter.gridLayoutGroupCellWidthMulti);

		// A picture file is taken by a picture, a video file is not.
		BookEditorMediaFileDragDropField cell = Entries<BookEditorMediaFileDragDropField>(browser.entryPrefab)[0];
		Drag(cell, editor.mediaFileDragDropField);
		// The picture takes the entry's own media file object and stores the file's name as its
		// path.
		Assert.Same(cell.mediaFile, picture.mediaFile);
		Assert.Equal("cell.png", picture.path);
		RunUntil(() => !picture.mediaFile.loading);
		// After loading, the picture has the placeholder's width of 4.
		Assert.Equal(4, picture.picture.width);
		Click(browser.videoTabButton);
		Drag(Entries<BookEditorMediaFileDragDropField>(browser.entryPrefab)[0], editor.mediaFileDragDropField);
		// The video file is refused, and the path stays "cell.png".
		Assert.Equal("cell.png", picture.path);

		Click(editor.removeMediaButton);
		// Removing the media sets the path to an empty string, not to null.
		Assert.Equal(string.Empty, picture.path);
		NoEditorFault();
	}

	[Fact]
	public void VideoCellShowsItsThumbnail()
	{
		string videos = Path.Combine(project, "Media", "videos");
		Directory.CreateDirectory(videos);
		// A PNG in the videos folder, named after the video.
		File.WriteAllBytes(Path.Combine(videos, "clip.png"), ResourceSupplier.LoadTexture2D(BookEditor.internPicturesPath + "/placeholder").EncodeToPNG());
		BookVideoData video = BookData.CreateNewVideoData();
		// Its thumbnail is the picture stored under its name.
		video.videoName = "clip";
		// centerPercent 0 puts the cropped thumbnail against one edge.
		video.centerPercent = 0f;
		// The picture child of page 2's content cell is given the video.
		BookCellData cell = BookData.instance.chapters[0].pages[2].contentCell.children[1];
		cell.contentType = BookContentType.VIDEO;
		cell.contentGuid = video.guid;
		// Rebuilt, so the page shows the video content.
		BookEditor.ReconstructBook();
		ShowPage(2);

		BookContentVideo content = BookPageView.activePage.GetComponentInChildren<BookContentVideo>();
		Assert.Same(video, content.videoData);
		RunUntil(() => !video.mediaFile.loading);
		// The texture is the loaded thumbnail, 4 pixels wide.
		Assert.Same(video.thumb, content.uiTexture.mainTexture);
		Assert.Equal(4, video.thumb.width);
		// Enveloped, the thumbnail's overflow is shifted by the size that it has once loaded.
		StandInPlayer.Frame();
		Vector4 clip = content.GetComponent<UIPanel>().finalClipRegion;
		// NGUI's finalClipRegion holds center x and y and size z and w, so the overflow is the
		// texture's size beyond the clip along the cropped axis.
		Vector2 overflow = content.croppedVertical ? new Vector2(0, content.uiTexture.height - clip.w) : new Vector2(clip.z - content.uiTexture.width, 0);
		Assert.NotEqual(Vector2.zero, overflow);
		// E.g. a clip at x 0, 100 wide, and a texture 150 wide: overflow -50, x = 0 + 25, so the
		// texture's left edge lies at -50 on the clip's edge; vertical cases put the top edge
		// there.
		Assert.Equal(new Vector2(clip.x, clip.y) - 0.5f * overflow, (Vector2)content.uiTexture.transform.localPosition);
		NoEditorFault();
	}

	[Fact]
	public void UndoAndRedoStepThroughTheChangesOfEveryEditor()
	{
		// The book as loaded, to compare with after all undos.
		string loaded = XMLSupplier.SerializeObject(BookData.instance, true);
		Click(BookEditorToolbarMain.instance.contentBrowserButton);
		BookEditorToolbarContentBrowser.instance.SetContentType(BookContentType.TEXT);
		// There are five changes across the editors: a text added, a section and a page created, a
		// child added and a text dropped.
		Click(BookEditorToolbarContentBrowser.instance.addContentButton);
		Click(BookEditorToolbarMain.instance.chapterEditorButton);
		Click(BookEditorToolbarChapterEditor.instance.createSectionButton);
		Click(BookEditorToolbarMain.instance.switchViewButton);
		Click(BookEditorToolbarMain.instance.pageEditorButton);
		BookEditorToolbarPageEditor pages = ShowPage(2);
		Click(pages.createButton);
		Click(BookEditorToolbarMain.instance.cellEditorButton);
		BookEditorToolbarCellEditor.instance.SetCellData(BookPageView.activePage.pageData.contentCell);
		// The new page's content cell gets children, and the first one is edited next.
		Click(BookEditorToolbarCellEditor.instance.addChildButton);
		// A text dropped on the edited cell itself.
		BookCellData child = BookPageView.activePage.pageData.contentCell.children[0];
		BookEditorToolbarCellEditor.instance.SetCellData(child);
		Drag(BrowserEntry(BookContentType.TEXT, BookData.instance.texts.Last().guid).contentDragDropField, BookEditorToolbarCellEditor.instance.cellContent.contentDragDropField);
		Assert.Equal(BookData.instance.texts.Last().guid, child.contentGuid);
		// The book after all five changes, to compare with after all redos.
		string changed = XMLSupplier.SerializeObject(BookData.instance, true);

		BookEditorToolbarMain main = BookEditorToolbarMain.instance;
		for (int i = 0; i < 5; i++)
		{
			// One undo per change; opening windows and switching views don't count as steps.
			Click(main.undoButton);
		}
		// After five undos there is nothing left to undo, and the book matches the loaded one
		// exactly.
		Assert.False(main.undoButton.interactable);
		Assert.Equal(loaded, XMLSupplier.SerializeObject(BookData.instance, true));
		for (int i = 0; i < 5; i++)
		{
			Click(main.redoButton);
		}
		// After five redos there is nothing left to redo.
		Assert.False(main.redoButton.interactable);
		Assert.Equal(changed, XMLSupplier.SerializeObject(BookData.instance, true));

		// A change after an undo drops the states that were undone.
		Click(main.undoButton);
		// The browser is still on the text tab, so this adds a text, a new change.
		Click(BookEditorToolbarContentBrowser.instance.addContentButton);
		Assert.False(main.redoButton.interactable);
		NoEditorFault();
	}

	/// <summary>Leaves the book's scene and starts it again on the project.</summary>
	void RestartEditor()
	{
		// The same cleanup as Dispose, without resetting the static settings.
		foreach (BookInteractionElement element in BookInteractionElement.bookInteractionElements.ToArray())
		{
			element.Kill();
		}
		BookMediaFile.allMediaFiles.Clear();
		StandInPlayer.Reset();
		StartEditor();
	}

	[Fact]
	public void NewProjectStartsWithAChapterAndLoadsAgainAsItWasSaved()
	{
		// This folder doesn't exist yet, so the editor starts on a project with no book file.
		project = Path.Combine(folder, "New");
		RestartEditor();
		// The new book's id is the project folder's name.
		Assert.Equal("New", BookData.instance.id);
		Assert.Single(BookData.instance.chapters);

		Click(BookEditorToolbarMain.instance.chapterEditorButton);
		BookEditorToolbarChapterEditor chapters = BookEditorToolbarChapterEditor.instance;
		Click(chapters.createSectionButton);
		Click(chapters.createChapterButton);
		chapters.titleInputField.text = "Organs";
		// Waits past the typing pause for the title.
		StandInPlayer.Frames(40);
		Click(BookEditorToolbarMain.instance.switchViewButton);
		Click(BookEditorToolbarMain.instance.pageEditorButton);
		// A new page after page 1, the new section's opener.
		Click(ShowPage(1).createButton);
		BookTextData text = BookData.CreateNewTextData();
		// A line break pasted from a word processor is a control character, which the saved XML
		// leaves out.
		text.headline = "Saved\v";
		Click(BookEditorToolbarMain.instance.saveButton);
		// After the save there are no unsaved changes.
		Assert.False(BookEditor.unsavedChangesMade);
		string saved = XMLSupplier.SerializeObject(BookData.instance, true);
		string[] titles = BookData.instance.chapters.Select(c => c.title).ToArray();
		Assert.Contains("Organs", titles);

		RestartEditor();
		// Restarted from disk, the book serializes the same as before the restart.
		Assert.Equal(saved, XMLSupplier.SerializeObject(BookData.instance, true));
		Assert.Equal(titles, BookData.instance.chapters.Select(c => c.title));
		// The reloaded headline lacks the \v.
		Assert.Equal("Saved", BookData.GetTextDataByGuid(text.guid).headline);
		// A freshly loaded book has nothing to save.
		Assert.False(BookEditorToolbarMain.instance.saveButton.interactable);
		NoEditorFault();
	}
}
