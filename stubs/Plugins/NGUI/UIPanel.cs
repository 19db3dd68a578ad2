// Stand-in for NGUI's UIPanel: holds alpha, depth, clipping, the base clip region and the clip offset; its corners come from the clip region.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 region;
	[SerializeField] Vector2 softness;
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }
	public Vector2 clipSoftness { get { return softness; } set { softness = value; } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
	public Vector4 baseClipRegion { get { return region; } set { region = value; } }

	// The visible region in the panel's space: the base region moved by the clip offset; without clipping, the screen's size in UI units.
	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipping != UIDrawCall.Clipping.None) return new Vector4(region.x + mClipOffset.x, region.y + mClipOffset.y, region.z, region.w);
			Vector2 size = GetViewSize();
			return new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
		}
	}

	public Vector2 GetViewSize()
	{
		if (mClipping != UIDrawCall.Clipping.None) return new Vector2(region.z, region.w);
		UIRoot r = root;
		float h = r != null ? r.activeHeight : Screen.height;
		return new Vector2(Screen.height > 0 ? h * Screen.width / Screen.height : h, h);
	}

	public override Vector3[] localCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - 0.5f * cr.z, y0 = cr.y - 0.5f * cr.w, x1 = x0 + cr.z, y1 = y0 + cr.w;
			return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}
	public override Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			for (int i = 0; i < 4; i++) c[i] = cachedTransform.TransformPoint(c[i]);
			return c;
		}
	}

	// x and y are the centre of the region in the panel's space.
	public override void SetRect(float x, float y, float width, float height)
	{
		region = new Vector4(x, y, Mathf.Max(2, Mathf.FloorToInt(width + 0.5f)), Mathf.Max(2, Mathf.FloorToInt(height + 0.5f)));
		if (isAnchored) MatchAnchors(Edges());
	}

	// Edges (left, bottom, right, top) of the base region in the parent's space.
	Vector4 Edges()
	{
		Vector3 pos = cachedTransform.localPosition;
		Vector4 cr = finalClipRegion;
		float l = pos.x + cr.x - 0.5f * cr.z, b = pos.y + cr.y - 0.5f * cr.w;
		return new Vector4(l, b, l + cr.z, b + cr.w);
	}

	protected override void OnAnchor()
	{
		Vector4 e = AnchoredEdges(Edges());
		Vector3 pos = cachedTransform.localPosition;
		float w = Mathf.Max(2f, e.z - e.x), h = Mathf.Max(2f, e.w - e.y);
		region = new Vector4((e.x + e.z) * 0.5f - pos.x - mClipOffset.x, (e.y + e.w) * 0.5f - pos.y - mClipOffset.y, w, h);
	}
}
