using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BookTests : StandIn
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this constructor runs before every test. It
	/// clears the language state, nulls the sketch singleton through SetStatic and sets the
	/// BookControl flags so the bundled project is read in plain reading mode.
	/// </summary>
	public BookTests()
	{
		ResetLanguage();
		CoreLanguageSystem.StaticInit();
		SetStatic(typeof(BookSketchData), "instance", null);
		BookControl.developerMode = false;
		BookControl.editMode = false;
		BookControl.loadExternalProject = false;
	}

	/// <summary>
	/// Deserializes the bundled intern book from its resource XML, stores it as BookData.instance
	/// and calls Init. The tests rely on Init for section openers, page numbers and anchors, which
	/// the round-trip test shows are not in the XML.
	/// </summary>
	static BookData LoadInternBook()
	{
		BookData.instance = XMLSupplier.DeserializeObject<BookData>(ResourceSupplier.LoadText(BookEditor.internBookDataPath), true);
		BookData.instance.Init();
		return BookData.instance;
	}

	[Fact]
	public void InternBookNumbersPagesAcrossChaptersAndOpensEachSection()
	{
		BookData book = LoadInternBook();
		Assert.Equal("internBook", book.id);
		Assert.Equal(new[] { "The cell", "Tissues", "Heart and blood" }, book.chapters.Select(c => c.title));

		// Chapter opener, then per section its opener and its pages; the numbers run on across chapters.
		Assert.Equal(Enumerable.Range(0, 22), BookData.GetAllPages().Select(p => p.pageNum));
		// Worked numbers: chapter 0 takes pages 0 to 5 (its opener, section one's opener at 1 with
		// pages 2 and 3, section two's opener at 4 with page 5). Chapter 1 therefore starts at 6,
		// and chapter 2 at 11, running to page 21.
		Assert.Equal(new[] { 0, 6, 11 }, book.chapters.Select(c => c.startPageNum));
		BookChapterData first = book.chapters[0];
		Assert.True(first.pages[0].isChapterOpener);
		Assert.Equal(new[] { 1, 4 }, first.sections.Select(s => s.sectionOpenerPage.pageNum));
		Assert.True(first.pages[1].isSectionOpener);
		// Section one's two authored pages, book pages 2 and 3, have indexInSection 1 and 2.
		Assert.Equal(new[] { 1, 2 }, first.sections[0].pages.Select(p => p.indexInSection));
		// leftNeighbour links pages within the chapter's list: page 3 points back at page 2.
		Assert.Same(first.pages[2], first.pages[3].leftNeighbour);

		// A section with text and a picture opens with the picture above the text in two halves.
		BookCellData opener = first.sections[0].sectionOpenerPage.contentCell;
		Assert.Equal(BookContentType.PICTURE, opener.children[0].contentType);
		// The picture gets a percentSize of 0.75, leaving the rest of the opener to the two text
		// halves below it.
		Assert.Equal(0.75f, opener.children[0].percentSize);
		Assert.Equal(new[] { BookContentType.TEXT, BookContentType.TEXT }, opener.children[1].children.Select(c => c.contentType));
		// A section with text only opens with the text in two halves side by side.
		BookCellData textOpener = first.sections[1].sectionOpenerPage.contentCell;
		Assert.True(textOpener.horizontal);
		Assert.Equal(new[] { 0.5f, 0.5f }, textOpener.children.Select(c => c.percentSize));

		// Anchors lead to their pages; the section's anchor to its opener.
		Assert.Same(first.sections[0].pages[0], BookData.GetPageByAnchor("inside"));
		Assert.Same(first.sections[1].sectionOpenerPage, BookData.GetPageByAnchor("nucleus"));
		// The anchor "muscle-fibres" lies on page 8, inside chapter 1, which starts at 6.
		Assert.Equal(8, BookData.GetPageByAnchor("muscle-fibres").pageNum);
		Assert.Null(BookData.GetPageByAnchor("nowhere"));
		// Page number 2 is the first authored page of section one, so the lookup by anchor and the
		// lookup by number give the same object.
		Assert.Same(BookData.GetPageByAnchor("inside"), BookData.GetPageDataByPageNumber(2));
	}

	[Fact]
	public void FiguresAreNumberedPerChapterAndTextCellsChainOnTheirText()
	{
		BookData book = LoadInternBook();
		BookPictureData cellPicture = book.pictures[1];
		// Chapter 0 lists only picture 1 among its figures, and every cell that shows it has
		// contentIndex 1, the number the scene test sees as "Figure 1.1".
		Assert.Equal(new[] { cellPicture.guid }, book.chapters[0].figureAppearances);
		Assert.All(BookData.GetObjectsThatReferToContent(BookContentType.PICTURE, cellPicture.guid).OfType<BookCellData>(), c => Assert.Equal(1, c.contentIndex));
		Assert.Single(book.chapters[1].figureAppearances);

		// The text flows from the first page of the section through both cells of the next page.
		BookSectionData section = book.chapters[0].sections[0];
		// The first authored page holds one text cell and the next page two. nextTextCellData and
		// formerTextCellData link them both ways in reading order.
		BookCellData onFirstPage = section.pages[0].textCells.Single();
		BookCellData[] onSecondPage = section.pages[1].textCells.ToArray();
		Assert.Same(onSecondPage[0], onFirstPage.nextTextCellData);
		Assert.Same(onSecondPage[1], onSecondPage[0].nextTextCellData);
		Assert.Same(onFirstPage, onSecondPage[0].formerTextCellData);
		// The chain starts again in each section.
		Assert.Null(book.chapters[0].sections[1].sectionOpenerPage.textCells[0].formerTextCellData);

		Assert.Equal("Inside the cell", book.texts[1].headline);
		Assert.StartsWith("The cytoplasm fills the cell", book.texts[1].bbCodeText);
	}

	[Fact]
	public void LanguageSwitchRebuildsTheTextsAndMarkingsStayWithTheirBookVersion()
	{
		BookData book = LoadInternBook();
		string english = book.texts[1].bbCodeText;
		// SetLanguage rewrites the titles and texts of the same book objects from the German
		// texts, so no reload is needed before these assertions.
		BookLanguageSystem.SetLanguage(CoreLanguageID.DE);
		Assert.Equal("Die Zelle", book.chapters[0].title);
		Assert.StartsWith("Das Zytoplasma", book.texts[1].bbCodeText);
		Assert.Equal("Kapitel", BookLanguageSystem.text_chapter);

		// Markings made on another version of the book are not applied.
		book.texts[1].markingData.Add(new BookContentTextMarkingData { textId = book.texts[1].guid, textData = book.texts[1], startIndex = 4, endIndex = 9, color = 2 });
		// SaveMarkings stores the marking with the book's version. After the list is cleared and
		// version becomes 2, LoadMarkings finds only markings saved under another version and
		// applies none.
		BookLanguageSystem.SaveMarkings();
		book.texts[1].markingData.Clear();
		book.version = 2;
		BookLanguageSystem.LoadMarkings();
		Assert.Empty(book.texts[1].markingData);
	}

	[Fact]
	public void RemovingUnusedContentsDropsTheirTextsFromTheLanguagePackage()
	{
		BookData book = LoadInternBook();
		List<CoreLanguageText> texts = BookLanguageSystem.languagePackage.textContainer.texts;
		// The new text has no referrer in the book, and RemoveUnusedContents is expected to drop
		// it.
		CoreLanguageText orphan = BookLanguageSystem.CreateNewText("orphan");
		int before = texts.Count;
		// kept is the first text that something in the book refers to; the assertions below expect
		// its headline to survive the removal.
		BookTextData kept = book.texts.First(t => BookData.GetObjectsThatReferToContent(BookContentType.TEXT, t.guid).Count > 0);
		// Emptying chapter 1's sections leaves their contents without referrers, while the chapter
		// itself and its title text stay.
		book.chapters[1].sections.Clear();
		BookData.RemoveUnusedContents();

		// The orphan goes, and so do the texts of the removed chapter's contents.
		Assert.DoesNotContain(orphan, texts);
		// before counts the orphan, so before - 1 would mean only the orphan went; a smaller count
		// shows that the emptied chapter's texts went with it.
		Assert.True(texts.Count < before - 1);
		Assert.Contains(texts, t => t.guid == kept.headlineId);
		Assert.Contains(texts, t => t.guid == book.chapters[1].titleGuid);
		// Every text left is used by the book or by the package's own articles and paragraphs.
		Assert.All(book.texts, t => Assert.Contains(texts, x => x.guid == t.textId));
	}

	[Fact]
	public void BookXmlRoundTripKeepsTheTreeAndTheContents()
	{
		BookData book = LoadInternBook();
		string xml = XMLSupplier.SerializeObject(book, false);
		BookData copy = XMLSupplier.DeserializeObject<BookData>(xml, true);

		// Serializing the copy gives the same string, so a load loses or reorders nothing that is
		// saved.
		Assert.Equal(xml, XMLSupplier.SerializeObject(copy, false));
		Assert.Equal(book.languageDataGuid, copy.languageDataGuid);
		Assert.Equal(book.chapters[0].sections[0].pages.Select(p => p.guid), copy.chapters[0].sections[0].pages.Select(p => p.guid));
		Assert.Equal(book.texts.Select(t => t.textId), copy.texts.Select(t => t.textId));
		// The section openers that Init makes are not saved: only the authored pages.
		Assert.Equal(14, xml.Split("<Page ").Length - 1);
	}
}

