/*
 * Shows one media file by name and preview picture, and joins the editor's drag and drop in the
 * same way as the content field. The object that UpdateContent builds sits in the static dragged
 * slot while a drag lasts. A drop passes the slot's object to dropFunction once
 * canBeDroppedFunction agrees.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Shows one media file. It can be dragged onto the content editor's media field, and takes what
/// is dropped on it when canBeDroppedFunction allows it.
/// </summary>
public class BookEditorMediaFileDragDropField : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler
{
	//---------------------------------------------------------------------
	// Inspector
	//---------------------------------------------------------------------
	public Text label;

	public RawImage preview;

	//---------------------------------------------------------------------
	// Members
	//---------------------------------------------------------------------
	public BookMediaFile mediaFile;

	public Func<BookEditorDraggableObject, bool> canBeDroppedFunction;

	public Action<BookEditorDraggableObject> dropFunction;

	BookEditorDraggableObject objectToDrag = new BookEditorDraggableObject ();

	//---------------------------------------------------------------------
	// Methods
	//---------------------------------------------------------------------
	public void UpdateContent ()
	{
		// Rebuilt on each update, so a drag in progress keeps the file it began with.
		objectToDrag = new BookEditorDraggableObject ();
		objectToDrag.mediaFile = mediaFile;
		if (label != null)
		{
			label.text = mediaFile != null ? mediaFile.fileName : string.Empty;
		}
		if (preview != null)
		{
			// With no file the preview is cleared instead of keeping the last picture.
			preview.texture = mediaFile != null ? mediaFile.picture : null;
		}
	}

	public void OnBeginDrag (PointerEventData eventData)
	{
		// An empty field has nothing to hand on.
		BookEditorDraggableObject.dragged = mediaFile != null ? objectToDrag : null;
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
		// Nothing happens when no drag is on, when the field's own object is dropped on it, or
		// when either function is missing.
		if (draggedObject == null || draggedObject == objectToDrag || canBeDroppedFunction == null || dropFunction == null)
		{
			return;
		}
		if (canBeDroppedFunction (draggedObject))
		{
			dropFunction (draggedObject);
		}
	}
}
