/*
 * Shows a book button cell in one of two modes, chosen by its button data. In linked mode it
 * mirrors a CoreUIEventButton found by link ID. Update repeats that lookup each frame until the
 * button is found, then copies its active state, icon, texts and enabled flag into the NGUI
 * widgets. In standalone mode the cell shows the data's own title, icon and highlight, and a click
 * runs the data's event type. UpdateContent fetches the data again by GUID from the cell data, so
 * SetCellData must run before UpdateContent or Update.
 */
using UnityEngine;

public class BookContentButton : BookContent {
    public BookButtonData buttonData;

    public UIWidget containerWidget;

    public UISprite defaultBackground;
    public UISprite highlightedBackground;
    public UITexture icon;
    public UILabel title;
    public UILabel description;

    public CoreUIEventButton linkedEventButton;

    public UIButton uIButton;

    public UIWidget topLeftBorder;
    public UIWidget bottomRightBorder;

    public override void Start() {
        base.Start();
        // The button handles its own clicks, while horizontal and vertical drags are passed to the
        // page view.
        clickNotify = this;
        horizontalDragNotify = BookPageView.instance;
        verticalDragNotify = BookPageView.instance;
    }

    public override void SetCellData(BookCellData cellData) {
        base.SetCellData(cellData);
        UpdateContent();
    }

    public override void UpdateContent() {
        buttonData = BookData.GetButtonDataByGuid(cellData.contentGuid);

        // The icon is inset by the active background's atlas borders so it sits inside the frame.
        // Right and top get negated values because NGUI measures those anchor offsets from the far
        // edge.
        UISprite bg = buttonData.highlighted ? highlightedBackground : defaultBackground;
        icon.leftAnchor.absolute = bg.GetAtlasSprite().borderLeft;
        icon.rightAnchor.absolute = -bg.GetAtlasSprite().borderRight;
        icon.bottomAnchor.absolute = bg.GetAtlasSprite().borderBottom;
        icon.topAnchor.absolute = -bg.GetAtlasSprite().borderTop;

        base.UpdateContent();

        UpdateButton();
    }

    private void UpdateButton() {
        if (buttonData.linkedToWidget) {
            // An aspect ratio of 1 makes the cell square whenever its height drives its width.
            containerWidget.aspectRatio = 1;
            if (linkedEventButton == null) {
                // With no linked button found yet, the cell shows a blank, disabled placeholder
                // that has only the default background.
                containerWidget.keepAspectRatio = UIWidget.AspectRatioSource.Free;
                defaultBackground.gameObject.SetActive(true);
                highlightedBackground.gameObject.SetActive(false);
                icon.gameObject.SetActive(false);
                title.gameObject.SetActive(false);
                description.text = string.Empty;
                uIButton.isEnabled = false;
                containerWidget.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            } else {
                // Whether the linked button shows an image decides between a square icon layout
                // and a free-width text layout.
                bool isIcon = linkedEventButton.foregroundImage.enabled;
                if (isIcon) {
                    containerWidget.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                } else {
                    containerWidget.keepAspectRatio = UIWidget.AspectRatioSource.Free;
                }

                defaultBackground.gameObject.SetActive(!linkedEventButton.isActive);
                highlightedBackground.gameObject.SetActive(linkedEventButton.isActive);
                icon.gameObject.SetActive(isIcon);

                if (linkedEventButton.foregroundImage.sprite != null) {
                    Sprite sprite = linkedEventButton.foregroundImage.sprite;
                    Texture texture = sprite.texture;
                    Rect rect = sprite.rect;
                    Rect textureRect = sprite.textureRect;
                    // The offset is the transparent margin trimmed from the packed sprite, taken
                    // half per side and scaled from sprite pixels to widget width. Example: rect
                    // width 100, textureRect width 80 and widget width 200 give x = 20 * (0.5 *
                    // 200 / 100) = 20.
                    Vector2 offset = new Vector2(rect.width - textureRect.width, rect.height - textureRect.height) * (0.5f * containerWidget.width / rect.width);
                    topLeftBorder.rightAnchor.absolute = (int)offset.x;
                    topLeftBorder.bottomAnchor.absolute = -(int)offset.y;
                    bottomRightBorder.leftAnchor.absolute = -(int)offset.x;
                    bottomRightBorder.topAnchor.absolute = (int)offset.y;

                    icon.mainTexture = texture;
                    // The UV rect selects the sprite's region of its atlas texture in normalized
                    // 0..1 coordinates.
                    icon.uvRect = new Rect(textureRect.x / texture.width, textureRect.y / texture.height, textureRect.width / texture.width, textureRect.height / texture.height);
                }

                title.gameObject.SetActive(!isIcon);
                title.text = linkedEventButton.buttonTextObject.text;
                // The subtext appears only while its setter object is active in the hierarchy, and
                // it is wrapped in an NGUI color tag that [-] closes.
                description.text = linkedEventButton.subTextSetter.gameObject.activeInHierarchy ? BookLayout.textColor + linkedEventButton.subTextSetter.textField.text + "[-]" : string.Empty;
                uIButton.isEnabled = linkedEventButton.interactable;
            }
        } else {
            if (buttonData.isIconButton) {
                containerWidget.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            } else {
                containerWidget.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            }

            defaultBackground.gameObject.SetActive(!buttonData.highlighted);
            highlightedBackground.gameObject.SetActive(buttonData.highlighted);
            icon.gameObject.SetActive(buttonData.isIconButton);
            icon.mainTexture = buttonData.icon;
            title.gameObject.SetActive(!buttonData.isIconButton);
            title.text = buttonData.title;
            description.text = BookLayout.textColor + buttonData.description + "[-]";
            uIButton.isEnabled = true;
        }
    }

    public override void Click() {
        // In linked mode the click is forwarded to the linked button; if none has been found, the
        // click is ignored.
        if (buttonData.linkedToWidget) {
            if (linkedEventButton != null) {
                linkedEventButton.Execute();
            }
        } else {
            // The event string is read according to the type: as an event name, as a URL, or as a
            // page number in decimal text.
            switch (buttonData.eventType) {
                case BookEventType.TRIGGER_3D_EVENT:
                    CoreSceneController.TriggerGlobalEvent(buttonData.eventString);
                    break;
                case BookEventType.OPEN_URL:
                    Application.OpenURL(buttonData.eventString);
                    break;
                case BookEventType.GOTO_PAGE:
                    int pageNumber;
                    if (int.TryParse(buttonData.eventString, out pageNumber)) {
                        BookPageData bookPageData = BookData.GetPageDataByPageNumber(pageNumber);
                        if (bookPageData != null) {
                        }
                    }
                    break;
            }
        }
    }

    public override void LoadTextures() {
        UpdateContent();
    }

    public override void Update() {
        base.Update();

        // Linked mode polls every frame because the linked button can appear or vanish after this
        // cell is built; standalone mode redraws only through UpdateContent.
        if (buttonData.linkedToWidget) {
            if (linkedEventButton == null) {
                linkedEventButton = CoreUIEventButton.GetEventButtonById(buttonData.linkID);
            } else if (linkedEventButton.gameObject == null) {
                linkedEventButton = null;
            }

            UpdateButton();
        }
    }
}
