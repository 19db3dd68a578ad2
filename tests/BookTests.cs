using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BookTests : StandIn
{
	public BookTests()
	{
		SetStatic(typeof(CoreLanguageSystem), "initialized", false);
		CoreLanguagePackage.allPackages.Clear();
		CoreLanguageArticle.SetArticles(new CoreLanguageArticle[0]);
		CoreLanguageParagraph.SetParagraphs(new CoreLanguageParagraph[0]);
		CoreLanguageText.SetTexts(new CoreLanguageText[0]);
		Application.systemLanguage = SystemLanguage.English;
		CoreLanguageSystem.StaticInit();
		SetStatic(typeof(BookSketchData), "instance", null);
		BookControl.developerMode = false;
		BookControl.editMode = false;
		BookControl.loadExternalProject = false;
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
