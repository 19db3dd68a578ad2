using System;
using UnityEngine;

/// <summary>
/// A field that shows a media file of the project: it can be dragged from (objectToDrag) and
/// dropped on, when canBeDroppedFunction accepts the dropped object.
/// </summary>
public class BookEditorMediaFileDragDropField : MonoBehaviour
{
	public BookMediaFile mediaFile;
	public BookEditorDraggableObject objectToDrag = new BookEditorDraggableObject();

	public Func<BookEditorDraggableObject, bool> canBeDroppedFunction;
	public Action<BookEditorDraggableObject> dropFunction;

	public void UpdateContent()
	{
		objectToDrag = new BookEditorDraggableObject { mediaFile = mediaFile };
	}

	public void Drop(BookEditorDraggableObject draggableObject)
	{
		if (canBeDroppedFunction != null && canBeDroppedFunction(draggableObject) && dropFunction != null)
		{
			dropFunction(draggableObject);
		}
	}
}
