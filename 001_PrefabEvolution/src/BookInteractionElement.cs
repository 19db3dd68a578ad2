/*
 * Gives book UI elements shared touch and mouse handling plus a two-finger zoom that can carry an
 * element to full screen and back. NGUI's OnPress and OnDrag decide between click, drag and zoom,
 * and forward the result to the elements held in clickNotify, horizontalDragNotify and
 * verticalDragNotify. Static fields record which element owns the first and second touch and which
 * one is zooming, so every instance shares one gesture state. A second press while a first is held
 * calls SnapToFingers, which hangs the element under a rotating anchor. Update then resizes the
 * element each frame until ReleaseFromFingers starts an animation that ends in ZoomToFullscreen or
 * ZoomFromFullscreen.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Basisklasse für alle interaktiven Elemente des Buches. Die Berührungsinformationen
/// werden hier verarbeitet, zusätzlich ist hier eine Vergrößerungsfunktion implementiert,
/// mit der man Elemente vergrößern und verkleinern kann. Manche Elemente wollen benachrichtigt
/// werden, wenn sie angetippt oder gezogen werden. Daher existieren hierfür die Variablen
/// "clickNotify", "horizontalDragNotify" und "verticalDragNotify".
/// </summary>
 
public class BookInteractionElement : MonoBehaviour
{
    /// <summary>
    /// Element that took the current first touch (ID 0, or the Q-held mouse press in developer
    /// mode); cleared on release and whenever a drag starts.
    /// </summary>
    public static BookInteractionElement touch1Element;
    public static BookInteractionElement touch2Element;
    /// <summary>
    /// Element being resized by fingers or by the full-screen animation; only this instance runs
    /// the zoom branch of Update, and it goes back to null when an animation completes.
    /// </summary>
    public static BookInteractionElement zoomingElement;

    /// <summary>
    /// Touch start positions in UI coordinates; SnapToFingers takes the distance and angle between
    /// them as the reference for later scaling and rotation.
    /// </summary>
    public static Vector2 touch1StartPos;
    public static Vector2 touch2StartPos;

    /// <summary>
    /// Targets that receive Press, Drag and DragEnd from this element; when both fields name the
    /// same element, it gets the whole, unsplit drag.
    /// </summary>
    public BookInteractionElement horizontalDragNotify;
    public BookInteractionElement verticalDragNotify;
    /// <summary>
    /// Target whose Click is called when a press ends with no OnDrag since it began.
    /// </summary>
    public BookInteractionElement clickNotify;

    public enum BackgroundType
    {
        NONE,
        BLACK,
        WHITE
    }
    
    /// <summary>
    /// Temporary parent made by SnapToFingers that holds the anchor and shadow during a zoom;
    /// destroyed and set to null once an animation reaches its end.
    /// </summary>
    protected Transform zoomContainer;
    protected Transform origParent;
    
    protected UIPanel uiPanel;
    protected UIWidget uiWidget;

    /// <summary>
    /// Set by OnDrag and cleared on each press; on release it chooses between Click and
    /// EndDragging.
    /// </summary>
    protected bool dragBeforeButtonUp;
    protected UIRect uiRect;

    /// <summary>
    /// Size, world position and clip centre captured before leaving normal mode, so
    /// ZoomFromFullscreen can animate back to them; they are refreshed only while not full screen.
    /// </summary>
    protected Vector2 origDimension;
    protected Vector2 origPosition;
    protected Vector2 origPanelCenter;
    public bool zoomPossible = false;

    /// <summary>
    /// Size and anchor position at the moment the fingers snap on; finger scaling is measured
    /// against zoomBaseDimension.
    /// </summary>
    protected Vector2 zoomBaseDimension;
    protected Vector2 zoomBasePosition;
    /// <summary>
    /// Values at the start of each zoom animation, the source of every interpolation; the rotation
    /// is kept within -180..180 so unwinding takes the short way round.
    /// </summary>
    private Vector2 zoomAniStartDimension;
    private Vector2 zoomAniStartPosition;
    private float zoomAniStartRotation;
    /// <summary>
    /// Chooses the target of the running animation; set right after StartZoomAni and cleared when
    /// the matching Zoom method reaches percent 1.
    /// </summary>
    protected bool aniZoomToFullScreen;
    protected bool aniZoomBack;

    protected bool isFullScreen;

    /// <summary>
    /// Current width divided by the width at snap time, e.g. 600 / 400 = 1.5; ReleaseFromFingers
    /// compares it with the layout thresholds.
    /// </summary>
    private float zoomScaleFactor;
    
    private bool zoomingWithFingers;
    
    private Transform zoomRotationAnchor;
    
    private UISprite shadowSprite;
    
    protected UISprite backgroundSprite;

    /// <summary>
    /// Fades the full-screen background in and out frame by frame, kept within 0..1 by the Zoom
    /// methods and Update.
    /// </summary>
    private float backgroundAlpha;

    private float startAngle;
    
    private float startDistance;

    /// <summary>
    /// Panel depth of this element, always one more than the value handed to SetBaseDepth.
    /// </summary>
    protected int baseDepth;

    private UIPanel backgroundPanel;

    /// <summary>
    /// Touch ID of the latest press that passed the BookControl.interactable check, stored even
    /// while interaction is blocked.
    /// </summary>
    public static int lastPressedId;

    /// <summary>
    /// Elements still registered: added in Awake, removed by Kill.
    /// </summary>
    static public List<BookInteractionElement> bookInteractionElements = new List<BookInteractionElement>();
    /// <summary>
    /// Its last entry is taken as the zoom target when the two touches land on different elements,
    /// and its count sets the depth band for zoomed content.
    /// </summary>
    static public List<BookInteractionElement> activeElementHierarchy = new List<BookInteractionElement>();

    /// <summary>
    /// Cleared while a zoom animation runs; OnPress and OnDrag ignore input until the animation
    /// completes.
    /// </summary>
    static public bool interactionPossible = true;
    static public bool useDebugTouch = true;

    static public bool debugTouchFirstFingerDown = false;

    /// <summary>
    /// Animation progress from 0 to 1; exactly 1 means no animation is running, which IsZooming
    /// relies on.
    /// </summary>
    private float currentZoomAniTime = 1f;

    /// <summary>
    /// Each watcher's CheckForJitter runs at the start of every Update.
    /// </summary>
    protected List<NGUIJitterWatcher> jitterWatchers = new List<NGUIJitterWatcher>();

    public UIRect GetUIRect()
    {
        return uiRect;
    }
    
    /// <summary>
    /// Pointer position in UI coordinates for this frame and the previous one; their difference
    /// becomes the last delta passed to DragEnd.
    /// </summary>
    private Vector2 touchPosition;
    private Vector2 lastTouchPosition;

    public bool IsZooming()
    {
        return currentZoomAniTime != 1f || zoomingWithFingers;
    }

    /// <summary>
    /// Width and height from the rect's sides in its own space, with index 0 and 2 as left and
    /// right and 1 and 3 as top and bottom; sides at x -50 and 150 give a width of 200.
    /// </summary>
    public static Vector2 GetDimensions(UIRect uiRect)
    {
        var sides = uiRect.GetSides(uiRect.transform);
        return new Vector2(sides[2].x - sides[0].x, sides[1].y - sides[3].y);
    }

    public static Vector2 GetCenter(UIRect uiRect)
    {
        var sides = uiRect.GetSides(uiRect.transform);
        return new Vector2((sides[2].x + sides[0].x) * 0.5f, (sides[1].y + sides[3].y) * 0.5f);
    }

    /// <summary>
    /// Angle in degrees of the line from point1 to point2, measured with atan(x/y) so that 0 points
    /// along positive y. Both differences are floored to whole units first, and a negative y
    /// difference adds 180 to reach the lower half. A difference of (10, 10) gives 45, and (10,
    /// -10) gives -45 + 180 = 135.
    /// </summary>
    static private float GetAngle(Vector2 point1, Vector2 point2)
    {
        float angle;
        float xDiff = point2.x - point1.x;
        float yDiff = point2.y - point1.y;
        xDiff = Mathf.Floor(xDiff);
        yDiff = Mathf.Floor(yDiff);
        float atanResult = xDiff / yDiff;
        // A horizontal line has no usable x/y ratio, so it gets 90 or -90 from the sign of x.
        if (yDiff == 0)
        {
            angle = xDiff > 0 ? 90 : -90;
        }
        else
        {
            // 57.29578 converts radians to degrees.
            angle = Mathf.Atan(atanResult) * 57.29578f + (yDiff < 0 ? 180 : 0);
        }
        return angle;
    }

    public bool IsFullscreen()
    {
        return isFullScreen;
    }

    /// <summary>
    /// Unregisters this element and every element below it from the shared list and from
    /// resolution-change events; this base version destroys no GameObject.
    /// </summary>
    public virtual void Kill()
    {
        bookInteractionElements.Remove(this);

        CoreEventSystem.RemoveEventListener("CoreScreenEvent_resolutionChange", ResolutionChange, true);
        
        // Auch alle Unterelemente aus der Liste der interaktiven Elemente
        // löschen, wenn dort eine Interaktion implementiert ist.
        BookInteractionElement[] children = GetComponentsInChildren<BookInteractionElement>();
        for (int i = 0; i < children.Length; i++)
        {
            bookInteractionElements.Remove(children[i]);

            CoreEventSystem.RemoveEventListener("CoreScreenEvent_resolutionChange", children[i].ResolutionChange, true);
        }
    }

    /// <summary>
    /// Null-tolerant wrapper, so callers can pass elements that may not exist.
    /// </summary>
    public static void Kill(BookInteractionElement element)
    {
        if (element != null)
        {
            element.Kill();
        }
    }

    /// <summary>
    /// Kills each element in turn; null entries are skipped by the single-element overload.
    /// </summary>
    public static void Kill(params BookInteractionElement[] elements)
    {
        for (int i = 0; i < elements.Length; i++)
        {
            Kill(elements[i]);
        }
    }

    /// <summary>
    /// Size the shadow is fitted to; subclasses can report a content size that differs from the
    /// rect.
    /// </summary>
    public virtual Vector2 GetContentDimensions()
    {
        return GetDimensions(uiRect);
    }

    // Use this for initialization
    public virtual void Awake()
    {
        // Registration here pairs with the removals in Kill; after it, the rect, panel and widget
        // are cached, and the starting size is stored, which panel roots also give to their box
        // collider.
        CoreEventSystem.AddEventListener("CoreScreenEvent_resolutionChange", ResolutionChange);
        
        bookInteractionElements.Add(this);

        uiRect = GetComponent<UIRect>();
        // Only a panel-backed element gets uiPanel; the code that moves the clip region or sets
        // depth checks it for null.
        if (uiRect is UIPanel)
        {
            uiPanel = uiRect as UIPanel;
        }
        uiWidget = GetComponent<UIWidget>();

        // The size at load is the return target until a zoom captures a fresh one.
        origDimension = GetDimensions(uiRect);

        // Collider-Größe auch auf Standardgröße setzen
        if (uiRect is UIPanel && GetComponent<Collider>() != null)
        {
            (GetComponent<Collider>() as BoxCollider).size = origDimension;
        }
    }

    /// <summary>
    /// Hook for layout updates; Start calls it once with a null event, so overrides must accept
    /// null.
    /// </summary>
    public virtual void ResolutionChange(CoreEvent e)
    {
    }

    public virtual void Start()
    {
        ResolutionChange(null);
    }

    /// <summary>
    /// NGUI press handler: forwards the press to the drag targets, then uses the touch ID to decide
    /// whether this press begins a zoom, ends one, fires a click or closes a drag.
    /// </summary>
    public void OnPress(bool pressed)
    {
        if (!BookControl.interactable) return;

        // Recorded before the interactionPossible check, so it updates even during a zoom
        // animation.
        lastPressedId = UICamera.currentTouchID;

        if (!interactionPossible) return;

        // Press-Methode nach Möglichkeit auch auf den DragNotify anwenden
        if (horizontalDragNotify != null && horizontalDragNotify == verticalDragNotify)
        {
            // A target that handles both directions is pressed once, not twice.
            horizontalDragNotify.Press(pressed);
        }
        else
        {
            if (horizontalDragNotify != null)
            {
                horizontalDragNotify.Press(pressed);
            }
            if (verticalDragNotify != null)
            {
                verticalDragNotify.Press(pressed);
            }
        }

        // 0 and 1 are the first and second finger and -1 the left mouse button; any other ID does
        // nothing beyond the forwarding above.
        int touchId = UICamera.currentTouchID;

        // Touch-Device: Start-ID == 0, erster Finger; Start-ID == 1, zweiter Finger
        // Maus-Device: Linke Maustaste == -1
        switch (touchId)
        {
            case 0:
                if (pressed)
                {
                    // A new press clears any earlier drag flag, so the release counts as a click
                    // unless OnDrag runs in between.
                    dragBeforeButtonUp = false;

                    if (zoomPossible)
                    {
                        // Maus/Finger wurde zum ersten Mal gedrückt.
                        touch1StartPos = UIDisplayInfo.ConvertScreenToUIPoint(Input.mousePosition);

                        // Touch1Element (Finger oder Maus) gehört dieser Komponente.
                        touch1Element = this;
                    }
                }
                else
                {
                    // Releasing the first finger always drops its ownership, even when it never
                    // took it because zoomPossible was false.
                    touch1Element = null;

                    // When two fingers were zooming, lifting either ends the zoom for both, so the
                    // other touch owner is cleared too.
                    if (zoomingWithFingers)
                    {
                        zoomingElement.ReleaseFromFingers();

                        // Finger/Maus 2 ist nicht mehr erforderlich
                        touch2Element = null;
                    }
                    else if (!dragBeforeButtonUp)
                    {
                        if (clickNotify != null)
                        {
                            clickNotify.Click();
                        }
                    }
                    else
                    {
                        EndDragging();
                    }
                }

                break;

            // Second finger: if a first touch is already owned, the two presses together start a
            // finger zoom.
            case 1:
                if (pressed)
                {
                    dragBeforeButtonUp = false;

                    if (zoomPossible)
                    {
                        // Maus/Finger wurde zum ersten Mal gedrückt.
                        touch2StartPos = UIDisplayInfo.ConvertScreenToUIPoint(Input.mousePosition);

                        // Touch2Element gehört dieser Komponente.
                        touch2Element = this;

                        // War bereits der Touch1Element gesetzt, dann wird die Zoomkomponente gesucht.
                        if (touch1Element != null)
                        {
                            // Gehören beide Berührungen nicht zum selben Element, dann wird
                            // das oberste Zoomelement (Hierarchieebenenmäßig) verwendet.
                            zoomingElement =
                                touch1Element == touch2Element
                                    ? this
                                    : (activeElementHierarchy[
                                        activeElementHierarchy.Count - 1] as
                                        BookInteractionElement);

                            // The zoom target is this element when both touches hit it; otherwise
                            // it is the last entry of activeElementHierarchy, e.g. first finger on
                            // one element and second on another. The chosen element then captures
                            // start positions and reparents itself for scaling.
                            zoomingElement.SnapToFingers();
                        }
                    }
                }
                else
                {
                    // Entweder dragging oder zooming
                    touch2Element = null;
                    // Lifting the second finger mid-zoom releases the zoom and drops the first
                    // finger's ownership too; otherwise the touch was a drag and ends like one.
                    if (zoomingWithFingers)
                    {
                        zoomingElement.ReleaseFromFingers();

                        touch1Element = null;
                    }
                    else
                    {
                        EndDragging();
                    }
                }
                break;

            // In developer mode, a mouse press with Q held marks a simulated first finger at the
            // click point. The next press without Q acts as the second finger, so two-finger zoom
            // can be tried with a mouse.
            case -1: // Maustaste gedrückt
                {
                    if (BookControl.developerMode)
                    {
                        if (Input.GetKey(KeyCode.Q))
                        {
                            if (pressed)
                            {
                                if (zoomPossible)
                                {
                                    touch1StartPos = UIDisplayInfo.ConvertScreenToUIPoint(Input.mousePosition);
                                    touch1Element = this;
                                    debugTouchFirstFingerDown = true;
                                    dragBeforeButtonUp = false;
                                }
                            }
                        }
                        else if (debugTouchFirstFingerDown)
                        {
                            // On the second simulated press, the first finger stays at
                            // touch1StartPos while Update follows the mouse as the second finger.
                            if (pressed)
                            {
                                touch2StartPos = UIDisplayInfo.ConvertScreenToUIPoint(Input.mousePosition);
                                touch2Element = this;

                                dragBeforeButtonUp = false;

                                if (touch1Element != null)
                                {
                                    zoomingElement =
                                        touch1Element == touch2Element
                                            ? this
                                            : (activeElementHierarchy[
                                                activeElementHierarchy.Count - 1] as
                                                BookInteractionElement);

                                    zoomingElement.SnapToFingers();
                                }
                            }
                            else
                            {
                                touch2Element = null;

                                if (zoomingWithFingers)
                                {
                                    zoomingElement.ReleaseFromFingers();

                                    touch1Element = null;
                                }
                            }
                        }
                    }

                    // Runs for every mouse press, simulated ones included, so releasing a
                    // simulated zoom can also fire a click or a drag end.
                    if (pressed)
                    {
                        dragBeforeButtonUp = false;
                    }
                    else if (!dragBeforeButtonUp)
                    {
                        if (clickNotify != null)
                        {
                            clickNotify.Click();
                        }
                    }
                    else
                    {
                        EndDragging();
                    }

                    break;
                }
        }
    }
    
    /// <summary>
    /// Sends DragEnd with the last frame's pointer movement, split per axis when there are two
    /// targets, and only to axes that were claimed. A touch at (120,40) after (100,40) sends (20,0)
    /// to the horizontal target.
    /// </summary>
    private void EndDragging()
    {
        dragging = false;

        if (horizontalDragNotify != null && horizontalDragNotify == verticalDragNotify)
        {
            horizontalDragNotify.DragEnd(touchPosition - lastTouchPosition);
        }
        else
        {
            if (horizontalDragNotify != null && wasDraggedHorizontally)
            {
                horizontalDragNotify.DragEnd(new Vector2(touchPosition.x - lastTouchPosition.x, 0f));
            }
            if (verticalDragNotify != null && wasDraggedVertically)
            {
                verticalDragNotify.DragEnd(new Vector2(0, touchPosition.y - lastTouchPosition.y));
            }
        }

        // The axis locks reset so the next drag picks its direction afresh.
        wasDraggedHorizontally = false;
        wasDraggedVertically = false;
    }

    /// <summary>
    /// Stores one more than the given depth and returns it, so callers can stack further content
    /// above; 2000 becomes 2001, and a panel takes that as its depth.
    /// </summary>
    public virtual int SetBaseDepth(int baseDepth)
    {
        this.baseDepth = baseDepth = baseDepth + 1;

        if (uiPanel != null)
        {
            uiPanel.depth = this.baseDepth;
        }

        return this.baseDepth;
    }

    public int GetBaseDepth()
    {
        return baseDepth;
    }

    /// <summary>
    /// Bei einem Wechsel zu Berührungsstart durch zwei Finger, so soll die berührte Komponente
    /// skalierbar sein. Die einzelnen Bilder sind allerdings nicht unbedingt di passende Größe,
    /// daher wird für Zeit des Vergrößerns- und Verkleinernsvorgangs die Dimension der Elemente
    /// durch diese Klasse gesteuert. Es werden Startpositionen,
    /// Startdimensionen, Ursprungsbreite und -höhe, usw. gesetzt.
    /// </summary>
    public virtual void SnapToFingers()
    {
        // Markup nicht mehr anzeigen
        BookTextData.SetCurrentMarking(null);

        // Im "debugTouchFirstFingerDown-Device" die Berührungsstartpositionen nicht aus den Touches übernehmen.
        if (!debugTouchFirstFingerDown)
        {
            // With real touches the snap reads the live finger positions; the simulated mouse mode
            // keeps those set in OnPress.
            touch1StartPos = UIDisplayInfo.ConvertScreenToUIPoint(Input.GetTouch(0).position);
            touch2StartPos = UIDisplayInfo.ConvertScreenToUIPoint(Input.GetTouch(1).position);
        }

        // Return values are refreshed only outside full screen; when already full screen, the
        // earlier normal-mode values stay so the element can still go back to them.
        if (!isFullScreen)
        {
            origPosition = transform.position;
            origDimension = GetDimensions(uiRect);
            if (uiPanel != null)
            {
                origPanelCenter = new Vector2(uiPanel.baseClipRegion.x, uiPanel.baseClipRegion.y);
            }
        }

        // Reference distance and angle: later scaling follows the change in distance, and rotation
        // follows the change in angle.
        startDistance = Vector2.Distance(touch1StartPos, touch2StartPos);
        startAngle = GetAngle(touch1StartPos, touch2StartPos);

        // A container left from an earlier zoom is reused; it sits in the original parent, so
        // world placement does not change.
        if (zoomContainer == null)
        {
            zoomContainer = Instantiate(ResourceSupplier.LoadGameObject("book_static/ZoomContainer")).transform;
        }

        origParent = transform.parent;

        zoomContainer.parent = origParent;
        zoomContainer.localScale = Vector3.one;

        // The container panel gets depth count * 1000 and the element one more, e.g. with two
        // hierarchy entries the panel is at 2000 and the element at 2001.
        UIPanel zoomPanel = zoomContainer.gameObject.AddComponent<UIPanel>();

        zoomPanel.depth = (activeElementHierarchy.Count) * 1000;
        SetBaseDepth((activeElementHierarchy.Count) * 1000);

        // The element hangs under an anchor at the midpoint between the fingers, so turning and
        // moving the anchor turns and drags the element around that point.
        zoomRotationAnchor = new GameObject("TwoFingerZoomAnchor").transform;
        zoomRotationAnchor.parent = zoomContainer;
        zoomRotationAnchor.localScale = Vector3.one;

        zoomRotationAnchor.localPosition = Vector2.Lerp(touch1StartPos, touch2StartPos, 0.5f);

        zoomBaseDimension = GetDimensions(uiRect);
        zoomBasePosition = zoomRotationAnchor.localPosition;

        transform.parent = zoomRotationAnchor;

        // The shadow copies the element's position and scale and gets sprite depth 0 within the
        // container.
        GameObject shadow = (GameObject) Instantiate(ResourceSupplier.LoadGameObject("book_static/TwoFingerZoomShadow"));

        shadow.transform.parent = zoomContainer;
        shadow.transform.position = transform.position;
        shadow.transform.localScale = transform.localScale;

        shadowSprite = shadow.GetComponent<UISprite>();
        shadowSprite.depth = 0;

        // Set last, after the anchor exists, because Update uses zoomRotationAnchor while this is
        // true.
        zoomingWithFingers = true;
    }

    /// <summary>
    /// Puts the element back under the container, removes the anchor and starts the animation,
    /// whose direction depends on the scale reached. With a threshold of 0.2, say: outside full
    /// screen, scale 1.3 goes to full screen and 1.1 goes back; in full screen, 0.7 leaves it and
    /// 0.9 returns to it.
    /// </summary>
    public virtual void ReleaseFromFingers()
    {
        if (zoomingWithFingers)
        {
            debugTouchFirstFingerDown = false;
            zoomingWithFingers = false;

            // Reparenting keeps the world position, so the animation starts from where the fingers
            // left the element.
            transform.parent = zoomRotationAnchor.parent;
            Destroy(zoomRotationAnchor.gameObject);

            StartZoomAni();
            if (isFullScreen)
            {
                if (zoomScaleFactor < 1 - BookLayout.zoomSwitchThresholdFromFullscreen)
                {
                    aniZoomBack = true;
                }
                else
                {
                    aniZoomToFullScreen = true;
                }
            }
            else
            {
                if (zoomScaleFactor > 1 + BookLayout.zoomSwitchThresholdToFullscreen)
                {
                    aniZoomToFullScreen = true;
                }
                else
                {
                    aniZoomBack = true;
                }
            }
        }
    }

    /// <summary>
    /// Starts the full-screen animation without fingers. With noAnimation, ZoomToFullscreen(1, 1)
    /// completes it within this call.
    /// </summary>
    public virtual void GoFullscreen(bool noAnimation = false)
    {
        if (!isFullScreen)
        {
            origPosition = transform.position;

            origDimension = GetDimensions(uiRect);
            if (uiPanel != null)
            {
                origPanelCenter = new Vector2(uiPanel.baseClipRegion.x, uiPanel.baseClipRegion.y);
            }

            SetBaseDepth(activeElementHierarchy.Count * 1000);

            zoomingElement = this;

            StartZoomAni();
            aniZoomToFullScreen = true;

            if (noAnimation)
            {
                ZoomToFullscreen(1, 1);
            }
        }
    }

    /// <summary>
    /// Leaves the hierarchy first, then animates back to the stored normal size and position; with
    /// noAnimation, ZoomFromFullscreen(1, 1) completes it at once.
    /// </summary>
    public virtual void GoUnFullscreen(bool noAnimation = false)
    {
        if (isFullScreen)
        {
            if (activeElementHierarchy.Contains(this))
            {
                activeElementHierarchy.Remove(this);
            }

            zoomingElement = this;

            StartZoomAni();
            aniZoomBack = true;

            if (noAnimation)
            {
                ZoomFromFullscreen(1, 1);
            }
        }
    }

    /// <summary>
    /// Blocks input, resets progress to 0 and records the current size, position and rotation as
    /// the interpolation start. A z angle of 350 is stored as -10, so unwinding turns 10 degrees
    /// rather than 350.
    /// </summary>
    private void StartZoomAni()
    {
        interactionPossible = false;
        currentZoomAniTime = 0;
        zoomAniStartDimension = GetDimensions(uiRect);
        zoomAniStartPosition = transform.position;
        zoomAniStartRotation = transform.localEulerAngles.z;
        if (zoomAniStartRotation > 180)
        {
            zoomAniStartRotation -= 360;
        }
    }

    // Festlegen der Dimension des aktiven Elements
    public void SetDimenstions(Vector2 newDimensions)
    {
        // Panels are resized around their own origin and their box collider follows. Other rects
        // get a lower-left corner half the size left of and below their local position, so that
        // position stays the centre: position (100,50) with size 200x100 gives a rect starting at
        // (0,0).
        if (uiRect is UIPanel)
        {
            uiRect.SetRect(0, 0, newDimensions.x, newDimensions.y);

            if (GetComponent<Collider>() != null)
            {
                (GetComponent<Collider>() as BoxCollider).size = new Vector3(newDimensions.x, newDimensions.y, 0);
            }
        }
        else
        {
            uiRect.SetRect(uiRect.transform.localPosition.x - newDimensions.x * 0.5f,
                uiRect.transform.localPosition.y - newDimensions.y * 0.5f, newDimensions.x, newDimensions.y);
        }
    }

    /// <summary>
    /// Updates pointer positions for drag ends. Then, only on the zooming element, it either
    /// follows the fingers or steps the animation, and updates the shadow and background.
    /// </summary>
    public virtual void Update()
    {
        foreach (var jitterWatcher in jitterWatchers)
        {
            jitterWatcher.CheckForJitter();
        }
        
        // The pointer is tracked every frame on every element, so EndDragging can use the latest
        // per-frame movement.
        lastTouchPosition = touchPosition;
        touchPosition = UIDisplayInfo.ConvertScreenToUIPoint(Input.mousePosition);

        // Wir befinden uns im Modus des aktiven Vergrößerns, Elemente sind mit "zoomingElement"-Statusvariable markiert.
        if (zoomingElement == this)
        {
            Vector2 newDimensions = Vector2.zero;
            float shadowAlpha = 1f;
            
            // Aktives Vergrößern eine gebundenen zweier Finger verfolgen, und
            // Ausweiten bzw. Zusammenziehen des aktiven Elementes entsprechend der
            // Position in der UIPanel-Oberfläche.
            if (zoomingWithFingers)
            {
                Vector2 p1;
                Vector2 p2;
                
                // Im debugTouchFirstFingerDown-Device die alte Position p1 des ersten Fingers benutzen.
                if (useDebugTouch && debugTouchFirstFingerDown)
                {
                    // Simulated mode: the first finger stays fixed at its press point and the
                    // mouse is the second finger.
                    p1 = touch1StartPos;
                    p2 = UIDisplayInfo.ConvertScreenToUIPoint(Input.mousePosition);
                }
                else
                {
                    p1 = UIDisplayInfo.ConvertScreenToUIPoint(Input.GetTouch(0).position);
                    p2 = UIDisplayInfo.ConvertScreenToUIPoint(Input.GetTouch(1).position);
                }

                // The scale is read from the size set in the previous frame, before this frame's
                // resize, so FingerZoom and the release decision trail the fingers by one frame.
                zoomScaleFactor = GetDimensions(uiRect).x / zoomBaseDimension.x;
                FingerZoom(zoomScaleFactor);

                // Width changes by twice the change in finger distance, and height keeps the
                // aspect ratio. With a base of 400x300, a start distance of 100 and fingers now
                // 150 apart, the change is 100 and the new size is 500x375.
                float sizeChange = (Vector2.Distance(p1, p2) - startDistance) * 2f;
                newDimensions = new Vector2(zoomBaseDimension.x + sizeChange, zoomBaseDimension.y + sizeChange * zoomBaseDimension.y / zoomBaseDimension.x);

                SetDimenstions(newDimensions);

                var angle = GetAngle(p1, p2);
                // Rotation is the start angle minus the current one, so turning the fingers turns
                // the anchor; the anchor also follows their midpoint.
                zoomRotationAnchor.eulerAngles = new Vector3(0f, 0f, startAngle - angle);
                zoomRotationAnchor.localPosition = Vector2.Lerp(p1, p2, 0.5f);
                
                // While in full screen, a finger zoom fades the background out at twice the
                // animation speed.
                if (isFullScreen)
                {
                    // Transparenz des Hintergrunds bestimmen
                    backgroundAlpha = Mathf.Max(0f, backgroundAlpha - Time.unscaledDeltaTime*BookLayout.zoomSwitchSpeed*2f);
                }
            }
            
            // Erneute Vergrößerung mit animierten Vorgängen den Ausgang definieren lassen.
            else if (currentZoomAniTime < 1.0f)
            {
                // Progress advances with unscaled time, so pausing game time does not stop it. It
                // is clamped to exactly 1 so the Zoom methods' percent == 1 check fires.
                currentZoomAniTime = Mathf.Min(1.0f, currentZoomAniTime + Time.unscaledDeltaTime * BookLayout.zoomSwitchSpeed);

                // The eased value blends from the spring curve towards the bounce curve as
                // progress grows, weighted by a polynomial ease of the same progress.
                var animationValue = Transition.Calc(Transition.TransitionFunction.springOvershoot, Transition.TransitionExtremity.ease, currentZoomAniTime, 0, BookLayout.zoomSwitchOvershootSpring);
                var delayedAnimationValue = Transition.Calc(Transition.TransitionFunction.bounce, Transition.TransitionExtremity.easeIn, currentZoomAniTime, 0, BookLayout.zoomSwitchOvershootSpring);

                // Interpolation zwischen Spring- und Aufprallbewegung
                animationValue = Mathf.Lerp(animationValue, delayedAnimationValue,
                    Transition.Calc(Transition.TransitionFunction.poly, Transition.TransitionExtremity.ease, currentZoomAniTime));

                // Wenn wir im Vergrößerungsmodus sind, dann wird entweder der 
                // "zurückgehen" (aniZoomBack) oder "hinausgehen" (aniZoomToFullScreen) 
                // - Modus bestimmt, dem entsprechend agiert die Animation. Letztendlich
                // wird entweder der FromFullscreen oder der ToFullscreen Anwendet.
                if (aniZoomBack)
                {
                    ZoomFromFullscreen(currentZoomAniTime, animationValue);
                }
                else if (aniZoomToFullScreen)
                {
                    ZoomToFullscreen(currentZoomAniTime, animationValue);
                }

                // The shadow fades linearly with progress, from 1 to 0.
                shadowAlpha = 1f - currentZoomAniTime;
            }

            // Wen eine Schattenkomponente aufzufinden ist (shadowSprite), dann ist sie
            // zu positionieren und auch von der Farbe her einzustellen.
            if (shadowSprite != null)
            {
                // The shadow follows the element's position and rotation and is drawn
                // zoomShadowSize larger than the content size.
                shadowSprite.transform.position = transform.position;
                shadowSprite.transform.rotation = transform.rotation;
                
                // Color-Attribut festlegen und bestimmen, wie dunkel der Schatten wird.
                shadowSprite.color = new Color(1f, 1f, 1f, shadowAlpha);

                // Dem Schattenobjekt eine feste Dimension hinzufügen, anhand dessen die
                // Schattenkomponente die jeweils zutreffende Ausdehnung berechnet.
                Vector2 contentDimensions = GetContentDimensions();
                shadowSprite.SetDimensions((int) (contentDimensions.x + BookLayout.zoomShadowSize),
                    (int) (contentDimensions.y + BookLayout.zoomShadowSize));
            }

            // Hintergrundkomponente suchen und entsprechend erzeugen wenn sie nicht nicht
            // gefunden wird. Wichtig dabei ist, dass man weiss, in welchem Modus sich der 
            // aktuelle Zustand bildet, damit ggf. die Komponente nicht im normalen Modus erzeugt 
            // wird.
            if (backgroundSprite == null)
            {
                // A background is made only when heading into or staying in full screen and the
                // subclass asks for one. It sits one depth below the element, in the original
                // parent while a container exists.
                if (isFullScreen || aniZoomToFullScreen)
                {
                    if (GetBackgroundType() != BackgroundType.NONE)
                    {
                        backgroundPanel =
                            Instantiate(ResourceSupplier.LoadGameObject("book_static/FullscreenBackground"))
                                .GetComponent<UIPanel>();
                        backgroundPanel.transform.parent =
                            zoomContainer != null ? origParent : transform.parent;
                        backgroundPanel.transform.localScale = Vector3.one;
                        backgroundPanel.depth = baseDepth - 1;

                        backgroundSprite = backgroundPanel.GetComponentInChildren<UISprite>();
                    }
                }
            }

            // Ist der Background Sprite aufzufinden, dann bekommt die aktive Komponente
            // einen Hintergrund in Bildschirmgröße.
            if (backgroundSprite != null)
            {
                // The background is resized to the screen every frame and coloured by type with
                // the current alpha; NONE leaves its colour unchanged.
                backgroundSprite.SetDimensions(UIDisplayInfo.screenWidth, UIDisplayInfo.screenHeight);

                switch (GetBackgroundType())
                {
                    case BackgroundType.BLACK:
                        backgroundSprite.color = new Color(0f, 0f, 0f, backgroundAlpha);
                        break;

                    case BackgroundType.WHITE:
                        backgroundSprite.color = new Color(1f, 1f, 1f, backgroundAlpha);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Interpoliert die Startdimension und -position in die volle Bildschirmausdehnung
    /// und Mittelposition in Abhängigkeit des prozentualen Fortschritts.
    /// </summary>
    public virtual void ZoomToFullscreen(float percent, float smoothPercent)
    {
        // Blends from the start size to the screen size by smoothPercent: a 400-wide start and a
        // 1000-wide screen at 0.5 give 700. Panel centre and world position are scaled towards
        // zero, so the element ends at the world origin.
        Vector2 newDimensions = zoomAniStartDimension * (1 - smoothPercent);
        newDimensions += new Vector2(UIDisplayInfo.screenWidth, UIDisplayInfo.screenHeight) * smoothPercent;

        Vector2 newPanelCenter = origPanelCenter * (1 - smoothPercent);

        // Position angeben
        transform.position = zoomAniStartPosition * (1 - smoothPercent);

        // Transparenz des Hintergrunds bestimmen
        backgroundAlpha = Mathf.Min(1f,
            backgroundAlpha + Time.unscaledDeltaTime*BookLayout.zoomSwitchSpeed*2f);

        // Completion uses the raw progress, which Update clamps to exactly 1. Finishing clears the
        // animation, marks full screen, re-enables input and moves the element out of the
        // container.
        if (percent == 1.0f)
        {
            currentZoomAniTime = 1f;
            aniZoomToFullScreen = false;
            isFullScreen = true;

            interactionPossible = true;
            zoomingElement = null;

            if (shadowSprite != null)
            {
                Destroy(shadowSprite.gameObject);
            }

            if (zoomContainer != null)
            {
                transform.parent = origParent;
                Destroy(zoomContainer.gameObject);
                zoomContainer = null;
            }
        }

        // Rotation unwinds to 0 as the eased value reaches 1.
        transform.localEulerAngles = new Vector3(0, 0, zoomAniStartRotation * (1 - smoothPercent));

        SetDimenstions(newDimensions);

        if (uiPanel != null)
        {
            uiPanel.baseClipRegion = new Vector4(newPanelCenter.x, newPanelCenter.y, uiPanel.baseClipRegion.z,
                uiPanel.baseClipRegion.w);
        }
    }

    /// <summary>
    /// Interpoliert die Startdimension und -position zurück in die ursprüngliche Ausdehnung
    /// und Position in Abhängigkeit des prozentualen Fortschritts.
    /// </summary>
    public virtual void ZoomFromFullscreen(float percent, float smoothPercent)
    {
        // Blends size and position from the animation start back to the stored normal values. The
        // panel centre grows from zero back to origPanelCenter, the reverse of ZoomToFullscreen.
        Vector2 newDimensions = zoomAniStartDimension * (1 - smoothPercent);
        newDimensions += origDimension * smoothPercent;

        Vector2 newPanelCenter = origPanelCenter * smoothPercent;

        // Position angeben
        transform.position = (zoomAniStartPosition * (1 - smoothPercent) +
                              origPosition * smoothPercent);

        // Transparenz des Hintergrunds bestimmen
        backgroundAlpha = Mathf.Max(0f,
            backgroundAlpha - Time.unscaledDeltaTime*BookLayout.zoomSwitchSpeed*2f);

        // At the end the element leaves the hierarchy, and the background, shadow and container
        // are destroyed, leaving the element in its original parent at normal size.
        if (percent == 1.0f)
        {
            if (activeElementHierarchy.Contains(this))
            {
                activeElementHierarchy.Remove(this);
            }

            currentZoomAniTime = 1f;
            aniZoomBack = false;
            isFullScreen = false;

            interactionPossible = true;
            zoomingElement = null;

            if (backgroundPanel != null)
            {
                Destroy(backgroundPanel.gameObject);
            }

            if (shadowSprite != null)
            {
                Destroy(shadowSprite.gameObject);
            }

            if (backgroundSprite != null)
            {
                Destroy(backgroundSprite.gameObject);
            }

            if (zoomContainer != null)
            {
                transform.parent = origParent;
                Destroy(zoomContainer.gameObject);
                zoomContainer = null;
            }
        }

        transform.localEulerAngles = new Vector3(0, 0, zoomAniStartRotation * (1 - smoothPercent));

        SetDimenstions(newDimensions);

        if (uiPanel != null)
        {
            uiPanel.baseClipRegion = new Vector4(newPanelCenter.x, newPanelCenter.y, uiPanel.baseClipRegion.z,
                uiPanel.baseClipRegion.w);
        }
    }

    /// <summary>
    /// Wird während des Zoomens mit zwei Fingern mit dem aktuellen Skalierungsfaktor aufgerufen.
    /// </summary>
    public virtual void FingerZoom(float scaleFactor)
    {
    }

    /// <summary>
    /// Subclasses return BLACK or WHITE to get a full-screen backdrop; the default, NONE, makes
    /// none.
    /// </summary>
    public virtual BackgroundType GetBackgroundType()
    {
        return BackgroundType.NONE;
    }

    /// <summary>
    /// dragging stays true from the first OnDrag until EndDragging; the two flags lock a drag to
    /// one axis and tell EndDragging which targets to notify.
    /// </summary>
    protected bool dragging;
    private bool wasDraggedHorizontally;
    private bool wasDraggedVertically;

    /// <summary>
    /// Ignored during a finger zoom or an animation. A drag cancels touch ownership and simulated
    /// finger state, so it can no longer turn into a zoom, and it marks the press so its release
    /// ends the drag instead of clicking.
    /// </summary>
    public void OnDrag(Vector2 delta)
    {
        if (zoomingWithFingers || !interactionPossible) return;
        
        dragging = true;
        
        // Drag muß unabhängig vom ursprünglichen Element sein.
        touch2Element = null;
        touch1Element = null;
        debugTouchFirstFingerDown = false;

        dragBeforeButtonUp = true;

        // Ist für beide Richtungen dasselbe Element zuständig, bekommt es den Drag vollständig.
        if (horizontalDragNotify != null && horizontalDragNotify == verticalDragNotify)
        {
            horizontalDragNotify.Drag(delta);
        }
        // Gibt es unterschiedliche Elemente für horizontal und vertikal, dann wird
        // anhand der ersten Bewegung entschieden.
        else if (horizontalDragNotify != null && verticalDragNotify != null)
        {
            // With separate targets, the first delta fixes the axis for the whole drag: (5,-3)
            // picks horizontal, and every later delta, both components, goes to the horizontal
            // target. Ties go horizontal.
            if (!wasDraggedHorizontally && !wasDraggedVertically)
            {
                if (Mathf.Abs(delta.x) >= Mathf.Abs(delta.y))
                {
                    wasDraggedHorizontally = true;
                }
                else
                {
                    wasDraggedVertically = true;
                }
            }

            if (wasDraggedHorizontally)
            {
                horizontalDragNotify.Drag(delta);
            }
            else
            {
                verticalDragNotify.Drag(delta);
            }
        }
        // Höchstens eine Richtung ist belegt
        else
        {
            // With one target or none, the delta goes to whichever exists, and that axis is marked
            // for DragEnd.
            if (horizontalDragNotify != null)
            {
                wasDraggedHorizontally = true;
                horizontalDragNotify.Drag(delta);
            }
            if (verticalDragNotify != null)
            {
                wasDraggedVertically = true;
                verticalDragNotify.Drag(delta);
            }
        }
    }

    /// <summary>
    /// Empty hooks for subclasses; Press, Drag, DragEnd and Click are what other elements' notify
    /// fields call.
    /// </summary>
    public virtual void Press(bool pressed)
    {
    }

    public virtual void Drag(Vector2 delta)
    {
                
    }

    /// <summary>
    /// NGUI scroll handler, empty here.
    /// </summary>
    public virtual void OnScroll(float delta)
    {
    }

    public virtual void DragEnd(Vector2 lastDragDelta)
    {
    }

    public virtual void Click()
    {
    }
}
