/*
 * Applies computed sizes to a UI element's RectTransform, LayoutElement and LayoutGroup; each part
 * is applied only when its set flag is on and its reference is assigned. Sizes come from the
 * global layout size times a multiplier or, in percent mode, from the screen or a reference rect
 * times a multiplier. Instances join the static allSetter list on Start and leave it on destroy,
 * so CoreUILayout.UpdateSizes can reapply all of them through UpdateAllSetter. Update reapplies
 * only when a tracked size changed, a square constraint is unmet, a request is pending or
 * updateEveryFrame is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[ExecuteInEditMode]
public class CoreUILayoutSetter : MonoBehaviour {

	public static List<CoreUILayoutSetter> allSetter = new List<CoreUILayoutSetter>();
	
	public static void UpdateAllSetter()
	{
		for (int i = 0; i < allSetter.Count; i++)
		{
			allSetter[i].UpdateLayout();
		}
	}
	
	public bool updateEveryFrame = false;
	public bool useLayoutScaler = false;
	/// <summary>
	/// Used only with useLayoutScaler; an invalid index falls back to the unscaled preferred size.
	/// </summary>
	public int layoutScalerIndex = 0;
	
	public RectTransform rectTransform;
	public bool setRectTransform = false;
	public bool rectTransformUseScreenSize = true;
	public bool rectTransformUsePercentValues = false;
	public RectTransform rectTransformSizeReference;
	public bool setRectTransformWidth = false;
	public bool setRectTransformHeight = false;
	public bool setRectTransformOffset = false;
	public float rectTransformOffsetTopMulti = 0;
	public float rectTransformOffsetBottomMulti = 0;
	public float rectTransformOffsetLeftMulti = 0;
	public float rectTransformOffsetRightMulti = 0;
	public float rectTransformWidthMulti = 1;
	public float rectTransformHeightMulti = 1;
	public bool setRectTransformWidthByHeight = false;
	public bool setRectTransformHeightByWidth = false;
	
	public LayoutElement layoutElement;
	public bool setLayoutElement = false;
	public bool usePercentValues = false;
	public bool useScreenSize = true;
	public float widthMulti = 1;
	public float heightMulti = 1;
	public RectTransform sizeReference;
	public bool setMinWidth = false;
	public bool setMinHeight = false;
	public bool setPreferredWidth = false;
	public bool setPreferredHeight = false;
	public bool setWidthByHeight = false;
	public bool setHeightByWidth = false;
	
	public LayoutGroup layoutGroup;
	public bool setLayoutGroup = false;
	public Vector2 layoutGroupSpacing = Vector2.zero;
	public float layoutGroupTopPadding = 0;
	public float layoutGroupBottomPadding = 0;
	public float layoutGroupLeftPadding = 0;
	public float layoutGroupRightPadding = 0;
	
	public bool setGridLayoutGroupCellWidth = false;
	public bool setGridLayoutGroupCellHeight = false;
	public float gridLayoutGroupCellWidthMulti = 1;
	public float gridLayoutGroupCellHeightMulti = 1;
	
	/// <summary>
	/// Set from outside to force one reapply on the next Update; UpdateLayout clears it.
	/// </summary>
	public bool updateRequest = false;
	
    // Use this for initialization
    public void Start () {
		// The Contains check avoids double registration. Update runs first to record the current
		// screen and reference sizes, so the next frame does not treat them as changed.
		// UpdateLayout then applies unconditionally.
		if (!allSetter.Contains(this))
			allSetter.Add(this);
		
		Update();
		UpdateLayout();
    }
	
	// Use this for deinitialization
    public void OnDestroy () {
		if (allSetter.Contains(this))
			allSetter.Remove(this);
    }

	private Rect rectTransformReferenceRect;
	private Rect layoutElementReferenceRect;
	
	/// <summary>
	/// Change trackers for Update. lastScreenSize is shared by the RectTransform and LayoutElement
	/// checks.
	/// </summary>
	private Vector2 lastScreenSize;
	private Rect lastRectTransformReferenceRect;
	private Rect lastLayoutElementReferenceRect;

	private Vector2 lastRectTransformSize;
	
	private Vector2 gridCellSize;

    // Update is called once per frame
    public void Update () {
		bool update = false;
		
		// overwrite transformer if there was a change in rectTransform size
		if (setRectTransform && rectTransform != null)
		{
			if (rectTransformUsePercentValues)
			{
				if (rectTransformUseScreenSize)
				{
					// only update if screen size changed
					if (Screen.width != lastScreenSize.x || Screen.height != lastScreenSize.y)
					{
						lastScreenSize = new Vector2(Screen.width, Screen.height);
						update = true;
					}
				}
				else
				{
					if (rectTransformSizeReference != null)
					{
						// only update if rect transform size changed
						if (lastRectTransformReferenceRect.width != rectTransformSizeReference.rect.width || lastRectTransformReferenceRect.height != rectTransformSizeReference.rect.height)
						{
							lastRectTransformReferenceRect = rectTransformSizeReference.rect;
							update = true;
						}
					}
				}
			}
			
			if (setRectTransformWidthByHeight || setRectTransformHeightByWidth)
			{
				// Any non-square rect requests an update each frame until UpdateLayout makes it
				// square.
				if (rectTransform.rect.height != rectTransform.rect.width)
					update = true;
			}
		}
		// only test if no update has to be done yet
		if (!update && setLayoutElement && layoutElement != null)
		{
			if (usePercentValues)
			{
				if (useScreenSize)
				{
					// only update if screen size changed
					if (Screen.width != lastScreenSize.x || Screen.height != lastScreenSize.y)
					{
						lastScreenSize = new Vector2(Screen.width, Screen.height);
						update = true;
					}
				}
				else
				{
					if (sizeReference != null)
					{
						// only update if rect transform size changed
						if (lastLayoutElementReferenceRect.width != sizeReference.rect.width || lastLayoutElementReferenceRect.height != sizeReference.rect.height)
						{
							lastLayoutElementReferenceRect = sizeReference.rect;
							update = true;
						}
					}
				}
			}
			
			if (setWidthByHeight || setHeightByWidth)
			{
				var rT = layoutElement.transform as RectTransform;
				if (rT.rect.width != rT.rect.height)
					update = true;
			}
		}
		
		if (update || updateRequest || updateEveryFrame)
			UpdateLayout();
	}
	
	public void UpdateLayout()
	{
		updateRequest = false;
		
		// Outside play mode a fixed 10 is used, so edit-mode previews do not depend on
		// CoreUILayout's runtime state.
		float layoutSize = 10;
		if (Application.isPlaying)
			layoutSize = useLayoutScaler ? CoreUILayout.GetScaledLayoutSize(layoutScalerIndex) : CoreUILayout.layoutSize;
		
		if (setRectTransform && rectTransform != null)
		{
			if (rectTransformUsePercentValues)
			{
				if (rectTransformUseScreenSize)
				{
					// Only flagged axes change, and the others keep their sizeDelta. Screen.width
					// 1920 with a width multiplier of 0.5 gives 960.
					rectTransform.sizeDelta = new Vector2(setRectTransformWidth ? Screen.width * rectTransformWidthMulti : rectTransform.sizeDelta.x, setRectTransformHeight ? Screen.height * rectTransformHeightMulti : rectTransform.sizeDelta.y);
				}
				else
				{
					if (rectTransformSizeReference != null)
					{
						rectTransform.sizeDelta = new Vector2(setRectTransformWidth ? rectTransformSizeReference.rect.width*rectTransformWidthMulti : rectTransform.sizeDelta.x, setRectTransformHeight ? rectTransformSizeReference.rect.height*rectTransformHeightMulti : rectTransform.sizeDelta.y);
					}
				}
			}
			else
			{
				// Scales the global size: layoutSize 12 with a multiplier of 4 gives 48.
				rectTransform.sizeDelta = new Vector2(setRectTransformWidth ? layoutSize*rectTransformWidthMulti : rectTransform.sizeDelta.x, setRectTransformHeight ? layoutSize*rectTransformHeightMulti : rectTransform.sizeDelta.y);
			}
			
			// Copies the current height into the width to make the rect square. If both square
			// flags are set, width comes from height first, then height from that width.
			if (setRectTransformWidthByHeight)
				rectTransform.sizeDelta = new Vector2(rectTransform.rect.height, rectTransform.sizeDelta.y);
			
			if (setRectTransformHeightByWidth)
				rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, rectTransform.rect.width);
			
			if (setRectTransformOffset)
			{
				// Each inset is layoutSize times the side multiplier times the axis multiplier, so
				// left 1, width multiplier 2 and layoutSize 10 give 20. offsetMax is negated so
				// right and top move inward. Set last, the offsets override sizeDelta where they
				// conflict.
				rectTransform.offsetMin = new Vector2(rectTransformOffsetLeftMulti*rectTransformWidthMulti*layoutSize, rectTransformOffsetBottomMulti*rectTransformHeightMulti*layoutSize);
				rectTransform.offsetMax = new Vector2(-rectTransformOffsetRightMulti*rectTransformWidthMulti*layoutSize, -rectTransformOffsetTopMulti*rectTransformHeightMulti*layoutSize);
			}
		}
		
		if (setLayoutElement && layoutElement != null)
		{
			if (usePercentValues)
			{
				if (useScreenSize)
				{
					if (setPreferredWidth)
						layoutElement.preferredWidth = Screen.width * widthMulti;
					if (setPreferredHeight)
						layoutElement.preferredHeight = Screen.height * heightMulti;
					if (setMinWidth)
						layoutElement.minWidth = Screen.width * widthMulti;
					if (setMinHeight)
						layoutElement.minHeight = Screen.height * heightMulti;
				}
				else
				{
					if (sizeReference != null)
					{
						if (setPreferredWidth)
							layoutElement.preferredWidth = sizeReference.rect.width * widthMulti;
						if (setPreferredHeight)
							layoutElement.preferredHeight = sizeReference.rect.height * heightMulti;
						if (setMinWidth)
							layoutElement.minWidth = sizeReference.rect.width * widthMulti;
						if (setMinHeight)
							layoutElement.minHeight = sizeReference.rect.height * heightMulti;
					}
				}
			}
			else
			{
				// One multiplier feeds both min and preferred, so enabling both gives them equal
				// values.
				if (setPreferredWidth)
					layoutElement.preferredWidth = layoutSize * widthMulti;
				if (setPreferredHeight)
					layoutElement.preferredHeight = layoutSize * heightMulti;
				if (setMinWidth)
					layoutElement.minWidth = layoutSize * widthMulti;
				if (setMinHeight)
					layoutElement.minHeight = layoutSize * heightMulti;
			}
			
			if (setWidthByHeight)
			{
				// Takes sizeDelta.y rather than the rendered rect height and writes it to both min
				// and preferred width, replacing anything set above.
				var height = (layoutElement.transform as RectTransform).sizeDelta.y;
				layoutElement.minWidth = height;
				layoutElement.preferredWidth = height;
			}
			
			if (setHeightByWidth)
			{
				var width =  (layoutElement.transform as RectTransform).sizeDelta.x;
				layoutElement.minHeight = width;
				layoutElement.preferredHeight = width;
			}
		}
		
		if (setLayoutGroup && layoutGroup != null)
		{
			// Horizontal and vertical groups use only the x component of layoutGroupSpacing; grids
			// scale both components.
			if (layoutGroup is HorizontalOrVerticalLayoutGroup)
				(layoutGroup as HorizontalOrVerticalLayoutGroup).spacing = layoutGroupSpacing.x * layoutSize;
			else if (layoutGroup is GridLayoutGroup)
			{
				(layoutGroup as GridLayoutGroup).spacing = layoutGroupSpacing * layoutSize;
				
				// Starts from the current cell size so an unflagged axis keeps its value.
				gridCellSize = (layoutGroup as GridLayoutGroup).cellSize;
				if (setGridLayoutGroupCellWidth)
					gridCellSize.x = layoutSize * gridLayoutGroupCellWidthMulti;
				if (setGridLayoutGroupCellHeight)
					gridCellSize.y = layoutSize * gridLayoutGroupCellHeightMulti;
				
				(layoutGroup as GridLayoutGroup).cellSize = gridCellSize;
			}
			
			// The int casts truncate padding, so 0.75 with layoutSize 10 gives 7.
			layoutGroup.padding = new RectOffset((int)(layoutGroupLeftPadding* layoutSize),(int)(layoutGroupRightPadding* layoutSize),(int)(layoutGroupTopPadding* layoutSize),(int)(layoutGroupBottomPadding* layoutSize));
		}
	}
}
