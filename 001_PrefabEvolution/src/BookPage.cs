/*
 * Full-screen view of one BookPageData. SetPageData links the data and the view to each other.
 * BuildContent builds the main cell tree, adds a section head, page head or chapter-opener header,
 * fits the main cell between them and assigns panel depths. UpdateContent refreshes text, and
 * Update defers it after unhiding and fires a one-shot screenshot callback. Click switches to a
 * neighbour page from the side margins, and Kill tears down the cell tree and unlinks the data.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class BookPage : BookInteractionElement
{
    public BookPageData pageData;
    public UITexture background;
    public BookCell mainContentCell;
    public UILabel pageNumber;

    private BookSectionHead bookSectionHead;
    private BookPageHead bookPageHead;
    private bool buildingPageForScreenShot;
    private int buildingPageForScreenShotDuration;
    public Action buildingCompleteCallBack;
    public BookContentScene3D scene3DContent;
    private bool isHidden;
    public BookPageSketchControl sketchControl;
    /// <summary>
    /// -1 means idle. Hide(false) sets it to 2, and Update then calls UpdateContent on the second
    /// frame.
    /// </summary>
    private int rebuildAfterUnhide = -1;

    void OnDisable()
    {
        // When the page goes inactive, its 3D content is detached from the scene manager if that
        // content is the one currently shown.
        if (scene3DContent != null)
        {
            scene3DContent.RemoveSwipeContainer();
            if (Book3DSceneManager.actualContentObject == scene3DContent)
                Book3DSceneManager.SetContentObject(null);
        }
    }

    public void SetPageData(BookPageData pageData)
    {
        pageData.instance = this;
        this.pageData = pageData;
        UpdateBackground();
    }

    public void UpdateBackground()
    {
        // Chapter openers show the chapter's picture. All other pages show BookLayout.whiteSpace.
        background.mainTexture = pageData.isChapterOpener ? BookData.GetPictureDataByGuid(pageData.parentChapterData.pictureGuid).picture : BookLayout.whiteSpace;
    }

    public override int SetBaseDepth(int baseDepth)
    {
        // Takes the next free depth from the base class. If the base returns 10 and a section head
        // exists: head 10, content cell 12. With a page head instead: content 11, head 10. The
        // method returns 11 in both cases.
        baseDepth = base.SetBaseDepth(baseDepth);

        if (bookSectionHead != null)
            bookSectionHead.GetComponent<UIPanel>().depth = baseDepth++;
        if (pageData.contentCell != null)
            pageData.contentCell.SetBaseDepth(baseDepth + 1);
        if (bookPageHead != null)
            bookPageHead.GetComponent<UIPanel>().depth = baseDepth++;

        return baseDepth;
    }

    public void GoBackToChapterView(bool goUnFullScreen)
    {
        BookTextData.SetCurrentMarking(null);

        sketchControl.boxCollider.enabled = false;

        // Removes this page from the active hierarchy before the view switch, so it stops taking
        // part once chapter view is showing.
        if (activeElementHierarchy.Contains(this))
            activeElementHierarchy.Remove(this);
        BookControl.SetView(BookView.ChapterView, pageData.parentChapterData.index, pageData.indexInChapter);

        // The swap flag is turned off only for this call, so GoFullscreen does not jump back to
        // this page. It is restored right after.
        pageData.thumbInstance.swapToPageOnFullscreen = false;
        pageData.thumbInstance.GoFullscreen(true);
        pageData.thumbInstance.swapToPageOnFullscreen = true;
        if (goUnFullScreen) pageData.thumbInstance.GoUnFullscreen(false);
    }

    /// <summary>
    /// Hands a gesture that is in progress to the page's thumbnail: every touch and zoom reference,
    /// plus NGUI's current press target, is pointed at the thumbnail so the pinch continues there.
    /// </summary>
    public override void SnapToFingers()
    {
        GoBackToChapterView(false);
        zoomingElement = pageData.thumbInstance;
        touch1Element = pageData.thumbInstance;
        touch2Element = pageData.thumbInstance;
        UICamera.currentTouch.pressed = pageData.thumbInstance.gameObject;
        pageData.thumbInstance.SnapToFingers();
    }

    public override void Awake()
    {
        base.Awake();
        clickNotify = this;
    }

    public void Activate3DContent()
    {
        if (scene3DContent != null)
            scene3DContent.HideContent(false);
        Book3DSceneManager.SetContentObject(scene3DContent);
    }

    public void BuildContent()
    {
        // Existing child instances are killed first, so a rebuild does not stack duplicate cells.
        if (mainContentCell.cellData != null)
            foreach (BookCellData child in mainContentCell.cellData.children)
                child.KillInstance();

        if (pageData.contentCell != null)
        {
            // The main cell counts as touching all four sides, so it adds no inner padding. The
            // page margins come from the anchors set below.
            mainContentCell.SetCellData(pageData.contentCell,
                true,
                true,
                true,
                true,
                0);
        }

        // BuildContent creates at most one head: section openers get a section head, other
        // non-chapter-opener pages get a page head, and chapter openers get neither. Both vertical
        // anchors sit on the top edge, moved down by the top margin.
        if (pageData.parentSectionData != null && pageData.isSectionOpener)
        {
            bookSectionHead = Object.Instantiate(ResourceSupplier.LoadGameObject("book_static/SectionHead")).GetComponent<BookSectionHead>();
            bookSectionHead.transform.parent = transform;
            bookSectionHead.transform.localScale = Vector3.one;
            bookSectionHead.SetSectionData(pageData.parentSectionData);

            NGUISupplier.SetAnchors(bookSectionHead.GetComponent<UIRect>(),
                uiRect,
                0, 1, 1, 1,
                BookLayout.mainCellPaddingLeft,
                -BookLayout.mainCellPaddingRight,
                -BookLayout.mainCellPaddingTop,
                -BookLayout.mainCellPaddingTop);
        }
        else if (!pageData.isChapterOpener)
        {
            bookPageHead = Object.Instantiate(ResourceSupplier.LoadGameObject("book_static/PageHead")).GetComponent<BookPageHead>();
            bookPageHead.transform.parent = transform;
            bookPageHead.transform.localScale = Vector3.one;
            bookPageHead.SetSectionData(pageData.parentSectionData);

            NGUISupplier.SetAnchors(bookPageHead.GetComponent<UIRect>(),
                uiRect,
                0, 1, 1, 1,
                BookLayout.mainCellPaddingLeft,
                -BookLayout.mainCellPaddingRight,
                -BookLayout.mainCellPaddingTop,
                -BookLayout.mainCellPaddingTop);
        }

        if (bookSectionHead != null)
        {
            // These anchors are set directly instead of through SetRect, so SetChildRects must be
            // called afterwards. The top is then moved to cellPadding below the section title.
            NGUISupplier.SetAnchors(mainContentCell.uiRect,
                uiRect,
                0, 1, 0, 1,
                BookLayout.mainCellPaddingLeft,
                -BookLayout.mainCellPaddingRight,
                BookLayout.mainCellPaddingBottom,
                -BookLayout.mainCellPaddingTop);
            NGUISupplier.SetTopAnchor(mainContentCell.uiRect,
                bookSectionHead.sectionTitle,
                0,
                -BookLayout.cellPadding);
            mainContentCell.SetChildRects();
        }
        else if (bookPageHead != null)
        {
            NGUISupplier.SetAnchors(mainContentCell.uiRect,
                uiRect,
                0, 1, 0, 1,
                BookLayout.mainCellPaddingLeft,
                -BookLayout.mainCellPaddingRight ,
                BookLayout.mainCellPaddingBottom,
                -BookLayout.mainCellPaddingTop);
            // Below a page head the gap to the top line is twice cellPadding.
            NGUISupplier.SetTopAnchor(mainContentCell.uiRect,
                bookPageHead.topLine,
                0,
                -BookLayout.cellPadding * 2);
            mainContentCell.SetChildRects();
        }
        else
        {
            mainContentCell.SetRect(uiRect,
                0, 1, 0, 1,
                BookLayout.mainCellPaddingLeft,
                -BookLayout.mainCellPaddingRight,
                BookLayout.mainCellPaddingBottom,
                -BookLayout.mainCellPaddingTop);
        }

        // Cached for Activate3DContent and OnDisable. It stays null when the page has no content
        // cell.
        scene3DContent = mainContentCell.cellData != null ? mainContentCell.cellData.GetScene3DContent() : null;

        if (pageData.isChapterOpener)
        {
            BookChapterHead chapterHead = Object.Instantiate(ResourceSupplier.LoadGameObject("book_static/ChapterHead")).GetComponent<BookChapterHead>();
            chapterHead.transform.parent = transform;
            chapterHead.transform.localScale = Vector3.one;
            chapterHead.SetChapterData(pageData.parentChapterData);
            // The chapter head reuses the main cell's absolute margins. The title's bottom is
            // pinned at 58% of the page height.
            NGUISupplier.SetAnchors(chapterHead.GetComponent<UIRect>(),
                uiRect,
                0, 1, 1, 1,
                mainContentCell.uiRect.leftAnchor.absolute,
                mainContentCell.uiRect.rightAnchor.absolute,
                mainContentCell.uiRect.topAnchor.absolute,
                mainContentCell.uiRect.topAnchor.absolute);
            chapterHead.chapterTitle.bottomAnchor.Set(transform, 0.58f, 0);

            pageNumber.gameObject.SetActive(false);

            UILabel chapterOpenerDescription = null;
            chapterOpenerDescription = Object.Instantiate(ResourceSupplier.LoadGameObject("book_static/ChapterOpenerDescription")).GetComponent<UILabel>();
            chapterOpenerDescription.transform.parent = transform;
            chapterOpenerDescription.transform.localScale = Vector3.one;
            // The description occupies the left 40% of the page. Its top anchor is cleared, so it
            // grows upward from the bottom margin with its text.
            NGUISupplier.SetAnchors(chapterOpenerDescription,
                uiRect,
                0, 0.4f, 0, 1,
                mainContentCell.uiRect.leftAnchor.absolute,
                mainContentCell.uiRect.leftAnchor.absolute,
                mainContentCell.uiRect.bottomAnchor.absolute,
                mainContentCell.uiRect.bottomAnchor.absolute);
            chapterOpenerDescription.topAnchor.target = null;
            chapterOpenerDescription.topAnchor.rect = null;
            chapterOpenerDescription.text = BookData.GetPictureDataByGuid(pageData.parentChapterData.pictureGuid).description;
            // The main cell is re-anchored to fill the space between the chapter title and the top
            // of the description.
            mainContentCell.uiRect.topAnchor.target = chapterHead.chapterTitle.transform;
            mainContentCell.uiRect.topAnchor.relative = 0;
            mainContentCell.uiRect.topAnchor.absolute = 0;
            if (chapterOpenerDescription != null)
            {
                mainContentCell.uiRect.bottomAnchor.target = chapterOpenerDescription.transform;
                mainContentCell.uiRect.bottomAnchor.relative = 1;
                mainContentCell.uiRect.bottomAnchor.absolute = 0;
            }
        }

        // Run again so the newly created heads get their panel depths.
        SetBaseDepth(baseDepth);
    }

    public void LoadTextures()
    {
        UpdateBackground();
        if (pageData.contentCell != null)
        {
            pageData.contentCell.LoadTextures();
        }
    }

    public void UpdateContent()
    {
        if (pageData.contentCell != null)
            pageData.contentCell.UpdateContent();
        if (bookSectionHead != null)
            bookSectionHead.UpdateContent();
        if (bookPageHead != null)
            bookPageHead.UpdateContent();

        // pageNum is zero-based, so a value of 0 displays as "1".
        pageNumber.text = "" + (pageData.pageNum + 1);
        BookLayout.SetUILabelFont(pageNumber, BookFontType.PAGE_NUMBER);
    }

    public void BuildPageForScrenshot()
    {
        // The counter reaches 1 on the first Update, so the callback fires one frame later. It is
        // cleared afterwards, so it runs only once.
        buildingPageForScreenShot = true;
        buildingPageForScreenShotDuration = 0;
    }

    public void Hide(bool value)
    {
        // The sketch collider is disabled both when hiding and when showing. State changes only on
        // an actual transition, and hiding cancels a pending screenshot build.
        sketchControl.boxCollider.enabled = false;
        gameObject.SetActive(!value);
        if (value && !isHidden)
        {
            isHidden = true;
            buildingPageForScreenShot = false;
            sketchControl.Hide();
        }
        if (!value && isHidden)
        {
            rebuildAfterUnhide = 2;
            isHidden = false;
        }
    }

    public override void Update()
    {
        base.Update();
        if (buildingPageForScreenShot)
        {
            if (++buildingPageForScreenShotDuration == 1)
            {
                buildingPageForScreenShot = false;
                if (buildingCompleteCallBack != null)
                {
                    buildingCompleteCallBack();
                    buildingCompleteCallBack = null;
                }
            }
        }

        // Counts down from 2 while the page is active, then refreshes the content once and returns
        // the counter to idle (-1).
        if (rebuildAfterUnhide > 0)
        {
            rebuildAfterUnhide--;
            if (rebuildAfterUnhide == 0)
            {
                rebuildAfterUnhide = -1;
                UpdateContent();
            }
        }
    }

    public override void Kill()
    {
        // Tears down the cell tree and clears the data's back link before the base cleanup and
        // Destroy.
        if(mainContentCell != null)
            mainContentCell.Kill();
        if (pageData != null)
        {
            pageData.instance = null;
        }
        pageData = null;

        base.Kill();
        Destroy(gameObject);
    }

    public override void ResolutionChange(CoreEvent e)
    {
        uiPanel.SetRect(0, 0, UIDisplayInfo.screenWidth, UIDisplayInfo.screenHeight);
        (GetComponent<Collider>() as BoxCollider).size = UIDisplayInfo.screenDimensions;
        // Scales the background to cover the screen while keeping its aspect ratio. A 2000x1000
        // texture (ratio 2) on a 1024x768 screen (ratio 1.33) becomes 1536x768.
        if (background.mainTexture != null)
        {
            float ratio = 1f * background.mainTexture.width / background.mainTexture.height;
            if (ratio > UIDisplayInfo.screenRatio)
                background.SetDimensions(Mathf.CeilToInt(ratio * UIDisplayInfo.screenHeight), UIDisplayInfo.screenHeight);
            else
                background.SetDimensions(UIDisplayInfo.screenWidth, Mathf.CeilToInt(UIDisplayInfo.screenWidth / ratio));
        }
        // Offsets the background by half the screen width to the left and half the height up from
        // the centre.
        background.transform.localPosition = new Vector3(-UIDisplayInfo.screenWidth * 0.5f, UIDisplayInfo.screenHeight * 0.5f);
    }

    public override void Click()
    {
        bool switchTo = false;
        Vector2 mousePos = NGUISupplier.GetMousePosition();
        // Taps inside the left or right page margin switch to the neighbour page, if there is one.
        // Any other tap toggles the toolbar.
        if (mousePos.x < BookLayout.mainCellPaddingLeft && BookPageView.leftPage != null)
        {
            BookPageView.SetActivePage(BookPageView.leftPage.pageData, true);
            switchTo = true;
        }
        else if (mousePos.x > UIDisplayInfo.screenWidth - BookLayout.mainCellPaddingRight && BookPageView.rightPage != null)
        {
            BookPageView.SetActivePage(BookPageView.rightPage.pageData, true);
            switchTo = true;
        }
        if (!switchTo)
        {
            BookToolbar.Switch();
        }
    }
}
