/*
 * Edits the page that is active in BookPageView and the section that page opens, by changing the
 * book's chapter, section and page lists directly. Each edit follows the same order: change the
 * data, call BookEditor.ReconstructBook, save an undo state, then refresh the buttons with
 * UpdateContent. Update keeps pageData in step with the active page and commits typed title and
 * anchor edits once input has paused for half a second. The clipboard fields carry a page or a
 * section opener from copy or cut to paste.
 */
using UnityEngine;
using UnityEngine.UI;

public class BookEditorToolbarPageEditor : MonoBehaviour
{
    public static BookEditorToolbarPageEditor instance;
    /// <summary>
    /// Holds the serialized values of a copied ordinary page from CopyValues, and is set to null
    /// when a section opener is copied. Being static, it is shared by every instance, unlike the
    /// section clipboard fields below.
    /// </summary>
    static string clipboardValues;

    public CoreUIIconButton selectPreviousButton;
    public CoreUIIconButton selectNextButton;
    public CoreUIIconButton moveLeftButton;
    public CoreUIIconButton moveRightButton;
    public CoreUIIconButton copyButton;
    public CoreUIIconButton cutButton;
    public CoreUIIconButton pasteButton;
    public CoreUIIconButton deleteButton;
    public CoreUIIconButton createTextContentButton;
    public CoreUIIconButton createSecondContentButton;
    public CoreUIIconButton editTextContentButton;
    public CoreUIIconButton editSecondContentButton;
    public CoreUIIconButton openTextContentBrowserButton;
    public CoreUIIconButton openSecondContentBrowserButton;
    public CoreUIIconButton clearTextContentButton;
    public CoreUIIconButton clearSecondContentButton;
    public CoreUIIconButton createButton;
    public CoreUIIconButton createSectionButton;
    public InputField anchorInputField;

    public GameObject sectionBlock;

    public BookPageData pageData;

    /// <summary>
    /// Set from the current page in UpdateContent, and read by the main toolbar's switch-view
    /// button to return to this page.
    /// </summary>
    public static int pageIndex;
    public static int chapterIndex;

    BookSectionData sectionData;

    public InputField titleInputField;

    public BookEditorContentDragDropField textContentDragDropField;
    public BookEditorContentDragDropField secondContentDragDropField;

    /// <summary>
    /// Decides which branch PasteButtonCallback takes: true recreates a section from the four
    /// fields below, false pastes clipboardValues into a new page.
    /// </summary>
    bool sectionOpenerPageInClipboard;
    BookContentType sectionClipboardContentType;
    string sectionClipboardContentId;
    string sectionClipboardTextId;
    string sectionClipboardTitle;
    /// <summary>
    /// Set only by cut; it drops the copy suffix from a pasted section title.
    /// </summary>
    bool clipboardContentWasCut;
    /// <summary>
    /// True while UpdateContent writes the title field, so the input handlers ignore that write
    /// instead of storing it back and restarting the commit timer.
    /// </summary>
    bool currentlySettingContent;

    /// <summary>
    /// Time of the last typed title or anchor edit; 0 means nothing is waiting to be committed.
    /// </summary>
    float lastChangeTime;

    bool isSectionOpener;

    bool isChapterOpener;

    void Awake()
    {
        instance = this;

        selectPreviousButton.callbackFunction = SelectPreviousButtonCallback;
        selectNextButton.callbackFunction = SelectNextButtonCallback;
        moveLeftButton.callbackFunction = MoveLeftButtonCallback;
        moveRightButton.callbackFunction = MoveRightButtonCallback;
        copyButton.callbackFunction = CopyButtonCallback;
        cutButton.callbackFunction = CutButtonCallback;
        pasteButton.callbackFunction = PasteButtonCallback;
        deleteButton.callbackFunction = DeleteButtonCallback;
        createButton.callbackFunction = CreateButtonCallback;
        createSectionButton.callbackFunction = CreateSectionButtonCallback;
        createTextContentButton.callbackFunction = CreateTextContentButtonCallback;
        createSecondContentButton.callbackFunction = CreateSecondContentButtonCallback;
        editTextContentButton.callbackFunction = EditTextContentButtonCallback;
        editSecondContentButton.callbackFunction = EditSecondContentButtonCallback;
        openTextContentBrowserButton.callbackFunction = OpenTextContentBrowserButtonCallBack;
        openSecondContentBrowserButton.callbackFunction = OpenSecondContentBrowserButtonCallBack;
        clearTextContentButton.callbackFunction = ClearTextContentButtonCallBack;
        clearSecondContentButton.callbackFunction = ClearSecondContentButtonCallBack;

        textContentDragDropField.canBeDroppedFunction = TextContentCanBeDropped;
        textContentDragDropField.dropFunction = TextContentDropFunction;
        secondContentDragDropField.canBeDroppedFunction = SecondContentCanBeDropped;
        secondContentDragDropField.dropFunction = SecondContentDropFunction;

        // pageData may still be null here; UpdateContent then only disables the buttons.
        UpdateContent(true);
    }

