/*
 * Lays out one Chapter prefab per chapter of BookData side by side in a horizontal scroll view,
 * one screen width apart, and pages between them with the arrow keys or by dragging. Its state is
 * static and shared: the chapter list, the active, left and right chapters, and the spring fields,
 * with instance set in Awake. Reconstruct rebuilds the chapters and hides them all.
 * SetActiveChapter then either jumps the panel to a chapter or arms a spring that Update eases
 * toward the goal. DragEnd uses the drag distance and the swipe speed to choose which chapter to
 * spring to.
 */
using UnityEngine;
using System.Collections.Generic;
public class BookChapterView : BookInteractionElement
{
	public static BookChapterView instance;

	public static List<BookChapter> chapters = new List<BookChapter>();

	public static BookChapter activeChapter;
	public static BookChapter leftChapter;
	public static BookChapter rightChapter;

	public static int activeChapterIndex = -1;

	private static bool chapterDragging = false;

	static UIScrollView uiScrollView;

	public BookChapterThumbPanel thumbPanel;

	static bool isHidden;


	/// <summary>
	/// Returns the target's horizontal distance from the panel's visible centre, in panel space, as
	/// a fraction of screen width. For example, a chapter half a screen right of centre gives 0.5.
	/// </summary>
	public static float GetOffset(Transform target){

		Vector3[] corners = uiScrollView.panel.worldCorners;
		Vector3 center = (corners[2] + corners[0]) * 0.5f;

		Transform scrollViewPanel = uiScrollView.panel.cachedTransform;
		Vector3 targetCenter = scrollViewPanel.InverseTransformPoint( target.position );
		Vector3 targetCurrentPos = scrollViewPanel.InverseTransformPoint( center );
		
		return (targetCenter - targetCurrentPos).x / UIDisplayInfo.screenWidth ;
	}

	public override void Awake ()
	{
		base.Awake ();

		uiScrollView = GetComponentInChildren<UIScrollView>();

		instance = this;

		activeElementHierarchy.Add(this);
	}
	
	// Use this for initialization
	public override void Start ()
	{
		base.Start ();
	}

	public void UpdateAllChapters(){
		for (int i=0; i<chapters.Count; i++) {
			BookChapter chapter = chapters[i];
			if (chapter != null)
				chapter.UpdateContent();
		}
	}
	public void Reconstruct(){
		foreach(BookChapter c in chapters){
			c.Kill();
		}
		chapters.Clear();
		for (int i=0; i<BookData.instance.chapters.Count; i++) {
			BookChapter chapter = GameObject.Instantiate(ResourceSupplier.LoadGameObject("book_static/Chapter")).GetComponent<BookChapter>();
			GameObject chapterGO = chapter.gameObject;
			string originalName = chapterGO.name;
			// Appends the index padded to three digits, so 7 gives 007 and 42 gives 042.
			chapterGO.name = originalName + (i<100 ? "0" : "") + (i<10 ? "0" : "") + i;
			chapter.SetChapterData(BookData.instance.chapters[i]);
			chapter.horizontalDragNotify = this;
			chapter.transform.parent = uiScrollView.transform;
			chapter.transform.localScale = Vector3.one;
			// Chapter i sits i screen widths to the right; ResolutionChange reapplies the same
			// layout after a size change.
			chapter.transform.localPosition = (Vector3.right*i) * (float)UIDisplayInfo.screenWidth;
			chapters.Add(chapter);
		}

		// Every chapter starts hidden; SetActiveChapter later reveals the active one and its
		// neighbours.
		foreach (BookChapterData chapterData in BookData.instance.chapters) {
			chapterData.instance.Hide(true);
		}

		SetBaseDepth( 0 );

		thumbPanel.ResolutionChange(null);
	}

	public static void Hide(bool value){
		instance.gameObject.SetActive(!value);
		// Only the change from hidden to shown refreshes the layout and toolbar; repeated calls
		// with the same value just set the active state.
		if (value && !isHidden){
			isHidden = true;
		}
		else if (!value && isHidden) {
			isHidden = false;
			instance.ResolutionChange(null);
			BookToolbar.SetContent(BookView.ChapterView);
		}
	}

