/*
 * Shows a thumbnail of the neighbouring chapter's edge page, one screen before this chapter's
 * first page or after its last. LateUpdate keeps it aligned with the scrolling panel.
 */
using UnityEngine;

public class BookChapterPreviewPage : BookInteractionElement
{
    public UITexture background;
    public bool linkToPreviousChapter;
    public BookChapterData chapterData;
    public UIPanel scrollViewPanel;
    public bool shouldShow;

    private BookChapterData linkChapterData;

    public void SetChapterData(BookChapterData chapterData, bool linkToPreviousChapter)
    {
        this.chapterData = chapterData;
        this.linkToPreviousChapter = linkToPreviousChapter;
        linkChapterData = null;
        // The preview stays empty before the first chapter and after the last one, and shouldShow
        // is false then.
        if (linkToPreviousChapter && chapterData.index > 0)
            linkChapterData = BookData.instance.chapters[chapterData.index - 1];
        else if (!linkToPreviousChapter && chapterData.index < BookData.instance.chapters.Count - 1)
            linkChapterData = BookData.instance.chapters[chapterData.index + 1];
        shouldShow = (linkChapterData != null);
        ReloadThumb();

        if(linkChapterData != null)
            background.mainTexture = linkChapterData.pages[linkToPreviousChapter ? linkChapterData.pages.Count - 1 : 0].thumb;
    }

    public void ReloadThumb()
    {
        if (linkChapterData != null)
            background.mainTexture = linkChapterData.pages[linkToPreviousChapter ? linkChapterData.pages.Count - 1 : 0].thumb;

        background.enabled = false;
        background.enabled = true;
    }

    public override void ResolutionChange(CoreEvent e)
    {
        uiPanel.SetRect(0, 0, UIDisplayInfo.screenWidth, UIDisplayInfo.screenHeight);
    }

    private void LateUpdate()
    {
        // The x position is the scroll offset plus one screen width times -1 or pageCount. With 5
        // pages on a 1024-wide screen and clipOffset 0, the result is 5120, one screen past the
        // last page. For the previous chapter it is -1024.
        transform.localPosition = Vector3.right * (-scrollViewPanel.clipOffset.x + UIDisplayInfo.screenWidth * (linkToPreviousChapter ? -1 : chapterData.pages.Count));
    }
}
