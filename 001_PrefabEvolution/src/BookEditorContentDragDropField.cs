using System;
using UnityEngine;

/// <summary>
/// A field that shows a content of the book: it can be dragged from (objectToDrag) and dropped on,
/// when canBeDroppedFunction accepts the dropped object.
/// </summary>
public class BookEditorContentDragDropField : MonoBehaviour
{
	public BookContentType contentType;
	public string contentGuid;
	public BookEditorDraggableObject objectToDrag = new BookEditorDraggableObject();

	public Func<BookEditorDraggableObject, bool> canBeDroppedFunction;
	public Action<BookEditorDraggableObject> dropFunction;

	public void UpdateContent()
	{
		objectToDrag = new BookEditorDraggableObject();
		objectToDrag.SetContent(contentType, contentGuid);
	}

	public void Drop(BookEditorDraggableObject draggableObject)
	{
		if (canBeDroppedFunction != null && canBeDroppedFunction(draggableObject) && dropFunction != null)
		{
			dropFunction(draggableObject);
		}
	}
}
