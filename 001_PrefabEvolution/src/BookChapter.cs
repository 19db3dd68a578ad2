/*
 * Shows one chapter as a horizontally scrolling strip of page thumbnails. The strip holds a
 * chapter opener thumb, then one thumb per section opener and per section page, built from
 * chapterData when the chapter is unhidden and released through Kill when it is hidden.
 * ResolutionChange sizes the panels and lays out the thumbs from the screen size. Update culls
 * thumbs outside a window around the view and keeps the neighbouring chapters' strips lined up
 * with the ends of this one, so releasing past either end hands control to that neighbour. While
 * the chapter view drags or springs, the strip's position comes from values set through
 * SetScrollViewTransformOffsetData.
 */
using UnityEngine;
using System.Collections.Generic;

public class BookChapter : BookInteractionElement
{
	public BookChapterData chapterData;
	public UIWidget contentContainer;
	public UITexture background;
	public BookSections sections;
	public UIPanel thumbScrollPanel;
	private UIScrollView thumbsScrollView;
	public UIScrollBar thumbScrollBar;
	public UIWidget openerThumbRepresentative;
	public UIWidget thumbScrollViewMinSize;
	
	public BookPageThumb openerPage;
	public List<BookPageThumb> thumbs = new List<BookPageThumb>();
	
	/// <summary>
	/// Static, so every chapter shares these sizes; any chapter's ResolutionChange recomputes them
	/// from the screen size.
	/// </summary>
	private static float thumbWidth;
	private static float thumbHeight;
	private static float openerThumbWidth;
	private static float openerThumbHeight;
	/// <summary>
	/// The opener's resting local position, set in ResolutionChange; Update shifts the opener from
	/// here in whole thumb widths.
	/// </summary>
	private Vector2 openerBasePosition;
	
	// this one is allways the relative left of the current view
	private int leftestDrawnThumbIndex;
	
	// start and direction of an animation
	private float thumbScrollViewAnimationStart;
	/// <summary>
	/// While dragging, Update sets the panel x to start + offset * relative, where relative is the
	/// chapter view's offset for this chapter plus realOffsetDistance.
	/// </summary>
	private float thumbScrollViewAnimationOffset;
	
	// offset in screen widths
	private float realOffsetDistance;
	
	/// <summary>
	/// The first depth after the panel's own depth; ResolutionChange renumbers the thumbs from here
	/// without touching the panel.
	/// </summary>
	private int thumbsBaseDepth;
	
	/// <summary>
	/// Starts false, so Hide(false) builds thumbs only after a Hide(true) has set this flag.
	/// </summary>
	private bool isHidden;
	
	private float contentHeight;
	private float panelHeight;
	
	/// <summary>
	/// The scroll bar is attached on the first Update that runs while the chapter is not hidden.
	/// </summary>
	private bool delayedAddScrollBar = true;
	
	public BookChapterHead bookChapterHead;
	
	public void SetChapterData(BookChapterData chapterData)
	{
		// The back-reference lets code holding only the data reach this chapter, as
		// BookChapterHead does through GetChapterIndex.
		chapterData.instance = this;
		this.chapterData = chapterData;
	}
	
	public override int SetBaseDepth(int baseDepth)
	{
		// Each SetBaseDepth returns the next free depth, so base, sections and callers chain their
		// depths without overlap.
		baseDepth = base.SetBaseDepth(baseDepth);
		baseDepth = sections.SetBaseDepth(baseDepth);
		return baseDepth;
	}
	
	public int SetThumbsBaseDepth(int baseDepth)
	{
		// The panel takes baseDepth+1. The opener and then each thumb in list order number upward
		// from that value, and the last depth used is returned.
		thumbScrollPanel.depth = ++baseDepth;
		thumbsBaseDepth = baseDepth;
		
		if(openerPage != null)
			baseDepth = openerPage.SetBaseDepth(baseDepth);
		
		foreach(BookPageThumb thumb in thumbs)
			baseDepth = thumb.SetBaseDepth(baseDepth);
		
		return baseDepth;
	}
	
