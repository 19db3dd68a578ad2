/*
 * Runs a slider that picks the active chapter. ResolutionChange sizes it and lays out one marker
 * per chapter; Center moves the slider to the active chapter; ValueChange turns slider movement
 * into a chapter switch.
 */
using UnityEngine;
using System.Collections.Generic;

public class BookChapterThumbPanel : BookInteractionElement
{
	public UIWidget thumbPanelThumb;
	public UIWidget chapterThumbnail;
	public UIWidget scrollRegion;
	UISlider uiSlider;
	List<GameObject> chapterThumbnails = new List<GameObject>();
		
	public override void Awake()
	{
		base.Awake();
		uiSlider = GetComponent<UISlider>();
	}
	
	private int lastActiveChapterIndex = -1;
	
	// Update is called once per frame
	public override void Update () 
	{
		base.Update();
		
		if(!interactionPossible)
			return;
		
		// Recenters on release, snapping the slider to a chapter, or when the active chapter was
		// changed elsewhere.
		if(Input.GetMouseButtonUp(0) || BookChapterView.activeChapterIndex != lastActiveChapterIndex)
			Center();
	}
	
	void Center()
	{
		lastActiveChapterIndex = BookChapterView.activeChapterIndex;
		int chapterCount = BookData.instance.chapters.Count;
		// Maps the index to a 0..1 value. Example: index 2 of 5 chapters gives 0.5, written once
		// nudged and then exact.
		uiSlider.value = 1f*lastActiveChapterIndex / (chapterCount-1) + 0.001f;
		uiSlider.value -= 0.001f;
	}
	
	/// <summary>
	/// The first ValueChange call is ignored.
	/// </summary>
	bool preventFromFirstValueChange = true;
	public void ValueChange()
	{
		if(preventFromFirstValueChange)
		{
			preventFromFirstValueChange = false;
			return;
		}
		
		if(!interactionPossible)
			return;
		
		int chapterCount = BookData.instance.chapters.Count;
		// Rounds to the nearest chapter. Example: 5 chapters at 0.6 give (int)(2.4+0.5) = 2;
		// negative results are rejected below.
		int idxToSet = (int)(uiSlider.value * (chapterCount-1) + 0.5f);
		
		bool notnan = idxToSet >= 0;
					
		if(notnan && idxToSet != lastActiveChapterIndex)
		{
			BookChapterView.SetActiveChapter(idxToSet, false);
			lastActiveChapterIndex = idxToSet;
		}
	}
	
	public override void ResolutionChange (CoreEvent e)
	{
		((uiRect as UISprite)).autoResizeBoxCollider = false;
		GetComponent<BoxCollider>().size = new Vector3(scrollRegion.width+thumbPanelThumb.width*2, ((uiRect as UISprite)).height);
		
		base.ResolutionChange(e);
		
		float height = UIDisplayInfo.screenHeight * BookLayout.chapterSelectionPanelSize;
		uiWidget.SetDimensions(UIDisplayInfo.screenWidth, (int)height);
		transform.localPosition = new Vector3(0, (UIDisplayInfo.screenHeight - UIDisplayInfo.screenHeight*BookLayout.chapterSelectionPanelSize)*-0.5f);
		
		// Marker cells are 0.6 of the panel height tall and 1.33 times that wide. Example: height
		// 100 gives 79.8 by 60, and 5 chapters give a region (int)(79.8*4) = 319 wide.
		Vector2 dimensions = new Vector2(height*0.6f*1.33f, height*0.6f);
		int chapterCount = BookData.instance.chapters.Count;
		scrollRegion.SetDimensions((int)(dimensions.x*(chapterCount-1)), (int)dimensions.y);
		
		// Clones from an earlier resolution change are destroyed so markers never pile up.
		foreach(GameObject go in chapterThumbnails)
		{
			GameObject.Destroy(go);
		}
		chapterThumbnails.Clear();
		
		chapterThumbnail.SetDimensions((int)(dimensions.y*0.5f), (int)(dimensions.y*0.5f));
		for(int i=0; i<chapterCount-1; i++)
		{
			GameObject thumb = GameObject.Instantiate(chapterThumbnail.gameObject) as GameObject;
			thumb.transform.parent = chapterThumbnail.transform.parent;
			thumb.transform.localScale = Vector3.one;
			// Clones take offsets -2, -1, 0 and 1 cells for 5 chapters, and the template itself
			// fills the last slot at +2, so the markers are evenly spaced around the centre.
			thumb.transform.localPosition = new Vector3(dimensions.x*(i+.5f-chapterCount*0.5f), 0);
			chapterThumbnails.Add(thumb);
		}
		
		chapterThumbnail.transform.localPosition = new Vector3(dimensions.x*(chapterCount*0.5f-0.5f), 0);
		
		Center();
	}
}
