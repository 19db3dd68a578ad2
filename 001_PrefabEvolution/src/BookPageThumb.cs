/*
 * Drives a page thumbnail in a chapter. Drags and scrolls are forwarded to its scroll view unless
 * the chapter strip is moving, and a click zooms the thumbnail to fullscreen. When the zoom
 * completes, it registers itself with BookPageView and asks BookControl for the page view, then
 * waits. HideCallFunction then snaps the thumbnail back without animation and hides the chapter
 * view. The texture aspect is re-read whenever the page thumbnail's size changes.
 */
using UnityEngine;

public class BookPageThumb : BookInteractionElement
{
	public BookPageData pageData;
	
	public UILabel pageNrLabel;
	public UISprite pageNrBackground;

	public bool isChapterOpener;

	/// <summary>
	/// This field initializer reads loadExternalProject when the component is created.
	/// </summary>
	bool isResource = !BookControl.loadExternalProject;

	public UITexture uiTexture;

	public UIScrollView uiScrollView;

	public bool swapToPageOnFullscreen = true;

	bool imageNotFound;

	int thumbWidth;
	int thumbHeight;

	public static bool animationToFullscreenInProgress;
	bool waitingForCallback;

	bool isQuickHidingThumb;

	public void SetPageData(BookPageData pageData){
		pageData.thumbInstance = this;
		uiTexture.mainTexture = pageData.thumb;
		this.pageData = pageData;
	}


	public override void Start ()
	{
		base.Start ();
		clickNotify = this;
	}

	
	public override void Update ()
	{
		base.Update ();
		if (pageData.thumb == null) {
			// -1 marks a missing texture, so the reset runs once rather than every frame.
			if (thumbWidth != -1 || thumbHeight != -1) {
				thumbWidth = -1;
				thumbHeight = -1;
				// The on/off toggle of fixedAspect is applied only when the dimensions change,
				// which means once per new texture size.
				uiTexture.fixedAspect = true;
				uiTexture.fixedAspect = false;
			}
		}else{

			if (( thumbWidth != pageData.thumb.width || thumbHeight != pageData.thumb.height )) {
				thumbWidth = pageData.thumb.width ;
				thumbHeight = pageData.thumb.height ;
				uiTexture.fixedAspect = true;
				uiTexture.fixedAspect = false;
				
			}
		}
	}

	public override void Kill ()
	{
		// The page data's back-reference is cleared before the data is dropped, so it no longer
		// points at a destroyed thumbnail.
		pageData.thumbInstance = null;
		pageData = null;

		pageNrLabel = null;
		pageNrBackground = null;

		uiTexture = null;

		base.Kill ();

		GameObject.Destroy (gameObject);
	}

	public void Hide(bool value){
		pageNrLabel.enabled = !value;
		pageNrBackground.enabled = !value;

		uiTexture.enabled = !value;
	}

	public override void Press (bool pressed)
	{
		if (uiScrollView != null)
			uiScrollView.Press (pressed);
	}
	
	public override void Drag (Vector2 delta)
	{
		if (uiScrollView != null && !BookChapterView.IsDragOrSpring())
			uiScrollView.Drag ();
	}

	public override void OnScroll (float delta)
	{
		if (uiScrollView != null && !BookChapterView.IsDragOrSpring())
			uiScrollView.Scroll (-delta);
	}


	public override void ResolutionChange (CoreEvent e)
	{
		// The thumbnail size is the screen size times the opener or page scale, plus one unit on
		// each axis.
		origDimension = UIDisplayInfo.screenDimensions * (isChapterOpener ? BookLayout.chapterOpenerThumbScale : BookLayout.pageThumbScale) + Vector2.one;

		pageNrLabel.text = (pageData.pageNum+1)+"";

		SetDimenstions( isFullScreen ? UIDisplayInfo.screenDimensions : origDimension);
	}

	public override void ZoomToFullscreen (float percent, float smoothPercent)
	{
		base.ZoomToFullscreen (percent, smoothPercent);

		pageNrLabel.color = Color.Lerp(pageNrLabel.color, new Color(0,0,0,0), percent );

		if (percent == 1 && swapToPageOnFullscreen) {
			// waitingForCallback stops the view switch from firing again on later frames at
			// percent 1 until HideCallFunction clears it.
			if (!waitingForCallback) {
				waitingForCallback = true;
				BookPageView.SetThumbToHide(this);
				BookControl.SetView(BookView.PageView, pageData.parentChapterData.index, pageData.indexInChapter);
			}
		}
	}

	public void HideCallFunction(){

		waitingForCallback = false;
		// The flag is set only around the instant un-zoom. If ZoomFromFullscreen finishes within
		// that call, it skips clearing the 3D content and unloading pictures.
		isQuickHidingThumb = true;
		GoUnFullscreen(true);
		isQuickHidingThumb = false;
		BookChapterView.Hide(true);
	}

	public override void ZoomFromFullscreen (float percent,float smoothPercent)
	{
		base.ZoomFromFullscreen (percent, smoothPercent);
		if (percent>0.5f) {
			// The label fades back in over the second half of the zoom; for example, percent 0.75
			// lerps halfway toward opaque black.
			pageNrLabel.color = Color.Lerp(pageNrLabel.color, new Color(0,0,0,1), (percent-0.5f)*2 );
			if (percent == 1) {
				animationToFullscreenInProgress = false;
				BookChapter parentChapter = pageData.parentChapterData.instance;
				if (!isQuickHidingThumb) Book3DSceneManager.SetContentObject(null);
				parentChapter.ResolutionChange(null);
				if (!isQuickHidingThumb) BookPictureData.UnloadUnusedPictures();
			}
		}
	}


	public override void FingerZoom (float scaleFactor)
	{
		// Fades the label by about 10 alpha per real second, in unscaled time.
		pageNrLabel.color = new Color(0,0,0,pageNrLabel.color.a - Time.unscaledDeltaTime * 10f);
	}


	public override void Click ()
	{
		GoFullscreen(false);
	}

	public override void GoFullscreen (bool noAnimation)
	{
		if (!noAnimation) {
			// Only animated zooms hide the toolbar and raise the shared animation flag.
			BookToolbar.Hide(BookView.PageView);
			animationToFullscreenInProgress = true;
		}
		base.GoFullscreen (noAnimation);
	}

}