	public void Hide(bool value)
	{
		// Activation follows every call, but teardown and rebuild run only on a real state change,
		// so repeating the same value never duplicates or double-kills thumbs.
		gameObject.SetActive(!value);
		
		if(value && !isHidden)
		{
			isHidden = true;
			
			if(openerPage != null)
				openerPage.Kill();
			
			openerPage = null;
			
			foreach(BookPageThumb thumb in thumbs)
				thumb.Kill();
			
			thumbs.Clear();
			// After the thumbs are released, Unity is asked to unload assets that nothing
			// references any more.
			Resources.UnloadUnusedAssets();
		}
		
		if(!value && isHidden)
		{
			isHidden = false;
			UpdateContent();
			
			// The opener is created first, then each section's opener and pages in order. List
			// index therefore matches left-to-right position after the opener.
			openerPage = CreatePageThumb(chapterData.openerPage);
			openerPage.isChapterOpener = true;
			
			if(chapterData.sections != null)
			{
				foreach(BookSectionData section in chapterData.sections)
				{
					if(section.sectionOpenerPage != null)
						thumbs.Add(CreatePageThumb(section.sectionOpenerPage));
					
					if(section.pages != null)
						foreach(BookPageData page in section.pages)
							thumbs.Add(CreatePageThumb(page));
				}
			}
			
			// Places the new thumbs and assigns their depths.
			ResolutionChange(null);
		}
	}
	
	public override void Awake()
	{
		thumbsScrollView = thumbScrollPanel.GetComponent<UIScrollView>();
		base.Awake();
	}
	
	// Use this for initialization
	public override void Start () 
	{
		clickNotify = BookChapterView.instance;
		thumbScrollBar.alpha = 0;
		base.Start();
	}
	
	private void UpdateBackground()
	{
		if(background == null) return;
		
		// Switching the widget off and on runs its disable and enable handling before it is
		// resized.
		background.enabled = false;
		background.enabled = true;
		
		if(background.mainTexture != null)
		{
			// Fills the content area and crops the overflow. Example: a 2048x1024 texture (aspect
			// 2) on a 1024-wide screen with contentHeight 600 (aspect 1.71) is wider, so it
			// becomes 1200x600. A narrower texture instead takes the screen width, with height
			// width/aspect.
			float aspectTexture = 1f*background.mainTexture.width / background.mainTexture.height;
			float aspectContainer = 1f*UIDisplayInfo.screenWidth/contentHeight;
			
			if(aspectTexture > aspectContainer)
				background.SetDimensions(Mathf.CeilToInt(aspectTexture*contentHeight), (int)contentHeight);
			else
				background.SetDimensions(UIDisplayInfo.screenWidth, Mathf.CeilToInt(UIDisplayInfo.screenWidth/aspectTexture));
		}
	}
	
	/// <summary>
	/// These values are read by Update only while BookChapterView reports a drag or spring.
	/// </summary>
	public void SetScrollViewTransformOffsetData(float start, float offset, float realOffsetDistance)
	{
		this.thumbScrollViewAnimationStart = start;
		this.thumbScrollViewAnimationOffset = offset;
		this.realOffsetDistance = realOffsetDistance;
	}
	
	public void StopThumbScollMovement()
	{
		if(thumbsScrollView != null)
		{
			// Clamps the view into bounds at once, clears momentum and stops the spring, so
			// positions set by hand afterwards are not moved by the scroll view's own motion.
			thumbsScrollView.RestrictWithinBounds(true, true, false);
			thumbsScrollView.currentMomentum = Vector3.zero;
			thumbsScrollView.DisableSpring();
		}
	}
	
	/// <summary>
	/// A pending open request; Update keeps centering until that finishes, then opens the page
	/// fullscreen and clears the request.
	/// </summary>
	BookPageData requestedPageToOpen;
	public void OpenPageRequest(BookPageData pageData)
	{
		requestedPageToOpen = pageData;
	}
	
