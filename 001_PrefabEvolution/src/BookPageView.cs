/*
 * Lays out one chapter's pages side by side in a horizontal scroll view and decides which page is
 * active. Swipes, arrow keys and calls to SetActivePage all lead there. SetChapterData builds one
 * page object per page, each one screen width to the right of the previous one. SetActivePage
 * moves the panel either at once or through a spring that Update animates. Drag and DragEnd turn
 * finger movement into a page change, and may share one 3D scene across neighbouring pages through
 * a swipe container. Nearly all state is static and assumes a single view, so Awake must set
 * instance before any static member runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class BookPageView : BookInteractionElement {
	
	/// <summary>
	/// The chapter whose pages are currently built. SetActivePage compares against it to decide
	/// whether a rebuild is needed.
	/// </summary>
	public static BookChapterData chapterData;
	public static BookPageView instance;
	
	/// <summary>
	/// Set only by SetActivePage(int). It is null when the index is outside the chapter, including
	/// the -1 used while a chapter switch is pending.
	/// </summary>
	public static BookPage activePage;
	
	/// <summary>
	/// The neighbours of the active page. They are null at the chapter's first or last page, and
	/// swipes and arrow keys then move to the adjacent chapter instead.
	/// </summary>
	public static BookPage leftPage;
	public static BookPage rightPage;
	
	public static UIScrollView uiScrollView;
	public UIScrollBar uiScrollBar;
	
	/// <summary>
	/// Filled by SetChapterData in chapter order. Its Count drives the scroll bar's size and
	/// position.
	/// </summary>
	public static List<BookPage> pages = new List<BookPage>();
	/// <summary>
	/// Holds -1 while a chapter rebuild waits, so that the deferred SetActivePage(pageData) never
	/// sees the requested index as already active.
	/// </summary>
	public static int activePageIndex = 0;
	
	/// <summary>
	/// Spring state: springStart is the panel's x when the spring began, and springGoal is
	/// -screenWidth * index of the active page. springTime runs from 0 to 1 and is eased in Update.
	/// </summary>
	static float springGoal;
	static float springStart;
	static float springTime;
	static bool isSpringing;

	static bool isHidden;

	/// <summary>
	/// The page to activate once the rebuilt chapter has refreshed its content. Update consumes it
	/// when the updatePages countdown finishes.
	/// </summary>
	static BookPageData pageRequest;

	/// <summary>
	/// Armed whenever a spring runs. When it is armed and the spring has stopped, Update activates
	/// the active page's 3D content and removes any swipe container.
	/// </summary>
	static bool lookForSpringPanelToActivate3DContent;
	
	public BookChapterPreviewPage previousChapterPreviewPage;
	public BookChapterPreviewPage nextChapterPreviewPage;
	
	public Texture2D texture;
	
	
	/// <summary>
	/// Showing the view again after it was hidden re-lays out every page through ResolutionChange.
	/// It also hides the scroll bar until the next drag or spring raises its alpha.
	/// </summary>
	public static void Hide(bool value){
		instance.gameObject.SetActive(!value);

		if(value && !isHidden){
			isHidden = true;
		}

		if(!value && isHidden){
			isHidden = false;
			instance.ResolutionChange(null);
			instance.uiScrollBar.alpha = 0;
		}
	}
	
	public static float relOffsetFromCenterView;
	public static float relPageOffset;

	/// <summary>
	/// Returns how far target sits from the panel's centre horizontally, in screen widths, measured
	/// in the panel's local space. For example, a page one screen to the right of centre gives 1.
	/// Averaging two opposite world corners gives the centre.
	/// </summary>
	public static float GetOffset(Transform target){
		Vector3[] corners = uiScrollView.panel.worldCorners;

		Vector3 panelCenter = (corners[2] + corners [0])  * 0.5f;

		Transform panelTrans = uiScrollView.panel.cachedTransform;

		Vector3 targetLocalPos_PanelSpace = panelTrans.InverseTransformPoint(target.position);
		Vector3 panelCenter_PanelSpace = panelTrans.InverseTransformPoint(panelCenter);

		Vector3 offset2 = targetLocalPos_PanelSpace - panelCenter_PanelSpace;
		return offset2.x / (float) UIDisplayInfo.screenWidth;
	}
	
	public override void Awake () {
		base.Awake();
		
		uiScrollView = GetComponentInChildren<UIScrollView>();
		
		instance = this;
		
	}
	
	/// <summary>
	/// Destroys the previous chapter's pages and instantiates a fresh page for each page data. The
	/// content refresh and the choice of active page are deferred through updatePages.
	/// </summary>
	public static void SetChapterData(BookChapterData chapterData){
		foreach(BookPage page in pages){
			if(page != null){
				page.Kill();
			}
		}
		
		pages.Clear();
		
		BookPageView.chapterData = chapterData;
		
		for(int j = 0; j < chapterData.pages.Count; j++){
			
			BookPage newPage = (GameObject.Instantiate(ResourceSupplier.LoadGameObject("book_static/Page")) as GameObject).GetComponent<BookPage>();
			// Zero-pads the index to three digits, so index 7 gets "007" and index 42 gets "042".
			// With 100 or more pages no padding is added.
			newPage.gameObject.name = newPage.gameObject.name + (j < 100? "0" : "") + (j < 10? "0" : "") + j;
			newPage.transform.parent = uiScrollView.transform;
			newPage.transform.localScale = Vector3.one;
			// Page j sits at j * screenWidth. This is why springGoal and the instant jump put the
			// panel at -index * screenWidth.
			newPage.transform.localPosition = Vector3.right * j * UIDisplayInfo.screenWidth;
			
			newPage.SetPageData(chapterData.pages[j]);
			
			newPage.horizontalDragNotify = instance;
			newPage.BuildContent();
			pages.Add(newPage);
		}
		
		BookToolbarPageViewContent.SetChapterTitle(chapterData);
		
		// Update decrements this once per call, and on the third call it reaches -1. It then
		// refreshes every page and activates pageRequest or activePageIndex.
		instance.updatePages = 2;

		
		instance.previousChapterPreviewPage.SetChapterData(chapterData, true);
		instance.nextChapterPreviewPage.SetChapterData(chapterData, false);
		
	}
	
	static BookPageThumb thumbToHide;

	/// <summary>
	/// A value of -1 means no pending hide.
	/// </summary>
	static int waitForThumbToHide = -1; 

	/// <summary>
	/// Defers the thumb's HideCallFunction until the seventh Update call after this one.
	/// </summary>
	public static void SetThumbToHide(BookPageThumb thumb){
		thumbToHide = thumb;
		waitForThumbToHide = 7;
	}
	
	/// <summary>
	/// Set when the active page changed in the middle of a drag. It blocks new swipe containers
	/// until the next spring finishes, at which point Update clears it.
	/// </summary>
	bool createSwpieContainerBlocker = false;
	
	public override void Update () {
		
		if(thumbToHide != null){
			if(waitForThumbToHide > 0){
				waitForThumbToHide--;
				if(waitForThumbToHide == 0){
					waitForThumbToHide = -1;
					thumbToHide.HideCallFunction();
					thumbToHide = null;
				}
			}
		}
		
		
		// Gives the distance from the nearest page centre in half screen widths once it is folded
		// below. For example, with width 1000 and x -1300: 300 / 500 = 0.6. With x -1800: 800 /
		// 500 = 1.6, which folds to 0.4.
		relOffsetFromCenterView = Mathf.Abs(((-uiScrollView.transform.localPosition.x) % (UIDisplayInfo.screenWidth * 1f)) / (UIDisplayInfo.screenWidth * 0.5f));
		
		float goalPos = activePageIndex * -UIDisplayInfo.screenWidth;
		float actualPos = uiScrollView.transform.localPosition.x;
		
		// Positive when the panel has been moved toward the next page. For example, active index
		// 2, width 1000 and x -2300 give 0.3.
		relPageOffset = (goalPos - actualPos) / UIDisplayInfo.screenWidth;
		
		// Maps the scroll position to the range 0 to 1 across the chapter. With 5 pages, index 2
		// and no offset, the result is 2 / 4 = 0.5. Over-scrolling past either end goes outside
		// that range.
		float progress = (activePageIndex + relPageOffset) / (pages.Count-1);
		
		uiScrollBar.value = progress;
		
		// Beyond either end the bar shrinks. With 5 pages, progress -0.025 gives 1 - (0.025 / 0.2)
		// * 4 = 0.5, and at -0.05 the bar reaches size 0.
		float visualDamping = 1f;
		if(progress < 0){
			visualDamping = 1f - (- progress / (1f / pages.Count)) * 4;
		}else if (progress > 1){
			visualDamping = 1f - ((progress-1) / (1f / pages.Count)) * 4;
		}
		
		uiScrollBar.barSize = visualDamping / pages.Count;
		
		// Unscaled time keeps the fade speed independent of slow motion; the fade takes a quarter
		// second.
		uiScrollBar.alpha = IsDragOrSpring()? 1f : Mathf.Max(0f, uiScrollBar.alpha - Time.unscaledDeltaTime * 4);
		if(relOffsetFromCenterView > 1){
			relOffsetFromCenterView = 2 - relOffsetFromCenterView;
		}
		
		
		if(!lookForSpringPanelToActivate3DContent && isSpringing){
			lookForSpringPanelToActivate3DContent = true;
		}
		
		// The spring that followed a drag or page change has stopped. The swipe container from the
		// drag's start page is discarded, and the now-active page's own 3D content takes over.
		if(lookForSpringPanelToActivate3DContent && !isSpringing){
			createSwpieContainerBlocker = false;			
			
			lookForSpringPanelToActivate3DContent = false;
			if(dragStartPage != null){
				dragStartPage.scene3DContent.RemoveSwipeContainer();
			}
			dragStartPage = null;
			
			activePage.Activate3DContent();
		}
		
		if(updatePages > -1){
			updatePages--;
			// The countdown has just run out. The page content was laid out frames earlier, and
			// only now are the pages refreshed and the active page re-applied.
			if(updatePages == -1){
				for(int k = 0; k < chapterData.pages.Count; k++){
					chapterData.pages[k].instance.UpdateContent();
				}
				
				if(pageRequest != null){
					SetActivePage(pageRequest, false);
					pageRequest = null;
					GetComponentInChildren<UICenterOnChild>().Recenter();
				}else{
					SetActivePage(activePageIndex, false);
				}
				
			}
		}
		
		base.Update();
		
		// Arrow keys only act when a page is the last element in the active hierarchy, which
		// SetActivePage ensures for the active page. Past the chapter's ends they open the next
		// chapter's first page or the previous chapter's last page.
		if(activeElementHierarchy[activeElementHierarchy.Count - 1] is BookPage && !BookMarkingNote.isActive && !BookControl.editMode && BookControl.interactable && !dragging){
			
			if(Input.GetKeyDown(KeyCode.RightArrow)){
				if(rightPage != null){
					SetActivePage(rightPage.pageData, false);
				}else if(chapterData.index < BookData.instance.chapters.Count - 1){
					BookChapterData chapData = BookData.instance.chapters[chapterData.index + 1];
					BookControl.SetView(BookView.PageView, chapData.index, 0);
				}
			}
			
			if(Input.GetKeyDown(KeyCode.LeftArrow)){
				if(leftPage != null){
					SetActivePage(leftPage.pageData, false);
				}else if(chapterData.index > 0){
					BookChapterData chapData = BookData.instance.chapters[chapterData.index - 1];
					BookControl.SetView(BookView.PageView, chapData.index, chapData.pages.Count - 1);
				}
			}
		}
		
		
		if(isSpringing){
			
			// springTime moves toward 1 at pageDragSpringStrength per second and is clamped
			// exactly at 1. That clamp is what ends the spring below.
			springTime = Mathf.MoveTowards(springTime, 1f, Time.smoothDeltaTime * BookLayout.pageDragSpringStrength);
			int springType = BookLayout.pageDragSpringType;
			
			if(Book3DSceneManager.actualContentObject != null && Book3DSceneManager.actualContentObject.hasActiveSwipeContainer){
				springType = 3;
			}
			
			float val = Transition.Calc(springType, 0, springTime);
			
			// Blends start and goal by the eased value. For example, start -1000, goal -2000 and
			// val 0.5 give -1500.
			float pos = springStart * (1f - val) + springGoal * val;

			uiScrollView.panel.transform.localPosition = GeometrySupplier.ChangeX(uiScrollView.panel.transform.localPosition, pos);
			// The clip offset moves opposite to the panel, so the clipped region stays over the
			// screen while the content slides.
			uiScrollView.panel.clipOffset = GeometrySupplier.ChangeX(uiScrollView.panel.clipOffset, - pos);
			if(springTime == 1){
				isSpringing = false;
			}
		}
	}
	
	public override void Press (bool pressed){
		if(!BookControl.interactable){
			return;
		}
		
		if(uiScrollView != null){
			
			
			if(pressed){
				lookForSpringPanelToActivate3DContent = false;
			}
			
			uiScrollView.Press(pressed);
		}
	}
	
	/// <summary>
	/// The page whose 3D content received a swipe container during the current drag. It is null
	/// when no container exists.
	/// </summary>
	BookPage dragStartPage;
	
	public static bool draggingToRightPage;
	
	/// <summary>
	/// Any drag stops a running spring. On the first qualifying move, the drag direction picks the
	/// neighbour that shares the active page's 3D scene. That neighbour's own 3D content is hidden
	/// and its sketch shown, and the active page's content creates a swipe container aimed at it.
	/// </summary>
	public override void Drag (Vector2 delta){
		
		isSpringing = false;
		dragging = true;
		
		if(uiScrollView != null){
			
			float goalPos = activePageIndex * -UIDisplayInfo.screenWidth;
			float actualPos = uiScrollView.transform.localPosition.x;
			
			if(dragStartPage == null){
				
				if(activePage.scene3DContent != null && Book3DSceneManager.actualContentObject == activePage.scene3DContent){
					if(!createSwpieContainerBlocker){
						// The panel is left of the active page's position, or exactly on it with a
						// leftward finger movement. Either way the drag heads toward the right
						// page.
						if((actualPos < goalPos) || (actualPos == goalPos && delta.x < 0)){
							
							if(rightPage != null && rightPage.scene3DContent != null && activePage.scene3DContent.scene3DData.sceneName == rightPage.scene3DContent.scene3DData.sceneName){
								draggingToRightPage = true;
								rightPage.scene3DContent.HideContent(true);
								rightPage.sketchControl.Show();
								
								BookContentScene3D.swipeGoal = rightPage.scene3DContent;
								activePage.scene3DContent.CreateSwipeContainer();
								dragStartPage = activePage;
							}
						}
					}
					
					if(!createSwpieContainerBlocker){
						if((actualPos > goalPos) || (actualPos == goalPos && delta.x > 0)){
							if(leftPage != null && leftPage.scene3DContent != null && activePage.scene3DContent.scene3DData.sceneName == leftPage.scene3DContent.scene3DData.sceneName){
								draggingToRightPage = false;
								leftPage.scene3DContent.HideContent(true);
								leftPage.sketchControl.Show();
								
								BookContentScene3D.swipeGoal = leftPage.scene3DContent;
								activePage.scene3DContent.CreateSwipeContainer();
								dragStartPage = activePage;
							}
						}
					}
				}
			
			}else if(activePage == dragStartPage){
				if(activePage.scene3DContent != null){
					if(draggingToRightPage && actualPos > goalPos){
						
						if(leftPage != null){
							leftPage.sketchControl.Show();
						}
						
						if(rightPage != null){
							rightPage.sketchControl.Hide();
						}
						
						if(rightPage != null && rightPage.scene3DContent != null){
							rightPage.scene3DContent.HideContent(false);
						}
						
						if(leftPage != null && leftPage.scene3DContent != null && activePage.scene3DContent.scene3DData.sceneName == leftPage.scene3DContent.scene3DData.sceneName){
							leftPage.scene3DContent.HideContent(true);
						}else{
							lookForSpringPanelToActivate3DContent = false;
							activePage.scene3DContent.RemoveSwipeContainer();
							dragStartPage = null;
						}
						
						draggingToRightPage = false;
					}
					
					
					if(!draggingToRightPage && actualPos < goalPos){
						
						if(rightPage != null){
							rightPage.sketchControl.Show();
						}
						
						if(leftPage != null){
							leftPage.sketchControl.Hide();
						}
						
						if(leftPage != null && leftPage.scene3DContent != null){
							leftPage.scene3DContent.HideContent(false);
						}
						
						if(rightPage != null && rightPage.scene3DContent != null && activePage.scene3DContent.scene3DData.sceneName == rightPage.scene3DContent.scene3DData.sceneName){
							rightPage.scene3DContent.HideContent(true);
						}else{
							lookForSpringPanelToActivate3DContent = false;
							activePage.scene3DContent.RemoveSwipeContainer();
							dragStartPage = null;
						}
						
						draggingToRightPage = true;
					}
				}
			}else{
				if(dragStartPage.scene3DContent != null){
					createSwpieContainerBlocker = true;
					lookForSpringPanelToActivate3DContent = false;
					dragStartPage.scene3DContent.RemoveSwipeContainer();
					dragStartPage = null;
				}
				if(activePage.scene3DContent != null){
					activePage.scene3DContent.HideContent(false);					
				}
			}
			
			uiScrollView.Drag();
		}
	}
	
	/// <summary>
	/// Any change of page clears the current text marking. A page in another chapter triggers a
	/// full rebuild, and its activation waits for the updatePages countdown. Asking for the already
	/// active page of the current chapter does nothing.
	/// </summary>
	public static void SetActivePage(BookPageData pageData, bool smoothMoveToPage){
		if(activePage != null && pageData != activePage.pageData){
			BookTextData.SetCurrentMarking(null); 
		}

		if(chapterData != pageData.parentChapterData){
			activePageIndex = -1;
			SetChapterData(pageData.parentChapterData);
			pageRequest = pageData;
		}else{
			int index = chapterData.pages.IndexOf(pageData);
			if(index != activePageIndex){
				SetActivePage(index, smoothMoveToPage);
			}
		}
	}
	
	/// <summary>
	/// Only the active page and its direct neighbours stay visible, so index 4 keeps pages 3, 4 and
	/// 5 shown. The previous active page is swapped out of the element hierarchy for the new one,
	/// which is appended at its end.
	/// </summary>
	public static void SetActivePage(int index, bool smoothMoveToPage){		
		activePageIndex = index;
		
		for(int j = 0; j < chapterData.pages.Count; j++){
			chapterData.pages[j].instance.Hide(j < index - 1 || j > index + 1);
		}
		
		leftPage = index > 0? chapterData.pages[index - 1].instance : null;
		rightPage = index < chapterData.pages.Count - 1? chapterData.pages[index + 1].instance : null;
		
		if(activeElementHierarchy.Contains(activePage)){
			activeElementHierarchy.Remove(activePage);
		}

		activePage = index >= 0 && index < chapterData.pages.Count? chapterData.pages[index].instance : null;
		
		if(!activeElementHierarchy.Contains(activePage)){
			activeElementHierarchy.Add(activePage);
		}

		
		instance.SetBaseDepth(instance.baseDepth);
		
		springGoal = - (UIDisplayInfo.screenWidth) * index;
		
		// An instant change jumps the panel and activates the 3D content right away. A smooth
		// change starts a spring from the current x, and Update activates the content once the
		// spring stops.
		if(!smoothMoveToPage){
			isSpringing = false;
			
			float pos = UIDisplayInfo.screenWidth * index;

			uiScrollView.panel.transform.localPosition = new Vector3(-pos, 0, 0);
			uiScrollView.panel.clipOffset = new Vector2(pos, 0);
			
			if(activePage != null){
				activePage.Activate3DContent();
			}
		}else if(activePage != null){
			springStart = uiScrollView.panel.transform.localPosition.x;
			springTime = 0;
			isSpringing = true;
			lookForSpringPanelToActivate3DContent = true;
		}
		
		
		// Textures and sketch controls are prepared for all three visible pages. Only the active
		// page becomes the current sketch control and is shown.
		if(leftPage != null){
			leftPage.LoadTextures();
			leftPage.sketchControl.Init();
		}
		
		if(activePage != null){
			activePage.BuildPageForScrenshot();
			
			activePage.LoadTextures();
			BookPageSketchControl.currentSketchControl = activePage.sketchControl;
			activePage.sketchControl.Init();
			activePage.sketchControl.Show();
		}

		if(rightPage != null){
			rightPage.LoadTextures();
			rightPage.sketchControl.Init();
		}
		
		BookPictureData.UnloadUnusedPictures();
		
		// The preview of the previous chapter appears only on the first page, and the preview of
		// the next chapter only on the last page, in each case only when the preview reports it
		// should show.
		if(activePageIndex == 0 && instance.previousChapterPreviewPage.shouldShow){
			instance.previousChapterPreviewPage.gameObject.SetActive(true);
			instance.previousChapterPreviewPage.ReloadThumb();
		}else{
			instance.previousChapterPreviewPage.gameObject.SetActive(false);
		}

		if(activePageIndex == pages.Count - 1 && instance.nextChapterPreviewPage.shouldShow){
			instance.nextChapterPreviewPage.gameObject.SetActive(true);
			instance.nextChapterPreviewPage.ReloadThumb();
		}else{
			instance.nextChapterPreviewPage.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Every release starts a spring from the current x toward springGoal. Without a page change
	/// the panel snaps back; a page change resets springGoal through SetActivePage.
	/// </summary>
	public override void DragEnd(Vector2 lastDragDelta){
		
		springStart = uiScrollView.panel.transform.localPosition.x;
		isSpringing = true;
		springTime = 0;
		
		if(!dragging){
			return;
		}
		
		dragging = false;
		
		float goalPos = activePageIndex * -UIDisplayInfo.screenWidth;
		float actualPos = uiScrollView.transform.localPosition.x;
		
		float relPos = (goalPos - actualPos) / UIDisplayInfo.screenWidth;
		// The last frame's drag speed, in screen widths per second.
		float relDragAmount = (lastDragDelta.x / Time.smoothDeltaTime) / UIDisplayInfo.screenWidth;


		bool swipeToRightPage = false;
		bool swipeToLeftPage = false;


		// Beyond the switch threshold, the page changes unless the finger flicks back hard enough.
		// Inside it, only a quick flick changes the page. For example, with a threshold of 0.25
		// and a quick threshold of 2, a release at relPos 0.1 moving at -3 goes right.
		if(relPos > BookLayout.relativeDrawSwitchTreshold){
			if(relDragAmount < BookLayout.quickSwipeTreshold){
				swipeToRightPage = true;
			}
		}else if(relPos < - BookLayout.relativeDrawSwitchTreshold){
			if(relDragAmount > - BookLayout.quickSwipeTreshold){
				swipeToLeftPage = true;
			}

		}else{
			if(relDragAmount < - BookLayout.quickSwipeTreshold){
				swipeToRightPage = true;
			}else if(relDragAmount > BookLayout.quickSwipeTreshold){
				swipeToLeftPage = true;
			}
		}

		if(swipeToLeftPage){
			if(leftPage != null){
				SetActivePage(leftPage.pageData, true);
			}else if(chapterData.index > 0){
				BookControl.SetView(BookView.PageView, chapterData.index - 1, BookData.instance.chapters[chapterData.index - 1].pages.Count - 1);
			}
		}else if(swipeToRightPage){
			if(rightPage != null){
				SetActivePage(rightPage.pageData, true);
			}else if(chapterData.index < BookData.instance.chapters.Count - 1){
				BookControl.SetView(BookView.PageView, chapterData.index + 1, 0);
			}
		}
	}

	/// <summary>
	/// Pages are repositioned for the new screen width at once. Their refresh and the panel's
	/// re-centring follow after the updatePages countdown.
	/// </summary>
	public override void ResolutionChange(CoreEvent e){
		base.ResolutionChange(e);

		UpdateAllPages();
		updatePages = 2;
	}

	/// <summary>
	/// Unhides every page. The deferred SetActivePage hides the distant pages again when the
	/// countdown ends.
	/// </summary>
	public void UpdateAllPages(){
		updatePages = 2;
		if(chapterData != null){
			for(int j = 0; j < chapterData.pages.Count; j++){
				BookPage page = chapterData.pages[j].instance;
				if(page != null){
					page.Hide(false);
					page.transform.localPosition = Vector3.right * j * UIDisplayInfo.screenWidth;
					page.UpdateContent();
				}
			}
		}
	}
	
	/// <summary>
	/// -1 means idle. Positive values count down one per Update call before the chapter's content
	/// is refreshed.
	/// </summary>
	int updatePages = -1;
	
	/// <summary>
	/// Gives the view its depth first, then each page in chapter order. Each page starts from the
	/// value returned by the previous call.
	/// </summary>
	public override int SetBaseDepth (int baseDepth)
	{
		baseDepth = base.SetBaseDepth(baseDepth);
		
		foreach(BookPageData pageData in chapterData.pages){
			baseDepth = pageData.instance.SetBaseDepth(baseDepth);
		}
		
		return baseDepth;
	}
	
    
	/// <summary>
	/// Returns false before any view has woken, which keeps the static check usable from other code
	/// at any time.
	/// </summary>
	public static bool IsDragOrSpring(){
		if(instance == null){
			return false;
		}
		return instance.dragging || isSpringing;
	}
}
