/*
 * Picture cell that reads its data by GUID and copies its center, scale mode and background into
 * the zoomable base before that base lays out the texture. LoadTextures assigns the picture only
 * when data was found, and then lays the cell out again.
 */
using UnityEngine;

public class BookContentPicture : BookContentZoomable {
    public BookPictureData pictureData;

    public override void Start() {
        base.Start();
        clickNotify = this;
        horizontalDragNotify = BookPageView.instance;
        verticalDragNotify = BookPageView.instance;
    }

    public override void SetCellData(BookCellData cellData) {
        base.SetCellData(cellData);
        UpdateContent();
    }

    public override void UpdateContent() {
        pictureData = BookData.GetPictureDataByGuid(cellData.contentGuid);

        if (pictureData != null) {
            centerPercent = pictureData.centerPercent;
            scaleMode = pictureData.scaleMode;
            background = pictureData.backgroundType;
        }

        base.UpdateContent();

        //hack to enforce redraw
        uiTexture.enabled = false;
        uiTexture.enabled = true;
    }

    public override void LoadTextures() {
        // Without picture data, the previously assigned texture is kept.
        if (pictureData != null) {
            texture = pictureData.picture;
        }
        UpdateContent();
    }
}
