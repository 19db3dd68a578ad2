// Stand-in for uGUI's Button: a click on an active, interactable button runs onClick, with the
// persistent calls a prefab names and the listeners added.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		ButtonClickedEvent clicked = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return clicked; } }

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) clicked.Invoke();
		}

		// Listeners added at run time are not copied by Instantiate, as in Unity.
		internal override Component CloneComponent() { Button copy = (Button)base.CloneComponent(); copy.clicked = new ButtonClickedEvent(); return copy; }
	}
}
