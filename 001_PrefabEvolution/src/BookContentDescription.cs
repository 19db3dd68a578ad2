/*
 * Caption overlay for a picture, 3D scene or video cell that fades in and out through its UIPanel
 * alpha. Awake records the newest instance in a static field and starts the panel fully
 * transparent. Update moves showingPercent toward 1 or 0 depending on hide. Kill sets hide and
 * delays destruction until the fade reaches zero. UpdateContent builds the caption, with a
 * section.index number taken from the content's chapter and cell.
 */
using UnityEngine;

public class BookContentDescription : MonoBehaviour {
    /// <summary>
    /// Holds the instance that woke last; OnDestroy sets it back to null even if a newer instance
    /// has already replaced it.
    /// </summary>
    public static BookContentDescription currentContentDescription; 
    public UILabel topLabel;
    public UISprite topSprite;
    public UILabel bottomLabel;
    public UISprite bottomSprite;
    public BookContent bookContent;

    private float showingPercent;
    public bool hide;

    private UIPanel uiPanel;

    /// <summary>
    /// Set by Kill; Update destroys the object only after the fade-out has finished.
    /// </summary>
    private bool killRequest;

    public void Close() {
        bookContent.GoUnFullscreen(false);
    }

    public void Kill() {
        killRequest = true;
        hide = true;
    }

    private void Awake() {
        uiPanel = GetComponent<UIPanel>();
        uiPanel.alpha = 0;
        currentContentDescription = this;
    }

    private void OnDestroy() {
        currentContentDescription = null;
    }

    public float GetShowingPercent() {
        return showingPercent;
    }

    public void SetTexts(string title, string description) {
        topLabel.text = title;
        bottomLabel.text = description;
        // A null or empty description hides both the bottom label and its background sprite.
        bottomLabel.enabled = description != null && description != string.Empty;
        bottomSprite.enabled = description != null && description != string.Empty;
    }

    private void Start() {
        UpdateContent();
    }

    public void UpdateContent() {
        topSprite.bottomAnchor.absolute = -10 - (int)BookLayout.physicalMinimumInteractionElementSize;
        BookLayout.SetUILabelFont(topLabel, BookFontType.CONTENT_DESCRIPTION_TOP);
        BookLayout.SetUILabelFont(bottomLabel, BookFontType.CONTENT_DESCRIPTION_BOTTOM);

        // Black backgrounds get a dark translucent bar with white text, and every other type gets
        // a light cream bar with black text, both at alpha 0.85.
        if (bookContent.GetBackgroundType() == BookInteractionElement.BackgroundType.BLACK) {
            topSprite.color = new Color(0f, 0f, 0f, 0.85f);
            bottomSprite.color = new Color(0f, 0f, 0f, 0.85f);
            topLabel.color = Color.white;
            bottomLabel.color = Color.white;
        } else {
            topSprite.color = new Color(242/255f, 233/255f, 205/255f, 0.85f);
            bottomSprite.color = new Color(242/255f, 233/255f, 205/255f, 0.85f);
            topLabel.color = Color.black;
            bottomLabel.color = Color.black;
        }

        // The chapter index is zero-based, so the first chapter shows as section 1. Example:
        // chapter index 2 and content index 4 give the label 3.4.
        int sectionNumber = BookData.GetChapterIndex(bookContent.cellData.parentPageData.parentChapterData) + 1;
        // Any other content type leaves the texts unchanged.
        switch (bookContent.cellData.contentType) {
            case BookContentType.PICTURE:
                BookPictureData pictureData = ((BookContentPicture) bookContent).pictureData;
                SetTexts(BookLanguageSystem.text_figure + " " + sectionNumber + "." + bookContent.cellData.contentIndex + " " + pictureData.title, pictureData.description);
                break;
            case BookContentType.SCENE3D:
                BookScene3DData scene3DData = ((BookContentScene3D) bookContent).scene3DData;
                SetTexts(BookLanguageSystem.text_3d + " " + sectionNumber + "." + bookContent.cellData.contentIndex + " " + scene3DData.title, scene3DData.description);
                break;
            case BookContentType.VIDEO:
                BookVideoData videoData = ((BookContentVideo) bookContent).videoData;
                SetTexts(BookLanguageSystem.text_video + " " + sectionNumber + "." + bookContent.cellData.contentIndex + " " + videoData.title, videoData.description);
                break;
        }
    }

    private void Update() {
        if (hide && showingPercent > 0f) {
            // Unscaled time keeps the fade speed independent of slow motion.
            showingPercent = Mathf.Max(0f, showingPercent - Time.unscaledDeltaTime * BookLayout.contentDescriptionBlendSpeed);
        } else if (!hide && showingPercent < 1f) {
            showingPercent = Mathf.Min(1f, showingPercent + Time.unscaledDeltaTime * BookLayout.contentDescriptionBlendSpeed);
        }

        if (killRequest) {
            // Destruction waits for exactly zero, which the Max clamp above always reaches during
            // a fade-out.
            if (showingPercent == 0) {
                Destroy(gameObject);
            }
        }

        uiPanel.alpha = showingPercent;
        bottomLabel.MarkAsChanged();
    }
}
