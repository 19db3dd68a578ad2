// Stand-in for NGUI's UISlider: a progress bar the user drags; a drag moves its value by the share of
// its widget's width that the pointer moved.
using UnityEngine;

public class UISlider : UIProgressBar
{
	void OnDrag(Vector2 delta)
	{
		UIWidget widget = GetComponent<UIWidget>();
		value += delta.x / Mathf.Max(1f, widget != null ? widget.width : 0f);
	}
}