	public bool CenterThumbScollViewToPage(BookPageData pageData, bool onlyIfPageIsHidden, bool animate)
	{
		// order sensitive scroll view manipulation
		StopThumbScollMovement();
		
		// The index comes from chapterData.pages, not the thumbs list. Returning true for a
		// missing page reports the centering as done, so Update still opens the page and clears
		// the request.
		int pageIndex = chapterData.pages.IndexOf(pageData);
		if(pageIndex == -1)
		{
			Debug.Log("requested page to center scrollview not found in chapter");
			return true;
		}
		
		float viewOffset = thumbScrollPanel.transform.localPosition.x;
		
		if(onlyIfPageIsHidden)
		{
			// Page 0 is the opener at x 0; page k starts one opener width plus k-1 thumbs in.
			// Example: opener 200, thumb 100, screen 1000, page 3 gives viewMin -400 and viewMax
			// 500.
			float viewMin = pageIndex == 0 ? 0 : -openerThumbWidth - (pageIndex-1) * thumbWidth;
			float viewMax = viewMin + UIDisplayInfo.screenWidth - thumbWidth; // no cliperrors in this range
			if(viewMin <= viewOffset && viewOffset <= viewMax)
				return true;
		}
		
		// The panel x that puts the page's centre at the screen centre, clamped to the strip's
		// scroll range. Same numbers: aim = 500 - (200 + 2.5*100) = 50; with 20 thumbs maxDelta is
		// 1200, so aim is clamped to 0.
		float aim = (UIDisplayInfo.screenWidth*0.5f) - (pageIndex == 0 ? 0 : openerThumbWidth + ((pageIndex-0.5f)*thumbWidth));
		float maxDelta = ((thumbWidth * thumbs.Count) + openerThumbWidth) - UIDisplayInfo.screenWidth;
		aim = Mathf.Clamp(aim, -maxDelta, 0);
		
		bool finishedScrollToCenter = true;
		if(animate && Mathf.Abs(aim-viewOffset) > 1)
		{
			// Each frame moves 5*deltaTime of the remaining distance and returns false until
			// within 1 unit, so Update calls again on later frames.
			aim = viewOffset + (aim-viewOffset) * Time.deltaTime * 5;
			finishedScrollToCenter = false;
		}
		
		thumbScrollPanel.transform.localPosition = new Vector3(aim, 0, 0);
		// Position and clip offset always change together with opposite sign, as everywhere else
		// in this class.
		thumbScrollPanel.clipOffset = new Vector2(-aim, 0);
		
		return finishedScrollToCenter;
	}
	