	public override void Update ()
	{
		base.Update ();

		if (!dragging) {
			if (Input.GetKeyDown(KeyCode.RightArrow) && rightChapter != null && !BookControl.editMode) {
				SetActiveChapter(rightChapter, false);
			}
			if (Input.GetKeyDown(KeyCode.LeftArrow) && leftChapter != null && !BookControl.editMode) {
				SetActiveChapter(leftChapter, false);
			}
		}
		if (isSpringing) {

			// springTime advances from 0 to 1 at pageDragSpringStrength per second, and the easing
			// curve turns it into a blend factor between springStart and springGoal.
			springTime = Mathf.MoveTowards(springTime, 1, Time.smoothDeltaTime*BookLayout.pageDragSpringStrength);

			float factor = Transition.Calc(BookLayout.pageDragSpringType, 0, springTime);

			float newPosition = springStart * (1-factor) + springGoal * factor;
			// The panel moves by x while its clip offset moves by -x, so the clipping area stays
			// in place as the content scrolls.
			uiScrollView.panel.transform.localPosition = uiScrollView.panel.transform.localPosition.ChangeX( newPosition );
			uiScrollView.panel.clipOffset = uiScrollView.panel.clipOffset.ChangeX( -newPosition );

			// MoveTowards lands exactly on 1, so this equality ends the spring.
			if (springTime == 1) {
				isSpringing = false;
			}
		}

	}

	public override void Press (bool pressed)
	{
		if (!pressed) {
			// Releasing clears the flag, so the next Drag records a fresh start chapter.
			chapterDragging = false;
		}

		if (uiScrollView != null)
			uiScrollView.Press (pressed);
	}

	static float springGoal;
	static float springStart;
	static float springTime;
	static bool isSpringing;
	BookChapter activeDragStartChapter;
	public override void Drag (Vector2 delta)
	{
		dragging = true;
		isSpringing = false;

		if (!chapterDragging) {
			activeDragStartChapter = activeChapter;
			chapterDragging = true;
		}
		if (uiScrollView != null)
			uiScrollView.Drag();

		// Tells the active chapter whether it now lies right of the visible centre, which is a
		// positive offset.
		activeChapter.CalculateThumbScrollMovement(GetOffset(activeChapter.transform) > 0 );
	}

	static public void SetActiveChapter(BookChapter chapter, bool smoothMoveToChapter){
		// Nothing happens if the chapter is already active; a null chapter maps to index -1.
		int index = GetChapterIndex(chapter);
		if (index != activeChapterIndex)
			SetActiveChapter(index, smoothMoveToChapter);
	}
	static public void SetActiveChapter(int index, bool smoothMoveToChapter){

		activeChapterIndex = index;

		int chapterCount = BookData.instance.chapters.Count;
		for (int i=0; i<chapterCount; i++) {
			BookData.instance.chapters[i].instance.Hide(true);	
		}
		// The second pass shows only index-1 through index+1; for example, index 3 leaves chapters
		// 2, 3 and 4 visible.
		for (int i=0; i<chapterCount; i++) {
			BookData.instance.chapters[i].instance.Hide(i<index-1 || i>index+1 );	
		}

		leftChapter = (index > 0 ? BookData.instance.chapters[index-1].instance : null);
		rightChapter = (index < chapterCount-1 ? BookData.instance.chapters[index+1].instance : null);
		activeChapter = (index >= 0 && index < chapterCount) ? BookData.instance.chapters[index].instance : null;

		instance.SetBaseDepth(instance.baseDepth - 1 );

		// The goal panel x is minus index screen widths; for example, index 2 on a 1024-wide
		// screen gives -2048.
		springGoal = -UIDisplayInfo.screenWidth * index;

		// Without smoothing, the panel jumps straight to the goal and any drag or spring in
		// progress is cancelled.
		if (!smoothMoveToChapter) {
			isSpringing = false;
			chapterDragging = false;
			float value = UIDisplayInfo.screenWidth * index;
			uiScrollView.panel.transform.localPosition = new Vector3(-value, 0,0);
			uiScrollView.panel.clipOffset = new Vector2(value, 0);
			instance.ResolutionChange( null );
			if (activeChapter != null)
				activeChapter.ResetThumbScrollView();
		} else {
			if (activeChapter != null) {
				// The spring runs from the panel's current x and starts only if a chapter exists
				// at index.
				springStart = uiScrollView.panel.transform.localPosition.x;
				springTime = 0;
				isSpringing = true;
			}
		}
	}