    bool TextContentCanBeDropped(BookEditorDraggableObject draggableObject)
    {
        return draggableObject != null && draggableObject.textData != null;
    }

    void TextContentDropFunction(BookEditorDraggableObject draggableObject)
    {
        if (draggableObject == null || draggableObject.textData == null) return;

        // The section's text is replaced only when a section is set, but the book is rebuilt and
        // an undo state saved in either case.
        if (sectionData != null)
            sectionData.textGuid = draggableObject.textData.guid;

        BookEditor.ReconstructBook(0);

        UpdateContent(true);

        BookEditor.SaveUndoState();
    }

    bool SecondContentCanBeDropped(BookEditorDraggableObject draggableObject)
    {
        return draggableObject != null && draggableObject.isBookContent;
    }

    void SecondContentDropFunction(BookEditorDraggableObject draggableObject)
    {
        if (draggableObject == null || !draggableObject.isBookContent)
            return;

        if (sectionData != null)
        {
            sectionData.contentType = draggableObject.bookContentType;
            sectionData.contentGuid = draggableObject.bookContentId;
        }

        BookEditor.ReconstructBook(0);

        UpdateContent(true);

        BookEditor.SaveUndoState();
    }

    void SelectPreviousButtonCallback()
    {
        // Only the active page changes here; Update picks up the new page on the next frame.
        if (BookPageView.leftPage != null)
            BookPageView.SetActivePage(BookPageView.leftPage.pageData, true);
    }

    void SelectNextButtonCallback()
    {
        if (BookPageView.rightPage != null)
            BookPageView.SetActivePage(BookPageView.rightPage.pageData, true);
    }

    /// <summary>
    /// Moves the active page one place left. It picks one of four cases by whether this page and
    /// its left neighbour open a section, and moves pages between section lists where a section
    /// boundary is crossed.
    /// </summary>
    void MoveLeftButtonCallback()
    {
        BookPageData swapPage = BookPageView.leftPage.pageData;
        var swapSection = swapPage.parentSectionData;

        if (pageData.isSectionOpener)
        {
            // The left neighbour opens an empty previous section. This section's pages move there
            // and the two sections swap, so only the openers trade places. Example: [A][B][p1 p2]
            // becomes [B][A][p1 p2].
            if (swapPage.isSectionOpener)
            {
                foreach (var p in sectionData.pages)
                    swapSection.pages.Add(p);

                sectionData.pages.Clear();

                sectionData.parentChapterData.SwitchSections(sectionData, swapSection);
            }
            else
            {
                // The left neighbour is the last page of the previous section. It becomes this
                // section's first page, so the opener moves left past it.
                swapSection.pages.Remove(swapPage);
                sectionData.pages.Insert(0, swapPage);
            }
        }
        else
        {
            // The left neighbour is this section's own opener, so the page joins the end of the
            // previous section. At chapter page 2, UpdateContent enables this button only for an
            // opener, so this case is not reached there.
            if (swapPage.isSectionOpener)
            {
                sectionData.pages.Remove(pageData);
                sectionData.parentChapterData.sections[swapSection.parentChapterData.sections.IndexOf(sectionData) - 1].pages.Add(pageData);
            }
            else
            {
                // Both pages lie in this section, so they simply trade places.
                sectionData.SwitchPages(pageData, swapPage);
            }
        }

        // ReconstructBook gets -1 after a move left, 1 after a move right or an insert, and 0
        // after edits in place.
        BookEditor.ReconstructBook(-1);
        BookEditor.SaveUndoState();

        UpdateContent(false);
    }

