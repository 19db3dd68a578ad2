// Stand-in for NGUI's UIInput: holds the typed value (shown on its label), the cursor and selection, whether it has the selection, and takes the characters typed while it has.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public bool selectAllTextOnFocus;
	public bool hideInput;

	[SerializeField] string typed = string.Empty;
	int cursor, selectedFrom, selectedTo;

	public string value
	{
		get { return typed; }
		set
		{
			typed = value ?? string.Empty;
			if (label != null) label.text = typed;
			cursor = selectedFrom = selectedTo = typed.Length;
		}
	}

	public int cursorPosition { get { return cursor; } set { cursor = Mathf.Clamp(value, 0, typed.Length); } }
	public int selectionStart { get { return selectedFrom; } set { selectedFrom = Mathf.Clamp(value, 0, typed.Length); } }
	public int selectionEnd { get { return selectedTo; } set { selectedTo = Mathf.Clamp(value, 0, typed.Length); } }

	// The selected input takes the characters typed this frame at its cursor.
	void Update()
	{
		if (!isSelected || Input.inputString.Length == 0) return;
		int at = cursor + Input.inputString.Length;
		value = typed.Insert(cursor, Input.inputString);
		cursor = selectedFrom = selectedTo = at;
	}

	// Selected means UICamera's selected object is this input's object.
	public bool isSelected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
		}
	}
}