public partial class BookSceneTests : StandIn, IDisposable
{
	/// <summary>
	/// xUnit calls this after each test. The final Dispose() does not call this method again, as an
	/// explicit interface implementation cannot be reached by its simple name, so it resolves to
	/// another Dispose of the class. The element list is copied with ToArray so the loop does not
	/// run over a list that may change while elements are killed.
	/// </summary>
	void IDisposable.Dispose()
	{
		// The book's elements leave the resolution event, as they do when the book is left.
		foreach (BookInteractionElement element in BookInteractionElement.bookInteractionElements.ToArray())
		{
			element.Kill();
		}
		CoreUIWidget.controlDisplayType = CoreUIWidgetDisplayType.Full;
		CoreUIWidget.informationDisplayType = CoreUIWidgetDisplayType.Full;
		CoreMarker.displayType = CoreMarkerDisplayType.ALL;
		Dispose();
	}

	/// <summary>
	/// Each test gets a fresh book scene: the interaction statics are put back to their resting
	/// values before the scene is loaded.
	/// </summary>
	public BookSceneTests()
	{
		ResetBookScene();
		BookInteractionElement.interactionPossible = true;
		BookInteractionElement.zoomingElement = null;
		BookContentText.quickMarking = false;
		BookMarkingNote.isActive = false;
		StandInPlayer.LoadScene(SceneObjects.bookSceneName);
	}

