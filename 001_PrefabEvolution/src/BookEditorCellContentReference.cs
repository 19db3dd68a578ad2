using UnityEngine;

/// <summary>
/// Base of the cell editor's entries: a cell (with its index among its siblings) and the field
/// that shows its content.
/// </summary>
public class BookEditorCellContentReference : MonoBehaviour
{
	public BookEditorContentDragDropField contentDragDropField;

	public BookCellData cellData;
	public int cellIndex;

	protected virtual void Awake()
	{
	}

	/// <summary>
	/// A null cell leaves the entry empty.
	/// </summary>
	public void SetCellData(BookCellData cellData)
	{
		this.cellData = cellData;
		cellIndex = cellData != null && cellData.parentCellData != null ? System.Array.IndexOf(cellData.parentCellData.children, cellData) : 0;
		UpdateContent();
	}

	public virtual void UpdateContent()
	{
		contentDragDropField.contentType = cellData != null ? cellData.contentType : BookContentType.NONE;
		contentDragDropField.contentGuid = cellData != null ? cellData.contentGuid : null;
		contentDragDropField.UpdateContent();
	}

	/// <summary>
	/// Removes the cell from its parent; the root cell is kept.
	/// </summary>
	protected virtual void DeleteCellButtonCallback()
	{
		BookCellData parentCellData = cellData.parentCellData;
		if (parentCellData == null)
		{
			return;
		}

		System.Collections.Generic.List<BookCellData> children = new System.Collections.Generic.List<BookCellData>(parentCellData.children);
		children.Remove(cellData);
		parentCellData.children = children.ToArray();
		BookEditorToolbarCellEditor.instance.ChildOrderChanged();
	}
}
