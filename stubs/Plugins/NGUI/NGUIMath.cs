// Stand-in for NGUI's NGUIMath: bounds of the enabled widgets under a transform, from their corners.
using UnityEngine;

public static class NGUIMath
{
	// In world space; a transform without widgets gives empty bounds at its position.
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		if (trans == null) return new Bounds(Vector3.zero, Vector3.zero);
		bool any = false;
		Bounds b = new Bounds(trans.position, Vector3.zero);
		foreach (UIWidget w in trans.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			foreach (Vector3 c in w.worldCorners)
			{
				if (!any) { b = new Bounds(c, Vector3.zero); any = true; }
				else b.Encapsulate(c);
			}
		}
		return b;
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans); }

	// In the space of relativeTo; content without widgets gives empty bounds at the origin.
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		if (relativeTo == null || content == null) return new Bounds(Vector3.zero, Vector3.zero);
		bool any = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			foreach (Vector3 wc in w.worldCorners)
			{
				Vector3 c = relativeTo.InverseTransformPoint(wc);
				if (!any) { b = new Bounds(c, Vector3.zero); any = true; }
				else b.Encapsulate(c);
			}
		}
		return b;
	}
}
