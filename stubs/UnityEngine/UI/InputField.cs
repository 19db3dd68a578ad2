// Stand-in for uGUI's InputField: setting text raises onValueChanged when it changes; a click focuses it, and the focused field takes typed characters.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class InputField : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		string current = string.Empty;
		OnChangeEvent changed = new OnChangeEvent();

		public OnChangeEvent onValueChanged { get { return changed; } }
		// No field of the project takes more than one line.
		public bool multiLine { get { return false; } }
		public bool isFocused { get; private set; }

		// As in Unity: null is kept as empty, NULs are dropped and a single line loses newlines and tabs.
		public string text
		{
			get { return current; }
			set
			{
				if (current == value) return;
				value = (value ?? string.Empty).Replace("\0", string.Empty);
				if (!multiLine) value = value.Replace("\n", string.Empty).Replace("\t", string.Empty);
				if (current == value) return;
				current = value;
				changed.Invoke(current);
			}
		}

		public void ActivateInputField()
		{
			if (!IsActive() || !IsInteractable()) return;
			isFocused = true;
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			ActivateInputField();
		}

		protected override void OnDisable() { isFocused = false; base.OnDisable(); }

		// The focused field takes the characters typed this frame.
		protected virtual void LateUpdate() { if (isFocused && Input.inputString.Length > 0) Append(Input.inputString); }

		// As in Unity: control characters other than tab and newlines are skipped.
		protected virtual void Append(string input)
		{
			foreach (char c in input) if (c >= ' ' || c == '\t' || c == '\r' || c == '\n') Append(c);
		}

		// Typed characters go at the end, as the stand-in has no caret.
		protected virtual void Append(char input)
		{
			if (input == '\0' || (!multiLine && (input == '\n' || input == '\r' || input == '\t'))) return;
			current += input;
			changed.Invoke(current);
		}

		internal override Component CloneComponent() { InputField copy = (InputField)base.CloneComponent(); copy.changed = new OnChangeEvent(); copy.isFocused = false; return copy; }
	}
}
