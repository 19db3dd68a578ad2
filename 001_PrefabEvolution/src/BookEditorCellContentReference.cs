using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An entry of the cell editor that stands for one cell: its content field and a delete button.
/// </summary>
public class BookEditorCellContentReference : MonoBehaviour
{
	//---------------------------------------------------------------------
	// Inspector
	//---------------------------------------------------------------------
	public BookEditorContentDragDropField contentDragDropField;

	public CoreUIIconButton deleteCellButton;

	//---------------------------------------------------------------------
	// Members
	//---------------------------------------------------------------------
	public BookCellData cellData;

	/// <summary>
	/// Place of the cell among its parent's children; 0 for a cell without a parent.
	/// </summary>
	public int cellIndex;

	//---------------------------------------------------------------------
	// Methods
	//---------------------------------------------------------------------
	protected virtual void Awake ()
	{
		deleteCellButton.callbackFunction = DeleteCellButtonCallback;
	}

	/// <summary>
	/// Null is taken too: the entry then shows no content and cannot delete.
	/// </summary>
	public void SetCellData (BookCellData cellData)
	{
		this.cellData = cellData;
		cellIndex = (cellData != null && cellData.parentCellData != null) ? System.Array.IndexOf (cellData.parentCellData.children, cellData) : 0;
		UpdateContent ();
	}

	public virtual void UpdateContent ()
	{
		contentDragDropField.contentType = cellData != null ? cellData.contentType : BookContentType.NONE;
		contentDragDropField.contentGuid = cellData != null ? cellData.contentGuid : null;
		contentDragDropField.UpdateContent ();
		deleteCellButton.interactable = cellData != null && cellData.parentCellData != null;
	}

	/// <summary>
	/// Removes the cell from its parent; the entry of the edited cell checks first that it has one,
	/// and a child's entry always has.
	/// </summary>
	protected virtual void DeleteCellButtonCallback ()
	{
		List<BookCellData> siblings = new List<BookCellData> (cellData.parentCellData.children);
		siblings.Remove (cellData);
		cellData.parentCellData.children = siblings.ToArray ();
		BookEditorToolbarCellEditor.instance.ChildOrderChanged ();
	}
}
