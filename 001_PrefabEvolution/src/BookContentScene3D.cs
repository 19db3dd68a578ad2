/*
 * Shows a 3D scene inside a book cell. Until a resource request for the scene prefab completes it
 * shows a thumbnail, and after that it shows the 3D scene manager's render texture. While this
 * object is the manager's current content, Update fits the UI main container, the camera input
 * regions and the marker container to the on-screen panel each frame. CreateSwipeContainer moves
 * the cell into a shadowed container and records start and goal geometry from the static
 * swipeGoal. Update then blends between them by how far the scroll view has moved.
 * RemoveSwipeContainer restores the parent and anchors and leaves the thumbnail refit to the next
 * Update.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

public class BookContentScene3D : BookContentZoomable
{
    public BookScene3DData scene3DData;
    /// <summary>
    /// Decides which texture UpdateContent shows; it is changed only through Set3DActive.
    /// </summary>
    bool _isActive3D = false;

    /// <summary>
    /// CreateSwipeContainer reads this goal's rect, panel, texture, position and cropped size, so
    /// it must be assigned before that call.
    /// </summary>
    public static BookContentScene3D swipeGoal;

    /// <summary>
    /// Polled in Update; it is cleared to null once its asset is instantiated, so the prefab is
    /// created only once per request.
    /// </summary>
    public ResourceRequest resourceRequest;

    public bool isActive3D {
        get {
            return _isActive3D;
        }
    }

    Transform swipeContainer;
    UISprite thisShadowSprite;
    UISprite shadowBackgroundSprite;

    public override void Start ()
    {
        base.Start ();
        // Registers itself for click and drag notifications so that the Click and Drag overrides
        // below receive the input.
        this.clickNotify = this;
        this.horizontalDragNotify = this;
        this.verticalDragNotify = this;

        jitterWatchers.Add (new NGUIJitterWatcher(this, uiRect));
    }

    public override void SetCellData (BookCellData cellData)
    {
        base.SetCellData (cellData);

        scene3DData = BookData.GetScene3DDataByGuid (cellData.contentGuid);

    }

    protected override bool TextureSizeChanged ()
    {
        // A texture size change is reported only while a swipe container exists.
        return base.TextureSizeChanged () && swipeContainer != null;
    }

    public override void Drag (Vector2 delta)
    {
        // Drags are ignored unless 3D is active. The delta is normalized by screen size, so a 540
        // pixel drag on a 1080 wide screen passes 0.5 to the horizontal rotation.
        if (_isActive3D) {
            CoreCamera.instance.cameraInputManager.OverrideRotateHorizontal ((delta.x / Screen.width));
            CoreCamera.instance.cameraInputManager.OverrideRotateVertical ((delta.y / Screen.height));
        }
    }

    public override int SetBaseDepth (int baseDepth)
    {
        // Depth is reassigned only outside fullscreen and outside a swipe; otherwise the given
        // depth is returned unchanged.
        if (!isFullScreen && swipeContainer == null)
            return base.SetBaseDepth (baseDepth);

        return baseDepth;
    }

    IEnumerator Load3DContent ()
    {
        AsyncOperation async = Application.LoadLevelAdditiveAsync ("additiveSceneTest") as AsyncOperation;
        async.allowSceneActivation = false;
        yield return async;
        resourceRequest = null;
    }

    public override void FitTexture (float ratio = -1)
    {
        // The ratio argument is ignored and the screen aspect is always used, for example 1080 /
        // 1920 = 0.5625 on a landscape 1920x1080 screen.
        base.FitTexture (Screen.height * 1f / Screen.width);
    }

    void OnDisable ()
    {
        // Restores fullscreen on the main container, which Update switches off while this is the
        // current content.
        CoreUIMainContainer.instance.fullscreen = true;
    }

    bool resetThumbRequest = false;
    public override void Update ()
    {
        // Set by RemoveSwipeContainer; this centers the texture again on its original thumbnail
        // position with the cropped size.
        if (resetThumbRequest) {
            FitTexture ();
            uiTexture.SetRect (-croppedSize.x * 0.5f + origThumbPotision.x, -croppedSize.y * 0.5f + origThumbPotision.y, croppedSize.x, croppedSize.y);
            resetThumbRequest = false;
        }

        if (Book3DSceneManager.actualContentObject == this) {
            // The prefab's controller gets the scene data's state. A missing controller only logs
            // a warning, and 3D is still activated.
            if (resourceRequest != null && resourceRequest.isDone && resourceRequest.asset != null) {
                Book3DSceneManager.actualLoadedPrefab = GameObject.Instantiate (resourceRequest.asset) as GameObject;
                Book3DSceneManager.actualBaseControl = Book3DSceneManager.actualLoadedPrefab.GetComponent<CoreSceneController> ();
                if (Book3DSceneManager.actualBaseControl != null)
                    Book3DSceneManager.actualBaseControl.SetState (scene3DData.state, true);
                else
                    Debug.LogWarningFormat ("<color=#ffFF00><size=15>Scene Prefab has no CoreSceneController Component</size></color>");
                resourceRequest = null;

                Set3DActive (true);
            }

            // Two rects are built. The first removes the full heights of the description's clipper
            // sprites. The clean one removes them scaled by the showing percent, so with bottom
            // 100, top 50 and percent 0.4, the first gets y 100 and loses 150 height, while the
            // clean one gets y 40 and loses 60.
            var actualPanelRect = NGUISupplier.GetUIPanelClippedScreenRect (uiPanel);
            var actualPanelRectClean = new Rect (actualPanelRect);
            if (description) {
                var topClipperRect = NGUISupplier.GetScreenRect (description.topSprite.transform, true);
                var bottomClipperRect = NGUISupplier.GetScreenRect (description.bottomSprite.transform, true);
                float zoomPercent = description.GetShowingPercent ();
                actualPanelRect.y = bottomClipperRect.height;
                actualPanelRect.height -= bottomClipperRect.height + topClipperRect.height;

                actualPanelRectClean.y = bottomClipperRect.height * zoomPercent;
                actualPanelRectClean.height -= (bottomClipperRect.height + topClipperRect.height) * zoomPercent;
            }

            CoreUIMainContainer.instance.fullscreen = false;
            CoreUIMainContainer.instance.userPercentageValues = false;
            CoreUIMainContainer.instance.SetPixelRect (actualPanelRect);

            // Flips y into top-left screen coordinates (1920 high, y 100, height 800 gives 1020).
            // While swiping, dragging pages or in sketch view, an empty rect is passed instead.
            var actualPanelRectMonobehavior = swipeContainer == null && !BookPageView.IsDragOrSpring () && BookControl.currentView != BookView.Sketch ? new Rect (actualPanelRect.x, Screen.height - actualPanelRect.height - actualPanelRect.y, actualPanelRect.width, actualPanelRect.height) : new Rect ();
            var cameraInputs = CoreCamera.instance.GetComponentsInChildren<CoreInput> ();
            foreach (var cameraInput in cameraInputs)
                foreach (var rule in cameraInput.rules) {
                    rule.useRegion = true;
                    rule.usePixelRegion = true;

                    rule.pixelRect = actualPanelRectMonobehavior;
                }
            CoreUIMarkerManager.instance.useCustomContainerRect = true;

            CoreUIContentContainer.instance.adjustCameraRect = false;
            CoreUIContentContainer.instance.useCustomRect = false;
            Bounds bound = NGUIMath.CalculateRelativeWidgetBounds (uiTexture.transform);

            if (UICamera.currentCamera != null) {
                // The marker container gets the texture's projected size, scaled by the root
                // scale, and is centered on the clean panel rect.
                var scale = (Vector2)(UICamera.currentCamera.WorldToScreenPoint (bound.size) * uiTexture.root.transform.localScale.x);
                CoreUIMarkerManager.instance.customContainerRect = new Rect (actualPanelRectClean.center.x - scale.x * 0.5f, actualPanelRectClean.center.y - scale.y * 0.5f, scale.x, scale.y);
            }
        }

        if (swipeContainerActive) {
            // Page offset from center is multiplied by 10 and clamped, so an offset of 0.1 already
            // gives the full effect. The eased value greys the shadow background and, after
            // scaling by the shadow size, becomes a pixel offset.
            float swipePercent = Transition.Calc (2, 2, Mathf.Clamp01 (BookPageView.relOffsetFromCenterView * 10f));
            shadowBackgroundSprite.color = Color.Lerp (Color.white, new Color (0.8f, 0.8f, 0.8f), swipePercent);

            swipePercent *= BookLayout.zoomShadowSize;

            // The blend factor is this page's distance from the scroll position in screen widths.
            // Page index 2 with width 1000 sits at -2000, so a scroll x of -1500 gives 0.5.
            int pageIndex = this.cellData.parentPageData.parentChapterData.pages.IndexOf (this.cellData.parentPageData);
            float panelLocalX = pageIndex * -UIDisplayInfo.screenWidth;
            float scrollViewLocalX = BookPageView.uiScrollView.transform.localPosition.x;

            float relativeSwipeDistance = Mathf.Abs ((panelLocalX - scrollViewLocalX) / UIDisplayInfo.screenWidth);
            float lerpPercent = Transition.Calc (2, 2, relativeSwipeDistance);

            uiPanel.baseClipRegion = new Vector4 (Mathf.Lerp (origPanelCenter.x, goalPanelCenter.x, lerpPercent),
                Mathf.Lerp (origPanelCenter.y, goalPanelCenter.y, lerpPercent),
                Mathf.Lerp (origDimension.x, goalDimension.x, lerpPercent),
                Mathf.Lerp (origDimension.y, goalDimension.y, lerpPercent));

            Vector2 pixelSize = Vector2.Lerp (swipeStartCroppedSize, swipeEndCroppedSize, lerpPercent);
            Vector2 thumbPos = origThumbPotision * (1f - lerpPercent) + goalThumbPosition * lerpPercent;
            uiTexture.SetRect (-pixelSize.x * 0.5f + thumbPos.x, -pixelSize.y * 0.5f + thumbPos.y, pixelSize.x, pixelSize.y);

            // The container moves toward the goal in world space, then is shifted diagonally by
            // the shadow offset in local space.
            swipeContainer.position = Vector3.Lerp (Vector3.zero, swipeEndPosition - swipeStartPosition, lerpPercent);
            swipeContainer.localPosition = new Vector3 (swipeContainer.localPosition.x - swipePercent, swipeContainer.localPosition.y + swipePercent);

            NGUISupplier.SetAnchors (thisShadowSprite, uiPanel, 0, (int)swipePercent, (int)-swipePercent, 0);
        }

        base.Update ();
    }

    public bool hasActiveSwipeContainer {
        get {
            return swipeContainerActive;
        }
    }

    /// <summary>
    /// Start and goal geometry captured by CreateSwipeContainer and read by Update while the swipe
    /// is active.
    /// </summary>
    Vector3 origLocalPosition;
    Vector3 swipeStartPosition;
    Vector3 swipeEndPosition;
    Vector2 swipeStartDimensions;
    Vector2 swipeEndDimensions;
    Vector2 swipeStartCroppedSize;
    Vector2 swipeEndCroppedSize;
    Vector2 goalThumbPosition;
    Vector2 goalDimension;
    Vector2 goalPanelCenter;

    public void CreateSwipeContainer ()
    {
        // All goal values are read before reparenting, while both cells still sit in their normal
        // hierarchy.
        origDimension = BookInteractionElement.GetDimensions (uiRect);
        goalDimension = BookInteractionElement.GetDimensions (BookContentScene3D.swipeGoal.uiRect);
        origPanelCenter = new Vector2 (uiPanel.baseClipRegion.x, uiPanel.baseClipRegion.y);
        goalPanelCenter = new Vector2 (BookContentScene3D.swipeGoal.uiPanel.baseClipRegion.x, BookContentScene3D.swipeGoal.uiPanel.baseClipRegion.y);
        origThumbPotision = uiTexture.transform.localPosition;
        goalThumbPosition = BookContentScene3D.swipeGoal.uiTexture.transform.localPosition;

        // Places the swipe above the active elements, for example 3 elements give depth 3000.
        SetBaseDepth (BookInteractionElement.activeElementHierarchy.Count * 1000);

        // An existing container is reused, but a new UIPanel clipper is added on every call.
        if (swipeContainer == null)
            swipeContainer = (GameObject.Instantiate (ResourceSupplier.LoadGameObject ("book_static/ZoomContainer")) as GameObject).transform;
        origParent = this.transform.parent;
        swipeContainer.parent = UIDisplayInfo.root.transform;
        swipeContainer.localScale = new Vector3 (1f, 1f, 1f);
        var clipper = swipeContainer.gameObject.AddComponent<UIPanel> ();
        clipper.depth = BookInteractionElement.activeElementHierarchy.Count * 1000;

        origLocalPosition = this.transform.localPosition;
        swipeStartPosition = this.transform.position;
        swipeEndPosition = BookContentScene3D.swipeGoal.transform.position;
        // The goal lies on the adjacent page, so its position is shifted one screen width toward
        // the drag direction.
        swipeEndPosition.x += UIDisplayInfo.worldScreenDimensions.x * (BookPageView.draggingToRightPage ? -1f : 1f);

        swipeStartDimensions = new Vector2 (uiPanel.baseClipRegion.z, uiPanel.baseClipRegion.w);
        swipeEndDimensions = new Vector2 (BookContentScene3D.swipeGoal.uiPanel.baseClipRegion.z, BookContentScene3D.swipeGoal.uiPanel.baseClipRegion.w);
        swipeStartCroppedSize = croppedSize;
        swipeEndCroppedSize = BookContentScene3D.swipeGoal.croppedSize;

        // Reparenting comes after reading world positions, so the recorded start position reflects
        // the original parent.
        this.transform.parent = swipeContainer;

        var newShadow = GameObject.Instantiate (ResourceSupplier.LoadGameObject ("book_static/SwipeShadow")) as GameObject;
        newShadow.transform.parent = swipeContainer;
        newShadow.transform.position = this.transform.position;
        newShadow.transform.localScale = this.transform.localScale;
        thisShadowSprite = newShadow.GetComponent<UISprite> ();
        shadowBackgroundSprite = thisShadowSprite.transform.GetChild (0).GetComponent<UISprite> ();
        NGUISupplier.SetAnchors (thisShadowSprite, uiPanel, -BookLayout.zoomShadowSize, BookLayout.zoomShadowSize, -BookLayout.zoomShadowSize, BookLayout.zoomShadowSize);
        NGUISupplier.SetAnchors (shadowBackgroundSprite, uiPanel, 0, -1, 1, 0);

        // Anchors are saved before the panel's anchors are cleared, so RemoveSwipeContainer can
        // restore them.
        defalutAnchorInfo = NGUISupplier.GetAnchorInfo (uiRect);
        NGUISupplier.SetAnchors (uiPanel, null);
        thisShadowSprite.depth = 0;

        // Enables the per-frame blending in Update and blocks Click until the container is
        // removed.
        swipeContainerActive = true;
    }

    bool swipeContainerActive = false;
    public void RemoveSwipeContainer ()
    {
        // Does nothing without an active swipe. The texture rect is not reset here; Update does it
        // on its next run through resetThumbRequest.
        if (swipeContainerActive) {
            this.transform.parent = origParent;
            NGUISupplier.SetAnchorInfo (uiRect, defalutAnchorInfo);
            uiPanel.transform.localPosition = origLocalPosition;
            resetThumbRequest = true;

            GameObject.Destroy (thisShadowSprite.gameObject);
            thisShadowSprite = null;
            GameObject.Destroy (swipeContainer.gameObject);
            swipeContainer = null;

            swipeContainerActive = false;
        }
    }

    public override void UpdateContent ()
    {
        CoreUIWidget.controlDisplayType = CoreUIWidgetDisplayType.Minimal;
        CoreUIWidget.informationDisplayType = CoreUIWidgetDisplayType.Minimal;

        scene3DData = BookData.GetScene3DDataByGuid (cellData.contentGuid);
        // Active 3D shows the shared render texture; otherwise it shows the thumbnail loaded in
        // LoadTextures.
        if (_isActive3D)
            this.texture = Book3DSceneManager.renderTexture;
        else
            this.texture = thumb3D;
        this.centerPercent = 0.5f;
        this.scaleMode = BookContentScaleMode.Envelope;

        base.UpdateContent ();
    }

    Texture2D thumb3D;
    public override void LoadTextures ()
    {
        // Relies on scene3DData already being set by SetCellData.
        thumb3D = scene3DData.thumb;
        UpdateContent ();
    }

    public void Set3DActive (bool val)
    {
        _isActive3D = val;
        UpdateContent ();
    }

    public void HideContent (bool val)
    {
        uiPanel.enabled = !val;
    }

    public override void Click ()
    {
        // A click passes to the base only when no swipe is running and no core UI object is under
        // the pointer.
        if (!swipeContainerActive && CoreUIObject.GetObjectsUnderPointer ().Length == 0) {
            base.Click ();
        }
    }

    public override void ZoomToFullscreen (float percent, float smoothPercent)
    {
        base.ZoomToFullscreen (percent, smoothPercent);
        // Only on full completion is further zooming disabled and the scene's controller marked as
        // the fullscreen element.
        if (percent == 1f) {
            this.zoomPossible = false;
            Book3DBaseControl.currentBookElementInFullscreen = Book3DSceneManager.actualBaseControl;
        }
    }

    public override void ZoomFromFullscreen (float percent, float smoothPercent)
    {
        base.ZoomFromFullscreen (percent, smoothPercent);
        if (percent == 1f) {
            this.zoomPossible = true;
        }
    }

    public void ThreeFingersZoomOut (CoreEvent c)
    {
        // A three-finger gesture leaves fullscreen.
        GoUnFullscreen (false);
    }
}
