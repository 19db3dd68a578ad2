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

		float m_MinValue = 0f, m_MaxValue = 1f, m_Value;
		SliderEvent m_OnValueChanged = new SliderEvent();

		public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public virtual float value { get { return m_Value; } set { Set(value); } }

		void Set(float input)
		{
			float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
			if (m_Value == newValue) return;
			m_Value = newValue;
			m_OnValueChanged.Invoke(newValue);
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!IsActive() || !IsInteractable()) return;
			RectTransform rect = transform as RectTransform;
			Set(m_Value + eventData.delta.x / Mathf.Max(1f, rect != null ? rect.rect.width : 0f) * (m_MaxValue - m_MinValue));
		}

		internal override Component CloneComponent() { Slider copy = (Slider)base.CloneComponent(); copy.m_OnValueChanged = new SliderEvent(); return copy; }
	}
}
