/*
 * Shows the content of the cell that is open in the cell editor and accepts drops of book content
 * onto it. Unlike the child entries, it refuses container drops and drops onto a null cell. A drop
 * sets the cell's content type and guid from the dropped object's data. It then sends the cell
 * back to the editor, rebuilds the book and saves an undo state. A delete request is ignored for a
 * cell that has no parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class BookEditorToolbarCellCellContent : BookEditorCellContentReference 
{
	//---------------------------------------------------------------------
	// Members
	//---------------------------------------------------------------------
	protected override void Awake()
	{
		base.Awake ();
		contentDragDropField.canBeDroppedFunction = CanBeDropped;
		contentDragDropField.dropFunction = DropObject;
	}
	
	private bool CanBeDropped (BookEditorDraggableObject objectToDrop)
	{
		// The editor can hold no cell at all, and in that case nothing can be dropped.
		if (cellData == null)
		{
			return false;
		}

		//Cant drop in if has children
		if (cellData.children.Length > 0)
		{
			return false;
		}

		if (objectToDrop.isBookContent)
		{
			return true;
		}

		return false;
	}
	
	private void DropObject (BookEditorDraggableObject objectToDrop)
	{
		if (cellData.children.Length > 0)
		{
			return;
		}
		
		if (objectToDrop.isContainer)
		{
			cellData.contentType = BookContentType.NONE;
			cellData.contentGuid = null;
		}

		// The first non-null data reference decides the type, in this order: text, picture, video,
		// 3D scene, button, slider, switch.
		if (objectToDrop.textData != null)
		{
			cellData.contentType = BookContentType.TEXT;
			cellData.contentGuid = objectToDrop.textData.guid;
		}
		else if (objectToDrop.pictureData != null)
		{
			cellData.contentType = BookContentType.PICTURE;
			cellData.contentGuid = objectToDrop.pictureData.guid;
		}
		else if (objectToDrop.videoData != null)
		{
			cellData.contentType = BookContentType.VIDEO;
			cellData.contentGuid = objectToDrop.videoData.guid;
		}
		else if (objectToDrop.scene3DData != null)
		{
			cellData.contentType = BookContentType.SCENE3D;
			cellData.contentGuid = objectToDrop.scene3DData.guid;
		}
		else if (objectToDrop.buttonData != null)
		{
			cellData.contentType = BookContentType.BUTTON;
			cellData.contentGuid = objectToDrop.buttonData.guid;
		}
		else if (objectToDrop.sliderData != null)
		{
			cellData.contentType = BookContentType.SLIDER;
			cellData.contentGuid = objectToDrop.sliderData.guid;
		}
		else if (objectToDrop.switchData != null)
		{
			cellData.contentType = BookContentType.SWITCH;
			cellData.contentGuid = objectToDrop.switchData.guid;
		}				

		// SetCellData refreshes the whole cell editor, including its child list, before the book
		// is rebuilt and the undo state saved.
		BookEditorToolbarCellEditor.instance.SetCellData (cellData);
		BookEditor.ReconstructBook (0);
		BookEditor.SaveUndoState ();
	}
	
	protected override void DeleteCellButtonCallback ()
	{
		//A book container content can not be removed
		BookCellData parentCellData = cellData.parentCellData;
		// The root cell has no parent, so the delete request stops here for it.
		if (parentCellData == null)
		{
			return;
		}
		base.DeleteCellButtonCallback ();
	}
}
