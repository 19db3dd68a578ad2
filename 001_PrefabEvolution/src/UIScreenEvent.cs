/*
 * Carries a UI screen width and height in a CoreEvent; RESOLUTION_CHANGE names the resolution
 * change event type.
 */
using UnityEngine;

public class UIScreenEvent : CoreEvent
{
    public const string RESOLUTION_CHANGE = "UIScreenEvent_resolutionChange";
    public int uiScreenWidth;
    public int uiScreenHeight;

    public UIScreenEvent(string eventType, int uiScreenWidth, int uiScreenHeight) : base(eventType, null)
    {
        this.uiScreenWidth = uiScreenWidth;
        this.uiScreenHeight = uiScreenHeight;
    }
}
