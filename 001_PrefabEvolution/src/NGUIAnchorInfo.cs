/*
 * Holds four paired slots of rects with their relative and absolute values.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NGUIAnchorInfo{
	public UIRect[] rects = new UIRect[4];
	public float[] rels = new float[4];
	public int[] abs = new int[4];
}