	/// <summary>
	/// Builds the book scene's objects and waits until the book can be used; the tests that call it
	/// do so before any interaction.
	/// </summary>
	static void StartBook()
	{
		SceneObjects.Make(SceneObjects.bookSceneName);
		WaitForTheBook();
	}

	/// <summary>
	/// Waits for an active chapter, closes every open infobox (again over a copy of the list), runs
	/// 20 frames so the quarter second mentioned above is over, and then waits for
	/// BookControl.interactable before returning.
	/// </summary>
	static void WaitForTheBook()
	{
		RunUntil(() => BookControl.chapterView != null && BookChapterView.activeChapter != null);
		// The reader closes the boxes that the core opens; keys count after the input's first quarter second.
		foreach (CoreUIInfobox infobox in CoreUIInfoboxManager.infoboxes.ToArray())
		{
			infobox.Close();
		}
		StandInPlayer.Frames(20);
		RunUntil(() => BookControl.interactable);
	}

	/// <summary>
	/// One frame is run after the key so the scene's scripts have handled it before the next
	/// assertion.
	/// </summary>
	static void Press(KeyCode key)
	{
		Input.PressKey(key);
		StandInPlayer.Frame();
	}

	/// <summary>
	/// Looks up the contents of type T among the children of the page's instance, so the page needs
	/// an instance, as the page view gives the pages it shows.
	/// </summary>
	static T[] ContentsOf<T>(BookPageData page) where T : BookContent
	{
		return page.instance.GetComponentsInChildren<T>();
	}

