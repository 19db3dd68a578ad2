/*
 * Static uGUI helpers. They convert offsets into anchors, instantiate prefabs under a parent,
 * clear the EventSystem selection, measure an Image as drawn, map the screen origin onto a rect's
 * plane, and walk up CanvasGroups to find one that blocks interaction. They share no state and
 * work only on their arguments and the current EventSystem.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CoreUISupplier : MonoBehaviour {

	public static void SnapAnchorsToCorners (RectTransform rectTransform)
	{
		RectTransform parent = rectTransform.parent as RectTransform;
		// Folds each pixel offset into the anchors as a fraction of the parent's size, keeping the
		// rect where it is while it stretches with the parent. Example: parent width 200,
		// anchorMin.x 0, offsetMin.x 20 gives anchorMin.x 0.1. The parent must be a RectTransform
		// with nonzero size.
		Vector2 anchorMin = new Vector2 (rectTransform.anchorMin.x + rectTransform.offsetMin.x / parent.rect.width,
			              rectTransform.anchorMin.y + rectTransform.offsetMin.y / parent.rect.height);
		Vector2 anchorMax = new Vector2 (rectTransform.anchorMax.x + rectTransform.offsetMax.x / parent.rect.width,
			              rectTransform.anchorMax.y + rectTransform.offsetMax.y / parent.rect.height);
		rectTransform.anchorMin = anchorMin;
		rectTransform.anchorMax = anchorMax;
		rectTransform.offsetMin = rectTransform.offsetMax = Vector2.zero;
	}

	public static GameObject InstantiateObject (GameObject gameObject, Transform parent, bool resetMinMaxOffset = false)
	{
		GameObject g = Instantiate (gameObject);
		// worldPositionStays is true, so the clone keeps its world position and scale instead of
		// adopting the parent's local space.
		g.transform.SetParent (parent, true);
		if (resetMinMaxOffset && g.transform is RectTransform) {
			(g.transform as RectTransform).offsetMin = Vector2.zero;
			(g.transform as RectTransform).offsetMax = Vector2.zero;
		}
		return g;
	}

	public static T InstantiateObject<T> (GameObject gameObject, Transform parent, bool resetMinMaxOffset = false) where T : Component
	{
		GameObject g = Instantiate (gameObject);
		g.transform.SetParent (parent, true);
		// reset scale when using scaleWithScreenSize
		if (g.transform.localScale != Vector3.one) {
			g.transform.localScale = Vector3.one;
		}
		if (resetMinMaxOffset && g.transform is RectTransform) {
			(g.transform as RectTransform).offsetMin = Vector2.zero;
			(g.transform as RectTransform).offsetMax = Vector2.zero;
		}
		// Returns the first T found on the clone or its children, or null if there is none.
		return g.GetComponentInChildren<T> ();
	}

	// This removes any curretn selection from event system
	// Seems to be needed to keep e.g. current input field active (but not selected) on mobile
	public static void RemoveNavigationSelection ()
	{
		EventSystem.current.SetSelectedGameObject (null, null);
	}

	// Get size of image as it is display. Particularly useful at preserveAspect is true
	public static Vector2 GetDisplayedImageSize (Image image)
	{
		var scaleBounds = image.rectTransform.rect;
		if (image.preserveAspect)
		{
			var size = image.sprite.bounds.size;
			// The rect is shrunk to the sprite's width-to-height proportions, which is what is
			// drawn when preserveAspect is on.
			scaleBounds = RectSupplier.FittingInsideWithoutRatioLost (size.x, size.y, scaleBounds);
		}
		return new Vector2 (scaleBounds.width, scaleBounds.height);
	}

	public static Rect GetScreenCoordinates (RectTransform rectTransform, Camera cam)
	{
		Rect rect;
		rect = new Rect ();
		// Screen point (0,0) is the bottom-left corner. Only x and y of the result are set; width
		// and height stay 0.
		Vector2 p = new Vector2 (0f, 0f);
		Vector3 worldPos;
		RectTransformUtility.ScreenPointToWorldPointInRectangle (rectTransform, p, cam, out worldPos);
		rect.x = worldPos.x;
		rect.y = worldPos.y;
		return rect;
	}

	public static bool BlockedByAnyCanvasGroup (Component component, int i = 0)
	{
		// i counts the steps taken, so the search stops after five and reports not blocked.
		if (component == null || i == 5) {
			return false;
		}
		if (component is CanvasGroup) {
			if (!(component as CanvasGroup).interactable) {
				return true;
			}
		} else {
			// For any component that is not a CanvasGroup, the search restarts from the nearest
			// CanvasGroup on it or above it.
			return BlockedByAnyCanvasGroup (component.GetComponentInParent<CanvasGroup> (), i + 1);
		}
		Transform parent = component.transform.parent;
		// An interactable group does not end the search. It continues from the nearest group above
		// this one's transform.
		return parent == null ? false : BlockedByAnyCanvasGroup (parent.GetComponentInParent<CanvasGroup> (), i + 1);
	}
}
