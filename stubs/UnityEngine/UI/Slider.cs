// Stand-in for uGUI's Slider: value is clamped to the default range 0..1 and raises onValueChanged when it changes;
// a horizontal drag moves it by the share of the slider's width that the pointer moved.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Slider : Selectable, IDragHandler
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		float lowest = 0f, highest = 1f, current;
		SliderEvent changed = new SliderEvent();

		public SliderEvent onValueChanged { get { return changed; } }
		public virtual float value { get { return current; } set { Set(value); } }

		void Set(float input)
		{
			float newValue = Mathf.Clamp(input, lowest, highest);
			if (current == newValue) return;
			current = newValue;
			changed.Invoke(newValue);
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!IsActive() || !IsInteractable()) return;
			RectTransform rect = transform as RectTransform;
			Set(current + eventData.delta.x / Mathf.Max(1f, rect != null ? rect.rect.width : 0f) * (highest - lowest));
		}

		internal override Component CloneComponent() { Slider copy = (Slider)base.CloneComponent(); copy.changed = new SliderEvent(); return copy; }
	}
}
