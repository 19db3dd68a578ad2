// Stand-in for NGUI's UIScrollView: scrolls by moving its panel one way and the clip offset the other; Drag takes its amount from UICamera.currentTouch.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical }
	public enum DragEffect { None, MomentumAndSpring }

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public UIProgressBar horizontalScrollBar;
	public Vector3 currentMomentum = Vector3.zero;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }
	public bool canMoveHorizontally { get { return movement == Movement.Horizontal; } }
	public bool canMoveVertically { get { return movement == Movement.Vertical; } }

	// The content's widgets in the panel's space.
	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

	// Moves the content by relative (in the panel's space): the panel moves with it and the clip offset back, so the visible region stays.
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null) p.clipOffset -= new Vector2(relative.x, relative.y);
		UpdateScrollbars();
	}

	// 0,0 shows the content's top-left corner, 1,1 its bottom-right one.
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel p = panel;
		if (p == null) return;
		Bounds b = bounds;
		Vector4 clip = p.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		float cx = Mathf.Lerp(b.min.x + hx, b.max.x - hx, x), cy = Mathf.Lerp(b.max.y - hy, b.min.y + hy, y);
		Vector3 move = new Vector3(canMoveHorizontally ? clip.x - cx : 0f, canMoveVertically ? clip.y - cy : 0f, 0f);
		if (move != Vector3.zero) MoveRelative(move);
		if (updateScrollbars) UpdateScrollbars();
	}

	public void ResetPosition()
	{
		currentMomentum = Vector3.zero;
		DisableSpring();
		SetDragAmount(0f, 0f, true);
	}

	// Moves the content back inside the clip region: content larger than the region may not show a gap at an edge, smaller content sits at the top-left.
	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
	{
		UIPanel p = panel;
		if (p == null) return false;
		Bounds b = bounds;
		Vector4 clip = p.finalClipRegion;
		float x = horizontal && canMoveHorizontally ? ConstrainOffset(b.min.x, b.max.x, clip.x - clip.z * 0.5f, clip.x + clip.z * 0.5f, true) : 0f;
		float y = vertical && canMoveVertically ? ConstrainOffset(b.min.y, b.max.y, clip.y - clip.w * 0.5f, clip.y + clip.w * 0.5f, false) : 0f;
		if (Mathf.Abs(x) < 0.001f && Mathf.Abs(y) < 0.001f) return false;
		Vector3 offset = new Vector3(x, y, 0f);
		if (instant) { DisableSpring(); MoveRelative(offset); currentMomentum = Vector3.zero; }
		else SpringPanel.Begin(gameObject, transform.localPosition + offset, 13f);
		return true;
	}

	static float ConstrainOffset(float min, float max, float areaMin, float areaMax, bool alignToMin)
	{
		if (max - min < areaMax - areaMin) return alignToMin ? areaMin - min : areaMax - max;
		if (min > areaMin) return areaMin - min;
		if (max < areaMax) return areaMax - max;
		return 0f;
	}

	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	public void Press(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		if (pressed)
		{
			currentMomentum = Vector3.zero;
			DisableSpring();
		}
		else if (panel != null && panel.clipping != UIDrawCall.Clipping.None)
		{
			RestrictWithinBounds(dragEffect == DragEffect.None, canMoveHorizontally, canMoveVertically);
		}
	}

	// Moves the content by the current touch's delta (screen pixels turned into UI units), along the directions it may move.
	public void Drag()
	{
		if (!enabled || !gameObject.activeInHierarchy || UICamera.currentTouch == null) return;
		Vector2 d = UICamera.currentTouch.delta * PixelToUnits();
		Vector3 offset = new Vector3(canMoveHorizontally ? d.x : 0f, canMoveVertically ? d.y : 0f, 0f);
		if (offset == Vector3.zero) return;
		MoveRelative(offset);
		currentMomentum = offset;
		if (dragEffect != DragEffect.MomentumAndSpring) RestrictWithinBounds(true, canMoveHorizontally, canMoveVertically);
	}

	// A wheel step moves the content back toward its start (down, or right for sideways views) by a quarter of the region's size.
	public void Scroll(float delta)
	{
		if (!enabled || !gameObject.activeInHierarchy || panel == null) return;
		DisableSpring();
		Vector4 clip = panel.finalClipRegion;
		Vector3 offset = canMoveVertically ? new Vector3(0f, -delta * 0.25f * clip.w, 0f) : new Vector3(delta * 0.25f * clip.z, 0f, 0f);
		MoveRelative(offset);
		RestrictWithinBounds(true, canMoveHorizontally, canMoveVertically);
	}

	// The scroll bar shows which part of the content is in view.
	public void UpdateScrollbars()
	{
		UIPanel p = panel;
		if (horizontalScrollBar == null || p == null) return;
		Bounds b = bounds;
		Vector4 clip = p.finalClipRegion;
		SetBar(horizontalScrollBar, b.min.x, b.max.x, clip.x - clip.z * 0.5f, clip.z);
	}

	static void SetBar(UIProgressBar bar, float min, float max, float viewMin, float viewSize)
	{
		float size = max - min, range = size - viewSize;
		bar.value = range > 0f ? Mathf.Clamp01((viewMin - min) / range) : 0f;
		UIScrollBar sb = bar as UIScrollBar;
		if (sb != null) sb.barSize = size > 0f ? Mathf.Clamp01(viewSize / size) : 1f;
	}

	float PixelToUnits()
	{
		UIRoot r = NGUITools.FindInParents<UIRoot>(gameObject);
		return r != null && Screen.height > 0 ? (float)r.activeHeight / Screen.height : 1f;
	}
}
