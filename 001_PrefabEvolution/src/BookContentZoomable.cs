/*
 * Shows a texture inside a book cell as a thumbnail and animates it to and from full screen.
 * FitTexture derives two target sizes: fullScreenSize, fitted to the screen, and croppedSize,
 * fitted to the cell's panel. actualDimensions holds the size the zoom animations start from. A
 * click or a pinch unanchors the widget. ZoomToFullscreen and ZoomFromFullscreen then interpolate
 * the texture rect and park the drag targets; at progress 1 they create or kill the description
 * and restore anchors and drag targets. Update refits when the texture's size changes and keeps
 * the box collider on the panel's clip region.
 */
using UnityEngine;


public class BookContentZoomable : BookContent
{
  public UITexture uiTexture;
  public Texture texture;
  /// <summary>
  /// In Envelope mode this sets where the overflowing axis is centred: the thumbnail shifts by
  /// (centerPercent - 0.5) times the overflow, so 0.5 leaves it centred.
  /// </summary>
  public float centerPercent = 0.5f;
  public BookInteractionElement.BackgroundType background = BookInteractionElement.BackgroundType.BLACK;
  protected Vector2 fullScreenSize;
  protected Vector2 croppedSize;
  public bool croppedVertical;
  /// <summary>
  /// Size the zoom interpolations start from. UpdateContent resets it to croppedSize, and the
  /// fullscreen transitions and FingerZoom also set it.
  /// </summary>
  protected Vector2 actualDimensions;
  public BookContentDescription description;
  public BookContentScaleMode scaleMode;
  
  /// <summary>
  /// Drag targets parked while zooming. oldNotifyStored makes the save happen once across repeated
  /// zoom calls, and the end of ZoomFromFullscreen puts the targets back.
  /// </summary>
  BookInteractionElement oldHorizontalDragNotify;
  BookInteractionElement oldVerticalDragNotify;
  bool oldNotifyStored;
  
  BoxCollider boxCollider;
  
  protected NGUIAnchorInfo defalutAnchorInfo;
  
  /// <summary>
  /// Thumbnail position at zoom start; zooming in moves the texture to zero, and zooming out moves
  /// it back here.
  /// </summary>
  protected Vector2 origThumbPotision;

  private int textureWidth;
  private int textureHeight;
  
  public override void UpdateContent()
  {
    base.UpdateContent();
    
    if(description != null)
      description.UpdateContent();
    
    uiTexture.mainTexture = texture;
    
    
    FitTexture();
    
    actualDimensions = croppedSize;
    uiTexture.SetDimensions((int) actualDimensions.x, (int) actualDimensions.y);
    
  }
  
  public override void Awake()
  {
    boxCollider = GetComponent<BoxCollider>();
    base.Awake();
  }
  
  /// <summary>
  /// The first click records and removes the anchors, goes full screen and sets depth to 1000 per
  /// active element, so two active elements give 2000. A click while already full screen toggles
  /// the description.
  /// </summary>
  public override void Click()
  {
    if(!isFullScreen)
    {
      defalutAnchorInfo = NGUISupplier.GetAnchorInfo(uiRect);
      NGUISupplier.SetAnchors(uiRect, null, true);                                           
      GoFullscreen(false);
      SetBaseDepth(BookInteractionElement.activeElementHierarchy.Count * 1000);
      BookControl.SetView(BookView.Inner_Content);
    }
    else if(description != null)
    {
      description.hide = !description.hide;
    }
    
  }
  