	// Update is called once per frame
	public override void Update () 
	{
		base.Update();
		
		if(isHidden)
			return;
		
		if(!interactionPossible)
			thumbsScrollView.DisableSpring();
		
		// Because onlyIfPageIsHidden is true, a page already in view opens on the same frame.
		if(requestedPageToOpen != null && CenterThumbScollViewToPage(requestedPageToOpen, true, true))
		{
			requestedPageToOpen.thumbInstance.GoFullscreen(false);
			requestedPageToOpen = null;
		}
		
		if(delayedAddScrollBar)
		{
			delayedAddScrollBar = false;
			thumbScrollPanel.GetComponent<UIScrollView>().horizontalScrollBar = thumbScrollBar;
		}
		
		float viewOffset = thumbScrollPanel.clipOffset.x;
		
		// Culling window of 18 thumbs starting 8 thumbs before the view. Example: opener 200,
		// thumb 100, viewOffset 2000 gives floor(1000/100) = 10, so thumbs 10 to 27 stay active;
		// at viewOffset 0 the index is -10, leaving thumbs 0 to 7.
		leftestDrawnThumbIndex = Mathf.FloorToInt((viewOffset - (openerThumbWidth + thumbWidth*8)) / thumbWidth);
		
		for(int i=0; i<thumbs.Count; i++)
			thumbs[i].Hide(i < leftestDrawnThumbIndex || i > leftestDrawnThumbIndex+17);
		
		if(!openerPage.IsFullscreen() && !openerPage.IsZooming())
		{
			// Once scrolled past the opener and 8 thumbs, the opener moves right by
			// leftestDrawnThumbIndex thumb widths, keeping it near the drawn window.
			if(viewOffset > openerThumbWidth + thumbWidth*8)
				openerPage.transform.localPosition = (Vector3)openerBasePosition + Vector3.right * leftestDrawnThumbIndex*thumbWidth;
			else
				openerPage.transform.localPosition = (Vector3)openerBasePosition;
		}
		
		if(BookChapterView.IsDragOrSpring())
		{
			// we dragging, so do it differently
			float relative = BookChapterView.GetOffset(transform)+realOffsetDistance;
			// The panel is left alone when relative sits on a whole number, that is, when the view
			// rests on a whole screen.
			if(Mathf.Abs(relative)%1 > 0.001f)
				thumbScrollPanel.transform.localPosition = new Vector3(thumbScrollViewAnimationStart + thumbScrollViewAnimationOffset*relative, 0, 0);
		}
		else
		{
			// Only the active chapter positions its neighbours and handles hand-over.
			if(BookChapterView.activeChapter != this) return;
			
			BookChapter leftC = BookChapterView.leftChapter;
			BookChapter rightC = BookChapterView.rightChapter;
			
			if(leftC != null)
			{
				// The left chapter's fully scrolled clip offset. Its panel is shifted by
				// viewOffset so its end sits just left of this strip and shows when this strip is
				// pulled past its start.
				float maxDelta = openerThumbWidth + thumbWidth * leftC.thumbs.Count - UIDisplayInfo.screenWidth;
				leftC.thumbScrollPanel.clipOffset = Vector2.right * maxDelta;
				leftC.thumbScrollPanel.transform.localPosition = Vector3.left * (maxDelta + viewOffset);
				
				if(Input.GetMouseButtonUp(0))
				{
					
					// A release more than one thumb width past the start hands control to the left
					// chapter, with animation data for both strips.
					if(thumbScrollPanel.clipOffset.x < -thumbWidth)
					{
						StopThumbScollMovement();
						
						if(maxDelta > 0)
						{
							// last chapter has more than one screen
							leftC.SetScrollViewTransformOffsetData(-maxDelta - viewOffset, viewOffset , 1);
						}
						else
						{
							// last chapter is less than 1 screen, but might not be centered
							leftC.thumbScrollPanel.clipOffset = Vector2.zero;
							leftC.SetScrollViewTransformOffsetData(-maxDelta - viewOffset, maxDelta + viewOffset , 1);
						}
						
						// This chapter's animation starts at -viewOffset; realOffsetDistance 0
						// marks it as the outgoing chapter, against 1 for the incoming one.
						SetScrollViewTransformOffsetData(-viewOffset, viewOffset , 0);
						
						thumbScrollPanel.clipOffset = Vector2.zero;
						
						BookChapterView.SetActiveChapter(leftC, true);
					}
				}
			}
			
			if(rightC != null)
			{
				rightC.thumbScrollPanel.clipOffset = Vector2.zero;
				// This strip's scroll range, never below 0. The right chapter is placed just past
				// this strip's end, and a release more than one thumb beyond the range switches to
				// it.
				float maxDelta = Mathf.Max(UIDisplayInfo.screenWidth, openerThumbWidth + thumbWidth * thumbs.Count) - UIDisplayInfo.screenWidth;
				rightC.thumbScrollPanel.transform.localPosition = Vector3.right * (maxDelta - viewOffset);
				
				if(Input.GetMouseButtonUp(0))
				{
					if(thumbScrollPanel.clipOffset.x > maxDelta + thumbWidth)
					{
						StopThumbScollMovement();
						
						SetScrollViewTransformOffsetData(-viewOffset, maxDelta - viewOffset , 0);
						rightC.SetScrollViewTransformOffsetData(-(maxDelta - viewOffset), maxDelta - viewOffset , 1);
						
						BookChapterView.SetActiveChapter(rightC, true);
					}
				}
			}
		}
	}
	
