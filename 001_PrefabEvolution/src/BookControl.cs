/*
 * Starts up the book application and switches between its views. Awake turns inspector flags into
 * static modes, and Start sets the shared UI display options and then loads the project.
 * LoadProject chooses editor, external or resource-bundled data; it initialises the data, the
 * language markings and the 3D scene, creates the chapter and page views under the UI root and
 * opens chapter view. SetView is the single switch between views and records the result in the
 * static currentView, which Update reads for Escape handling. Update also hides and restores 3D
 * content around infoboxes, and ReconstructBook rebuilds from data while keeping the reader's
 * place.
 */
using UnityEngine;

public class BookControl : MonoBehaviour
{
    public static string projectName = "MyBook";
    public static bool loadExternalProject = true;
    public static BookView currentView = BookView.ChapterView;
    public static BookChapterView chapterView;
    public static BookPageView pageView;

    public static bool creatingThumbnails = false;
    private static int thumbnailCreatingChapterIndex = 0;

    public static GameObject currentBreakCommandListener;
    public static bool editMode;
    public static bool developerMode;

    public bool deletePlayerPrefs;

    public bool startEditor;
    public bool internProject;
    public bool startDeveloperMode;

    private BookContentScene3D hidden3DContent;

    private void Awake()
    {
        editMode = startEditor;
        developerMode = false;
        developerMode = startDeveloperMode;

        // External data is used unless an intern project is chosen, and edit mode forces it back
        // on: intern=false gives true, intern=true with edit=false gives false, and intern=true
        // with edit=true gives true along with the error logged below.
        loadExternalProject = !internProject || editMode;

        if (editMode && internProject)
        {
            Debug.LogErrorFormat("<size=25><color=#ff0000>Editor not allowed with intern mode. loading external project</color></size>");
        }
    }

    public static bool interactable
    {
        // True while no infobox is open, because Update sets hidden to infoboxes.Count == 0 on
        // every frame.
        get { return CoreUIInfoboxManager.instance.hidden; }
    }

    private void Start()
    {
        CoreMarker.displayType = CoreMarkerDisplayType.NONE;

        if (deletePlayerPrefs)
        {
            PlayerPrefs.DeleteAll();
        }

        CoreUIWidget.controlDisplayType = CoreUIWidgetDisplayType.Minimal;

        CoreUIWidget.informationDisplayType = CoreUIWidgetDisplayType.Minimal;

        BookLayout.Init();

        LoadProject();
    }

    private void LoadProject()
    {
        if (editMode)
        {
            BookEditor.Init();
            BookEditorToolbarMain.instance.ZoomOutButtonCallback();
            BookEditorToolbarMain.instance.ZoomOutButtonCallback();
        }
        else
        {
            if (!internProject)
            {
                BookEditor.Init();
            }
            else
            {
                // Intern projects skip the editor: the book data is deserialized directly from the
                // text resource at internBookDataPath.
                BookData.instance = XMLSupplier.DeserializeObject<BookData>(ResourceSupplier.LoadText(BookEditor.internBookDataPath), true);
            }

            // Outside edit mode the editor toolbar's parent object is switched off, so
            // BookEditorToolbarMain.instance must still exist in that mode.
            BookEditorToolbarMain.instance.transform.parent.gameObject.SetActive(false);
        }

        // Data and markings are initialised before the views are built, because Reconstruct and
        // SetView read BookData.instance.chapters.
        BookData.instance.Init();
        BookLanguageSystem.LoadMarkings();

        Book3DSceneManager.Init();

        Debug.LogFormat("<size=25><color=#00ffff><b>Loaded Book: " + BookData.instance.id + " (version " + BookData.instance.version + ")</b></color></size>");

        chapterView = (GameObject.Instantiate(ResourceSupplier.LoadGameObject("book_static/ChapterView")) as GameObject).GetComponent<BookChapterView>();
        // The view is reparented under the UI root and its local scale is then reset, because
        // assigning transform.parent keeps the world scale and can leave a different local scale.
        chapterView.transform.parent = UIDisplayInfo.root.transform;
        chapterView.transform.localScale = Vector3.one;
        pageView = (GameObject.Instantiate(ResourceSupplier.LoadGameObject("book_static/PageView")) as GameObject).GetComponent<BookPageView>();
        pageView.transform.parent = UIDisplayInfo.root.transform;
        pageView.transform.localScale = Vector3.one;

        chapterView.Reconstruct();
        // Opens on chapter 0 and, since pageIndex is 0 rather than -1, centres that chapter's
        // thumbnail scroll on its first page.
        SetView(BookView.ChapterView, 0, 0);

        BookThumbCreator.Init();

        if (editMode)
        {
            // The first undo state is saved only after everything has loaded, so undoing returns
            // to the book as it was loaded.
            BookEditor.SaveUndoState();
        }
    }