  protected virtual bool TextureSizeChanged()
  {
    return texture != null && (texture.width != textureWidth || texture.height != textureHeight);
  }

  
  public override void Update()
  {
    base.Update();
    
    if(TextureSizeChanged())
      UpdateContent();
    
    
    // Tracks the panel's base clip region, whose x and y are its centre and whose z and w are its
    // size.
    if(boxCollider != null)
    {
      boxCollider.center = new Vector3(uiPanel.baseClipRegion.x, uiPanel.baseClipRegion.y, 0f);
      boxCollider.size = new Vector3(uiPanel.baseClipRegion.z, uiPanel.baseClipRegion.w);
    }
  }
  
  
  public override void GoFullscreen(bool noAnimation)
  {
    
    if(cellData.contentType != BookContentType.SCENE3D)
    {
      CoreUIWidget.controlDisplayType = CoreUIWidgetDisplayType.Hidden;
      CoreUIWidget.informationDisplayType = CoreUIWidgetDisplayType.Hidden;
    }
    
    origThumbPotision = uiTexture.transform.localPosition;
    
    BookPageView.activePage.sketchControl.Hide();
    
    actualDimensions = croppedSize;
    
    base.GoFullscreen(noAnimation);
  }
  
  
  /// <summary>
  /// 3D content gets its widgets back here, non-3D content at the end of ZoomFromFullscreen. The
  /// zoom out then starts from fullScreenSize.
  /// </summary>
  public override void GoUnFullscreen(bool noAnimation)
  {
    if(cellData.contentType == BookContentType.SCENE3D)
    {
      CoreUIWidget.controlDisplayType = CoreUIWidgetDisplayType.Minimal;
      CoreUIWidget.informationDisplayType = CoreUIWidgetDisplayType.Minimal;
    }
    
    BookControl.SetView(BookView.PageView);
    base.GoUnFullscreen(noAnimation);
    
    actualDimensions = fullScreenSize;
    
    if(description != null)
    {
      description.Kill();
      description = null;
    }
  }
  
  public override void SnapToFingers()
  {
    if(cellData.contentType != BookContentType.SCENE3D)
    {
      CoreUIWidget.controlDisplayType = CoreUIWidgetDisplayType.Hidden;
      CoreUIWidget.informationDisplayType = CoreUIWidgetDisplayType.Hidden;
      
      origThumbPotision = uiTexture.transform.localPosition;
      
      BookPageView.activePage.sketchControl.Hide();
      
      if(!BookInteractionElement.activeElementHierarchy.Contains(this))
        BookInteractionElement.activeElementHierarchy.Add(this);
      
      if(description != null)
        description.hide = true;
      
      // Anchors are recorded only from the thumbnail state, so a pinch while full screen keeps the
      // earlier ones.
      if(!isFullScreen)
      {
        defalutAnchorInfo = NGUISupplier.GetAnchorInfo(uiRect);
      }
      
      NGUISupplier.SetAnchors(uiRect, null, true);
      
      base.SnapToFingers();
    }
  }
  
  public override void ReleaseFromFingers()
  {
    base.ReleaseFromFingers();
    
    if(aniZoomBack)
    {
      BookPageView.activePage.sketchControl.Show();
    }
  }
  
  public override BookInteractionElement.BackgroundType GetBackgroundType()
  {
    return background;
  }
  
  /// <summary>
  /// Drawn texture size clamped to the panel's view: a view of 800 by 600 and a drawn 1200 by 400
  /// give 800 by 400.
  /// </summary>
  public override Vector2 GetContentDimensions()
  {
    return new Vector2(Mathf.Min(uiPanel.GetViewSize().x, uiTexture.drawingDimensions.z - uiTexture.drawingDimensions.x),
                       Mathf.Min(uiPanel.GetViewSize().y, uiTexture.drawingDimensions.w - uiTexture.drawingDimensions.y));
  }

  /// <summary>
  /// Scales from the thumbnail or the full-screen size, not the current one: a 300 by 200 thumbnail
  /// at factor 1.5 becomes 450 by 300.
  /// </summary>
  public override void FingerZoom(float scaleFactor)
  {
    if(!isFullScreen)
      actualDimensions = new Vector2(croppedSize.x * scaleFactor, croppedSize.y * scaleFactor);
    else
      actualDimensions = new Vector2(fullScreenSize.x * scaleFactor, fullScreenSize.y * scaleFactor);
    
    uiTexture.SetDimensions((int)actualDimensions.x, (int)actualDimensions.y);
  }
  
