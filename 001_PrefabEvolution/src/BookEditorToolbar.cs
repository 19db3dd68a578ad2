/*
 * Keeps a draggable, resizable and minimizable editor window on screen. Its size and position live
 * in private fields that the title bar and resizer pointer handlers change. Each frame, Update
 * clamps them to the screen and pushes them into the RectTransform and LayoutElement before the
 * base container update runs. LateUpdate raises the stored size to the rendered rect, and on its
 * first run after Start it closes the window. Open switches the content size fitter to preferred
 * size and shows the title bar, while Close resets the fitter and hides the title bar, mask and
 * panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BookEditorToolbar : BookEditorContainer, IPointerDownHandler
{
	//---------------------------------------------------------------------
	// Inspector
	//---------------------------------------------------------------------
	public CoreUIIconButton minimizeButton;

	public CoreUIIconButton closeButton;

	public RectTransform titleBar;

	public GameObject contentMask;

	public GameObject panel;

	//---------------------------------------------------------------------
	// Members
	//---------------------------------------------------------------------
	ContentSizeFitter contentSizeFitter;

	LayoutElement layoutElement;
	
	//Resize
	Vector2 resizerDragStart;

	Vector2 startSize;

	//Drag
	Vector2 positionDragStart;
	
	Vector2 startPosition;

	bool dragPossible;
		
	bool minimized;

	bool closeIt;

	private Vector2 size = Vector2.zero;
	
	private Vector2 position = new Vector2(0, 0);

	//---------------------------------------------------------------------
	// Methods
	//---------------------------------------------------------------------
	public void OnPointerDown(PointerEventData e)
	{
		// Any press on the window brings it in front of its sibling windows, since the last
		// sibling is drawn on top.
		transform.SetAsLastSibling();
	}

	protected virtual void Awake ()
	{
		minimizeButton.callbackFunction = MinimizeButtonCallback;
		closeButton.callbackFunction = Close;
		layoutElement = GetComponent<LayoutElement>();
		contentSizeFitter = GetComponent <ContentSizeFitter>();
	}

	void MinimizeButtonCallback()
	{
		minimized = !minimized;
		// UpdateContent applies the flag by turning the arrow icon and hiding or showing the
		// content.
		UpdateContent();
	}
	
	protected override void Start()
	{
		base.Start ();
		//Make sure the editor stays on screen
		size = new Vector2 (Screen.width * 0.25f, Screen.height * 0.75f);
		// The x value lies in 0..(Screen.width - size.x) and y is kept at or below zero, which
		// matches the negative range Update clamps it to. For example, a 1920x1080 screen gives a
		// size of 480x810, x in 0..1440 and y in -270..0.
		position = new Vector2 (Random.value * (Screen.width - size.x), Random.value * -(Screen.height - size.y));
		// Closing is put off until the first LateUpdate instead of happening here, so the window
		// starts hidden once Start and the first Update have run.
		closeIt = true;
	}

	public void Open ()
	{
		transform.SetAsLastSibling();
		gameObject.SetActive(true);
		// Preferred-size fitting lets the LayoutElement's preferred width and height, which Update
		// sets, decide the rect size.
		contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
		contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
		titleBar.gameObject.SetActive (true);
		UpdateContent();
	}

	public void Close ()
	{
		contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
		contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
		if (rectTransform != null)
		{
			// With the fitter unconstrained, a zero sizeDelta collapses the rect.
			rectTransform.sizeDelta = Vector2.zero;
		}
		titleBar.gameObject.SetActive (false);
		contentMask.SetActive (false);
		panel.SetActive (false);
	}
	
	public void ResizerDown ()
	{
		transform.SetAsLastSibling();
		// Only x is negated, so the subtraction in ResizerDrag adds rightward mouse motion to the
		// width and downward mouse motion to the height.
		resizerDragStart = new Vector2 (-Input.mousePosition.x, Input.mousePosition.y);
		startSize = size;
	}
	
	public void ResizerDrag ()
	{
		// Tracing the formula, a drag from (100,500) to (150,450) gives width startSize.x + 50 and
		// height startSize.y + 50.
		size = startSize + resizerDragStart - new Vector2 (-Input.mousePosition.x, Input.mousePosition.y);
	}
	
	public void TitleBarPointerDown ()
	{
		transform.SetAsLastSibling();
		// Both axes are negated, so TitleBarDrag moves the position by exactly the mouse delta;
		// dragging from (100,500) to (130,480) gives startPosition + (30,-20).
		positionDragStart = new Vector2 (-Input.mousePosition.x, -Input.mousePosition.y);
		startPosition = position;
		// The flag gates TitleBarDrag, so the window moves only during a drag that began with a
		// press on the title bar.
		dragPossible = true;
	}
	
	public void TitleBarPointerUp ()
	{
		dragPossible = false;
	}
	
	public void TitleBarDrag ()
	{
		if (dragPossible)
		{
			position = startPosition + positionDragStart - new Vector2 (-Input.mousePosition.x, -Input.mousePosition.y);
		}
	}

	protected override void Update ()
	{
		// Keeps at least three layout units reachable. x is held in 0..Screen.width -
		// 3*layoutSize, and y, stored negative, is held between -(Screen.height - 3*layoutSize)
		// and -3*layoutSize; with layoutSize 20 on a 1080 high screen, y ends in -1020..-60.
		position.x = Mathf.Clamp (position.x, 0, Screen.width - CoreUILayout.layoutSize * 3);
		position.y = -Mathf.Clamp (-position.y, CoreUILayout.layoutSize * 3, Screen.height - CoreUILayout.layoutSize * 3);
		size.x = Mathf.Clamp (size.x, 0, Screen.width);
		size.y = Mathf.Clamp (size.y, 0, Screen.height - CoreUILayout.layoutSize * 3);
		rectTransform.anchoredPosition = position;
		layoutElement.preferredWidth = size.x;
		layoutElement.preferredHeight = size.y;
		// When minimized, only the title bar is handed to the base container as its rect.
		containerRectTransform = minimized ? titleBar : rectTransform;
		base.Update ();
	}
	
	public virtual void UpdateContent ()
	{
		minimizeButton.image.rectTransform.localEulerAngles = new Vector3(0, 0, minimized ? 180 : 0);
		contentMask.SetActive (!minimized);
		panel.SetActive (!minimized);
	}
		
	private void LateUpdate ()
	{
		// If the rendered content is larger than the requested size, the stored size grows to
		// match, and that size is used from the next frame on.
		if (rectTransform.rect.width > size.x)
		{
			size.x = rectTransform.rect.width;
		}
		if (rectTransform.rect.height > size.y)
		{
			size.y = rectTransform.rect.height;
		}
		// One-shot close that Start arms.
		if (closeIt)
		{
			closeIt = false;
			Close ();
		}
	}
}
