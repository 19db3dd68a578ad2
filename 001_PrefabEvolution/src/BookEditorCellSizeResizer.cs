using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Slider for the share of a child cell in its parent. Its siblings give or take the difference in
/// proportion to their own shares, so the shares still add up to one.
/// </summary>
public class BookEditorCellSizeResizer : MonoBehaviour
{
	//---------------------------------------------------------------------
	// Inspector
	//---------------------------------------------------------------------
	public Slider slider;

	//---------------------------------------------------------------------
	// Members
	//---------------------------------------------------------------------
	public BookCellData cellData;

	bool currentlySettingContent;

	//---------------------------------------------------------------------
	// Methods
	//---------------------------------------------------------------------
	void Awake ()
	{
		slider.onValueChanged.AddListener (SliderValueChanged);
	}

	public void UpdateContent ()
	{
		// Only a cell with siblings can be resized.
		bool resizable = cellData != null && cellData.parentCellData != null && cellData.parentCellData.children.Length > 1;
		slider.interactable = resizable;
		currentlySettingContent = true;
		slider.value = cellData != null ? cellData.percentSize : 0;
		currentlySettingContent = false;
	}

	void SliderValueChanged (float value)
	{
		if (currentlySettingContent || !slider.interactable)
		{
			return;
		}
		Resize (value);
		BookEditor.UpdateView ();
		BookEditorToolbarCellEditor.instance.UpdateContent (false);
		// A drag sends many values, so one undo state is saved when it pauses.
		BookEditor.SetDelayedSaveUndoState ();
	}

	/// <summary>
	/// Example: shares 0.5, 0.25, 0.25 and the first set to 0.7 give 0.7, 0.15, 0.15.
	/// </summary>
	void Resize (float percentSize)
	{
		BookCellData[] siblings = cellData.parentCellData.children;
		float othersBefore = 1 - cellData.percentSize;
		float othersAfter = 1 - percentSize;
		foreach (BookCellData sibling in siblings)
		{
			if (sibling != cellData)
			{
				sibling.percentSize = othersBefore > 0 ? sibling.percentSize * othersAfter / othersBefore : othersAfter / (siblings.Length - 1);
			}
		}
		cellData.percentSize = percentSize;
	}
}
