/*
 * Shows a video cell as its thumbnail, zoomable like a picture, with the zoom settings taken from
 * the video data that the cell's content guid finds.
 */
using UnityEngine;

/// <summary>
/// Video cell: shows the video's thumbnail and zooms to fullscreen like a picture.
/// </summary>
public class BookContentVideo : BookContentZoomable {
    public BookVideoData videoData;

    public override void Start() {
        base.Start();
        clickNotify = this;
        // Drags go straight to the page view, so they turn pages; clicks stay with this cell.
        horizontalDragNotify = BookPageView.instance;
        verticalDragNotify = BookPageView.instance;
    }

    public override void SetCellData(BookCellData cellData) {
        base.SetCellData(cellData);
        UpdateContent();
    }

    public override void UpdateContent() {
        // Looked up again on each update. When no video has this guid, the earlier zoom settings
        // stay as they were.
        videoData = BookData.GetVideoDataByGuid(cellData.contentGuid);

        if (videoData != null) {
            centerPercent = videoData.centerPercent;
            scaleMode = videoData.scaleMode;
            background = videoData.backgroundType;
        }

        base.UpdateContent();
    }

    public override void LoadTextures() {
        if (videoData != null) {
            texture = videoData.thumb;
        }
        UpdateContent();
    }
}