  public override void ResolutionChange(CoreEvent e)
  {
    FitTexture();
  }
  
  /// <summary>
  /// Without a ratio the real texture size is used; with one, a huge synthetic size carries only
  /// the aspect, so a ratio of 2 gives 1000000 by 2000000.
  /// </summary>
  public virtual void FitTexture(float ratio = -1f)
  {
    
    
    if (texture == null)
      return;
    
    if(ratio == -1f)
    {
      textureWidth = texture.width;
      textureHeight = texture.height;
    }
    else
    {
      if(ratio >= 1f)
      {
        textureWidth = 1000000;
        textureHeight = (int) (textureWidth * ratio);
      }
      else
      {
        textureHeight = 1000000;
        textureWidth = (int) (textureHeight / ratio);
      }
    }
    
    Rect rect = RectSupplier.FittingInsideWithoutRatioLost(textureWidth, textureHeight, new Rect(0, 0, UIDisplayInfo.screenWidth, UIDisplayInfo.screenHeight));
    
    
    fullScreenSize = new Vector2(rect.width, rect.height);
    
    Vector2 viewSize = uiPanel.GetViewSize();
    
    Vector2 thumbPosition = Vector2.zero;
    // True when the image, scaled to the view's width, is taller than the view. With a view of 400
    // by 300 and an image of 1000 by 1000, 400 > 300, so Envelope yields 400 by 400 and the other
    // mode 300 by 300.
    if (viewSize.x / fullScreenSize.x * fullScreenSize.y > viewSize.y)
    {
      // Envelope fills the view on the short side and overflows on the other; otherwise the whole
      // image fits inside the view.
      if(scaleMode == BookContentScaleMode.Envelope)
      {
        croppedSize = new Vector2(viewSize.x, viewSize.x / fullScreenSize.x * fullScreenSize.y);
        // With a clip height of 400, a cropped height of 600 and centerPercent 1, the offset is
        // 0.5 * 200 = +100 on y.
        thumbPosition = (centerPercent - 0.5f) * new Vector2(0, croppedSize.y - uiPanel.finalClipRegion.w);
      }
      else
        croppedSize = new Vector2(viewSize.y / fullScreenSize.y * fullScreenSize.x, viewSize.y);
      
      
      croppedVertical = true;
    }
    else
    {
      if(scaleMode == BookContentScaleMode.Envelope)
      {
        croppedSize = new Vector2(viewSize.y / fullScreenSize.y * fullScreenSize.x, viewSize.y);
        // Here the overflow term is negative: clip width 400, cropped width 600 and centerPercent
        // 1 give -100 on x.
        thumbPosition = (centerPercent - 0.5f) * new Vector2(uiPanel.finalClipRegion.z - croppedSize.x, 0);
      }
      else
        croppedSize = new Vector2(viewSize.x, viewSize.x / fullScreenSize.x * fullScreenSize.y);
      
      croppedVertical = false;
    }
    
    (GetComponent<Collider>() as BoxCollider).size = viewSize;
    uiTexture.transform.localPosition = new Vector2(uiPanel.finalClipRegion.x, uiPanel.finalClipRegion.y) + thumbPosition;
  }
  
