/*
 * Builds a tree of NGUI cells from a BookCellData tree. SetCellData links the data record and this
 * cell to each other, then either recurses by creating one child cell per child record (for NONE)
 * or creates a single content prefab. Four edge flags passed down the recursion decide which sides
 * get padding. SetChildRects then splits this cell's rect among the children by their percentSize,
 * and SetRect or UpdateContent run it again down the tree. Picture, 3D scene and video content
 * also get a caption label below them. Kill releases the content and destroys the object.
 */
using UnityEngine;

public class BookCell : MonoBehaviour
{
    public BookCellData cellData;
    public UIRect uiRect;
    public BookCellHighlight highlight;
    /// <summary>
    /// Each of these flags is true when that side lies on the outer edge of the page's main cell.
    /// Such sides get no padding, so padding appears only at inner seams between cells.
    /// </summary>
    public bool touchesSideLeft;
    public bool touchesSideRight;
    public bool touchesSideBottom;
    public bool touchesSideTop;
    /// <summary>
    /// Nesting level: 0 for the page's main cell and +1 per level. The highlight uses it as its
    /// widget depth.
    /// </summary>
    public int cellDepth;

    private UILabel description;
    /// <summary>
    /// Loaded on first need and shared by every cell.
    /// </summary>
    private static GameObject cellHighlightPrefab;

