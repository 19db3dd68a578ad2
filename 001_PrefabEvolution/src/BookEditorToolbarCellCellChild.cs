/*
 * Backs one child entry in the cell editor's child list. It mirrors its cell's data into an
 * optional size slider and a drag-drop field, and it lets a container or book content be dropped
 * onto a cell that has no children. A drop rewrites the cell's content type and guid from the data
 * reference the dropped object carries. It then asks the cell editor singleton to rebuild the book
 * and the child list and to save an undo state.
 */
using UnityEngine;
using UnityEngine.UI;

public class BookEditorToolbarCellCellChild : BookEditorCellContentReference
{
	//---------------------------------------------------------------------
	// Inspector
	//---------------------------------------------------------------------
	public BookEditorCellSizeResizer slider;
	
	//---------------------------------------------------------------------
	// Methods
	//---------------------------------------------------------------------
	protected override void Awake()
	{
		base.Awake ();
		// The base class's drag-drop field is rewired to this class's drop rules.
		contentDragDropField.canBeDroppedFunction = CanBeDropped;
		contentDragDropField.dropFunction = DropObject;
	}
	
	float GetStartPercent ()
	{
		// Sums the percentSize of the siblings before this one to give where this cell starts
		// within its parent; siblings of 0.5, 0.25 and 0.25 give index 2 a start of 0.75.
		float startPercent = 0;
		for (int i = 0; i < cellIndex; i++)
		{
			startPercent+= cellData.parentCellData.children [i].percentSize;
		}
		return startPercent;
	}
	
	public override void UpdateContent()
	{
		if (slider != null)
		{
			// The slider is given this entry's cell data and is refreshed along with it.
			slider.cellData = cellData;
			slider.UpdateContent ();
		}
		contentDragDropField.UpdateContent ();
		base.UpdateContent ();
	}
	
	private bool CanBeDropped (BookEditorDraggableObject objectToDrop)
	{
		//Cant drop in if has children
		if (cellData.children.Length > 0 || objectToDrop == null)
		{
			return false;
		}
		
		// Containers are accepted here, whereas the cell editor's content panel accepts only book
		// content.
		if (objectToDrop.isContainer)
		{
			return true;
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
		
		// A container drop clears the content. The chain below then sets new content only if the
		// object also carries a data reference, and the first non-null reference wins, checked
		// from text through to switch.
		if (objectToDrop.isContainer)
		{
			cellData.contentType = BookContentType.NONE;
			cellData.contentGuid = null;
		}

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

		// Rebuilds the book and the editor's child entries and saves an undo state.
		BookEditorToolbarCellEditor.instance.ChildOrderChanged ();
	}
}