	[Fact]
	public void LoadTheBookIntoTheChapterView()
	{
		StartBook();
		Assert.Equal("internBook", BookData.instance.id);
		Assert.Equal(3, BookChapterView.chapters.Count);
		BookChapter chapter = BookChapterView.activeChapter;
		Assert.Equal("The cell", chapter.bookChapterHead.chapterTitle.text);
		// Chapter 0's pages are 0 to 5, and the 5 thumbs are for pages 1 to 5, without the chapter
		// opener. Each label shows the page number plus one, so thumbs[0], for page 1, reads "2".
		Assert.Equal(5, chapter.thumbs.Count);
		Assert.Equal("2", chapter.thumbs[0].pageNrLabel.text);
		Assert.False(BookEditorToolbarMain.instance.transform.parent.gameObject.activeSelf);
	}

	[Fact]
	public void ChapterViewTurnsBySwipesKeysAndDotsAndOpensPagesFromThumbs()
	{
		StartBook();
		Press(KeyCode.RightArrow);
		Assert.Equal(1, BookChapterView.activeChapterIndex);
		// Chapter 1 covers pages 6 to 10, so it has 4 thumbs without its opener.
		Assert.Equal(4, BookChapterView.activeChapter.thumbs.Count);
		StandInPlayer.Frame();
		// After one more frame, the slider sits at 0.5, halfway, for index 1, the middle of the
		// three chapters; the comparison allows 2 decimal places.
		Assert.Equal(0.5f, BookChapterView.instance.thumbPanel.GetComponent<UISlider>().value, 2);
		Press(KeyCode.LeftArrow);
		Assert.Equal(0, BookChapterView.activeChapterIndex);

		// A swipe to the left over a third of the screen goes on to the next chapter.
		Pointer.Drag(BookChapterView.activeChapter.gameObject, new Vector2(-Screen.width * 0.4f, 0), 1);
		Assert.Equal(1, BookChapterView.activeChapterIndex);
		// The chapter view must stop dragging and springing before SetView goes back to chapter 0
		// with page index -1.
		RunUntil(() => !BookChapterView.IsDragOrSpring());
		BookControl.SetView(BookView.ChapterView, 0, -1);

		// By the thumb numbering above, thumbs[2] is page 3 of chapter 0.
		BookPageThumb thumb = BookChapterView.activeChapter.thumbs[2];
		Pointer.Click(thumb.gameObject);
		RunUntil(() => BookControl.currentView == BookView.PageView && BookPageView.activePage != null);
		Assert.Same(thumb.pageData, BookPageView.activePage.pageData);
	}

