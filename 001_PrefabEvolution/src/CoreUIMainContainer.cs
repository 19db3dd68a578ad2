/*
 * Sizes this object's RectTransform as the main UI area. Each frame it either stretches the rect
 * over its parent or reapplies the stored pixel or percent rect, so edits to those fields take
 * effect on the next Update, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CoreUIMainContainer : MonoBehaviour {

	/// <summary>
	/// Set by the most recent Awake; destroying any instance clears it, even if another instance
	/// still exists.
	/// </summary>
	public static CoreUIMainContainer instance;
	
	void Awake()
	{
		instance = this;
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	public bool userPercentageValues = false;
	public bool fullscreen = true;
	public Rect pixelRect = new Rect();
	public Rect percentRect = new Rect();
	
	public void SetPixelRect(Rect pixelRect)
	{
		this.pixelRect = pixelRect;
		if (!fullscreen)
		{
			RectTransform rT = transform as RectTransform;

			// All anchors sit at the parent's bottom-left corner, so x,y become the offset from
			// that corner and width,height the size. While fullscreen, the rect is only stored.
			rT.pivot = Vector2.zero;
			rT.anchorMin = Vector2.zero;
			rT.anchorMax = Vector2.zero;
			
			rT.offsetMin = Vector2.zero;
			rT.offsetMax = Vector2.zero;

			rT.anchoredPosition = new Vector2(pixelRect.x, pixelRect.y);
			rT.sizeDelta = new Vector2(pixelRect.width, pixelRect.height);
		}
	}
	
	public void SetPercentRect(Rect percentRect)
	{
		this.percentRect = percentRect;
		if (!fullscreen)
		{
			RectTransform rT = transform as RectTransform;
			rT.pivot = Vector2.zero;
			// Values are parent fractions: Rect(0.25, 0, 0.5, 1) spans the middle half of the
			// width at full height.
			rT.anchorMin = new Vector2(percentRect.min.x, percentRect.min.y);
			rT.anchorMax = new Vector2(percentRect.max.x, percentRect.max.y);
			
			rT.offsetMin = Vector2.zero;
			rT.offsetMax = Vector2.zero;
		}
	}
	
	void Update () {
		if (fullscreen)
		{
			RectTransform rT = transform as RectTransform;
			rT.pivot = Vector2.zero;
			rT.anchorMin = Vector2.zero;
			rT.anchorMax = Vector2.one;
			
			rT.offsetMin = Vector2.zero;
			rT.offsetMax = Vector2.zero;
		}
		else
		{
			if (userPercentageValues)
				SetPercentRect(percentRect);
			else
				SetPixelRect(pixelRect);
		}
	}
}