    /// <summary>
    /// Mirror of MoveLeftButtonCallback, using the right neighbour.
    /// </summary>
    void MoveRightButtonCallback()
    {
        BookPageData swapPage = BookPageView.rightPage.pageData;
        var swapSection = swapPage.parentSectionData;

        if (pageData.isSectionOpener)
        {
            if (swapPage.isSectionOpener)
            {
                // This section is empty and the next section's opener follows. The next section's
                // pages come here and the sections swap, so only the openers trade places.
                foreach (var p in swapSection.pages)
                    sectionData.pages.Add(p);

                swapSection.pages.Clear();

                sectionData.parentChapterData.SwitchSections(sectionData, swapSection);
            }
            else
            {
                // The right neighbour is this section's first page. It is appended to the section
                // of the left page, so the opener moves right past it.
                sectionData.pages.Remove(swapPage);
                BookPageView.leftPage.pageData.parentSectionData.pages.Add(swapPage);
            }
        }
        else
        {
            if (swapPage.isSectionOpener)
            {
                // This page is the last of its section, so it moves to the front of the next
                // section.
                sectionData.pages.Remove(pageData);
                swapSection.pages.Insert(0, pageData);
            }
            else
            {
                sectionData.SwitchPages(pageData, swapPage);
            }
        }

        BookEditor.ReconstructBook(1);
        BookEditor.SaveUndoState();

        UpdateContent(false);
    }

    void CopyButtonCallback()
    {
        // Copying a section opener stores the section's content type, content id, text id and
        // title rather than page values.
        if (pageData.isSectionOpener)
        {
            sectionOpenerPageInClipboard = true;
            clipboardValues = null;
            sectionClipboardContentType = sectionData.contentType;
            sectionClipboardContentId = sectionData.contentGuid;
            sectionClipboardTextId = sectionData.textGuid;
            sectionClipboardTitle = sectionData.title;
            clipboardContentWasCut = false;
        }
        else
        {
            sectionOpenerPageInClipboard = false;
            clipboardValues = pageData.CopyValues();
        }

        UpdateContent(false);
    }

    void CutButtonCallback()
    {
        CopyButtonCallback();
        clipboardContentWasCut = true;
        // Delete runs after the copy, so the clipboard already holds the data.
        DeleteButtonCallback();
    }

    void PasteButtonCallback()
    {
        if (sectionOpenerPageInClipboard)
        {
            // A copied title gets a localized copy suffix in parentheses; a cut title is kept as
            // is.
            BookSectionData newSection = InsertNewSection(sectionClipboardTitle + (clipboardContentWasCut ? string.Empty : " (" + BookLanguageSystem.text_copy + ")"));
            newSection.textGuid = sectionClipboardTextId;
            newSection.contentGuid = sectionClipboardContentId;
            newSection.contentType = sectionClipboardContentType;
        }
        else
        {
            // The new page goes right after the current page, or first in the section when the
            // current page opens it.
            BookPageData newPage = InsertNewPage();
            newPage.PasteValues(clipboardValues);
        }

        BookEditor.ReconstructBook(1);
        BookEditor.SaveUndoState();

        UpdateContent(true);
    }

    void DeleteButtonCallback()
    {
        // Worked out before anything is removed: deleting the chapter's last page rebuilds with
        // -1, anything else with 0.
        bool lastChapterPage = pageData.parentChapterData.pages.IndexOf(pageData) == pageData.parentChapterData.pages.Count - 1;

        if (pageData.isSectionOpener)
        {
            // The section is removed, but its pages are kept by appending them to the section of
            // the page on the left. UpdateContent disables delete for the first section's opener.
            var swapSection = BookPageView.leftPage.pageData.parentSectionData;
            foreach (var p in sectionData.pages)
                swapSection.pages.Add(p);

            sectionData.parentChapterData.sections.Remove(sectionData);
        }
        else
        {
            sectionData.pages.Remove(pageData);
        }

        BookEditor.ReconstructBook(lastChapterPage ? -1 : 0);
        BookEditor.SaveUndoState();

        UpdateContent(false);
    }

    BookPageData InsertNewPage()
    {
        var data = new BookPageData();
        // A new page gets an empty content cell.
        data.contentCell = new BookCellData();

        if (pageData.isSectionOpener)
            sectionData.pages.Insert(0, data);
        else
            sectionData.pages.Insert(sectionData.pages.IndexOf(pageData) + 1, data);

        return data;
    }

    void CreateButtonCallback()
    {
        InsertNewPage();
        BookEditor.ReconstructBook(1);
        BookEditor.SaveUndoState();
        UpdateContent(true);
    }

