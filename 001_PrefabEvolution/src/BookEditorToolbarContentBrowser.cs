/*
 * Lists the book's content items of one selected type as entries in a scroll view, and lets the
 * user switch type with tab buttons, add items, renumber their ids and hide the ones nothing
 * refers to. Awake stores the component in a public static instance, and Start builds the first
 * list. UpdateContent(true) destroys every entry and recreates it from the matching BookData list,
 * while UpdateContent(false) only refreshes the existing entries and their visibility. After an
 * item is added, a frame countdown in LateUpdate scrolls the list to its bottom.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class BookEditorToolbarContentBrowser : MonoBehaviour {
	public static BookEditorToolbarContentBrowser instance;
	
	public ScrollRect contentScrollRect;
	public CoreUIIconButton textTabButton;
	public CoreUIIconButton pictureTabButton;
	public CoreUIIconButton videoTabButton;
	public CoreUIIconButton scene3DTabButton;
	public CoreUIIconButton buttonTabButton;
	public CoreUIIconButton sliderTabButton;
	public CoreUIIconButton switchTabButton;
	public CoreUIIconButton refreshButton;
	public CoreUIIconButton addContentButton;
	public CoreUIIconButton filterButton;
	public CoreUITextSetter filterButtonTextSetter;
	public CoreUIIconButton sortButton;
	
	/// <summary>
	/// Holds the enum's default until SetContentType is called; while it is NONE the add button is
	/// disabled and a rebuild creates no entries.
	/// </summary>
	private BookContentType contentType;
	private FilterMethod filterMethod;
	
	public GameObject contentEntryPrefab;
	private List<BookEditorToolbarContentBrowserEntry> contentEntries = new List<BookEditorToolbarContentBrowserEntry>();
	
	/// <summary>
	/// Number of LateUpdate calls left before the list scrolls to its bottom; zero means no scroll
	/// is pending.
	/// </summary>
	private int scrollToBottomDelay;
	
	void Awake() {
		instance = this;
		textTabButton.callbackFunction = delegate() { SetContentType(BookContentType.TEXT); };
		pictureTabButton.callbackFunction = delegate() { SetContentType(BookContentType.PICTURE); };
		videoTabButton.callbackFunction = delegate() { SetContentType(BookContentType.VIDEO); };
		scene3DTabButton.callbackFunction = delegate() { SetContentType(BookContentType.SCENE3D); };
		buttonTabButton.callbackFunction = delegate() { SetContentType(BookContentType.BUTTON); };
		sliderTabButton.callbackFunction = delegate() { SetContentType(BookContentType.SLIDER); };
		switchTabButton.callbackFunction = delegate() { SetContentType(BookContentType.SWITCH); };
		refreshButton.callbackFunction = delegate() { UpdateContent(true); };
		addContentButton.callbackFunction = AddContentButtonCallback;
		filterButton.callbackFunction = FilterButtonCallback;
		sortButton.callbackFunction = SortButtonCallback;
	}
	
	void Start() {
		UpdateContent(true);
	}
	
	/// <summary>
	/// Items can be created here only for the text, picture, video and 3D scene types; for button,
	/// slider and switch nothing is created, but the list is still rebuilt and an undo state is
	/// saved.
	/// </summary>
	void AddContentButtonCallback() {
		switch (contentType) {
			case BookContentType.TEXT:
				BookData.CreateNewTextData();
				break;
			case BookContentType.PICTURE:
				BookData.CreateNewPictureData();
				break;
			case BookContentType.VIDEO:
				BookData.CreateNewVideoData();
				break;
			case BookContentType.SCENE3D:
				BookData.CreateNewScene3DData();
				break;
		}
		
		// The scroll takes place two LateUpdate calls later, after the rebuild below, rather than
		// straight away.
		scrollToBottomDelay = 2;
		UpdateContent(true);
		BookEditor.SaveUndoState();
	}
	
	void FilterButtonCallback() {
		// Steps through the enum's members by their ordinals and wraps around: with All = 0 and
		// Unused = 1, Unused gives (1 + 1) % 2 = 0, which is All again. Only visibility changes,
		// so no rebuild is needed.
		filterMethod = (FilterMethod)(((int)filterMethod + 1) % Enum.GetNames(typeof(FilterMethod)).Length);
		UpdateContent(false);
	}
	
	void SortButtonCallback() {
		// Each type renumbers the ids in its own list against its own max id, and then the max ids
		// are recalculated and the toolbars updated. For text the button is clickable only in
		// developer mode, because UpdateContent disables it otherwise.
		switch(contentType) {
			case BookContentType.TEXT:
				BookContentData.SortIds<BookTextData>(BookData.instance.texts, BookContentType.TEXT, BookTextData.maxId);
				break;
			case BookContentType.PICTURE:
				BookContentData.SortIds<BookPictureData>(BookData.instance.pictures, BookContentType.PICTURE, BookPictureData.maxId);
				break;
			case BookContentType.VIDEO:
				BookContentData.SortIds<BookVideoData>(BookData.instance.videos, BookContentType.VIDEO, BookVideoData.maxId);
				break;
			case BookContentType.SCENE3D:
				BookContentData.SortIds<BookScene3DData>(BookData.instance.scenes3D, BookContentType.SCENE3D, BookScene3DData.maxId);
				break;
			case BookContentType.BUTTON:
				BookContentData.SortIds<BookButtonData>(BookData.instance.buttons, BookContentType.BUTTON, BookButtonData.maxId);
				break;
			case BookContentType.SLIDER:
				BookContentData.SortIds<BookSliderData>(BookData.instance.sliders, BookContentType.SLIDER, BookSliderData.maxId);
				break;
			case BookContentType.SWITCH:
				BookContentData.SortIds<BookSwitchData>(BookData.instance.switches, BookContentType.SWITCH, BookSwitchData.maxId);
				break;
		}
		BookData.CalculateMaxIds();
		BookEditor.UpdateToolbars(true);
	}
	
	void AppendEntry(string guid) {
		// Each entry is linked to its content item only by the type and guid set on its drag-drop
		// field.
		BookEditorToolbarContentBrowserEntry newEntry = TransformSupplier.InstantiateAndSetParent<BookEditorToolbarContentBrowserEntry>(contentEntryPrefab.transform, false);
		newEntry.contentDragDropField.contentType = contentType;
		newEntry.contentDragDropField.contentGuid = guid;
		
		contentEntries.Add(newEntry);
	}
	
	void LateUpdate() {
		if(scrollToBottomDelay > 0) { 
			scrollToBottomDelay--;
			if(scrollToBottomDelay == 0) {
				// A vertical normalized position of 0 is the bottom of a ScrollRect.
				contentScrollRect.verticalNormalizedPosition = 0;
			}
		}
	}
	
	public void UpdateContent(bool rebuild) {
		// Tabs are enabled except for the one already selected, so pressing the current tab cannot
		// trigger a needless rebuild.
		sortButton.interactable = contentType != BookContentType.TEXT || BookControl.developerMode;
		
		filterButtonTextSetter.SetNormalText(filterMethod.ToString());
		textTabButton.interactable = contentType != BookContentType.TEXT;
		pictureTabButton.interactable = contentType != BookContentType.PICTURE;
		videoTabButton.interactable = contentType != BookContentType.VIDEO;
		scene3DTabButton.interactable = contentType != BookContentType.SCENE3D;
		buttonTabButton.interactable = contentType != BookContentType.BUTTON;
		sliderTabButton.interactable = contentType != BookContentType.SLIDER;
		switchTabButton.interactable = contentType != BookContentType.SWITCH;
		addContentButton.interactable = contentType != BookContentType.NONE;
		
		if(rebuild) {
			// A rebuild throws away every existing entry before recreating the list, so no entry
			// survives from the previous type.
			foreach (BookEditorToolbarContentBrowserEntry entry in contentEntries) {
				Destroy(entry.gameObject);
			}
			contentEntries.Clear();
			
			// The template is active only while it is being cloned, so the clones start active
			// while the template itself stays hidden.
			contentEntryPrefab.SetActive(true);
			switch(contentType) {
				case BookContentType.TEXT:
					foreach(BookTextData data in BookData.instance.texts) {
						AppendEntry(data.guid);
					}
					break;
				case BookContentType.PICTURE:
					foreach(BookPictureData data in BookData.instance.pictures) {
						AppendEntry(data.guid);
					}
					break;
				case BookContentType.VIDEO:
					foreach(BookVideoData data in BookData.instance.videos) {
						AppendEntry(data.guid);
					}
					break;
				case BookContentType.SCENE3D:
					foreach(BookScene3DData data in BookData.instance.scenes3D) {
						AppendEntry(data.guid);
					}
					break;
				case BookContentType.BUTTON:
					foreach(BookButtonData data in BookData.instance.buttons) {
						AppendEntry(data.guid);
					}
					break;
				case BookContentType.SLIDER:
					foreach(BookSliderData data in BookData.instance.sliders) {
						AppendEntry(data.guid);
					}
					break;
				case BookContentType.SWITCH:
					foreach(BookSwitchData data in BookData.instance.switches) {
						AppendEntry(data.guid);
					}
					break;
			}
			contentEntryPrefab.SetActive(false);
		}
		
		// This runs on every call, rebuilt or not: with the Unused filter an entry is shown only
		// when no object refers to its content, so a picture referenced by two pages gives a count
		// of 2 and is hidden.
		foreach(BookEditorToolbarContentBrowserEntry entry in contentEntries) {
			entry.contentDragDropField.UpdateContent();
			
			if(filterMethod == FilterMethod.All) {
				entry.gameObject.SetActive(true);
			} else {
				entry.gameObject.SetActive(BookData.GetObjectsThatReferToContent(entry.contentDragDropField.contentType, entry.contentDragDropField.contentGuid).Count == 0);
			}
		}
	}
	
	/// <summary>
	/// Every change of type rebuilds the list, because the existing entries belong to the old type.
	/// </summary>
	public void SetContentType(BookContentType type) {
		contentType = type;
		UpdateContent(true);
	}
	
	
	
	
	private enum FilterMethod {
		All, Unused
	}
}
