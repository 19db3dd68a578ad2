using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets the size of a child cell: the siblings share the rest in their former proportions.
/// </summary>
public class BookEditorCellSizeResizer : MonoBehaviour
{
	public BookCellData cellData;
	public Slider slider;

	public void UpdateContent()
	{
		if (slider != null && cellData != null)
		{
			slider.value = cellData.percentSize;
		}
	}

	public void Resize(float percentSize)
	{
		if (cellData == null || cellData.parentCellData == null)
		{
			return;
		}

		percentSize = Mathf.Clamp01(percentSize);
		float othersBefore = 1f - cellData.percentSize;
		foreach (BookCellData sibling in cellData.parentCellData.children)
		{
			if (sibling != cellData)
			{
				sibling.percentSize = othersBefore > 0 ? sibling.percentSize / othersBefore * (1f - percentSize) : (1f - percentSize) / (cellData.parentCellData.children.Length - 1);
			}
		}
		cellData.percentSize = percentSize;

		BookEditor.UpdateView();
		BookEditor.SetDelayedSaveUndoState();
	}
}
