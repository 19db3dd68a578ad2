// Stand-in for uGUI's EventSystem: current, the selected object and raycasts, which hit nothing as nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		// As in Unity: every enabled EventSystem is listed in the order enabled, and current is the first of them.
		static readonly List<EventSystem> eventSystems = new List<EventSystem>();
		GameObject selected;

		public static EventSystem current { get { return eventSystems.Count > 0 ? eventSystems[0] : null; } }

		public GameObject currentSelectedGameObject { get { return selected; } }
		public BaseInputModule currentInputModule
		{
			get
			{
				foreach (BaseInputModule m in GetComponents<BaseInputModule>()) if (m.IsActive()) return m;
				return null;
			}
		}

		protected override void OnEnable() { base.OnEnable(); eventSystems.Add(this); }
		protected override void OnDisable() { eventSystems.Remove(this); base.OnDisable(); }
		internal override Component CloneComponent() { EventSystem copy = (EventSystem)base.CloneComponent(); copy.selected = null; return copy; }

		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) { this.selected = selected; }
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { raycastResults.Clear(); }
	}
}
