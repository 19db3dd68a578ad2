// Stand-in for NGUI's UIInput: holds the typed value (shown on its label), the cursor and selection, and whether it has the selection.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public bool selectAllTextOnFocus = true;
	public bool hideInput;

	[SerializeField] string mValue = string.Empty;
	int mCursor, mSelectionStart, mSelectionEnd;

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? string.Empty;
			if (label != null) label.text = mValue;
			mCursor = mSelectionStart = mSelectionEnd = mValue.Length;
		}
	}

	public int cursorPosition { get { return mCursor; } set { mCursor = Mathf.Clamp(value, 0, mValue.Length); } }
	public int selectionStart { get { return mSelectionStart; } set { mSelectionStart = Mathf.Clamp(value, 0, mValue.Length); } }
	public int selectionEnd { get { return mSelectionEnd; } set { mSelectionEnd = Mathf.Clamp(value, 0, mValue.Length); } }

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
