// Stand-in for uGUI's Button: onClick, with the listeners added and the persistent calls a prefab names.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		ButtonClickedEvent clicked = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return clicked; } set { clicked = value; } }

		// Listeners added at run time are not copied by Instantiate, as in Unity.
		internal override Component CloneComponent() { Button copy = (Button)base.CloneComponent(); copy.clicked = new ButtonClickedEvent(); return copy; }
	}
}
