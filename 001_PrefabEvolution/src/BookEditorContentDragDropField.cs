/*
 * Shows one content reference as a labelled field that takes part in the editor's drag and drop.
 * The caller sets contentType and contentGuid and then calls UpdateContent, which rebuilds the
 * object handed on and looks its data up in BookData. Beginning a drag puts that object in the
 * static BookEditorDraggableObject.dragged, and ending the drag clears it. A drop reads the object
 * from there and passes it to dropFunction when canBeDroppedFunction agrees.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Shows one piece of book content by type and guid. It can be dragged onto other fields, and
/// takes what is dropped on it when canBeDroppedFunction allows it.
/// </summary>
public class BookEditorContentDragDropField : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler
{
	//---------------------------------------------------------------------
	// Inspector
	//---------------------------------------------------------------------
	public Text label;

	//---------------------------------------------------------------------
	// Members
	//---------------------------------------------------------------------
	public BookContentType contentType;

	public string contentGuid;

	public Func<BookEditorDraggableObject, bool> canBeDroppedFunction;

	public Action<BookEditorDraggableObject> dropFunction;

	public BookEditorDraggableObject objectToDrag = new BookEditorDraggableObject ();

	//---------------------------------------------------------------------
	// Methods
	//---------------------------------------------------------------------
	public void UpdateContent ()
	{
		// A new object on each update, so an object already being dragged keeps the values it had
		// when the drag began.
		objectToDrag = new BookEditorDraggableObject ();
		objectToDrag.bookContentType = contentType;
		objectToDrag.bookContentId = contentGuid;
		BookContentData data = null;
		switch (contentType)
		{
			case BookContentType.TEXT:
				data = objectToDrag.textData = BookData.GetTextDataByGuid (contentGuid);
				break;
			case BookContentType.PICTURE:
				data = objectToDrag.pictureData = BookData.GetPictureDataByGuid (contentGuid);
				break;
			case BookContentType.VIDEO:
				data = objectToDrag.videoData = BookData.GetVideoDataByGuid (contentGuid);
				break;
			case BookContentType.SCENE3D:
				data = objectToDrag.scene3DData = BookData.GetScene3DDataByGuid (contentGuid);
				break;
			case BookContentType.BUTTON:
				data = objectToDrag.buttonData = BookData.GetButtonDataByGuid (contentGuid);
				break;
			case BookContentType.SLIDER:
				data = objectToDrag.sliderData = BookData.GetSliderDataByGuid (contentGuid);
				break;
			case BookContentType.SWITCH:
				data = objectToDrag.switchData = BookData.GetSwitchDataByGuid (contentGuid);
				break;
		}
		// False when the guid finds no data or the type is NONE. Type and guid are still handed
		// on.
		objectToDrag.isBookContent = data != null;
		// A field without content hands on an empty container, which empties a cell it is dropped on.
		objectToDrag.isContainer = contentType == BookContentType.NONE;
		if (label != null)
		{
			// Example: a TEXT whose readable id is 3 shows "TEXT 3". Without data the label is
			// empty.
			label.text = data != null ? contentType + " " + data.readableId : string.Empty;
		}
	}

	public void OnBeginDrag (PointerEventData eventData)
	{
		// Set even for an empty field, which then hands on its container.
		BookEditorDraggableObject.dragged = objectToDrag;
	}

	public void OnDrag (PointerEventData eventData)
	{
	}

	public void OnEndDrag (PointerEventData eventData)
	{
		BookEditorDraggableObject.dragged = null;
	}

	public void OnDrop (PointerEventData eventData)
	{
		BookEditorDraggableObject draggedObject = BookEditorDraggableObject.dragged;
		// A field never takes its own object.
		if (draggedObject == null || draggedObject == objectToDrag || canBeDroppedFunction == null || dropFunction == null)
		{
			return;
		}
		// Either function left null makes the field refuse every drop before canBeDroppedFunction
		// is asked.
		if (canBeDroppedFunction (draggedObject))
		{
			dropFunction (draggedObject);
		}
	}
}