    /// <summary>
    /// Creates the title text through the language system, then places the section. On a chapter
    /// opener it goes first in the chapter with no pages. Otherwise it goes after the current
    /// section and takes every page after the current one. Example: pages [a b c d] with b current
    /// give the new section [c d] through RemoveRange(2, 2). If the current page is not in the
    /// list, IndexOf returns -1 and every page moves.
    /// </summary>
    BookSectionData InsertNewSection(string titleText = null)
    {
        var title = BookLanguageSystem.CreateNewText((titleText == null) ? BookLanguageSystem.text_section : titleText);
        BookSectionData newSection = new BookSectionData();
        newSection.contentType = BookContentType.NONE;
        newSection.titleGuid = title.guid;

        if (pageData.isChapterOpener)
        {
            pageData.parentChapterData.sections.Insert(0, newSection);
        }
        else
        {
            int myPageIndex = sectionData.pages.IndexOf(pageData);

            for (int i = myPageIndex + 1; i < sectionData.pages.Count; i++)
                newSection.pages.Add(sectionData.pages[i]);

            sectionData.pages.RemoveRange(myPageIndex + 1, sectionData.pages.Count - myPageIndex - 1);

            sectionData.parentChapterData.sections.Insert(sectionData.parentChapterData.sections.IndexOf(sectionData) + 1, newSection);
        }

        return newSection;
    }

    void CreateSectionButtonCallback()
    {
        InsertNewSection();
        BookEditor.ReconstructBook(1);
        BookEditor.SaveUndoState();
        UpdateContent(true);
    }

    void CreateTextContentButtonCallback()
    {
        // Unlike other edits, this does not refresh the toolbar; it opens the content editor on
        // the new text instead.
        sectionData.textGuid = BookData.CreateNewTextData().guid;
        BookEditor.ReconstructBook(0);
        BookEditor.SaveUndoState();

        BookEditorToolbarMain.instance.contentEditor.Open();
        BookEditorToolbarContentEditor.instance.SetContent(BookContentType.TEXT, sectionData.textGuid);
    }

    void CreateSecondContentButtonCallback()
    {
        // The creator is anchored at this button and calls back with the chosen type and id.
        BookEditorContentCreator.Open(createSecondContentButton.transform as RectTransform, CreateSecondContentCallback);
    }

    void CreateSecondContentCallback(BookContentType contentType, string contentGuid)
    {
        sectionData.contentType = contentType;
        sectionData.contentGuid = contentGuid;

        BookEditor.ReconstructBook(0);
        BookEditor.SaveUndoState();

        BookEditorToolbarMain.instance.contentEditor.Open();
        BookEditorToolbarContentEditor.instance.SetContent(contentType, contentGuid);
    }

    void EditTextContentButtonCallback()
    {
        BookEditorToolbarMain.instance.contentEditor.Open();
        BookEditorToolbarContentEditor.instance.SetContent(BookContentType.TEXT, sectionData.textGuid);
    }

    void EditSecondContentButtonCallback()
    {
        BookEditorToolbarMain.instance.contentEditor.Open();
        BookEditorToolbarContentEditor.instance.SetContent(sectionData.contentType, sectionData.contentGuid);
    }

    void OpenTextContentBrowserButtonCallBack()
    {
        BookEditorToolbarMain.instance.contentBrowser.Open();
        BookEditorToolbarContentBrowser.instance.SetContentType(BookContentType.TEXT);
    }

    void OpenSecondContentBrowserButtonCallBack()
    {
        BookEditorToolbarMain.instance.contentBrowser.Open();
        // Browses the type that UpdateContent copied from the section into the drop field.
        BookEditorToolbarContentBrowser.instance.SetContentType(secondContentDragDropField.contentType);
    }

    void ClearTextContentButtonCallBack()
    {
        sectionData.textGuid = null;
        BookEditor.ReconstructBook(0);
        BookEditor.SaveUndoState();
        UpdateContent(false);
    }

    void ClearSecondContentButtonCallBack()
    {
        sectionData.contentType = BookContentType.NONE;
        sectionData.contentGuid = null;
        BookEditor.ReconstructBook(0);
        BookEditor.SaveUndoState();
        UpdateContent(false);
    }

    public void InputChangeAnchor(string text)
    {
        if (currentlySettingContent)
            return;

        // On a section opener the anchor is written to both the page and the section. The
        // timestamp starts the delayed commit in Update.
        pageData.anchor = text;
        if (isSectionOpener)
            sectionData.anchor = text;

        lastChangeTime = Time.time;
    }

    public void InputChangeTitle(string text)
    {
        if (currentlySettingContent)
            return;

        sectionData.title = text;
        lastChangeTime = Time.time;
    }