	[Fact]
	public void PageReaderTurnsPagesAcrossSectionsAndChaptersAndLaysOutTheCells()
	{
		StartBook();
		// Chapter 0 starts at page 0, so page index 3 is page number 3, the second authored page
		// of section one.
		BookControl.SetView(BookView.PageView, 0, 3);
		StandInPlayer.Frames(5);
		BookPageData page = BookPageView.activePage.pageData;
		Assert.Equal(3, page.pageNum);

		// Two text cells side by side: the second goes on where the first ends.
		BookContentText[] texts = ContentsOf<BookContentText>(page);
		Assert.Equal(2, texts.Length);
		Assert.Equal(new[] { 0.5f, 0.5f }, page.contentCell.children.Select(c => c.percentSize));
		Assert.Equal(texts[0].endIndex, texts[1].startIndex);
		Assert.True(texts[0].endIndex > texts[0].startIndex);
		Assert.Equal(string.Empty, texts[0].headlineLabel.text);
		// The text began on the page before, under its headline.
		BookContentText first = ContentsOf<BookContentText>(BookData.GetPageDataByPageNumber(2)).Single();
		Assert.Equal("Inside the cell", first.headlineLabel.text);
		Assert.Equal(first.endIndex, texts[0].startIndex);

		Press(KeyCode.RightArrow);
		// Page 4 is the opener of chapter 0's second section, so one press already crosses
		// sections.
		Assert.Equal(4, BookPageView.activePage.pageData.pageNum);
		Assert.True(BookPageView.activePage.pageData.isSectionOpener);
		Press(KeyCode.RightArrow);
		Press(KeyCode.RightArrow);
		StandInPlayer.Frames(5);
		// Two more presses pass page 5 and reach page 6, chapter 1's opener, so the page view's
		// chapter index becomes 1.
		Assert.Equal(6, BookPageView.activePage.pageData.pageNum);
		Assert.Equal(1, BookPageView.chapterData.index);
		Press(KeyCode.LeftArrow);
		StandInPlayer.Frames(5);
		// Back one page is page 5, the last of chapter 0, which holds picture 1.
		Assert.Equal(5, BookPageView.activePage.pageData.pageNum);

		// A picture cell numbers its figure within the chapter.
		BookContentPicture picture = ContentsOf<BookContentPicture>(BookPageView.activePage.pageData).Single();
		Assert.Same(BookData.instance.pictures[1], picture.pictureData);
		// The caption label begins with bold, coloured markup around "Figure 1.1": the first
		// figure of the first chapter.
		Assert.StartsWith("[b][999999]Figure 1.1[-]", picture.transform.parent.GetComponentInChildren<UILabel>().text);
	}

	/// <summary>
	/// Opens the page view at a chapter index and a page index and runs 20 frames so that the page
	/// is built before the test acts on it.
	/// </summary>
	static void OpenPage(int chapterIndex, int pageIndex)
	{
		BookControl.SetView(BookView.PageView, chapterIndex, pageIndex);
		StandInPlayer.Frames(20);
	}

	/// <summary>
	/// Buttons are found by their object names under the content, so renaming them in the scene
	/// breaks these tests.
	/// </summary>
	static void Click(Component content, string button)
	{
		Pointer.Click(content.transform.Find(button).gameObject);
	}

	/// <summary>A tap on the page shows the toolbar; then its button is clicked.</summary>
	static void Tap(string button)
	{
		Pointer.Click(BookPageView.activePage.gameObject);
		Click(BookToolbar.instance.pageViewContent, button);
	}

	[Fact]
	public void ToolbarFollowsTheViewsAndEscapeLeavesThem()
	{
		StartBook();
		Assert.Same(BookToolbar.instance.chapterViewContent, BookToolbar.currentContent);
		OpenPage(0, 2);
		Tap("SketchButton");
		Assert.Same(BookToolbar.instance.sketchContent, BookToolbar.currentContent);
		Assert.Equal(BookView.Sketch, BookControl.currentView);

		// Escape leaves one level at a time: first from sketch to the page view, then from the
		// page view to the chapter view.
		Press(KeyCode.Escape);
		Assert.Equal(BookView.PageView, BookControl.currentView);
		Press(KeyCode.Escape);
		RunUntil(() => BookControl.currentView == BookView.ChapterView && BookToolbar.currentContent == BookToolbar.instance.chapterViewContent);
		// The chapter view comes back on chapter 0, where page 2's thumb is thumbs[1] by the thumb
		// numbering above.
		Assert.Same(BookData.GetPageDataByPageNumber(2).thumbInstance, BookChapterView.activeChapter.thumbs[1]);
	}

