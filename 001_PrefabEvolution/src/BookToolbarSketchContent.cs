/*
 * Forwards sketch toolbar clicks to the active BookPageSketchControl and mirrors that control's
 * state back into the toolbar widgets. Each click handler null-checks the static
 * currentSketchControl, makes one call on it, and then runs UpdateButtons so the widgets follow
 * the change. When lines are selected, UpdateButtons shows which colors, opacities and styles the
 * selection contains; otherwise it shows the last used drawing settings. Show turns draw mode off
 * and records an undo state, Hide returns the control to idle, and Update draws a selection ring
 * under the pointer while the control is selecting.
 */
using UnityEngine;
using UnityEngine.UI;

public class BookToolbarSketchContent : BookToolbarContent  {
    /// <summary>
    /// Set in Awake to the toolbar that awoke most recently; nothing in this class clears it.
    /// </summary>
    public static BookToolbarSketchContent instance;

    public Button undoButton;
    public Button redoButton;

    public Image drawButtonSelection;
    public Image selectButtonSelection;

    public Button deseleteButton;
    public Button deleteButton;
    public Button clearButton;

    /// <summary>
    /// Highlight images for the six color buttons; colorN matches color index N-1 in both the click
    /// handlers and UpdateButtons.
    /// </summary>
    public Image color1ButtonSelection;
    public Image color2ButtonSelection;
    public Image color3ButtonSelection;
    public Image color4ButtonSelection;
    public Image color5ButtonSelection;
    public Image color6ButtonSelection;

    /// <summary>
    /// Opacity type 0 is opaque and 1 is transparent; style 0 is soft and 1 is hard, matching the
    /// click handlers below.
    /// </summary>
    public Image opaqueButtonSelection;
    public Image transparentButtonSelection;
    public Image softButtonSelection;
    public Image hardButtonSelection;

    /// <summary>
    /// The slider's 0..1 value maps linearly onto line thickness 0.005..0.1, and the thumb is
    /// hidden when sharedSelectionThickness reports -1.
    /// </summary>
    public Slider sizeSlider;
    public Image sizeSliderThumb;
    /// <summary>
    /// Ring shown at the pointer during selection; Update sizes it to twice
    /// BookPageSketchControl.selectionRadius.
    /// </summary>
    public RectTransform selectionRadiusImage;

    /// <summary>
    /// Snapshot of currentSketchControl, taken at the start of each UpdateButtons call.
    /// </summary>
    private BookPageSketchControl sketchControl;

    /// <summary>
    /// Idles the control first, then saves the sketch data and returns the book to page view; the
    /// save runs even when no sketch control is active.
    /// </summary>
    public void CloseButtonClick() {
        if (BookPageSketchControl.currentSketchControl != null) {
            BookPageSketchControl.currentSketchControl.SetIdleMode();
        }
        BookSketchData.SaveData();
        BookControl.SetView(BookView.PageView);
    }

    /// <summary>
    /// After undo or redo, UpdateButtons re-reads undoPossible and redoPossible to enable or grey
    /// out the two buttons.
    /// </summary>
    public void UndoButtonClick() {
        if (BookPageSketchControl.currentSketchControl != null) {
            BookPageSketchControl.currentSketchControl.DoUndo();
        }
        UpdateButtons();
    }

    public void RedoButtonClick() {
        if (BookPageSketchControl.currentSketchControl != null) {
            BookPageSketchControl.currentSketchControl.DoRedo();
        }
        UpdateButtons();
    }

    /// <summary>
    /// Passes true to SetDrawMode, whereas Show passes false when the toolbar opens.
    /// </summary>
    public void DrawButtonClick() {
        if (BookPageSketchControl.currentSketchControl != null) {
            BookPageSketchControl.currentSketchControl.SetDrawMode(true);
        }
        UpdateButtons();
    }

    public void SelectButtonClick() {
        if (BookPageSketchControl.currentSketchControl != null) {
            BookPageSketchControl.currentSketchControl.SetSelectionMode();
        }
        UpdateButtons();
    }

    /// <summary>
    /// Deselect and Delete act on the current selection; UpdateButtons makes both buttons
    /// non-interactable when no lines are selected.
    /// </summary>
    public void DeselectButtonClick() {
        if (BookPageSketchControl.currentSketchControl != null) {
            BookPageSketchControl.currentSketchControl.Deselect(true);
        }
        UpdateButtons();
    }

    public void DeleteButtonClick() {
        if (BookPageSketchControl.currentSketchControl != null) {
            BookPageSketchControl.currentSketchControl.DeleteSelected();
        }
        UpdateButtons();
    }