    public void UpdateContent(bool rebuild)
    {
        // Update runs first so pageData matches the active page. If it differs, SetPageData runs
        // this method again, and the nested Update then finds no difference. Every button is
        // disabled first and enabled only by the rules below.
        Update();

        selectPreviousButton.interactable = false;
        selectNextButton.interactable = false;
        createButton.interactable = false;
        copyButton.interactable = false;
        cutButton.interactable = false;
        pasteButton.interactable = false;
        deleteButton.interactable = false;
        moveLeftButton.interactable = false;
        moveRightButton.interactable = false;

        sectionBlock.SetActive(false);

        createSectionButton.interactable = pageData != null;

        if (pageData == null) return;

        pageIndex = pageData.indexInChapter;
        chapterIndex = pageData.parentChapterData.index;
        sectionData = pageData.parentSectionData;

        // A page without a section opens the chapter. Only a page with a section can open one, and
        // the first section's opener can be neither deleted nor cut.
        isChapterOpener = sectionData == null;
        isSectionOpener = !isChapterOpener && pageData.isSectionOpener;
        bool isFirstSection = sectionData != null && isSectionOpener && sectionData.parentChapterData.sections.IndexOf(sectionData) == 0;

        int page = pageData.parentChapterData.pages.IndexOf(pageData);
        int maxPages = pageData.parentChapterData.pages.Count;

        if (!isChapterOpener)
        {
            copyButton.interactable = true;
            pasteButton.interactable = !string.IsNullOrEmpty(clipboardValues) || sectionOpenerPageInClipboard;
            deleteButton.interactable = pageData != null && !isFirstSection;
            cutButton.interactable = deleteButton.interactable;
            // page is the index in the chapter's page list. Moving left needs page above 2, and at
            // 2 it is allowed only when this page and its left neighbour both open sections.
            // Moving right needs page 2 to maxPages - 2, and at 1 it needs an opener followed by
            // an opener.
            moveLeftButton.interactable = page > 2;
            if (page == 2) moveLeftButton.interactable = pageData.isSectionOpener && BookPageView.leftPage.pageData.isSectionOpener;
            moveRightButton.interactable = page > 1 && page < maxPages - 1;
            if (page == 1) moveRightButton.interactable = pageData.isSectionOpener && BookPageView.rightPage != null && BookPageView.rightPage.pageData.isSectionOpener;
            createButton.interactable = page > 0;
        }

        selectPreviousButton.interactable = page > 0;
        selectNextButton.interactable = page < maxPages - 1;
        anchorInputField.text = pageData.anchor;

        sectionBlock.SetActive(isSectionOpener);

        if (isSectionOpener)
        {
            // The flag makes the title field's change handler ignore this write.
            currentlySettingContent = true;
            titleInputField.text = sectionData.title;
            currentlySettingContent = false;

            textContentDragDropField.contentGuid = sectionData.textGuid;
            textContentDragDropField.UpdateContent();
            secondContentDragDropField.contentType = sectionData.contentType;
            secondContentDragDropField.contentGuid = sectionData.contentGuid;
            secondContentDragDropField.UpdateContent();

            // Editing needs a text id; the second content needs both a type other than NONE and an
            // id.
            editTextContentButton.interactable = sectionData.textGuid != null;
            editSecondContentButton.interactable = (sectionData.contentType != BookContentType.NONE && sectionData.contentGuid != null);
        }
    }

    public void SetPageData(BookPageData pageData)
    {
        this.pageData = pageData;
        UpdateContent(true);
    }

    /// <summary>
    /// Follows the active page of BookPageView and commits typed edits. Example: an edit at 3.0 s
    /// is committed on the first frame after 3.5 s, and each new edit moves that deadline.
    /// </summary>
    void Update()
    {
        if (BookPageView.activePage != null && pageData != BookPageView.activePage.pageData)
            SetPageData(BookPageView.activePage.pageData);

        if (lastChangeTime > 0.0f && Time.time - lastChangeTime > 0.5f)
        {
            bool changedContent = false;

            if (sectionData != null)
                changedContent = sectionData.CleanTexts();
            if (pageData != null)
                changedContent |= pageData.CleanTexts();

            // CleanTexts reports whether it changed anything; if so, the page is reloaded so the
            // fields show the result.
            if (changedContent)
                SetPageData(BookPageView.activePage.pageData);

            BookEditor.UpdateView();
            lastChangeTime = 0.0f;

            BookEditor.SaveUndoState();
        }
    }
}