	[Fact]
	public void PictureZoomsToFullscreenWithItsCaptionAndBack()
	{
		StartBook();
		// Page index 5 of chapter 0 is page 5, the page with picture 1.
		OpenPage(0, 5);
		BookContentPicture picture = ContentsOf<BookContentPicture>(BookPageView.activePage.pageData).Single();
		Assert.Same(BookData.instance.pictures[1].picture, picture.uiTexture.mainTexture);

		Pointer.Click(picture.gameObject);
		// The click switches the view to Inner_Content at once, while the zoom to fullscreen takes
		// frames. The frame after it lets the description label be filled.
		Assert.Equal(BookView.Inner_Content, BookControl.currentView);
		RunUntil(() => picture.IsFullscreen());
		StandInPlayer.Frame();
		Assert.StartsWith("Figure 1.1 A cell under the microscope", BookContentDescription.currentContentDescription.topLabel.text);

		Press(KeyCode.Escape);
		RunUntil(() => !picture.IsFullscreen() && BookContentDescription.currentContentDescription == null);
	}

	[Fact]
	public void SketchesUndoAndAreSavedPerPageAndLanguage()
	{
		StartBook();
		OpenPage(0, 2);
		BookPageSketchControl sketch = BookPageSketchControl.currentSketchControl;
		BookToolbarSketchContent tools = BookToolbar.instance.sketchContent;
		Tap("SketchButton");
		Click(tools, "DrawButton");
		// The line is drawn in two steps; the saved line read back below has three points.
		Pointer.Drag(sketch.gameObject, new Vector2(100, 20), 2);
		RunUntil(() => sketch.undoPossible);
		Assert.Single(sketch.GetComponentsInChildren<BookSketchLine>());

		Click(tools, "UndoButton");
		Assert.Empty(sketch.GetComponentsInChildren<BookSketchLine>());
		Click(tools, "RedoButton");
		Assert.Single(sketch.GetComponentsInChildren<BookSketchLine>());

		// Closing the tools writes the sketch file, named after the book id, into the test folder,
		// with the page's guid and the language attribute l="EN".
		Click(tools, "CloseButton");
		string saved = File.ReadAllText(Path.Combine(folder, "internBook_SketchData"));
		Assert.Contains(BookPageView.activePage.pageData.guid, saved);
		Assert.Contains("l=\"EN\"", saved);

		// Read again, the page has its line in English and none in German.
		SetStatic(typeof(BookSketchData), "instance", null);
		BookPageSketchData pageSketch = BookSketchData.GetPageSketchData(BookPageView.activePage.pageData.guid);
		Assert.Equal(3, StringSupplier.StringToVector2Array(pageSketch.currentLineStates.Single().dataString).Length);
		// Setting currentLanguage to German directly leaves the same page sketch with no current
		// line states, so lines are kept per language.
		CoreLanguageSystem.currentLanguage = CoreLanguageInfo.GetLanguageInfoById(CoreLanguageID.DE);
		Assert.Null(pageSketch.currentLineStates);
	}