    public void ClearButtonClick() {
        if (BookPageSketchControl.currentSketchControl != null) {
            BookPageSketchControl.currentSketchControl.ClearAll();
        }
        UpdateButtons();
    }

    /// <summary>
    /// Color buttons 1 to 6 pass indices 0 to 5 to SetSharedColorIndex, and their highlight images
    /// are refreshed afterwards by UpdateButtons.
    /// </summary>
    public void Color1ButtonClick() {
        if (BookPageSketchControl.currentSketchControl != null) {
            BookPageSketchControl.currentSketchControl.SetSharedColorIndex(0);
        }
        UpdateButtons();
    }

    public void Color2ButtonClick() {
        if (BookPageSketchControl.currentSketchControl != null) {
            BookPageSketchControl.currentSketchControl.SetSharedColorIndex(1);
        }
        UpdateButtons();
    }

    public void Color3ButtonClick() {
        if (BookPageSketchControl.currentSketchControl != null) {
            BookPageSketchControl.currentSketchControl.SetSharedColorIndex(2);
        }
        UpdateButtons();
    }

    public void Color4ButtonClick() {
        if (BookPageSketchControl.currentSketchControl != null) {
            BookPageSketchControl.currentSketchControl.SetSharedColorIndex(3);
        }
        UpdateButtons();
    }

    public void Color5ButtonClick() {
        if (BookPageSketchControl.currentSketchControl != null) {
            BookPageSketchControl.currentSketchControl.SetSharedColorIndex(4);
        }
        UpdateButtons();
    }

    public void Color6ButtonClick() {
        if (BookPageSketchControl.currentSketchControl != null) {
            BookPageSketchControl.currentSketchControl.SetSharedColorIndex(5);
        }
        UpdateButtons();
    }

    public void OpaqueButtonClick() {
        if (BookPageSketchControl.currentSketchControl != null) {
            BookPageSketchControl.currentSketchControl.SetSharedOpacityType(0);
        }
        UpdateButtons();
    }

    public void TransparentButtonClick() {
        if (BookPageSketchControl.currentSketchControl != null) {
            BookPageSketchControl.currentSketchControl.SetSharedOpacityType(1);
        }
        UpdateButtons();
    }

    public void SoftButtonClick() {
        if (BookPageSketchControl.currentSketchControl != null) {
            BookPageSketchControl.currentSketchControl.SetSharedStyle(0);
        }
        UpdateButtons();
    }

    public void HardButtonClick() {
        if (BookPageSketchControl.currentSketchControl != null) {
            BookPageSketchControl.currentSketchControl.SetSharedStyle(1);
        }
        UpdateButtons();
    }

    /// <summary>
    /// Small and Large step the thickness of the selected lines down or up; the slider instead sets
    /// a shared thickness value.
    /// </summary>
    public void SmallButtonClick () {
        if (BookPageSketchControl.currentSketchControl != null) {
            BookPageSketchControl.currentSketchControl.DecreaseSelectedThickness();
        }
        UpdateButtons();
    }

    public void LargeButtonClick() {
        if (BookPageSketchControl.currentSketchControl != null) {
            BookPageSketchControl.currentSketchControl.IncreaseSelectedThickness();
        }
        UpdateButtons();
    }

    /// <summary>
    /// Thickness = 0.005 + value * 0.095, so a value of 0 gives 0.005, 0.5 gives 0.0525 and 1 gives
    /// 0.1.
    /// </summary>
    public void SizeSliderValueChange() {
        if (BookPageSketchControl.currentSketchControl != null) {
            BookPageSketchControl.currentSketchControl.SetSharedThickness(0.005f + sizeSlider.value * 0.095f);
        }
        UpdateButtons();
    }