    /// <summary>
    /// Each call advances one chapter. With 3 chapters and the index at 0, the first call loads
    /// chapter 1 into the page view, the second loads chapter 2, and the third reaches 3, which is
    /// not below the count, so it hides the page view, shows the chapter view and clears
    /// creatingThumbnails.
    /// </summary>
    public static void ThumbnailCreatedCall()
    {
        if (++thumbnailCreatingChapterIndex < BookData.instance.chapters.Count)
        {
            BookPageView.SetChapterData(BookData.instance.chapters[thumbnailCreatingChapterIndex]);
        }
        else
        {
            BookPageView.Hide(true);
            BookChapterView.Hide(false);
            creatingThumbnails = false;
        }
    }

    public void Update()
    {
        if (developerMode)
        {
            if (Input.GetKeyDown(KeyCode.J))
            {
                ClipboardSupplier.CopyToClipboard(XMLSupplier.SerializeObject(BookData.instance, false));
            }
        }

        // The hidden flag still holds last frame's state. If there were no infoboxes then but
        // there are now, any active 3D content is stashed and removed from the scene.
        if (CoreUIInfoboxManager.instance.hidden)
        {
            if (CoreUIInfoboxManager.infoboxes.Count > 0)
            {
                hidden3DContent = null;
                if (Book3DSceneManager.actualContentObject != null && Book3DSceneManager.actualContentObject.isActive3D)
                {
                    hidden3DContent = Book3DSceneManager.actualContentObject;
                    Book3DSceneManager.SetContentObject(null);
                }
            }
        }
        else if (CoreUIInfoboxManager.infoboxes.Count == 0)
        {
            CoreUIInfoboxManager.instance.hidden = true;
            if (hidden3DContent != null && Book3DSceneManager.actualContentObject == null)
            {
                Book3DSceneManager.SetContentObject(hidden3DContent);
            }
        }

        // Keeps hidden equal to "no infobox open" on every frame, which both branches above depend
        // on one frame later.
        CoreUIInfoboxManager.instance.hidden = CoreUIInfoboxManager.infoboxes.Count == 0;

        Book3DBaseControl.aBookElementIsBeeingZoomed = BookInteractionElement.zoomingElement != null;


        // Escape closes whatever the current view shows; in chapter view it quits. The break
        // listener is notified afterwards in every view.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (currentView)
            {
                case BookView.ChapterView:
                    // quit application here
                    Application.Quit();
                    break;
                case BookView.PageView:
                    BookToolbar.instance.pageViewContent.CloseButtonClick();
                    break;
                case BookView.Sketch:
                    BookToolbar.instance.sketchContent.CloseButtonClick();
                    break;
                case BookView.Marking:
                    BookToolbar.instance.markingContent.CloseButtonClick();
                    break;
                case BookView.Inner_Content:
                    if (BookContentDescription.currentContentDescription != null)
                    {
                        BookContentDescription.currentContentDescription.Close();
                    }
                    break;
                default:
                    break;
            }

            if (currentBreakCommandListener != null)
            {
                // Unity's SendMessage calls a method named BreakCommand on the listener object's
                // components.
                currentBreakCommandListener.SendMessage("BreakCommand");
            }
        }
    }

    /// <summary>
    /// An index of -1 means "leave unchanged". currentView is assigned only after the switch, so
    /// the cases can still read the view being left.
    /// </summary>
    public static void SetView(BookView type, int chapterIndex = -1, int pageIndex = -1)
    {
        Debug.LogFormat("<size=15><color=#00ffff>Switching to View: " + type + "</color></size>");
        switch (type)
        {
            case BookView.ChapterView:
                BookToolbar.Hide(type);
                BookChapterView.Hide(false);
                BookPageView.Hide(true);

                // 3d widget
                Book3DSceneManager.SetContentObject(null);

                BookTextData.SetCurrentMarking(null);

                if (chapterIndex != -1)
                {
                    BookChapterView.SetActiveChapter(chapterIndex, false);
                }

                if (pageIndex != -1)
                {
                    // pageIndex is an index into the active chapter's pages, so it must be valid
                    // for the chapter selected just above.
                    BookChapterView.activeChapter.CenterThumbScollViewToPage(BookChapterView.activeChapter.chapterData.pages[pageIndex], true, false);
                }
                break;
            case BookView.PageView:
                BookToolbar.Hide(type);
                if (!BookPageThumb.animationToFullscreenInProgress)
                {
                    BookChapterView.Hide(true);
                }

                // The ignore flag is raised only while the page view is being shown, which stops
                // centre-on-child handling during that call.
                AdvancedUICenterOnChild.ignore = true;

                BookPageView.Hide(false);

                AdvancedUICenterOnChild.ignore = false;

                if (chapterIndex != -1)
                {
                    BookPageView.SetChapterData(BookData.instance.chapters[chapterIndex]);
                    if (chapterIndex != BookChapterView.activeChapterIndex)
                    {
                        BookChapterView.SetActiveChapter(chapterIndex, false);
                    }
                }

                if (pageIndex != -1)
                {
                    BookPageView.SetActivePage(pageIndex, false);
                }

                // currentView still holds the previous view here, so the page's sketch control is
                // shown only when returning from Inner_Content.
                if (currentView == BookView.Inner_Content)
                {
                    BookPageView.activePage.sketchControl.Show();
                }
                break;
            case BookView.Inner_Content:
                BookToolbar.Hide(type);
                BookTextData.SetCurrentMarking(null);
                break;
            case BookView.Marking:
                BookToolbar.SetContent(type);
                BookToolbar.Show();
                BookToolbarMarkingContent.instance.ShowNote();
                break;
            case BookView.Sketch:
                BookToolbar.SetContent(type);
                break;
            default:
                break;
        }

        currentView = type;

        // In edit mode the editor toolbar follows every view change, if the toolbar exists.
        if (editMode && BookEditorToolbarMain.instance != null)
        {
            BookEditorToolbarMain.instance.SetView(type);
            BookEditorToolbarMain.instance.UpdateContent();
        }
    }

    /// <summary>
    /// Rebuilds all runtime state from the data and then reopens the same place, shifted by
    /// viewChangeDelta. In page view at page 4 with delta -1, it reopens page 3 of the same
    /// chapter. Views other than chapter and page view are not restored.
    /// </summary>
    public static void ReconstructBook(int viewChangeDelta = 0)
    {
        // 3d widget
        Book3DSceneManager.SetContentObject(null);

        // The position is captured before ResetAllNonDataValues, which clears runtime links such
        // as parentChapterData that these lookups read.
        int chapterIndex = -1;
        int pageIndex = -1;
        BookChapterData chapterData = null;
        switch (currentView)
        {
            case BookView.ChapterView:
                chapterData = BookChapterView.activeChapter.chapterData;
                chapterIndex = BookChapterView.activeChapterIndex;
                break;
            case BookView.PageView:
                chapterData = BookPageView.activePage.pageData.parentChapterData;
                pageIndex = BookPageView.activePageIndex;
                break;
            default:
                break;
        }

        BookData.ResetAllNonDataValues();
        BookData.instance.Init();
        BookChapterView.instance.Reconstruct();

        switch (currentView)
        {
            case BookView.ChapterView:
                BookChapterView.SetActiveChapter(chapterIndex + viewChangeDelta, false);
                break;
            case BookView.PageView:

                // The chapter is kept as a reference to its data object and handed back to the
                // page view once Init has rebuilt its pages.
                if (chapterData != null)
                {
                    BookPageView.SetChapterData(chapterData);
                    BookPageView.SetActivePage(pageIndex + viewChangeDelta, false);
                }

                break;
            default:
                break;
        }
    }
}
