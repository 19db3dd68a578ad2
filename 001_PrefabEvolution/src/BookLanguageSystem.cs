/*
 * Holds the book's language state: the current language, the language package whose text container
 * stores every book text by guid, and a set of translated UI terms cached in static fields. Init
 * stores the package and fills the terms. SetLanguage switches the language, which rebuilds the
 * terms and resets every book text. GetTextByGuid and CreateNewText hand out texts from the
 * package's container, and OverrideByUndoState replaces that container wholesale from XML.
 * CreateBookDump walks the objects that refer to content and copies an HTML listing of their texts
 * to the clipboard, while SaveMarkings and LoadMarkings persist text markings per book id.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public class BookLanguageSystem
{
    /// <summary>
    /// Assigned only through the currentLanguage setter, which also pushes the value into
    /// CoreLanguageSystem and refreshes the terms.
    /// </summary>
    private static CoreLanguageInfo _currentLanguage;
    /// <summary>
    /// Set by Init; every text lookup, text creation and undo override goes through its
    /// textContainer, so Init must run before any of them.
    /// </summary>
    public static CoreLanguagePackage languagePackage;
    /// <summary>
    /// Cached article holding the UI terms; cleared at the start of UpdateStaticTexts so the first
    /// GetTermText after a rebuild fetches it anew.
    /// </summary>
    private static CoreLanguageArticle staticTextsArticle;

    /// <summary>
    /// Filled by UpdateStaticTexts with the translation, with the bracketed English default when
    /// the translation is empty, or with the plain default when the terms article can't be found.
    /// </summary>
    public static string text_preface;
    public static string text_tableOfContents;
    public static string text_chapter;
    public static string text_chapter_upperCase;
    public static string text_introduction;
    public static string text_section;
    public static string text_section_upperCase;
    public static string text_page;

    public static string text_figure;
    public static string text_video;
    public static string text_3d;
    public static string text_interactive;
    public static string text_gallery;
    public static string text_appendix;
    public static string text_listOfFigures;
    public static string text_bibliography;
    public static string text_continuousText;
    public static string text_title;
    public static string text_description;
    public static string text_min;
    public static string text_max;
    public static string text_note;
    public static string text_copy;

    public static BookTextData[] textData = new BookTextData[0];

    private static CoreLanguageInfo currentLanguage
    {
        get { return _currentLanguage; }
        // Order matters: the shared CoreLanguageSystem language is set first, then the terms are
        // rebuilt and every book text is reset, so both later steps run with the new language in
        // place. Requires BookData.instance to exist.
        set
        {
            _currentLanguage = value;

            CoreLanguageSystem.currentLanguage = value;
            UpdateStaticTexts();

            for (int i = 0; i < BookData.instance.texts.Count; i++)
            {
                BookData.instance.texts[i].Reset();
            }
        }
    }

    /// <summary>
    /// Goes through the currentLanguage setter, so one call switches the shared language, the terms
    /// and every book text.
    /// </summary>
    public static void SetLanguage(CoreLanguageID languageID)
    {
        currentLanguage = CoreLanguageInfo.GetLanguageInfoById(languageID);
    }

    /// <summary>
    /// Replaces the package's whole text container with one deserialized from an undo snapshot. A
    /// null or empty string, or XML that deserializes to null, leaves a fresh empty container, so
    /// the container is not left null.
    /// </summary>
    public static void OverrideByUndoState(string languageDataString)
    {
        BookLanguageSystem.languagePackage.textContainer = null;
        if (!string.IsNullOrEmpty(languageDataString))
        {
            BookLanguageSystem.languagePackage.textContainer = XMLSupplier.DeserializeObject<CoreLanguageTextContainer>(languageDataString, true);
        }

        if (BookLanguageSystem.languagePackage.textContainer == null)
        {
            BookLanguageSystem.languagePackage.textContainer = new CoreLanguageTextContainer();
        }
    }

    /// <summary>
    /// Stores the package and fills the UI terms without changing the language or resetting book
    /// texts.
    /// </summary>
    public static void Init(CoreLanguagePackage languagePackage)
    {
        BookLanguageSystem.languagePackage = languagePackage;
        UpdateStaticTexts();
    }

    /// <summary>
    /// An unknown guid adds a new text to the container with defaultValue as content; a found text
    /// whose content is null gets an empty string, so callers reading its content don't meet null
    /// there.
    /// </summary>
    public static CoreLanguageText GetTextByGuid(string guid, string defaultValue)
    {
        CoreLanguageText languageText = BookLanguageSystem.languagePackage.textContainer.GetTextByGuid(guid);
        if (languageText == null)
        {
            languageText = BookLanguageSystem.languagePackage.textContainer.AddNewText(guid, defaultValue);
        }
        else if (languageText.currentTextContent == null)
        {
            languageText.currentTextContent = string.Empty;
        }

        return languageText;
    }

    /// <summary>
    /// Adds a text to the container with optional initial content and returns it.
    /// </summary>
    public static CoreLanguageText CreateNewText(string text = null)
    {
        return BookLanguageSystem.languagePackage.textContainer.AddNewText(text);
    }

    /// <summary>
    /// Resolves one UI term from the appBookStaticTexts article. Example: with the article present
    /// but paragraph chapter missing or empty, the result is "[Chapter]"; with the article itself
    /// missing, it is plain "Chapter"; otherwise the stored translation is returned.
    /// </summary>
    private static string GetTermText(string paragraphID, string defaultValue)
    {
        if (BookLanguageSystem.staticTextsArticle == null)
        {
            BookLanguageSystem.staticTextsArticle = CoreLanguageArticle.GetArticleById("appBookStaticTexts");
        }
        if (BookLanguageSystem.staticTextsArticle == null)
        {
            return defaultValue;
        }

        CoreLanguageText languageText = BookLanguageSystem.staticTextsArticle.GetParagraphTextByParagraphId(paragraphID);
        string text = languageText == null ? null : languageText.currentTextContent;
        return text == null || text == string.Empty ? "[" + defaultValue + "]" : text;
    }

    /// <summary>
    /// Rebuilds every cached term. The upper-case variants are derived from the already resolved
    /// terms, so with a missing chapter translation text_chapter_upperCase becomes "[CHAPTER]".
    /// </summary>
    private static void UpdateStaticTexts()
    {
        // Clearing the cached article first makes the first GetTermText below fetch it again
        // instead of reusing the one from before the rebuild.
        BookLanguageSystem.staticTextsArticle = null;

        BookLanguageSystem.text_preface = GetTermText("preface", "Preface");
        BookLanguageSystem.text_tableOfContents = GetTermText("tableOfContents", "Table of contents");
        BookLanguageSystem.text_chapter = GetTermText("chapter", "Chapter");
        BookLanguageSystem.text_chapter_upperCase = BookLanguageSystem.text_chapter.ToUpper();
        BookLanguageSystem.text_introduction = GetTermText("introduction", "Introduction");
        BookLanguageSystem.text_section = GetTermText("section", "Section");
        BookLanguageSystem.text_section_upperCase = BookLanguageSystem.text_section.ToUpper();
        BookLanguageSystem.text_page = GetTermText("page", "Page");
        BookLanguageSystem.text_figure = GetTermText("figure", "Figure");
        BookLanguageSystem.text_video = GetTermText("video", "Video");
        BookLanguageSystem.text_3d = GetTermText("3d", "3D");
        BookLanguageSystem.text_interactive = GetTermText("interactive", "Interactive");
        BookLanguageSystem.text_gallery = GetTermText("gallery", "Gallery");
        BookLanguageSystem.text_note = GetTermText("note", "Note");
        BookLanguageSystem.text_appendix = GetTermText("appendix", "Appendix");
        BookLanguageSystem.text_listOfFigures = GetTermText("listOfFigures", "ListOfFigures");
        BookLanguageSystem.text_bibliography = GetTermText("bibliography", "Bibliography");
        BookLanguageSystem.text_continuousText = GetTermText("continuousText", "Continuous text");
        BookLanguageSystem.text_title = GetTermText("title", "Title");
        BookLanguageSystem.text_description = GetTermText("description", "Description");
        BookLanguageSystem.text_min = GetTermText("min", "Min");
        BookLanguageSystem.text_max = GetTermText("max", "Max");
        BookLanguageSystem.text_copy = GetTermText("copy", "Copy");
    }

    //---------------------------------------------
    // Book Dump
    //---------------------------------------------

    private static string dumpInfoStart = "<p><span style=\"color: #aa72d4;\"><i>";
    /// <summary>
    /// Together with dumpInfoStart this wraps each info label of the dump in a purple italic
    /// paragraph.
    /// </summary>
    private static string dumpInfoEnd = "</i></span></p>";

    /// <summary>
    /// Appends a text-content block when the filter is ALL or TEXT, the guid resolves and the block
    /// was not dumped before. It is written only if headline or original text is non-empty; it then
    /// sets somethingToLog and remembers the block so later references skip it. The original text
    /// is appended without a paragraph wrapper.
    /// </summary>
    private static void CreateTextContentTextDump(string guid, int pageNum, string description, List<BookTextData> collection, ref string log, ref bool somethingToLog, BookContentType contentType)
    {
        if (contentType == BookContentType.ALL || contentType == BookContentType.TEXT)
        {
            BookTextData textData = BookData.GetTextDataByGuid(guid);
            if (textData != null && !collection.Contains(textData))
            {
                if (!StringSupplier.IsNullOrEmpty(textData.headline) || !StringSupplier.IsNullOrEmpty(textData.originalText))
                {
                    // pageNum is a value copy, so the increment only affects this header: a stored
                    // page number of 4 is printed as Page: 5.
                    log += dumpInfoStart + "Page: " + (++pageNum) + " - " + description + " " + textData.guid + dumpInfoEnd;

                    log += StringSupplier.IsNullOrEmpty(textData.headline) ? string.Empty : dumpInfoStart + "Headline: " + dumpInfoEnd + " <p>" + textData.headline + "</p>";
                    log += StringSupplier.IsNullOrEmpty(textData.originalText) ? string.Empty : dumpInfoStart + "Text: " + dumpInfoEnd + textData.originalText;

                    somethingToLog = true;
                    collection.Add(textData);
                }
            }
        }
    }

    /// <summary>
    /// Same pattern for picture content under the ALL or PICTURE filter, printing title and
    /// description when either is non-empty.
    /// </summary>
    private static void CreatePictureContentTextDump(string guid, int pageNum, string description, List<BookPictureData> collection, ref string log, ref bool somethingToLog, BookContentType contentType)
    {
        if (contentType == BookContentType.ALL || contentType == BookContentType.PICTURE)
        {
            BookPictureData pictureData = BookData.GetPictureDataByGuid(guid);
            if (pictureData != null && !collection.Contains(pictureData))
            {
                if (!StringSupplier.IsNullOrEmpty(pictureData.title) || !StringSupplier.IsNullOrEmpty(pictureData.description))
                {
                    log += dumpInfoStart + "Page: " + (++pageNum) + " - " + description + " " + pictureData.guid + dumpInfoEnd;

                    log += StringSupplier.IsNullOrEmpty(pictureData.title) ? string.Empty : dumpInfoStart + "Title: " + dumpInfoEnd + " <p>" + pictureData.title + "</p>";
                    log += StringSupplier.IsNullOrEmpty(pictureData.description) ? string.Empty : dumpInfoStart + "Description: " + dumpInfoEnd + " <p>" + pictureData.description + "</p>";

                    somethingToLog = true;
                    collection.Add(pictureData);
                }
            }
        }
    }

    /// <summary>
    /// Scene3D counterpart, active under the ALL or SCENE3D filter.
    /// </summary>
    private static void CreateScene3DContentTextDump(string guid, int pageNum, string description, List<BookScene3DData> collection, ref string log, ref bool somethingToLog, BookContentType contentType)
    {
        if (contentType == BookContentType.ALL || contentType == BookContentType.SCENE3D)
        {
            BookScene3DData scene3DData = BookData.GetScene3DDataByGuid(guid);
            if (scene3DData != null && !collection.Contains(scene3DData))
            {
                if (!StringSupplier.IsNullOrEmpty(scene3DData.title) || !StringSupplier.IsNullOrEmpty(scene3DData.description))
                {
                    log += dumpInfoStart + "Page: " + (++pageNum) + " - " + description + " " + scene3DData.guid + dumpInfoEnd;

                    log += StringSupplier.IsNullOrEmpty(scene3DData.title) ? string.Empty : dumpInfoStart + "Title: " + dumpInfoEnd + " <p>" + scene3DData.title + "</p>";
                    log += StringSupplier.IsNullOrEmpty(scene3DData.description) ? string.Empty : dumpInfoStart + "Description: " + dumpInfoEnd + " <p>" + scene3DData.description + "</p>";

                    somethingToLog = true;
                    collection.Add(scene3DData);
                }
            }
        }
    }

    /// <summary>
    /// Video counterpart, active under the ALL or VIDEO filter.
    /// </summary>
    private static void CreateVideoContentTextDump(string guid, int pageNum, string description, List<BookVideoData> collection, ref string log, ref bool somethingToLog, BookContentType contentType)
    {
        if (contentType == BookContentType.ALL || contentType == BookContentType.VIDEO)
        {
            BookVideoData videoData = BookData.GetVideoDataByGuid(guid);
            if (videoData != null && !collection.Contains(videoData))
            {
                if (!StringSupplier.IsNullOrEmpty(videoData.title) || !StringSupplier.IsNullOrEmpty(videoData.description))
                {
                    log += dumpInfoStart + "Page: " + (++pageNum) + " - " + description + " " + videoData.guid + dumpInfoEnd;

                    log += StringSupplier.IsNullOrEmpty(videoData.title) ? string.Empty : dumpInfoStart + "Title: " + dumpInfoEnd + " <p>" + videoData.title + "</p>";
                    log += StringSupplier.IsNullOrEmpty(videoData.description) ? string.Empty : dumpInfoStart + "Description: " + dumpInfoEnd + " <p>" + videoData.description + "</p>";

                    somethingToLog = true;
                    collection.Add(videoData);
                }
            }
        }
    }

    /// <summary>
    /// Dumps a single language text such as a chapter or section title. It runs when the filter is
    /// ALL or allSingleTexts is set, so with the default allSingleTexts of true, titles appear even
    /// when only PICTURE content is requested. Texts with empty content are skipped.
    /// </summary>
    private static void CreateTextDump(string guid, int pageNum, string description, List<CoreLanguageText> texts, ref string log, ref bool somethingToLog, BookContentType contentType, bool allSingleTexts)
    {
        if (contentType == BookContentType.ALL || allSingleTexts)
        {
            CoreLanguageText languageText = BookLanguageSystem.languagePackage.textContainer.GetTextByGuid(guid);
            if (languageText != null && !texts.Contains(languageText) && !StringSupplier.IsNullOrEmpty(languageText.currentTextContent))
            {
                log += dumpInfoStart + "Page: " + (++pageNum) + " - " + description + " " + languageText.guid + dumpInfoEnd;
                log += "<p>" + languageText.currentTextContent + "</p>";

                somethingToLog = true;
                texts.Add(languageText);
            }
        }
    }

    /// <summary>
    /// Builds an HTML dump of the book's texts and copies it to the clipboard; contentType defaults
    /// to ALL. The referring objects are always gathered for ALL, and the filter is applied only
    /// inside the helpers.
    /// </summary>
    public static void CreateBookDump([Optional, DefaultParameterValue(BookContentType.ALL)] BookContentType contentType, bool allSingleTexts = true)
    {
        List<object> objectsWhichReferToContent = BookData.GetObjectsThatReferToContent(BookContentType.ALL, null);

        string log = string.Empty;
        // One list per kind records what was already dumped, so content referred to by several
        // objects appears once, under the first object that refers to it.
        List<CoreLanguageText> texts = new List<CoreLanguageText>();
        List<BookTextData> texts2 = new List<BookTextData>();
        List<BookPictureData> pictures = new List<BookPictureData>();
        List<BookScene3DData> scene3Ds = new List<BookScene3DData>();
        List<BookVideoData> videos = new List<BookVideoData>();

        foreach (object obj in objectsWhichReferToContent)
        {
            // Each object's blocks go to logText first and are added to log only if a helper wrote
            // something, so objects with nothing to show leave no separator.
            string logText = string.Empty;
            // Objects that are not chapters, sections or cells keep -1, and no helper runs for
            // them.
            int pageNum = -1;
            bool somethingToLog = false;


            if (obj is BookChapterData)
            {
                pageNum = (obj as BookChapterData).openerPage.pageNum;
                CreateTextDump((obj as BookChapterData).titleGuid, pageNum, "Chapter Title ID:", texts, ref logText, ref somethingToLog, contentType, allSingleTexts);
                
                CreatePictureContentTextDump((obj as BookChapterData).pictureGuid, pageNum, "Chapter Background Picture ID:", pictures, ref logText, ref somethingToLog, contentType);
            }
            else if (obj is BookSectionData)
            {
                pageNum = (obj as BookSectionData).sectionOpenerPage.pageNum;
                CreateTextDump((obj as BookSectionData).titleGuid, pageNum, "Section Title ID:", texts, ref logText, ref somethingToLog, contentType, allSingleTexts);

                // The section's own text and its text content share the texts2 list, so if both
                // guids name the same text it is dumped once.
                CreateTextContentTextDump((obj as BookSectionData).textGuid, pageNum, "Section Text-Content ID:", texts2, ref logText, ref somethingToLog, contentType);
                switch ((obj as BookSectionData).contentType)
                {
                    case BookContentType.TEXT:
                        CreateTextContentTextDump((obj as BookSectionData).contentGuid, pageNum, "Section Text-Content ID:", texts2, ref logText, ref somethingToLog, contentType);
                        break;
                    case BookContentType.PICTURE:
                        CreatePictureContentTextDump((obj as BookSectionData).contentGuid, pageNum, "Section Picture-Content ID:", pictures, ref logText, ref somethingToLog, contentType);
                        break;
                    case BookContentType.SCENE3D:
                        CreateScene3DContentTextDump((obj as BookSectionData).contentGuid, pageNum, "Section Scene3D-Content ID:", scene3Ds, ref logText, ref somethingToLog, contentType);
                        break;
                    case BookContentType.VIDEO:
                        CreateVideoContentTextDump((obj as BookSectionData).contentGuid, pageNum, "Section Video-Content ID:", videos, ref logText, ref somethingToLog, contentType);
                        break;
                }
            }
            else if (obj is BookCellData)
            {
                // A cell is listed under the page number of the page holding it.
                pageNum = (obj as BookCellData).parentPageData.pageNum;

                // Content types other than the four handled here produce nothing for the cell.
                switch ((obj as BookCellData).contentType)
                {
                    case BookContentType.TEXT:
                        CreateTextContentTextDump((obj as BookCellData).contentGuid, pageNum, "Text-Content ID:", texts2, ref logText, ref somethingToLog, contentType);
                        break;
                    case BookContentType.PICTURE:
                        CreatePictureContentTextDump((obj as BookCellData).contentGuid, pageNum, "Picture-Content ID:", pictures, ref logText, ref somethingToLog, contentType);
                        break;
                    case BookContentType.SCENE3D:
                        CreateScene3DContentTextDump((obj as BookCellData).contentGuid, pageNum, "Scene3D-Content ID:", scene3Ds, ref logText, ref somethingToLog, contentType);
                        break;
                    case BookContentType.VIDEO:
                        CreateVideoContentTextDump((obj as BookCellData).contentGuid, pageNum, "Video-Content ID:", videos, ref logText, ref somethingToLog, contentType);
                        break;
                }
            }

            if (somethingToLog)
            {
                log += logText;
                log += "<br /><hr /><br />";
            }
        }

        // The whole dump goes to the clipboard as one HTML string; nothing is returned.
        ClipboardSupplier.CopyToClipboard(log);
    }

    /// <summary>
    /// Flattens the markings of every text of the book into one file per book id, tagged with the
    /// book version, so stored markings can be matched to the book version they were made on.
    /// A book without markings still writes a file with no markings.
    /// </summary>
    public static void SaveMarkings()
    {
        // Markings from every text are flattened into one list because the file holds a single
        // array for the whole book; LoadMarkings relinks each one through its textId.
        List<BookContentTextMarkingData> markings = new List<BookContentTextMarkingData>();
        foreach (BookTextData textData in BookData.instance.texts)
        {
            foreach (BookContentTextMarkingData markingData in textData.markingData)
            {
                markings.Add(markingData);
            }
        }
        // The file name is the book id followed by _NoteData, the same name LoadMarkings reads.
        XMLSupplier.SerializeObjectToFileInPersistentDataPath(new BookTextMarkingsData { bookVersion = BookData.instance.version, markings = markings.ToArray() }, BookData.instance.id + "_NoteData", true);
    }

    /// <summary>
    /// Hands the markings saved for this book to their texts, if they were made on this version
    /// of the book.
    /// </summary>
    public static void LoadMarkings()
    {
        // A null result, a missing markings array or a different book version ends the load with
        // no text changed.
        BookTextMarkingsData saved = XMLSupplier.DeserializeObjectFromFileInPersistentDataPath<BookTextMarkingsData>(BookData.instance.id + "_NoteData", false);
        if (saved == null || saved.markings == null || saved.bookVersion != BookData.instance.version)
        {
            return;
        }

        foreach (BookContentTextMarkingData markingData in saved.markings)
        {
            // Each marking is relinked to its text by textId; a marking whose text can't be found
            // is left out.
            markingData.textData = BookData.GetTextDataByGuid(markingData.textId);
            if (markingData.textData != null)
            {
                // Loaded markings are appended to the text's existing list.
                markingData.textData.markingData.Add(markingData);
            }
        }
    }
}