	[Fact]
	public void MarkingsAreMadeColouredNotedCopiedAndDeletedAndSaved()
	{
		StartBook();
		OpenPage(0, 2);
		Tap("MarkingButton");
		Assert.True(BookContentText.quickMarking);
		BookContentText text = ContentsOf<BookContentText>(BookPageView.activePage.pageData).Single();
		BookToolbarMarkingContent tools = BookToolbar.instance.markingContent;

		// A drag over the text marks it from where it is pressed.
		Pointer.Drag(text.gameObject, new Vector2(60, 0), 2);
		BookContentTextMarkingData marking = BookTextData.currentMarking;
		Assert.True(marking.endIndex > marking.startIndex + 5);
		Assert.NotEmpty(text.GetComponentsInChildren<BookContentTextMarkingInstance>());

		// Color4Button is the colour clicked here, and the marking loaded below has color 3.
		Click(tools, "Color4Button");
		Click(tools, "CopyButton");
		// endIndex is inclusive, hence the + 1 in the length: a marking from 10 to 20 copies 11
		// characters.
		Assert.Equal(BookData.instance.texts[1].bbCodeText.Substring(marking.startIndex, marking.endIndex - marking.startIndex + 1), GUIUtility.systemCopyBuffer);

		// The note typed is kept when it loses the focus.
		Click(tools, "NoteButton");
		Assert.True(BookMarkingNote.isActive);
		// The note's input field takes the typed characters only while it has the focus.
		Pointer.Type(BookMarkingNote.instance.input.gameObject, "Organelles!");
		Click(tools, "CopyButton");
		Assert.False(BookMarkingNote.isActive);

		// Saved for the book's version, and read back when the book loads again.
		BookData.instance.texts[1].markingData.Clear();
		// LoadMarkings reads the saved markings back into the emptied list, so the colour, note
		// and end index below come from the file.
		BookLanguageSystem.LoadMarkings();
		BookContentTextMarkingData loaded = BookData.instance.texts[1].markingData.Single();
		Assert.Equal(new object[] { 3, "Organelles!", marking.endIndex }, new object[] { loaded.color, loaded.note, loaded.endIndex });

		// A press on the marking selects it; the drag goes to the page, which springs back.
		Pointer.Drag(text.gameObject, new Vector2(0, 20), 1);
		RunUntil(() => !BookPageView.IsDragOrSpring());
		Click(tools, "DeleteButton");
		Assert.Empty(BookData.instance.texts[1].markingData);
		// Deleting saves at once: the note file no longer holds any Marking element.
		Assert.DoesNotContain("<Marking ", File.ReadAllText(Path.Combine(folder, "internBook_NoteData")));
	}

	[Fact]
	public void SharePagesImageAndCopyBookXmlByKey()
	{
		StartBook();
		OpenPage(0, 2);
		Tap("ShareButton");
		// The share object appears while the page's image is made and is gone once sharing is
		// done.
		RunUntil(() => BookShare.instance != null);
		RunUntil(() => BookShare.instance == null);

		// J copies the book's XML to the clipboard; it deserializes back into the intern book with
		// its three chapters.
		Press(KeyCode.J);
		BookData copy = XMLSupplier.DeserializeObject<BookData>(GUIUtility.systemCopyBuffer, true);
		Assert.Equal("internBook", copy.id);
		Assert.Equal(3, copy.chapters.Count);
	}

	/// <summary>The scene on the external project "MyBook": the intern book's XML and picture in the project's folder.</summary>
	void StartExternalBook()
	{
		string project = Path.Combine(folder, BookControl.projectName);
		Directory.CreateDirectory(Path.Combine(project, "Media", "pictures"));
		File.WriteAllText(Path.Combine(project, "BookData.xml"), ResourceSupplier.LoadText(BookEditor.internBookDataPath));
		// The placeholder picture is encoded as PNG into the project's pictures folder, where the
		// media loading looks for it.
		File.WriteAllBytes(Path.Combine(project, "Media", "pictures", "placeholder.png"), ResourceSupplier.LoadTexture2D(BookEditor.internPicturesPath + "/placeholder").EncodeToPNG());
		SceneObjects.Make(SceneObjects.bookSceneName);
		// Both flags are set after the scene objects are made and before WaitForTheBook runs its
		// frames, so the book comes from the folder written above.
		UnityEngine.Object.FindObjectOfType<BookControl>().internProject = false;
		BookControl.loadExternalProject = true;
		WaitForTheBook();
	}

