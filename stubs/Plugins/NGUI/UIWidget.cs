// Stand-in for NGUI's UIWidget: a rectangle of width and height around its pivot, with color, depth and aspect; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int sizeX;
	[SerializeField] protected int sizeY;
	[SerializeField] protected int mDepth;

	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
	public float aspectRatio = 1f;
	public bool autoResizeBoxCollider;

	public Color color { get { return mColor; } set { mColor = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public Vector2 pivotOffset { get { return GetPivotOffset(mPivot); } }

	public int width { get { return sizeX; } set { SetSize(value, sizeY); } }
	public int height { get { return sizeY; } set { SetSize(sizeX, value); } }

	// Local rectangle as (x0, y0, x1, y1) around the pivot.
	public virtual Vector4 drawingDimensions
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * sizeX, y0 = -po.y * sizeY;
			return new Vector4(x0, y0, x0 + sizeX, y0 + sizeY);
		}
	}

	// Corners in the order bottom-left, top-left, top-right, bottom-right.
	public override Vector3[] localCorners
	{
		get
		{
			Vector4 d = drawingDimensions;
			return new[] { new Vector3(d.x, d.y), new Vector3(d.x, d.w), new Vector3(d.z, d.w), new Vector3(d.z, d.y) };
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

	// The quad the widget would draw: its four local corners.
	public UIGeometry geometry
	{
		get
		{
			UIGeometry g = new UIGeometry();
			g.verts.AddRange(localCorners);
			return g;
		}
	}

	static Vector2 GetPivotOffset(Pivot pv)
	{
		float x = (pv == Pivot.TopLeft || pv == Pivot.Left || pv == Pivot.BottomLeft) ? 0f : (pv == Pivot.TopRight || pv == Pivot.Right || pv == Pivot.BottomRight) ? 1f : 0.5f;
		float y = (pv == Pivot.BottomLeft || pv == Pivot.Bottom || pv == Pivot.BottomRight) ? 0f : (pv == Pivot.TopLeft || pv == Pivot.Top || pv == Pivot.TopRight) ? 1f : 0.5f;
		return new Vector2(x, y);
	}

	public void SetDimensions(int w, int h) { SetSize(w, h); }

	// x and y are the bottom-left corner in the parent's space.
	public override void SetRect(float x, float y, float width, float height)
	{
		Vector2 po = pivotOffset;
		int w = Mathf.Max(2, Mathf.FloorToInt(width + 0.5f)), h = Mathf.Max(2, Mathf.FloorToInt(height + 0.5f));
		Vector3 pos = cachedTransform.localPosition;
		cachedTransform.localPosition = new Vector3(x + po.x * w, y + po.y * h, pos.z);
		sizeX = w;
		sizeY = h;
		OnSizeChanged();
		if (isAnchored) MatchAnchors(Edges());
	}

	public virtual void MarkAsChanged() { }

	// Edges (left, bottom, right, top) in the parent's space.
	protected Vector4 Edges()
	{
		Vector3 pos = cachedTransform.localPosition;
		Vector2 po = pivotOffset;
		float l = pos.x - po.x * sizeX, b = pos.y - po.y * sizeY;
		return new Vector4(l, b, l + sizeX, b + sizeY);
	}

	// A new size keeps the pivot where it is; the aspect source, if any, gives the other side.
	void SetSize(int w, int h)
	{
		w = Mathf.Max(2, w);
		h = Mathf.Max(2, h);
		if (keepAspectRatio == AspectRatioSource.BasedOnWidth && aspectRatio > 0f) h = Mathf.Max(2, Mathf.RoundToInt(w / aspectRatio));
		else if (keepAspectRatio == AspectRatioSource.BasedOnHeight) w = Mathf.Max(2, Mathf.RoundToInt(h * aspectRatio));
		if (w == sizeX && h == sizeY) return;
		sizeX = w;
		sizeY = h;
		OnSizeChanged();
		if (isAnchored) MatchAnchors(Edges());
	}

	protected virtual void OnSizeChanged()
	{
		if (!autoResizeBoxCollider) return;
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null) return;
		Vector4 d = drawingDimensions;
		box.center = new Vector3((d.x + d.z) * 0.5f, (d.y + d.w) * 0.5f, box.center.z);
		box.size = new Vector3(d.z - d.x, d.w - d.y, box.size.z);
	}

	// A side anchored alone on its axis moves the widget and keeps its size; anchored on both sides, the widget takes their distance.
	protected override void OnAnchor()
	{
		Vector4 e = AnchoredEdges(Edges());
		bool l = leftAnchor.target != null, r = rightAnchor.target != null, b = bottomAnchor.target != null, t = topAnchor.target != null;
		if (l && !r) e.z = e.x + sizeX; else if (r && !l) e.x = e.z - sizeX;
		if (b && !t) e.w = e.y + sizeY; else if (t && !b) e.y = e.w - sizeY;
		float w = Mathf.Max(2f, e.z - e.x), h = Mathf.Max(2f, e.w - e.y);
		Vector2 po = pivotOffset;
		float px = e.x + po.x * (e.z - e.x), py = e.y + po.y * (e.w - e.y);
		if (keepAspectRatio == AspectRatioSource.BasedOnHeight) w = h * aspectRatio;
		else if (keepAspectRatio == AspectRatioSource.BasedOnWidth && aspectRatio > 0f) h = w / aspectRatio;
		Vector3 pos = cachedTransform.localPosition;
		Vector3 next = new Vector3(px, py, pos.z);
		if (next != pos) cachedTransform.localPosition = next;
		int iw = Mathf.FloorToInt(w + 0.5f), ih = Mathf.FloorToInt(h + 0.5f);
		if (iw == sizeX && ih == sizeY) return;
		sizeX = iw;
		sizeY = ih;
		OnSizeChanged();
	}
}
