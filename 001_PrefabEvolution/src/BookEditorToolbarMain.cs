/*
 * Main editor toolbar. On wake it wires each button to its action and stores itself in the static
 * instance that other toolbars use. Its callbacks pass save, undo, redo and rebuild requests to
 * BookEditor, open the sub-toolbars and switch between chapter view and page view. UpdateContent
 * refreshes button states from BookEditor and BookControl and runs after each view switch. SetView
 * shows only the button groups that belong to the given view.
 */
using UnityEngine;

public class BookEditorToolbarMain : BookEditorContainer
{
    public static BookEditorToolbarMain instance;

    public Camera nGUICamera;

    public CoreUIIconButton zoomInButton;
    public CoreUIIconButton zoomOutButton;

    public CoreUIIconButton refreshButton;
    public CoreUIIconButton previewButton;

    public CoreUIIconButton saveButton;
    public CoreUIIconButton undoButton;
    public CoreUIIconButton redoButton;
    public CoreUIIconButton switchViewButton;

    public CoreUIIconButton cellEditorButton;
    public CoreUIIconButton contentBrowserButton;
    public CoreUIIconButton contentEditorButton;
    public CoreUIIconButton mediaBrowserButton;
    public CoreUIIconButton pageEditorButton;
    public CoreUIIconButton chapterEditorButton;

    public BookEditorToolbar cellEditor;
    public BookEditorToolbar contentBrowser;
    public BookEditorToolbar contentEditor;
    public BookEditorToolbar mediaBrowser;
    public BookEditorToolbar pageEditor;
    public BookEditorToolbar chapterEditor;

    public GameObject chapterGroup;
    public GameObject pageGroup;
    public GameObject cellGroup;

    public CoreUIIconButton deletePlayerPrefsButton;

    /// <summary>
    /// Callbacks are assigned here, so every button reference must be set before the object wakes.
    /// The preview button starts disabled.
    /// </summary>
    void Awake()
    {
        instance = this;
        rectTransform = GetComponent<RectTransform>();

        zoomInButton.callbackFunction = ZoomInButtonCallback;
        zoomOutButton.callbackFunction = ZoomOutButtonCallback;

        refreshButton.callbackFunction = RefreshButtonCallback;
        previewButton.callbackFunction = PreviewButton;

        saveButton.callbackFunction = SaveButtonCallback;
        undoButton.callbackFunction = UndoButtonCallback;
        redoButton.callbackFunction = RedoButtonCallback;
        switchViewButton.callbackFunction = SwitchViewButtonCallback;

        cellEditorButton.callbackFunction = CellEditorButtonCallback;
        contentBrowserButton.callbackFunction = ContentBrowserButtonCallback;
        contentEditorButton.callbackFunction = ContentEditorButtonCallback;
        mediaBrowserButton.callbackFunction = MediaBrowserButtonCallback;
        pageEditorButton.callbackFunction = PageEditorButtonCallback;
        chapterEditorButton.callbackFunction = ChapterEditorButtonCallback;

        previewButton.interactable = false;
        // Removes every key from Unity's PlayerPrefs.
        deletePlayerPrefsButton.callbackFunction = () => PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// MoveTowards steps the orthographic size by 0.5 toward 1 and stops there; a smaller size
    /// zooms in. Example: 2.2 goes to 1.7, then 1.2, then 1.0, where it stays.
    /// </summary>
    public void ZoomInButtonCallback()
    {
        nGUICamera.orthographicSize = Mathf.MoveTowards(nGUICamera.orthographicSize, 1.0f, 0.50f);
    }

    /// <summary>
    /// Same stepping, toward an upper bound of 3.
    /// </summary>
    public void ZoomOutButtonCallback()
    {
        nGUICamera.orthographicSize = Mathf.MoveTowards(nGUICamera.orthographicSize, 3.0f, 0.50f);
    }

    void RefreshButtonCallback()
    {
        BookEditor.ReconstructBook(0);
    }

    void PreviewButton()
    {

    }

    void SaveButtonCallback()
    {
        BookEditor.Save();
    }

    void UndoButtonCallback()
    {
        BookEditor.DoUndo();
    }

    void RedoButtonCallback()
    {
        BookEditor.DoRedo();
    }

    /// <summary>
    /// From chapter view it opens the page that the page editor last recorded in its static
    /// indices. From page view it opens the chapter of the active page, with page index -1. In any
    /// other view nothing switches, but the buttons still refresh.
    /// </summary>
    void SwitchViewButtonCallback()
    {
        switch (BookControl.currentView)
        {
            case BookView.ChapterView:
                BookControl.SetView(BookView.PageView, BookEditorToolbarPageEditor.chapterIndex, BookEditorToolbarPageEditor.pageIndex);
                break;
            case BookView.PageView:
                BookControl.SetView(BookView.ChapterView, BookPageView.activePage.pageData.parentChapterData.index, -1);
                break;
        }
        UpdateContent();
    }

    void CellEditorButtonCallback()
    {
        cellEditor.Open();
        BookEditorToolbarCellEditor.instance.UpdateContent(true);
    }

    void ContentBrowserButtonCallback()
    {
        contentBrowser.Open();
        BookEditorToolbarCellEditor.instance.UpdateContent(true);
    }

    void ContentEditorButtonCallback()
    {
        contentEditor.Open();
        BookEditorToolbarContentEditor.instance.UpdateContent(true);
    }

    void PageEditorButtonCallback()
    {
        pageEditor.Open();
        BookEditorToolbarPageEditor.instance.UpdateContent(true);
    }

    void ChapterEditorButtonCallback()
    {
        chapterEditor.Open();
        BookEditorToolbarChapterEditor.instance.UpdateContent(true);
    }

    void MediaBrowserButtonCallback()
    {
        mediaBrowser.Open();
    }

    /// <summary>
    /// Save is enabled only while there are unsaved changes. The switch-view icon is turned 180
    /// degrees in page view.
    /// </summary>
    public void UpdateContent()
    {
        saveButton.interactable = BookEditor.unsavedChangesMade;
        switchViewButton.image.transform.localEulerAngles = Vector3.forward * ((BookControl.currentView == BookView.PageView) ? 180f : 0);
        undoButton.interactable = BookEditor.undoPossible;
        redoButton.interactable = BookEditor.redoPossible;
    }

    /// <summary>
    /// All three groups are hidden first, so a view other than chapter or page leaves none visible.
    /// Entering chapter view closes the page and cell editors; entering page view closes the
    /// chapter editor.
    /// </summary>
    public void SetView(BookView view)
    {
        chapterGroup.SetActive(false);
        pageGroup.SetActive(false);
        cellGroup.SetActive(false);
        switch (view)
        {
            case BookView.ChapterView:
                pageEditor.Close();
                cellEditor.Close();
                chapterGroup.SetActive(true);
                break;
            case BookView.PageView:
                chapterEditor.Close();
                pageGroup.SetActive(true);
                cellGroup.SetActive(true);
                break;
        }
    }
}