	public void ResetThumbScrollView()
	{
		thumbScrollPanel.transform.localPosition = Vector3.zero;
		thumbScrollPanel.clipOffset = Vector2.zero;
	}
	
	public void CalculateThumbScrollMovement(bool scrollToLeft)
	{
		// Prepares animation data for this chapter and its neighbours when the chapter is changed
		// by a call rather than by dragging past an end.
		StopThumbScollMovement();
		BookChapter lChapter = BookChapterView.leftChapter;
		float maxDelta = 0;
		
		if(scrollToLeft)
		{
			if(lChapter != null)
			{
				int leftestIdx = Mathf.Max(0, leftestDrawnThumbIndex);
				
				// The left chapter is aimed at a view showing at most its opener and first 8
				// thumbs.
				int rightestIndex = Mathf.Min(lChapter.thumbs.Count, 8);
				float mostRight = rightestIndex*thumbWidth + openerThumbWidth;
				float range = mostRight - UIDisplayInfo.screenWidth;
				
				maxDelta = thumbScrollPanel.clipOffset.x + Mathf.Max(0, range) + -leftestIdx * thumbWidth;
				lChapter.SetScrollViewTransformOffsetData(-maxDelta , maxDelta , 1);
				lChapter.thumbScrollPanel.clipOffset = Vector2.zero;
			}
		}
		else
		{
			if(lChapter != null)
			{
				float lRange = openerThumbWidth + thumbWidth * lChapter.thumbs.Count - UIDisplayInfo.screenWidth;
				lChapter.thumbScrollPanel.clipOffset = Vector2.right * lRange;
				lChapter.SetScrollViewTransformOffsetData(-lRange - UIDisplayInfo.GetRelativeOffset(transform).x, 0, 0);
			}
			
			if(BookChapterView.rightChapter != null)
			{
				// The right edge of the drawn window, capped at the strip's end.
				float rightDistance = Mathf.Min(thumbs.Count, leftestDrawnThumbIndex+18) * thumbWidth + openerThumbWidth;
				float rightRange = rightDistance - UIDisplayInfo.screenWidth;
				maxDelta = Mathf.Max(0, rightRange) - thumbScrollPanel.clipOffset.x;
				BookChapterView.rightChapter.SetScrollViewTransformOffsetData(0 , maxDelta , 0);
				BookChapterView.rightChapter.thumbScrollPanel.clipOffset = Vector2.zero;
			}
		}
		
		// The panel is brought in line with its clip offset, and this chapter's animation starts
		// from there.
		thumbScrollPanel.transform.localPosition = Vector3.left * thumbScrollPanel.clipOffset.x;
		SetScrollViewTransformOffsetData(thumbScrollPanel.transform.localPosition.x, maxDelta , 0);
	}
	
	private BookPageThumb CreatePageThumb(BookPageData pageData)
	{
		GameObject instance = (GameObject) GameObject.Instantiate(ResourceSupplier.LoadGameObject("book_static/PageThumb"));
		BookPageThumb thumb = instance.GetComponent<BookPageThumb>();
		// Parented under the scroll panel so the thumb moves and clips with the strip.
		thumb.transform.parent = thumbScrollPanel.transform;
		thumb.transform.localScale = Vector3.one;
		thumb.SetPageData(pageData);
		thumb.uiScrollView = thumbsScrollView;
		return thumb;
	}
	
	public override void Kill()
	{
		base.Kill();
		GameObject.Destroy(gameObject);
	}
	
