/*
 * Background for a chapter page that resizes its sprite to the UI screen size on each resolution
 * change. Awake adds the page to a static list and subscribes to the event, and OnDestroy reverses
 * both.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChapterPage : MonoBehaviour {
    private UISprite backgroundSprite;

    public static List<ChapterPage> chapterPages = new List<ChapterPage>(); 

    public void Awake() {
        backgroundSprite = GetComponent<UISprite>();
        chapterPages.Add(this);
        CoreEventSystem.AddEventListener("UIScreenEvent_resolutionChange", ResolutionChangeCallFunction);
    }

    private void ResolutionChangeCallFunction(CoreEvent e) {
        backgroundSprite.SetDimensions(((UIScreenEvent)e).uiScreenWidth, ((UIScreenEvent)e).uiScreenHeight);
    }

    private void OnDestroy() {
        chapterPages.Remove(this);
        CoreEventSystem.RemoveEventListener("UIScreenEvent_resolutionChange", ResolutionChangeCallFunction, true);
    }
}
