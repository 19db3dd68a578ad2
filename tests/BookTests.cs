using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BookTests : StandIn
{
	public BookTests()
	{
		ResetLanguage();
		CoreLanguageSystem.StaticInit();
		SetStatic(typeof(BookSketchData), "instance", null);
		BookControl.developerMode = false;
		BookControl.editMode = false;
		BookControl.loadExternalProject = false;
	}

	/// <summary>The language system starts again (with the scene's CoreBase or by hand) in English.</summary>
	public static void ResetLanguage()
	{
		SetStatic(typeof(CoreLanguageSystem), "initialized", false);
		SetStatic(typeof(CoreLanguage), "initialized", false);
		CoreLanguagePackage.allPackages.Clear();
		CoreLanguageArticle.SetArticles(new CoreLanguageArticle[0]);
		CoreLanguageParagraph.SetParagraphs(new CoreLanguageParagraph[0]);
		CoreLanguageText.SetTexts(new CoreLanguageText[0]);
		Application.systemLanguage = SystemLanguage.English;
		PlayerPrefs.DeleteAll();
	}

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
		Assert.Equal(new[] { "The cell", "Tissues" }, book.chapters.Select(c => c.title));

		// Chapter opener, then per section its opener and its pages; the numbers run on across chapters.
		Assert.Equal(Enumerable.Range(0, 9), BookData.GetAllPages().Select(p => p.pageNum));
		Assert.Equal(new[] { 0, 6 }, book.chapters.Select(c => c.startPageNum));
		BookChapterData first = book.chapters[0];
		Assert.True(first.pages[0].isChapterOpener);
		Assert.Equal(new[] { 1, 4 }, first.sections.Select(s => s.sectionOpenerPage.pageNum));
		Assert.True(first.pages[1].isSectionOpener);
		Assert.Equal(new[] { 1, 2 }, first.sections[0].pages.Select(p => p.indexInSection));
		Assert.Same(first.pages[2], first.pages[3].leftNeighbour);

		// A section with text and a picture opens with the picture above the text in two halves.
		BookCellData opener = first.sections[0].sectionOpenerPage.contentCell;
		Assert.Equal(BookContentType.PICTURE, opener.children[0].contentType);
		Assert.Equal(0.75f, opener.children[0].percentSize);
		Assert.Equal(new[] { BookContentType.TEXT, BookContentType.TEXT }, opener.children[1].children.Select(c => c.contentType));
		// A section with text only opens with the text in two halves side by side.
		BookCellData textOpener = first.sections[1].sectionOpenerPage.contentCell;
		Assert.True(textOpener.horizontal);
		Assert.Equal(new[] { 0.5f, 0.5f }, textOpener.children.Select(c => c.percentSize));

		// Anchors lead to their pages; the section's anchor to its opener.
		Assert.Same(first.sections[0].pages[0], BookData.GetPageByAnchor("inside"));
		Assert.Same(first.sections[1].sectionOpenerPage, BookData.GetPageByAnchor("nucleus"));
		Assert.Equal(8, BookData.GetPageByAnchor("muscle-fibres").pageNum);
		Assert.Null(BookData.GetPageByAnchor("nowhere"));
		Assert.Same(BookData.GetPageByAnchor("inside"), BookData.GetPageDataByPageNumber(2));
	}

	[Fact]
	public void FiguresAreNumberedPerChapterAndTextCellsChainOnTheirText()
	{
		BookData book = LoadInternBook();
		BookPictureData cellPicture = book.pictures[1];
		Assert.Equal(new[] { cellPicture.guid }, book.chapters[0].figureAppearances);
		Assert.All(BookData.GetObjectsThatReferToContent(BookContentType.PICTURE, cellPicture.guid).OfType<BookCellData>(), c => Assert.Equal(1, c.contentIndex));
		Assert.Single(book.chapters[1].figureAppearances);

		// The text flows from the first page of the section through both cells of the next page.
		BookSectionData section = book.chapters[0].sections[0];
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
	public void BookXmlRoundTripKeepsTheTreeAndTheContents()
	{
		BookData book = LoadInternBook();
		string xml = XMLSupplier.SerializeObject(book, false);
		BookData copy = XMLSupplier.DeserializeObject<BookData>(xml, true);

		Assert.Equal(xml, XMLSupplier.SerializeObject(copy, false));
		Assert.Equal(book.languageDataGuid, copy.languageDataGuid);
		Assert.Equal(book.chapters[0].sections[0].pages.Select(p => p.guid), copy.chapters[0].sections[0].pages.Select(p => p.guid));
		Assert.Equal(book.texts.Select(t => t.textId), copy.texts.Select(t => t.textId));
		// Pages made at Init (section openers) are not saved.
		Assert.Equal(book.chapters[0].sections[0].pages.Count, copy.chapters[0].sections[0].pages.Count);
	}
}

