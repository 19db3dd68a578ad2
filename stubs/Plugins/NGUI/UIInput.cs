// Stand-in for NGUI's UIInput: holds the typed value (shown on its label), the cursor and selection, whether it has the selection, and takes the characters typed while it has.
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

	// The selected input takes the characters typed this frame at its cursor.
	void Update()
	{
		if (!isSelected || Input.inputString.Length == 0) return;
		int at = mCursor + Input.inputString.Length;
		value = mValue.Insert(mCursor, Input.inputString);
		mCursor = mSelectionStart = mSelectionEnd = at;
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
