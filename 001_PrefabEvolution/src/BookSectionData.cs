/*
 * Holds one section of a chapter as serialized XML references to a title text, a body text and one
 * content item, plus its stored pages. Init runs once per rebuild: it builds an extra opener page
 * whose cell layout depends on which of text and content are present, then numbers and appends the
 * opener and the stored pages to the parent chapter's page list. Page numbers advance through a
 * counter passed by reference across sections. ResetAllNonDataValues clears the runtime fields,
 * including parentChapterData, so the parent must be set again before the next Init.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

public class BookSectionData
{
    [XmlAttribute("titleId")]
    public string titleGuid;
    [XmlAttribute("refId")]
    public string contentGuid;
    [XmlAttribute("textId")]
    public string textGuid;
    [XmlAttribute("content")]
    public BookContentType contentType;
    [XmlAttribute("anchor")]
    public string anchor = string.Empty;
    [XmlElement("Page")]
    public List<BookPageData> pages = new List<BookPageData>();

    // extern
    private CoreLanguageText titleTextInstance;

    // intern

    [XmlIgnore]
    public BookPageData sectionOpenerPage;
    
    [XmlIgnore]
    public int index;
    [XmlIgnore]
    public int startPageNum;

    [XmlIgnore]
    public BookChapterData parentChapterData;

    /// <summary>
    /// True only for the first section of a chapter that has an introduction. Reading it requires
    /// parentChapterData to be set.
    /// </summary>
    public bool isIntroduction
    {
        get { return parentChapterData.hasIntroduction && parentChapterData.sections[0] == this; }
    }

    [XmlIgnore]
    public string title
    {
        get { return titleTextInstance.currentTextContent; }
        set { titleTextInstance.currentTextContent = value; }
    }

    /// <summary>
    /// When the title text reports it was cleaned up, its guid is dropped so the section no longer
    /// refers to it.
    /// </summary>
    public void RemoveEmptyTexts()
    {
        if (titleTextInstance.CleanUp())
        {
            titleGuid = null;
        }
    }

    public bool CleanTexts()
    {
        bool cleaned = NGUISupplier.CleanSingleText(ref titleTextInstance.currentLanguageEntry.text);

        // The clean call comes before `|| cleaned`, so the anchor is always cleaned even after the
        // title already changed.
        cleaned = NGUISupplier.CleanSingleText(ref anchor) || cleaned;

        return cleaned;
    }

    /// <summary>
    /// Looks up the title by guid, falling back to the section default text, then stores the
    /// instance's guid, so a null titleGuid becomes whatever guid the returned instance carries.
    /// </summary>
    public void UpdateTextInstance()
    {
        titleTextInstance = BookLanguageSystem.GetTextByGuid(titleGuid, BookLanguageSystem.text_section);
        titleGuid = titleTextInstance.guid;
    }

    public void ResetAllNonDataValues()
    {
        foreach (var item in pages)
        {
            item.ResetAllNonDataValues();
        }

        startPageNum = 0;
        sectionOpenerPage = null;
        parentChapterData = null;
    }

    /// <summary>
    /// Copies the section by serializing it inside a BookSectionContainer. PasteValues reads the
    /// same format.
    /// </summary>
    public string CopyValues()
    {
        var container = new BookSectionContainer();
        container.section = this;
        return XMLSupplier.SerializeObject(container, false);
    }

    /// <summary>
    /// Nothing changes if deserialization returns null. Otherwise the stored fields and the whole
    /// pages list are replaced, while index, the opener page and the parent stay as they are until
    /// the next Init.
    /// </summary>
    public void PasteValues(string containerString)
    {
        BookSectionContainer tempSection = XMLSupplier.DeserializeObject<BookSectionContainer>(containerString, true);

        if (tempSection != null)
        {
            titleGuid = tempSection.section.titleGuid;
            contentGuid = tempSection.section.contentGuid;
            textGuid = tempSection.section.textGuid;
            contentType = tempSection.section.contentType;
            anchor = tempSection.section.anchor;
            pages = tempSection.section.pages;

            UpdateTextInstance();
        }
    }

    /// <summary>
    /// The opener page is checked first, then the stored pages in order, so any counting follows
    /// reading order. Pages without a content cell are skipped.
    /// </summary>
    public void CheckCountableContents(List<BookCellData> countableContents, List<string> figureAppearances, List<string> scene3DAppearances, List<string> movieAppearances)
    {
        if (sectionOpenerPage != null)
        {
            sectionOpenerPage.contentCell.CheckCountableContents(countableContents, figureAppearances, scene3DAppearances, movieAppearances);
        }

        if (pages != null)
        {
            foreach (var page in pages)
            {
                if (page.contentCell != null)
                {
                    page.contentCell.CheckCountableContents(countableContents, figureAppearances, scene3DAppearances, movieAppearances);
                }
            }
        }
    }

    /// <summary>
    /// With text and content it returns two halves, text and content. With text only, both halves
    /// refer to the same text guid. With content only it returns one full-size cell. With neither
    /// it returns an empty array.
    /// </summary>
    private BookCellData[] CreateIntroductionPage(bool hasText, bool hasContent)
    {
        BookCellData cellA, cellB;

        if (hasText)
        {
            cellA = new BookCellData { percentSize = 0.5f, contentGuid = textGuid, contentType = BookContentType.TEXT };

            if (hasContent)
            {
                cellB = new BookCellData { percentSize = 0.5f, contentGuid = contentGuid, contentType = contentType };
            }
            else
            {
                cellB = new BookCellData { percentSize = 0.5f, contentGuid = textGuid, contentType = BookContentType.TEXT };
            }

            return new BookCellData[] { cellA, cellB };
        }
        else if (hasContent)
        {
            cellA = new BookCellData { percentSize = 1f, contentGuid = contentGuid, contentType = contentType };

            return new BookCellData[] { cellA };
        }
        else
        {
            return new BookCellData[0];
        }
    }

    /// <summary>
    /// In developer mode, "-1" is turned into null. A value that matches no guid is looked up as an
    /// id of the given type and, if found, replaced by that content's guid.
    /// </summary>
    public void Init(ref int pageNr, int sectionIndex)
    {
        // convert references on init
        if (BookControl.developerMode)
        {
            if (contentGuid == "-1")
            {
                contentGuid = null;
            }
            else
            {
                var content = BookData.GetContentByGuid(contentGuid);
                if (content == null)
                {
                    content = BookData.GetContentById(contentType, contentGuid);
                    if (content != null)
                    {
                        contentGuid = content.guid;
                    }
                }
            }

            if (textGuid == "-1")
            {
                textGuid = null;
            }
            else
            {
                var content = BookData.GetContentByGuid(textGuid);
                if (content == null)
                {
                    content = BookData.GetContentById(BookContentType.TEXT, textGuid);
                    if (content != null)
                    {
                        textGuid = content.guid;
                    }
                }
            }
        }

        UpdateTextInstance();

        index = sectionIndex;
        // The shared static last-text cell is cleared before this section's pages are initialised.
        BookCellData.lastTextCellData = null;
        startPageNum = pageNr;
        
        BookPageData chapterOpenerPage = null;
        bool hasText = !(textGuid == null);
        bool hasContent = !(contentType == BookContentType.NONE);

        bool isIntro = isIntroduction;

        // section opener page
        sectionOpenerPage = new BookPageData();
        sectionOpenerPage.anchor = anchor;

        // An introduction lays its cells out side by side. Other sections start vertical and
        // become horizontal only in the text-only or empty branch below.
        var root = new BookCellData { horizontal = isIntro, percentSize = 1f, contentGuid = null, contentType = BookContentType.NONE };

        if (isIntro)
        {
            root.children = CreateIntroductionPage(hasText, hasContent);
        }
        else if (hasContent && contentType != BookContentType.TEXT)
        {
            var imageCell = new BookCellData { percentSize = hasText ? 0.75f : 1f, contentGuid = contentGuid, contentType = contentType };

            if (hasText)
            {
                var footerImage = new BookCellData { horizontal = true, percentSize = 0.25f, contentGuid = null, contentType = BookContentType.NONE };
                var footerTextA = new BookCellData { percentSize = 0.5f, contentGuid = textGuid, contentType = BookContentType.TEXT };
                var footerTextB = new BookCellData { percentSize = 0.5f, contentGuid = textGuid, contentType = BookContentType.TEXT };

                footerImage.children = new BookCellData[] { footerTextA, footerTextB };
                root.children = new BookCellData[] { imageCell, footerImage };
            }
            else
            {
                root.children = new BookCellData[] { imageCell };
            }
        }
        else
        {
            // This branch covers text-only sections, sections without text or content, and
            // sections whose content type is TEXT.
            root.horizontal = true;
            root.children = CreateIntroductionPage(hasText, hasContent);
        }

        sectionOpenerPage.contentCell = root;

        chapterOpenerPage = sectionOpenerPage;

        // Init
        chapterOpenerPage.pageNum = pageNr++;
        chapterOpenerPage.parentSectionData = this;
        chapterOpenerPage.parentChapterData = parentChapterData;
        chapterOpenerPage.indexInSection = 0;
        // indexInChapter is the chapter page count before the add, so it equals the page's
        // position in that list.
        chapterOpenerPage.indexInChapter = parentChapterData.pages.Count;
        parentChapterData.pages.Add(chapterOpenerPage);
        chapterOpenerPage.Init();

        // pages
        if (pages != null)
        {
            for (int i = 0; i < pages.Count; i++)
            {
                // Chains each page to the one before it, starting from the opener. Neighbour links
                // are set here only within this section.
                var tempPage = chapterOpenerPage;

                // last page added to current page
                chapterOpenerPage = pages[i];

                if (tempPage != null)
                {
                    tempPage.rightNeighbour = chapterOpenerPage;
                    chapterOpenerPage.leftNeighbour = tempPage;
                }

                chapterOpenerPage.pageNum = pageNr++;
                chapterOpenerPage.parentSectionData = this;
                chapterOpenerPage.parentChapterData = parentChapterData;
                // The opener takes index 0 in the section, so stored page i gets i + 1.
                chapterOpenerPage.indexInSection = i + 1;
                chapterOpenerPage.indexInChapter = parentChapterData.pages.Count;
                parentChapterData.pages.Add(chapterOpenerPage);
                chapterOpenerPage.Init();
            }
        }
    }

    public void GetObjectsThatReferToContent(List<object> objects, BookContentType type, string guid)
    {
        // A null guid matches any reference, and ALL matches any type. A section is added at most
        // once even when both its text and its content match.
        if (((type == BookContentType.TEXT || type == BookContentType.ALL) && (guid == textGuid || guid == null)) ||
            ((type == contentType || type == BookContentType.ALL) && (guid == contentGuid || guid == null)))
        {
            objects.Add(this);
        }

        // Only stored pages are searched here; the generated opener page is not in this list.
        foreach (var item in pages)
        {
            item.GetObjectsThatReferToContent(objects, type, guid);
        }
    }

    /// <summary>
    /// Swaps the two pages' positions only when both belong to this section. Their page numbers and
    /// neighbour links change only at the next Init.
    /// </summary>
    public void SwitchPages(BookPageData pageA, BookPageData pageB)
    {
        int indexA = pages.IndexOf(pageA);
        int indexB = pages.IndexOf(pageB);
        if (indexA != -1 && indexB != -1)
        {
            pages[indexA] = pageB;
            pages[indexB] = pageA;
        }
        else
        {
            Debug.Log("page not part of section");
        }
    }
}