	public override void ResolutionChange (CoreEvent e)
	{
		if(isHidden)
			return;
		
		NGUISupplier.SetAnchors(contentContainer, uiRect, BookLayout.mainCellPaddingLeft, -BookLayout.mainCellPaddingRight, BookLayout.mainCellPaddingBottom, -BookLayout.mainCellPaddingTop);
		
		// The content area is the screen minus the chapter selection panel, which
		// BookChapterThumbPanel sizes with the same factor.
		panelHeight = UIDisplayInfo.screenHeight * BookLayout.chapterSelectionPanelSize;
		contentHeight = UIDisplayInfo.screenHeight - (panelHeight);
		
		uiPanel.SetRect(0, 0, UIDisplayInfo.screenWidth, contentHeight);
		
		((GetComponent<Collider>() as BoxCollider)).size = new Vector3(UIDisplayInfo.screenWidth, contentHeight);
		thumbScrollPanel.SetRect(0,0, UIDisplayInfo.screenWidth, contentHeight);
		
		thumbWidth = BookLayout.pageThumbScale * UIDisplayInfo.screenWidth;
		thumbHeight = BookLayout.pageThumbScale * UIDisplayInfo.screenHeight;
		
		openerThumbWidth = BookLayout.chapterOpenerThumbScale * UIDisplayInfo.screenWidth;
		openerThumbHeight = BookLayout.chapterOpenerThumbScale * UIDisplayInfo.screenHeight;
		
		// The x term reduces to -W/2 + openerWidth + thumbWidth/2, so thumb 0's centre sits just
		// right of the opener.
		Vector3 TL = new Vector3(-UIDisplayInfo.screenWidth*0.5f + openerThumbWidth*1.5f - (openerThumbWidth-thumbWidth)*0.5f, (-contentHeight + thumbHeight) * 0.5f);
		for(int i=0; i<thumbs.Count; i++)
		{
			thumbs[i].transform.localPosition = TL + Vector3.right * i * (BookLayout.pageThumbScale*UIDisplayInfo.screenWidth);
		}
		
		// x = (-W + openerWidth)/2 sets the opener flush with the left screen edge.
		openerBasePosition = new Vector2((-UIDisplayInfo.screenWidth+openerThumbWidth) * 0.5f,(-contentHeight + openerThumbHeight) * 0.5f) ;
		
		if(openerPage != null)
			openerPage.transform.localPosition = openerBasePosition;
		
		
		openerThumbRepresentative.transform.localPosition =  openerBasePosition;
		openerThumbRepresentative.SetDimensions((int)openerThumbWidth, (int)openerThumbHeight);
		
		thumbScrollViewMinSize.SetDimensions(UIDisplayInfo.screenWidth, (int)thumbHeight);
		
		background.transform.localPosition = new Vector3(-UIDisplayInfo.screenWidth*0.5f, contentHeight*0.5f);
		
		// The same order as SetThumbsBaseDepth, restarted from the stored base so repeated
		// resolution changes do not drift.
		int baseDepth = thumbsBaseDepth;
		
		if(openerPage != null)
			baseDepth = openerPage.SetBaseDepth(baseDepth);
		
		foreach(BookPageThumb thumb in thumbs)
			baseDepth = thumb.SetBaseDepth(baseDepth);
		
		UpdateContent();
	}
	
	void BackgroundLoaded()
	{
		UpdateBackground();
	}
	
	public void UpdateContent()
	{
		BookPictureData data = BookData.GetPictureDataByGuid(chapterData.pictureGuid);
		background.mainTexture = data.picture;
		
		// only update if too late - otherwise update mainTexture and callback will do the rest.
		if(BookControl.loadExternalProject)
		{
			// When media loads externally, BackgroundLoaded resizes the background once the
			// picture arrives; if it is not still loading, the resize happens now.
			data.mediaFile.mediaLoadedCallbackFunctions.Add(BackgroundLoaded);
			
			if(!data.mediaFile.loading)
				UpdateBackground();			
		}
		else
		{
			UpdateBackground();
		}
		
		if(bookChapterHead != null)
			bookChapterHead.SetChapterData(chapterData);
		
		// Sections read the chapter's section list before their labels are refreshed.
		sections.sections = chapterData.sections;
		
		sections.UpdateLabels(this);
	}
}
