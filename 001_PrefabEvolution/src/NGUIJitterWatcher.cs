/*
 * Detects a UI rect whose size keeps changing while the page is at rest. CheckForJitter must be
 * called repeatedly. It counts each size change, except while the page is dragging or springing or
 * a zoomable content is zooming. When more than five changes are counted and the latest comes
 * within a second of the previous one, it logs a warning and restarts the count.
 */
using UnityEngine;

public class NGUIJitterWatcher {
    public int jitterTimes;

    private float lastJitterTime;
    private Vector2 lastDimensions = new Vector2();
    public UIRect uiRectToWatch;
    public BookContent bookContent;

    public NGUIJitterWatcher(BookContent bookContent, UIRect uiRectToWatch) {
        this.bookContent = bookContent;
        this.uiRectToWatch = uiRectToWatch;
    }
    public void CheckForJitter() {
        if (BookPageView.IsDragOrSpring()) {
            return;
        }

        Vector2 currentDimension = BookInteractionElement.GetDimensions(uiRectToWatch);

        if (lastDimensions.x != currentDimension.x || lastDimensions.y != currentDimension.y) {
            lastDimensions = currentDimension;
            bool doUpdate = false;

            if (!(bookContent is BookContentZoomable)) {
                doUpdate = true;
            } else if (!((BookContentZoomable) bookContent).IsZooming()) {
                doUpdate = true;
            }

            if (doUpdate) {
                jitterTimes++;
                if (jitterTimes > 5 && (Time.time - lastJitterTime) < 1) {
                    Debug.LogFormat("<color=#ff9900>{0} jittering. correcting Cell anchor</color>", bookContent);
                    jitterTimes = 0;
                }
                lastJitterTime = Time.time;
            }
        }

        // A full second without a counted change resets the count.
        if ((Time.time - lastJitterTime) > 1) {
            jitterTimes = 0;
        }
    }
}