    public void SetCellData(BookCellData cellData, bool touchesSideLeft, bool touchesSideRight, bool touchesSideBottom, bool touchesSideTop, int cellDepth)
    {
        this.touchesSideLeft = touchesSideLeft;
        this.touchesSideRight = touchesSideRight;
        this.touchesSideBottom = touchesSideBottom;
        this.touchesSideTop = touchesSideTop;

        // Left and bottom insets are positive and right and top are negative, so each one moves
        // its edge inward. With cellPadding 8, an inner cell is inset 8 on all sides, while a cell
        // touching the left edge gets left = 0.
        int left = touchesSideLeft ? 0 : BookLayout.cellPadding;
        int right = touchesSideRight ? 0 : -BookLayout.cellPadding;
        int bottom = touchesSideBottom ? 0 : BookLayout.cellPadding;
        int top = touchesSideTop ? 0 : -BookLayout.cellPadding;

        this.cellDepth = cellDepth;
        // The back reference lets SetChildRects reach each child's cell through
        // childData.instance, so children must be built before any layout pass.
        cellData.instance = this;
        this.cellData = cellData;
        switch (cellData.contentType)
        {
            case BookContentType.NONE:
                // NONE is a pure container: every child record gets a fresh Cell prefab, parented
                // under this cell, and is built one level deeper.
                for (int i = 0; i < cellData.children.Length; i++)
                {
                    BookCellData childData = cellData.children[i];
                    BookCell child = Object.Instantiate(ResourceSupplier.LoadGameObject("book_static/Cell")).GetComponent<BookCell>();
                    child.transform.parent = transform;
                    child.transform.localScale = Vector3.one;
                    // A horizontal split runs left to right. Only the first child keeps the left
                    // edge flag and only the last keeps the right edge flag, while top and bottom
                    // pass through. With three children: child 0 (L, false), child 1 (false,
                    // false), child 2 (false, R). A single child inherits all four flags.
                    if (cellData.horizontal)
                    {
                        if (cellData.children.Length == 1)
                            child.SetCellData(childData, touchesSideLeft, touchesSideRight, touchesSideBottom, touchesSideTop, cellDepth + 1);
                        else if (i == 0)
                            child.SetCellData(childData, touchesSideLeft, false, touchesSideBottom, touchesSideTop, cellDepth + 1);
                        else if (i == cellData.children.Length - 1)
                            child.SetCellData(childData, false, touchesSideRight, touchesSideBottom, touchesSideTop, cellDepth + 1);
                        else
                            child.SetCellData(childData, false, false, touchesSideBottom, touchesSideTop, cellDepth + 1);
                    }
                    else
                    {
                        // A vertical split stacks from the top, matching SetChildRects. Child 0
                        // keeps the top flag but loses bottom, and the last child keeps bottom but
                        // loses top.
                        if (cellData.children.Length == 1)
                            child.SetCellData(childData, touchesSideLeft, touchesSideRight, touchesSideBottom, touchesSideTop, cellDepth + 1);
                        else if (i == 0)
                            child.SetCellData(childData, touchesSideLeft, touchesSideRight, false, touchesSideTop, cellDepth + 1);
                        else if (i == cellData.children.Length - 1)
                            child.SetCellData(childData, touchesSideLeft, touchesSideRight, touchesSideBottom, false, cellDepth + 1);
                        else
                            child.SetCellData(childData, touchesSideLeft, touchesSideRight, false, false, cellDepth + 1);
                    }
                }
                break;
            // Leaf types each create their matching prefab and store the BookContent on the data
            // record rather than on this cell.
            case BookContentType.TEXT: cellData.content = Object.Instantiate(ResourceSupplier.LoadGameObject("book_static/Text")).GetComponent<BookContent>(); break;
            case BookContentType.BOX: cellData.content = Object.Instantiate(ResourceSupplier.LoadGameObject("book_static/Box")).GetComponent<BookContent>(); break;
            case BookContentType.PICTURE: cellData.content = Object.Instantiate(ResourceSupplier.LoadGameObject("book_static/Picture")).GetComponent<BookContent>(); break;
            case BookContentType.SCENE3D: cellData.content = Object.Instantiate(ResourceSupplier.LoadGameObject("book_static/Scene3D")).GetComponent<BookContent>(); break;
            case BookContentType.VIDEO: cellData.content = Object.Instantiate(ResourceSupplier.LoadGameObject("book_static/Video")).GetComponent<BookContent>(); break;
            case BookContentType.BUTTON: cellData.content = Object.Instantiate(ResourceSupplier.LoadGameObject("book_static/Button")).GetComponent<BookContent>(); break;
            case BookContentType.SLIDER: cellData.content = Object.Instantiate(ResourceSupplier.LoadGameObject("book_static/Slider")).GetComponent<BookContent>(); break;
            case BookContentType.SWITCH: cellData.content = Object.Instantiate(ResourceSupplier.LoadGameObject("book_static/Switch")).GetComponent<BookContent>(); break;
        }

        if (cellData.contentType != BookContentType.NONE)
        {
            // The content fills this cell minus the padding computed above. It gets its data only
            // after it has been anchored.
            NGUISupplier.SetAnchors(cellData.content.GetComponent<UIRect>(), uiRect, left, right, bottom, top);
            cellData.content.SetCellData(cellData);
        }
        // Only these three types get a caption. The other leaf types use the whole padded rect.
        switch (cellData.contentType)
        {
            case BookContentType.PICTURE:
            case BookContentType.SCENE3D:
            case BookContentType.VIDEO:
                AddDescription(left, right, bottom, top);
                break;
        }

        if (cellData.content != null)
        {
            // Reparenting happens after anchoring. localScale is reset because Unity keeps world
            // scale when the parent changes.
            cellData.content.transform.parent = transform;
            cellData.content.transform.localScale = Vector3.one;
        }

        // In edit mode each cell gets one overlay, sized like the content. The bookCell back
        // reference is what OnPress and the depth setter read.
        if (BookControl.editMode && highlight == null)
        {
            if (cellHighlightPrefab == null) cellHighlightPrefab = ResourceSupplier.LoadGameObject("book_static/CellHighlight");
            Transform t = Object.Instantiate(cellHighlightPrefab).transform;
            t.SetParent(transform);
            t.localScale = Vector3.one;
            highlight = t.GetComponentInChildren<BookCellHighlight>();
            NGUISupplier.SetAnchors(highlight.uiRect, uiRect, left, right, bottom, top);
            highlight.bookCell = this;
        }
    }

    private void AddDescription(int leftPadding, int rightPadding, int bottomPadding, int topPadding)
    {
        // The label is created once and reused on later calls.
        if (description == null)
        {
            description = Object.Instantiate(ResourceSupplier.LoadGameObject("book_static/CellContentDescription")).GetComponent<UILabel>();
            description.transform.parent = transform;
            description.transform.localScale = Vector3.one;
        }

        // The caption is pinned to the cell's padded bottom and sides. Its top anchor is then
        // cleared, so its height follows its text. The content's bottom is moved to the caption's
        // top (relative 1) plus contentDescriptionPadding, which shrinks the content to make room.
        NGUISupplier.SetAnchors(description, uiRect, leftPadding, rightPadding, bottomPadding, 0);
        NGUISupplier.SetTopAnchor(description, null, 0f, 0);
        BookLayout.SetUILabelFont(description, BookFontType.CELL_CONTENT_DESCRIPTION);
        NGUISupplier.SetBottomAnchor(cellData.content.GetUIRect(), description, 1f, BookLayout.contentDescriptionPadding);

        UpdateDescription();
    }