    /// <summary>
    /// Does nothing while no sketch control is active, so the widgets keep their last state. Runs
    /// after every click, on Show, and on each frame while selecting.
    /// </summary>
    public void UpdateButtons() {
        sketchControl = BookPageSketchControl.currentSketchControl;
        if (sketchControl != null) {

            undoButton.interactable = sketchControl.undoPossible;
            redoButton.interactable = sketchControl.redoPossible;

            drawButtonSelection.enabled = sketchControl.isInDrawMode;
            selectButtonSelection.enabled = sketchControl.isInSelectionMode;

            deseleteButton.interactable = sketchControl.anyLinesSelected;
            deleteButton.interactable = sketchControl.anyLinesSelected;

            // With a selection, each highlight is set by its own SelectionContains call, so more
            // than one highlight in a group can be on at once.
            if (sketchControl.anyLinesSelected) {
                color1ButtonSelection.enabled = sketchControl.SelectionContainsColorIndex(0);
                color2ButtonSelection.enabled = sketchControl.SelectionContainsColorIndex(1);
                color3ButtonSelection.enabled = sketchControl.SelectionContainsColorIndex(2);
                color4ButtonSelection.enabled = sketchControl.SelectionContainsColorIndex(3);
                color5ButtonSelection.enabled = sketchControl.SelectionContainsColorIndex(4);
                color6ButtonSelection.enabled = sketchControl.SelectionContainsColorIndex(5);

                opaqueButtonSelection.enabled = sketchControl.SelectionContainsOpacityType(0);
                transparentButtonSelection.enabled = sketchControl.SelectionContainsOpacityType(1);

                softButtonSelection.enabled = sketchControl.SelectionContainsStyle(0);
                hardButtonSelection.enabled = sketchControl.SelectionContainsStyle(1);

                float thicknessValue = sketchControl.sharedSelectionThickness;

                // A value of -1 hides the thumb and leaves the slider untouched. Any other value
                // goes through the inverse of the slider formula and is clamped, so 0.0525 gives
                // 0.5 and 0.2 clamps to 1.
                sizeSliderThumb.enabled = thicknessValue != -1;
                if (thicknessValue != -1) {
                    sizeSlider.value = Mathf.Clamp01((thicknessValue - 0.005f) / 0.095f);
                }

            } else {

                // Without a selection, a highlight is on only where the last used index matches,
                // and the thumb is always shown.
                color1ButtonSelection.enabled = BookPageSketchControl.lastUsedLineColorIndex == 0;
                color2ButtonSelection.enabled = BookPageSketchControl.lastUsedLineColorIndex == 1;
                color3ButtonSelection.enabled = BookPageSketchControl.lastUsedLineColorIndex == 2;
                color4ButtonSelection.enabled = BookPageSketchControl.lastUsedLineColorIndex == 3;
                color5ButtonSelection.enabled = BookPageSketchControl.lastUsedLineColorIndex == 4;
                color6ButtonSelection.enabled = BookPageSketchControl.lastUsedLineColorIndex == 5;

                opaqueButtonSelection.enabled = BookPageSketchControl.lastUsedLineOpacityType == 0;
                transparentButtonSelection.enabled = BookPageSketchControl.lastUsedLineOpacityType == 1;

                softButtonSelection.enabled = BookPageSketchControl.lastUsedLineStyle == 0;
                hardButtonSelection.enabled = BookPageSketchControl.lastUsedLineStyle == 1;

                sizeSliderThumb.enabled = true;
                sizeSlider.value = Mathf.Clamp01((BookPageSketchControl.lastUsedLineThickness - 0.005f) / 0.095f);
            }

        }
    }

    /// <summary>
    /// Turns draw mode off and records the current undo state before refreshing the widgets.
    /// </summary>
    public override void Show() {
        base.Show();
        if (BookPageSketchControl.currentSketchControl != null) {
            BookPageSketchControl.currentSketchControl.SetDrawMode(false);
            BookPageSketchControl.currentSketchControl.SetCurrentUndoState();
        }
        UpdateButtons();
    }

    /// <summary>
    /// Only idles the control; saving happens in CloseButtonClick.
    /// </summary>
    public override void Hide() {
        base.Hide();
        if (BookPageSketchControl.currentSketchControl != null) {
            BookPageSketchControl.currentSketchControl.SetIdleMode();
        }
    }

    /// <summary>
    /// Hides the base Awake with new and does not call it; its only job is to register this toolbar
    /// as instance.
    /// </summary>
    new void Awake() {
        instance = this;
    }

    /// <summary>
    /// Shows the ring only while the control reports isSelecting. It is placed at
    /// Input.mousePosition with a size delta equal to the diameter, so radius 30 gives 60 by 60,
    /// and the buttons are refreshed on each such frame.
    /// </summary>
    void Update() {
        bool show = false;
        if (BookPageSketchControl.currentSketchControl != null) {
            if (BookPageSketchControl.currentSketchControl.isSelecting) {
                UpdateButtons();
                show = true;
                selectionRadiusImage.anchoredPosition = Input.mousePosition;
                selectionRadiusImage.sizeDelta = Vector2.one * BookPageSketchControl.selectionRadius * 2 / 1f;
            }
        }
        selectionRadiusImage.gameObject.SetActive(show);
    }
}