	public override void ResolutionChange (CoreEvent e)
	{
		base.ResolutionChange (e);

		// Raises the scroll view by half of chapterSelectionPanelSize times the screen height.
		uiScrollView.transform.localPosition = new Vector3(uiScrollView.transform.localPosition.x, UIDisplayInfo.screenHeight*BookLayout.chapterSelectionPanelSize * 0.5f, uiScrollView.transform.localPosition.z); 
		
		if (BookData.instance.chapters != null)
			for (int i=0; i<BookData.instance.chapters.Count; i++) {
				BookChapter chapter = BookData.instance.chapters[i].instance;
				if (chapter != null) {
					chapter.transform.localPosition = (Vector3.right*i) * (float)UIDisplayInfo.screenWidth;
					
				}
			}
	}
	

	public override void SnapToFingers ()
	{
		zoomingElement = null;
		touch2Element = null;
		touch1Element = null;
	}

	public static int GetChapterIndex(BookChapter chapter){
		if (chapter == null) return -1;
		return BookData.instance.chapters.IndexOf( chapter.chapterData );
	}

	public override int SetBaseDepth (int baseDepth)
	{
		// Depth values are threaded through the calls, each returning the next value. Chapters
		// take their depths first, then all chapters' thumbnails follow.
		baseDepth = base.SetBaseDepth (baseDepth);

		foreach(BookChapterData cd in BookData.instance.chapters) {
			baseDepth = cd.instance.SetBaseDepth ( baseDepth );
		}

		foreach(BookChapterData cd in BookData.instance.chapters) {
			baseDepth = cd.instance.SetThumbsBaseDepth ( baseDepth );
		}

		return baseDepth;
	}

	public static bool IsDragOrSpring(){
		// True while chapters are being finger-dragged or the spring runs; thumbnails check this
		// before scrolling their own views.
		return chapterDragging || isSpringing;
	}

	public override void Click ()
	{
		BookToolbar.Switch();
	}

	public override void DragEnd (Vector2 lastDragDelta)
	{
		dragging = false;
		springStart = uiScrollView.panel.transform.localPosition.x;
		isSpringing = true;
		springTime = 0;
		

		// difference is the gap between the active chapter's resting x and the scroll view's x, in
		// screen widths. deltaPerDim is the last drag speed per second in screen widths, negative
		// for a leftward swipe.
		float goal = activeChapterIndex * -UIDisplayInfo.screenWidth;
		float current = uiScrollView.transform.localPosition.x;
		float difference = (goal - current) / UIDisplayInfo.screenWidth;
		float deltaPerDim = lastDragDelta.x/Time.smoothDeltaTime/UIDisplayInfo.screenWidth;


		// A large offset switches to a neighbour unless the last motion was a fast swipe back the
		// other way. A small offset switches only on a fast swipe. If nothing switches, the spring
		// armed above returns to the current chapter, since springGoal is unchanged.
		if (difference > BookLayout.relativeDrawSwitchTreshold) {
			if (deltaPerDim < BookLayout.quickSwipeTreshold && rightChapter != null) {
				SetActiveChapter(rightChapter, true);
			}
		}
		else if (difference < -BookLayout.relativeDrawSwitchTreshold) {
			if (deltaPerDim > -BookLayout.quickSwipeTreshold && leftChapter != null) {
				SetActiveChapter(leftChapter, true);
			}
		}
		else if (deltaPerDim < -BookLayout.quickSwipeTreshold && rightChapter != null){
			SetActiveChapter(rightChapter, true);
		}
		else if (deltaPerDim > BookLayout.quickSwipeTreshold && leftChapter != null){
			SetActiveChapter(leftChapter, true);
		}
	}

	
}
