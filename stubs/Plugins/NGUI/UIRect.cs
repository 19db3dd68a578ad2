// Stand-in for NGUI's UIRect: the base of widgets and panels; four edge anchors hold their targets and are applied once a frame.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
		[System.NonSerialized] public UIRect rect;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }

		public void Set(Transform target, float relative, float absolute)
		{
			this.target = target;
			rect = target != null ? target.GetComponent<UIRect>() : null;
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}

		internal AnchorPoint Copy() { return new AnchorPoint { target = target, relative = relative, absolute = absolute, rect = rect }; }

		// The anchored target's rect; a rect left over from an earlier target is dropped.
		internal UIRect targetRect
		{
			get
			{
				if (target == null) return null;
				if (rect == null || rect.transform != target) rect = target.GetComponent<UIRect>();
				return rect;
			}
		}

		// The anchored edge in the space of relativeTo: the target's sides (or its position) mixed by relative, plus absolute.
		internal float Edge(Transform relativeTo, bool horizontal)
		{
			UIRect r = targetRect;
			float a, b;
			if (r != null)
			{
				Vector3[] sides = r.GetSides(relativeTo);
				if (horizontal) { a = sides[0].x; b = sides[2].x; }
				else { a = sides[3].y; b = sides[1].y; }
			}
			else
			{
				Vector3 p = relativeTo != null ? relativeTo.InverseTransformPoint(target.position) : target.position;
				a = b = horizontal ? p.x : p.y;
			}
			return Mathf.Lerp(a, b, relative) + absolute;
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	int mAnchorFrame = -1;

	public Transform cachedTransform { get { return transform; } }
	public GameObject cachedGameObject { get { return gameObject; } }
	public UIRoot root { get { return NGUITools.FindInParents<UIRoot>(gameObject); } }
	public bool isAnchored { get { return leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null; } }

	public abstract Vector3[] localCorners { get; }
	public abstract Vector3[] worldCorners { get; }
	public abstract void SetRect(float x, float y, float width, float height);

	// Sides as left, top, right, bottom: the middles of the edges, in the space of relativeTo (world space for null).
	public virtual Vector3[] GetSides(Transform relativeTo)
	{
		Vector3[] c = worldCorners;
		Vector3[] sides = new Vector3[4];
		sides[0] = Vector3.Lerp(c[0], c[1], 0.5f);
		sides[1] = Vector3.Lerp(c[1], c[2], 0.5f);
		sides[2] = Vector3.Lerp(c[2], c[3], 0.5f);
		sides[3] = Vector3.Lerp(c[3], c[0], 0.5f);
		if (relativeTo != null) for (int i = 0; i < 4; i++) sides[i] = relativeTo.InverseTransformPoint(sides[i]);
		return sides;
	}

	// Applies the anchors now; targets that are rects are brought up to date first.
	public void UpdateAnchors()
	{
		if (mAnchorFrame == Time.frameCount || !isAnchored) return;
		mAnchorFrame = Time.frameCount;
		foreach (AnchorPoint a in new[] { leftAnchor, rightAnchor, bottomAnchor, topAnchor })
		{
			UIRect r = a.targetRect;
			if (r != null && r != this) r.UpdateAnchors();
		}
		OnAnchor();
		mAnchorFrame = Time.frameCount;
	}

	// Edges as (left, bottom, right, top) in the parent's space, the anchored ones replaced by their anchor values.
	protected Vector4 AnchoredEdges(Vector4 edges)
	{
		Transform p = cachedTransform.parent;
		if (leftAnchor.target != null) edges.x = leftAnchor.Edge(p, true);
		if (bottomAnchor.target != null) edges.y = bottomAnchor.Edge(p, false);
		if (rightAnchor.target != null) edges.z = rightAnchor.Edge(p, true);
		if (topAnchor.target != null) edges.w = topAnchor.Edge(p, false);
		return edges;
	}

	// After SetRect on an anchored rect: each anchored side's absolute offset is changed so the anchor gives the new edge.
	protected void MatchAnchors(Vector4 edges)
	{
		Transform p = cachedTransform.parent;
		if (leftAnchor.target != null) leftAnchor.absolute += Mathf.RoundToInt(edges.x - leftAnchor.Edge(p, true));
		if (bottomAnchor.target != null) bottomAnchor.absolute += Mathf.RoundToInt(edges.y - bottomAnchor.Edge(p, false));
		if (rightAnchor.target != null) rightAnchor.absolute += Mathf.RoundToInt(edges.z - rightAnchor.Edge(p, true));
		if (topAnchor.target != null) topAnchor.absolute += Mathf.RoundToInt(edges.w - topAnchor.Edge(p, false));
	}

	protected abstract void OnAnchor();

	// Instantiate copies a component field by field, so a copy would share its original's anchor points; each rect takes its own.
	protected virtual void Awake()
	{
		leftAnchor = leftAnchor.Copy();
		rightAnchor = rightAnchor.Copy();
		bottomAnchor = bottomAnchor.Copy();
		topAnchor = topAnchor.Copy();
	}

	protected virtual void Update() { UpdateAnchors(); }
}