	[Fact]
	public void PageThumbnailsAreMadeForEveryPageOfTheExternalProject()
	{
		StartExternalBook();
		BookPictureData picture = BookData.instance.pictures[1];
		RunUntil(() => !picture.mediaFile.loading);
		Assert.False(picture.mediaFile.fileNotFound);
		// The width of 4 is the placeholder's, loaded from the project's file.
		Assert.Equal(4, picture.picture.width);

		// Ctrl+L starts the thumbnail creation; the control key is held down across the press of L
		// and let go afterwards.
		Input.KeyDown(KeyCode.LeftControl);
		Press(KeyCode.L);
		Input.KeyUp(KeyCode.LeftControl);
		Assert.True(BookThumbCreator.creatingThumbnailsInProgress);
		RunUntil(() => !BookThumbCreator.creatingThumbnailsInProgress, 1200);

		string[] thumbs = Directory.GetFiles(Path.Combine(BookEditor.mediaPath, "pageThumbnails")).Select(Path.GetFileName).OrderBy(n => n).ToArray();
		Assert.Equal(22, thumbs.Length);
		// Names hold the chapter index and the page index within the chapter. thumbs[6] is page 6,
		// chapter 1's first; thumb002-0010 is page 21, index 10 of chapter 2, which covers pages
		// 11 to 21.
		Assert.Equal(new[] { "thumb000-0000.png", "thumb001-0000.png", "thumb002-0010.png" }, new[] { thumbs[0], thumbs[6], thumbs[21] });
		BookPageData first = BookData.GetPageDataByPageNumber(0);
		RunUntil(() => !first.mediaFile.loading);
		// The finished thumbnail's longer side is 256 pixels.
		Assert.Equal(256, Mathf.Max(first.thumb.width, first.thumb.height));
	}

	[Fact]
	public void LinksInTheBooksTextsTriggerTheirEventOrGoToTheirAnchor()
	{
		// The heart muscle's page: a click on its text's link "long cells" zooms the scene into the cell.
		HeartMuscleZoomControl control = OpenScene<HeartMuscleZoomControl>(2, 3);
		GameObject cell = control.cellInstantiator.instantiatedObject;
		Pointer.Click(ContentsOf<BookContentText>(BookPageView.activePage.pageData).Single().gameObject);
		RunUntil(() => cell.activeSelf, 300);

		// The cell's page: its text's link "genetic information" turns to the nucleus section.
		OpenPage(1, 3);
		Pointer.Click(ContentsOf<BookContentText>(BookPageView.activePage.pageData).Single().gameObject);
		RunUntil(() => BookPageView.activePage.pageData == BookData.GetPageByAnchor("nucleus"));
	}

	[Fact]
	public void LanguageSwitcherCyclesTheLanguagesStoresTheChoiceAndRebuildsTheBook()
	{
		StartBook();
		BookLanguageSwitcher switcher = BookToolbar.instance.chapterViewContent.GetComponentInChildren<BookLanguageSwitcher>();
		Assert.Equal("English", CoreLanguageSystem.currentLanguage.name);

		Pointer.Click(switcher.gameObject);
		Assert.Equal("German", CoreLanguageSystem.currentLanguage.name);
		// The choice is stored in PlayerPrefs by the language's name.
		Assert.Equal("German", PlayerPrefs.GetString("CoreLanguage_selectedLanguage"));
		Assert.Same(CoreLanguageInfo.GetFlag(CoreLanguageSystem.currentLanguage), switcher.flagImage.sprite);
		// The book is built again in the new language, and the chapter view returns to chapter 0.
		RunUntil(() => BookChapterView.activeChapter != null && BookChapterView.activeChapterIndex == 0);

		// After the last language comes the first again.
		Pointer.Click(switcher.gameObject);
		Assert.Equal("English", CoreLanguageSystem.currentLanguage.name);
	}
}
