/*
 * Represents one item in the content browser, with the drag-drop field holding the item's type and
 * guid. Edit opens the content editor on that item, and delete removes the item from BookData by
 * type, then rebuilds the book, updates the toolbars and saves an undo state.
 */
using UnityEngine;
using UnityEngine.UI;

public class BookEditorToolbarContentBrowserEntry : MonoBehaviour {
	
	public BookEditorContentDragDropField contentDragDropField;
	
	public CoreUIIconButton editButton;
	public CoreUIIconButton viewButton;
	public CoreUIIconButton deleteButton;
	
	void Awake() {
		editButton.callbackFunction = EditButtonCallback;
		viewButton.callbackFunction = ViewButtonCallback;
		deleteButton.callbackFunction = DeleteButtonCallback;
		viewButton.interactable = false;
	}
	
	public void EditButtonCallback() {
		// The panel is opened first, and then the editor's shared instance is pointed at this
		// entry's type and guid.
		BookEditorToolbarMain.instance.contentEditor.Open();
		BookEditorToolbarContentEditor.instance.SetContent(contentDragDropField.contentType, contentDragDropField.contentGuid);
	}
	
	public void ViewButtonCallback() {
		
	}
	
	public void DeleteButtonCallback() {
		// A type with no case here, such as NONE, removes nothing, yet the book is still rebuilt
		// and an undo state saved.
		switch (contentDragDropField.contentType) {
			case BookContentType.TEXT:
				BookData.RemoveTextData(contentDragDropField.contentGuid);
				break;
			case BookContentType.PICTURE:
				BookData.RemovePictureData(contentDragDropField.contentGuid);
				break;
			case BookContentType.VIDEO:
				BookData.RemoveVideoData(contentDragDropField.contentGuid);
				break;
			case BookContentType.SCENE3D:
				BookData.RemoveScene3DData(contentDragDropField.contentGuid);
				break;
			case BookContentType.BUTTON:
				BookData.RemoveButtonData(contentDragDropField.contentGuid);
				break;
			case BookContentType.SLIDER:
				BookData.RemoveSliderData(contentDragDropField.contentGuid);
				break;
			case BookContentType.SWITCH:
				BookData.RemoveSwitchData(contentDragDropField.contentGuid);
				break;
		}
		BookEditor.ReconstructBook();
		BookEditor.UpdateToolbars(true);
		BookEditor.SaveUndoState();
	}
}