public class BookSceneTests : StandIn, IDisposable
{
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

	public BookSceneTests()
	{
		// The core's text setters start the language system before the book loads.
		BookTests.ResetLanguage();
		CoreLanguageSystem.StaticInit();
		BookChapterView.chapters.Clear();
		BookPageView.pages.Clear();
		BookPageView.chapterData = null;
		BookPageView.activePage = null;
		BookChapterView.activeChapterIndex = -1;
		BookInteractionElement.activeElementHierarchy.Clear();
		BookInteractionElement.bookInteractionElements.Clear();
		SetStatic(typeof(BookSketchData), "instance", null);
		StandInPlayer.LoadScene(SceneObjects.bookSceneName);
	}

	static void StartBook()
	{
		SceneObjects.Make(SceneObjects.bookSceneName);
		RunUntil(() => BookControl.chapterView != null && BookChapterView.activeChapter != null);
		// Keys count after the input's first quarter second.
		StandInPlayer.Frames(20);
	}

	static void Press(KeyCode key)
	{
		Input.PressKey(key);
		StandInPlayer.Frame();
	}

	static T[] ContentsOf<T>(BookPageData page) where T : BookContent
	{
		return page.instance.GetComponentsInChildren<T>();
	}

	[Fact]
	public void LoadTheBookIntoTheChapterView()
	{
		StartBook();
		Assert.Equal("internBook", BookData.instance.id);
		Assert.Equal(2, BookChapterView.chapters.Count);
		BookChapter chapter = BookChapterView.activeChapter;
		Assert.Equal("The cell", chapter.bookChapterHead.chapterTitle.text);
		Assert.Equal(5, chapter.thumbs.Count);
		Assert.Equal("2", chapter.thumbs[0].pageNrLabel.text);
		Assert.False(BookEditorToolbarMain.instance.transform.parent.gameObject.activeSelf);
	}

	[Fact]
	public void ChapterViewTurnsByKeysAndDotsAndOpensPagesFromThumbs()
	{
		StartBook();
		Press(KeyCode.RightArrow);
		Assert.Equal(1, BookChapterView.activeChapterIndex);
		Assert.Equal(2, BookChapterView.activeChapter.thumbs.Count);
		StandInPlayer.Frame();
		Assert.Equal(1f, BookChapterView.instance.thumbPanel.GetComponent<UISlider>().value, 2);
		Press(KeyCode.LeftArrow);
		Assert.Equal(0, BookChapterView.activeChapterIndex);

		BookPageThumb thumb = BookChapterView.activeChapter.thumbs[2];
		thumb.Click();
		RunUntil(() => BookControl.currentView == BookView.PageView && BookPageView.activePage != null);
		Assert.Same(thumb.pageData, BookPageView.activePage.pageData);
	}

	[Fact]
	public void PageReaderTurnsPagesAcrossSectionsAndChaptersAndLaysOutTheCells()
	{
		StartBook();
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
		Assert.Equal(4, BookPageView.activePage.pageData.pageNum);
		Assert.True(BookPageView.activePage.pageData.isSectionOpener);
		Press(KeyCode.RightArrow);
		Press(KeyCode.RightArrow);
		StandInPlayer.Frames(5);
		Assert.Equal(6, BookPageView.activePage.pageData.pageNum);
		Assert.Equal(1, BookPageView.chapterData.index);
		Press(KeyCode.LeftArrow);
		StandInPlayer.Frames(5);
		Assert.Equal(5, BookPageView.activePage.pageData.pageNum);

		// A picture cell numbers its figure within the chapter.
		BookContentPicture picture = ContentsOf<BookContentPicture>(BookPageView.activePage.pageData).Single();
		Assert.Same(BookData.instance.pictures[1], picture.pictureData);
		Assert.StartsWith("[b][999999]Figure 1.1[-]", picture.transform.parent.GetComponentInChildren<UILabel>().text);
	}
}
