// Stand-in for uGUI's EventTrigger: lists of calls that a scene or prefab wires to the pointer events
// that the project's handlers take (press, release, the start, moves and end of a drag).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType { PointerDown, PointerUp, Drag, BeginDrag, EndDrag }

	public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IBeginDragHandler, IEndDragHandler
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		void Run(EventTriggerType id, BaseEventData eventData)
		{
			foreach (Entry entry in triggers.ToArray()) if (entry.eventID == id) entry.callback.Invoke(eventData);
		}

		public void OnPointerDown(PointerEventData eventData) { Run(EventTriggerType.PointerDown, eventData); }
		public void OnPointerUp(PointerEventData eventData) { Run(EventTriggerType.PointerUp, eventData); }
		public void OnDrag(PointerEventData eventData) { Run(EventTriggerType.Drag, eventData); }
		public void OnBeginDrag(PointerEventData eventData) { Run(EventTriggerType.BeginDrag, eventData); }
		public void OnEndDrag(PointerEventData eventData) { Run(EventTriggerType.EndDrag, eventData); }

		// A copy gets entries of its own; GameObject's copy hands on their persistent calls.
		internal override Component CloneComponent()
		{
			EventTrigger copy = (EventTrigger)base.CloneComponent();
			copy.triggers = triggers.ConvertAll(e => new Entry { eventID = e.eventID });
			return copy;
		}
	}
}
