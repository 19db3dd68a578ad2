/*
 * Displays a slider in a book cell. It either mirrors a scene slider widget found by link id or
 * shows the texts and background from its own data. In linked mode Update looks up the widget
 * until it is found and refreshes the display every frame. UpdateSlider copies texts, thumb
 * visibility, value and background. OnSliderChange pushes user moves back to the widget. The two
 * force flags make each mode reload its background after the other mode has changed it.
 */
using UnityEngine;

public class BookContentSlider : BookContent
{
    public BookSliderData sliderData;
    public CoreUISlider linkedSlider;
    public UISlider uISlider;
    public UILabel title;
    public UILabel minText;
    public UILabel maxText;
    public GameObject thumb;
    public UITexture background;
    public Texture defaultTexture;


    public override void Awake ()
    {
        // Kept as the fallback whenever no custom background is available.
        defaultTexture = background.mainTexture;
        base.Awake ();
    }

    public override void Start ()
    {
        base.Start ();
        clickNotify = this;
        horizontalDragNotify = this;
        // Vertical drags go to the page view, while horizontal drags stay with this slider.
        verticalDragNotify = BookPageView.instance;
    }

    public override void SetCellData (BookCellData cellData)
    {
        base.SetCellData (cellData);

        UpdateContent ();
    }

    public override void UpdateContent ()
    {
        sliderData = BookData.GetSliderDataByGuid (cellData.contentGuid);
		// In developer mode the guid may hold an id. A match found that way rewrites the cell's
		// guid, so later guid lookups succeed.
		if (BookControl.developerMode && sliderData == null) {
			sliderData = BookData.GetSliderDataById (cellData.contentGuid);
			if (sliderData != null)
				cellData.contentGuid = sliderData.guid;
		}
        base.UpdateContent ();
        if (sliderData != null)
            UpdateSlider ();
    }

    public Texture2D lastMediaTexture;
    public Texture2D lastLinkedSliderTexture;
    bool forceMediaTextureUpdate;
    bool forceLinkedSliderTextureUpdate;
    void UpdateSlider ()
    {
        if (sliderData.linkedToWidget) {
            if (linkedSlider == null) {
                minText.text = string.Empty;
                maxText.text = string.Empty;
                title.text = string.Empty;
                thumb.SetActive (false);
                background.mainTexture = defaultTexture;
            } else {
                minText.text = linkedSlider.minTextSetter.processedText;
                maxText.text = linkedSlider.maxTextSetter.processedText;
                title.text = linkedSlider.titleTextSetter.processedText;
                thumb.SetActive (linkedSlider.interactable && !linkedSlider.hidden);

                // Marks the value change as external, so OnSliderChange does not write it back to
                // the widget.
                changedByExtern = true;
                uISlider.value = linkedSlider.percentValue;
                changedByExtern = false;

                // Reloads when forced, when the widget's custom background was removed while one
                // was shown, or when a different texture is set. It then forces a media reload for
                // when the slider is no longer linked.
                if (forceLinkedSliderTextureUpdate || linkedSlider.customBackground == null && lastLinkedSliderTexture != null || linkedSlider.customBackground != null && lastLinkedSliderTexture != linkedSlider.customBackground.texture) {
                    forceMediaTextureUpdate = true;
                    forceLinkedSliderTextureUpdate = false;
                    lastLinkedSliderTexture = linkedSlider.customBackground == null ? null : linkedSlider.customBackground.texture;
					background.mainTexture = lastLinkedSliderTexture != null ? lastLinkedSliderTexture : defaultTexture;
					background.gameObject.SetActive (false);
					background.gameObject.SetActive (true);
                }
            }
        } else {
            minText.text = sliderData.min;
            maxText.text = sliderData.max;
            title.text = sliderData.title;

            if (forceMediaTextureUpdate || sliderData.customBackground != lastMediaTexture) {
                if (forceMediaTextureUpdate) {
                    // Media is reset but its background name is kept, so the custom background is
                    // resolved again.
                    var name = sliderData.backgroundName;
                    sliderData.ResetMedia ();
                    sliderData.backgroundName = name;
                }
                forceMediaTextureUpdate = false;
                forceLinkedSliderTextureUpdate = true;
                lastMediaTexture = sliderData.customBackground;
				// Falls back to the default when there is no texture or it is the not-found icon.
				background.mainTexture = lastMediaTexture == null || lastMediaTexture == CoreUILayout.iconNotFoundTexture ? defaultTexture : lastMediaTexture;
				background.gameObject.SetActive (false);
				background.gameObject.SetActive (true);
            }

            thumb.SetActive (true);
        }
    }

    public override void LoadTextures ()
    {
        UpdateContent ();
    }

    /// <summary>
    /// True until the first Update ends, so slider callbacks before then are ignored.
    /// </summary>
    bool ignoreSliderChange = true;
    public override void Update ()
    {
        base.Update ();

        if (sliderData != null && sliderData.linkedToWidget) {
            if (linkedSlider == null) {
                linkedSlider = CoreUISlider.GetSliderById (sliderData.linkID);
            } else if (linkedSlider.gameObject == null) {
                linkedSlider = null;
            }
            UpdateSlider ();
        }

        ignoreSliderChange = false;
    }

    bool changedByExtern = false;
    public void OnSliderChange ()
    {
        if (!ignoreSliderChange && !changedByExtern && linkedSlider != null) {
			print ("sliderChange");
            // While the value is set the widget treats it as user input; the flag is reset right
            // afterwards.
            linkedSlider.treatValueChangesByScriptAsUserInput = true;
            linkedSlider.percentValue = uISlider.value;
            linkedSlider.treatValueChangesByScriptAsUserInput = false;
        }
    }
}