    private void UpdateDescription()
    {
        // The title and description come from the content's own data record. If that record is
        // null, the label keeps its previous text.
        switch (cellData.contentType)
        {
            case BookContentType.PICTURE:
                BookPictureData pictureData = (cellData.content as BookContentPicture).pictureData;
                if (pictureData != null)
                    description.text = CreateDescriptionString(BookLanguageSystem.text_figure, pictureData.title, pictureData.description);
                break;

            case BookContentType.SCENE3D:
                BookScene3DData scene3DData = (cellData.content as BookContentScene3D).scene3DData;
                if (scene3DData != null)
                    description.text = CreateDescriptionString(BookLanguageSystem.text_3d, scene3DData.title, scene3DData.description);
                break;

            case BookContentType.VIDEO:
                BookVideoData videoData = (cellData.content as BookContentVideo).videoData;
                if (videoData != null)
                    description.text = CreateDescriptionString(BookLanguageSystem.text_video, videoData.title, videoData.description);
                break;
        }
    }

    private string CreateDescriptionString(string type, string title, string description)
    {
        // The chapter number is shown 1-based and contentIndex is used as stored. For example,
        // chapter index 2 and contentIndex 4 give the text "<type> 3.4" before the title.
        int chapterIndex = BookData.GetChapterIndex(cellData.parentPageData.parentChapterData) + 1;
        string descriptionString = "[b][" + BookLayout.contentTypeNameColor + "]" + type + " " + chapterIndex + "." + cellData.contentIndex + "[-] " + BookLayout.textColor + title + "[/b]";
        // The description is added on a new line only when it is non-null and non-empty. The
        // trailing [-] is appended in both cases.
        if (description != null && description != string.Empty)
            descriptionString += "\n" + description;
        descriptionString += "[-]";
        return descriptionString;
    }

    /// <summary>
    /// Refreshes the caption text, then reflows the child rects.
    /// </summary>
    public void UpdateContent()
    {
        UpdateDescription();
        SetChildRects();
    }

    public void SetRect(UIRect target, float relLeft, float relRight, float relBottom, float relTop, int absLeft = 0, int absRight = 0, int absBottom = 0, int absTop = 0)
    {
        // Anchors this cell to the target, then lays out its children, so the whole subtree
        // reflows.
        NGUISupplier.SetAnchors(uiRect, target, relLeft, relRight, relBottom, relTop, absLeft, absRight, absBottom, absTop);
        SetChildRects();
    }

    public void SetChildRects()
    {
        // Running fraction of this cell already given to earlier children. If the sizes sum to 1,
        // the last child ends exactly at the far edge.
        float percentAccu = 0;
        if (cellData != null)
        {
            BookCellData childData;
            float percentSize;
            for (int i = 0; i < cellData.children.Length; i++)
            {
                childData = cellData.children[i];
                percentSize = childData.percentSize;
                // Horizontal children span [accu, accu+size] from the left at full height.
                // Vertical ones are measured down from the top: with sizes 0.3 and 0.7, child 0
                // spans bottom 0.7 to top 1 and child 1 spans 0 to 0.7. Each SetRect recurses into
                // that child's own children.
                if (cellData.horizontal)
                    childData.instance.SetRect(uiRect, percentAccu, percentAccu + percentSize, 0, 1);
                else
                    childData.instance.SetRect(uiRect, 0, 1, 1 - percentAccu - percentSize, 1 - percentAccu);
                percentAccu += percentSize;
            }
        }
    }

    public void Kill()
    {
        if (cellData != null)
        {
            // Content is released through the data record. The fields are then nulled, so a later
            // SetChildRects on this component does nothing.
            cellData.KillContent();
        }
        cellData = null;
        uiRect = null;
        Destroy(gameObject);
    }
}