  /// <summary>
  /// Each call moves the size from actualDimensions toward fullScreenSize, and the position from
  /// origThumbPotision toward zero, by smoothPercent. At 0.5, sizes of 300 by 200 and 1200 by 800
  /// give 750 by 500, drawn centred on the shifted position.
  /// </summary>
  public override void ZoomToFullscreen(float percent, float smoothPercent)
  {
    if(!BookInteractionElement.activeElementHierarchy.Contains(this))
      BookInteractionElement.activeElementHierarchy.Add(this);
    
    if(!oldNotifyStored)
    {
      oldNotifyStored = true;
      oldHorizontalDragNotify = horizontalDragNotify;
      oldVerticalDragNotify = verticalDragNotify;
      horizontalDragNotify = null;
      verticalDragNotify = null;
    }

    base.ZoomToFullscreen(percent, smoothPercent);
    
    Vector2 dimensions = actualDimensions * (1f - smoothPercent) + fullScreenSize * smoothPercent;
    Vector2 thumbPos = origThumbPotision * (1f - smoothPercent);
    uiTexture.SetRect(-dimensions.x * 0.5f + thumbPos.x, -dimensions.y * 0.5f + thumbPos.y,
                      dimensions.x, dimensions.y);
    
    if (percent == 1)
    {
      if(cellData.contentType == BookContentType.SCENE3D)
      {
        CoreUIWidget.controlDisplayType = CoreUIWidgetDisplayType.Full;
        CoreUIWidget.informationDisplayType = CoreUIWidgetDisplayType.Full;
      }
      
      // The description is created only once per full-screen stay, and only then is this element
      // set as the one in full screen. Later arrivals at 1 just unhide it.
      if(description == null)
      {
        GameObject desObj = (GameObject)GameObject.Instantiate(ResourceSupplier.LoadGameObject("book_static/ContentDescription"));
        UIPanel uiDesPanel = desObj.GetComponent<UIPanel>();
        
        uiDesPanel.transform.parent = transform.parent;
        uiDesPanel.transform.localScale = Vector3.one;
        
        description = uiDesPanel.GetComponent<BookContentDescription>();
        description.bookContent = this;
        
        Book3DBaseControl.currentBookElementInFullscreen = this;
      }
      else
        description.hide = false;
    }
  }
  
  /// <summary>
  /// Clears the fullscreen element and kills the description on every call, and parks the drag
  /// targets if the zoom in did not.
  /// </summary>
  public override void ZoomFromFullscreen(float percent, float smoothPercent)
  {
    Book3DBaseControl.currentBookElementInFullscreen = null;
    
    base.ZoomFromFullscreen(percent, smoothPercent);
    if(description != null)
    {
      description.Kill();
      description = null;
    }

    
    
    
    if(!oldNotifyStored)
    {
      oldNotifyStored = true;
      oldHorizontalDragNotify = horizontalDragNotify;
      oldVerticalDragNotify = verticalDragNotify;
      horizontalDragNotify = null;
      verticalDragNotify = null;
    }
    
    
    // Mirrors the zoom in: size goes from actualDimensions to croppedSize, and position goes from
    // zero back to origThumbPotision.
    Vector2 dimensions = actualDimensions * (1f - smoothPercent) + croppedSize * smoothPercent;
    
    Vector2 thumbPos = origThumbPotision * smoothPercent;
    uiTexture.SetRect(-dimensions.x * 0.5f + thumbPos.x, -dimensions.y * 0.5f + thumbPos.y,
                      dimensions.x, dimensions.y);
    
    if (percent == 1)
    {
      
      if(cellData.contentType != BookContentType.SCENE3D)
      {
        CoreUIWidget.controlDisplayType = CoreUIWidgetDisplayType.Minimal;
        CoreUIWidget.informationDisplayType = CoreUIWidgetDisplayType.Minimal;
      }
      
      // Completion undoes the zoom-in state: the hierarchy entry, drag targets and anchors are
      // restored, and the page's base depth drops by one.
      if(BookInteractionElement.activeElementHierarchy.Contains(this))
        BookInteractionElement.activeElementHierarchy.Remove(this);
      
      horizontalDragNotify = oldHorizontalDragNotify;
      verticalDragNotify = oldVerticalDragNotify;
      oldNotifyStored = false;
      
      NGUISupplier.SetAnchorInfo(uiRect, defalutAnchorInfo);
      cellData.parentPageData.instance.SetBaseDepth(cellData.parentPageData.instance.GetBaseDepth() - 1);
      
    }
  }
}
