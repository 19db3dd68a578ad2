// Stand-in for uGUI's Selectable: interactable (with the CanvasGroups above it), the target graphic and automatic navigation by position.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		// As in Unity: every enabled Selectable, searched by the FindSelectableOn* methods.
		static readonly List<Selectable> s_Selectables = new List<Selectable>();
		bool m_Interactable = true;

		public Graphic targetGraphic { get; set; }
		public bool interactable
		{
			get { return m_Interactable; }
			set
			{
				if (m_Interactable == value) return;
				m_Interactable = value;
				if (!value && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject) EventSystem.current.SetSelectedGameObject(null, null);
			}
		}

		protected override void OnEnable() { base.OnEnable(); s_Selectables.Add(this); }
		protected override void OnDisable() { s_Selectables.Remove(this); base.OnDisable(); }

		// As in Unity: an enabled, non-interactable CanvasGroup on the way up blocks, up to one that ignores its parent groups.
		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				bool stop = false;
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
				{
					if (g.enabled && !g.interactable) return false;
					if (g.ignoreParentGroups) stop = true;
				}
				if (stop) break;
			}
			return true;
		}

		public virtual Selectable FindSelectableOnDown() { return FindSelectable(transform.rotation * Vector3.down); }

		// Unity's automatic navigation: the interactable Selectable whose centre lies most nearly ahead of this one's edge in dir.
		public Selectable FindSelectable(Vector3 dir)
		{
			dir = dir.normalized;
			Vector3 localDir = Quaternion.Inverse(transform.rotation) * dir;
			Vector3 pos = transform.TransformPoint(GetPointOnRectEdge(transform as RectTransform, localDir));
			float maxScore = float.NegativeInfinity;
			Selectable bestPick = null;
			foreach (Selectable sel in s_Selectables)
			{
				if (sel == this || !sel.IsInteractable()) continue;
				RectTransform selRect = sel.transform as RectTransform;
				Vector3 selCenter = selRect != null ? (Vector3)selRect.rect.center : Vector3.zero;
				Vector3 myVector = sel.transform.TransformPoint(selCenter) - pos;
				float dot = Vector3.Dot(dir, myVector);
				if (dot <= 0) continue;
				float score = dot / myVector.sqrMagnitude;
				if (score > maxScore) { maxScore = score; bestPick = sel; }
			}
			return bestPick;
		}

		static Vector3 GetPointOnRectEdge(RectTransform rect, Vector2 dir)
		{
			if (rect == null) return Vector3.zero;
			if (dir != Vector2.zero) dir /= Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y));
			return rect.rect.center + Vector2.Scale(rect.rect.size, dir * 0.5f);
		}
	}
}
