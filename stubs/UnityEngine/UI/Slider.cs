// Stand-in for uGUI's Slider: value is clamped to the default range 0..1 and raises onValueChanged when it changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		float lowest = 0f, highest = 1f, current;
		SliderEvent changed = new SliderEvent();

		public SliderEvent onValueChanged { get { return changed; } set { changed = value; } }
		public virtual float value { get { return current; } set { Set(value); } }

		void Set(float input)
		{
			float newValue = Mathf.Clamp(input, lowest, highest);
			if (current == newValue) return;
			current = newValue;
			changed.Invoke(newValue);
		}

		internal override Component CloneComponent() { Slider copy = (Slider)base.CloneComponent(); copy.changed = new SliderEvent(); return copy; }
	}
}
