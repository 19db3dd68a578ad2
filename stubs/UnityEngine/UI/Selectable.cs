// Stand-in for uGUI's Selectable: interactable (with the CanvasGroups above it), the target graphic and the selectable below.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		// The enabled Selectables, among which the one below is looked for.
		static readonly List<Selectable> enabledOnes = new List<Selectable>();
		bool canInteract = true;

		public Graphic targetGraphic { get; set; }
		public bool interactable
		{
			get { return canInteract; }
			set
			{
				if (canInteract == value) return;
				canInteract = value;
				if (!value && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject) EventSystem.current.SetSelectedGameObject(null, null);
			}
		}

		protected override void OnEnable() { base.OnEnable(); enabledOnes.Add(this); }
		protected override void OnDisable() { enabledOnes.Remove(this); base.OnDisable(); }

		/// <summary>Interactable itself and under no enabled CanvasGroup that is not.</summary>
		public virtual bool IsInteractable()
		{
			if (!canInteract) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
				{
					if (g.enabled && !g.interactable) return false;
				}
			}
			return true;
		}

		/// <summary>The nearest interactable Selectable whose centre lies below this one's (down as this one is turned);
		/// a step to the side counts twice, so one straight below wins over a nearer one aside.</summary>
		public virtual Selectable FindSelectableOnDown()
		{
			Vector3 down = transform.rotation * Vector3.down, from = Centre();
			Selectable nearest = null;
			float nearestCost = float.PositiveInfinity;
			foreach (Selectable other in enabledOnes)
			{
				if (other == this || !other.IsInteractable()) continue;
				Vector3 offset = other.Centre() - from;
				float ahead = Vector3.Dot(offset, down);
				if (ahead <= 0f) continue;
				float cost = ahead + 2f * (offset - down * ahead).magnitude;
				if (cost < nearestCost) { nearestCost = cost; nearest = other; }
			}
			return nearest;
		}

		Vector3 Centre()
		{
			RectTransform rect = transform as RectTransform;
			return transform.TransformPoint(rect != null ? (Vector3)rect.rect.center : Vector3.zero);
		}
	}
}
