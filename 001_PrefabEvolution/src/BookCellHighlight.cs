/*
 * Edit-mode selection overlay for one cell, showing either an active or an inactive sprite. The
 * static activeHighlight holds the selected overlay. Pressing a cell selects it and hands its data
 * to the cell editor. On a section-opener page it instead clears the selection, switches pages if
 * needed and opens the page editor.
 */
using UnityEngine;

public class BookCellHighlight : MonoBehaviour
{
    public static BookCellHighlight activeHighlight;
    private bool _active = false;

    public UIRect uiRect;
    public UIWidget widget;
    public UISprite inactiveSprite;
    public UISprite activeSprite;
    public BookCell bookCell;

    private void Start()
    {
        active = false;
    }

    public bool active
    {
        get { return _active; }
        set
        {
            // Only one highlight is active at a time. Deactivating the previous one first keeps
            // the static activeHighlight consistent. It is reassigned only when value is true.
            if (value && activeHighlight != null)
                activeHighlight.active = false;
            if (value)
                activeHighlight = this;
            _active = value;
            activeSprite.enabled = value;
            inactiveSprite.enabled = !value;
            // Deeper cells get a higher widget depth than their parents.
            widget.depth = bookCell.cellDepth;
        }
    }

    public void OnPress(bool pressed)
    {
        if (pressed)
        {
            // Cells on section-opener pages cannot be selected. A press there switches editing to
            // the page instead.
            if (bookCell.cellData.parentPageData.isSectionOpener)
            {
                if (activeHighlight != null)
                    activeHighlight.active = false;
                // Cleared separately because the setter only reassigns activeHighlight when the
                // value is true.
                activeHighlight = null;
                if (bookCell.cellData.parentPageData != BookPageView.activePage.pageData)
                    BookPageView.SetActivePage(bookCell.cellData.parentPageData, true);
                BookEditorToolbarCellEditor.instance.SetCellData(null);
                BookEditorToolbarMain.instance.pageEditor.Open();
                BookEditorToolbarMain.instance.cellEditor.Close();
            }
            else
            {
                active = true;
                BookEditorToolbarCellEditor.instance.SetCellData(bookCell.cellData);
            }
        }
    }
}
