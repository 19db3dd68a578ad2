/*
 * Shows one section of a chapter as a toolbar row and turns its buttons into edits on the parent
 * chapter's section list, while the title field writes straight into the section data. Each
 * structural edit rebuilds the book, refreshes the chapter editor and then saves an undo state, in
 * that order. Title edits are delayed: each keystroke stamps a time, and Update commits the change
 * once half a second has passed since the last one. UpdateContent must run after sectionData is
 * assigned, so that the field text and the enabled state of the reorder and delete buttons match
 * the section's position.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class BookEditorToolbarChapterSectionEntry : MonoBehaviour {
	
	public InputField titleInputField;	
	public CoreUIIconButton duplicateButton;	
	public CoreUIIconButton copyButton;	
	public CoreUIIconButton editButton;	
	public CoreUIIconButton moveUpButton;
	public CoreUIIconButton moveDownButton;
	public CoreUIIconButton deleteButton;
	
	public BookSectionData sectionData;
	
	/// <summary>
	/// Set while UpdateContent writes the title field, so that the value-change event this causes
	/// is not taken as a user edit.
	/// </summary>
	private bool currentlySettingContent;
	/// <summary>
	/// Time of the last user edit to the title; zero means no edit is waiting for Update to commit.
	/// </summary>
	private float lastChangeTime;
	
	void Awake() {
		copyButton.callbackFunction = CopyButtonCallback;
		duplicateButton.callbackFunction = DuplicateButtonCallback;
		editButton.callbackFunction = EditButtonCallback;
		moveUpButton.callbackFunction = MoveUpButtonCallback;
		moveDownButton.callbackFunction = MoveDownButtonCallback;
		deleteButton.callbackFunction = DeleteButtonCallback;
	}
	
	public void UpdateContent() {
		currentlySettingContent = true;
		titleInputField.text = sectionData.title;
		currentlySettingContent = false;
		// Move up is enabled only from index 1 onward and move down only before the last index, so
		// the move callbacks never insert outside the list; with a single section, delete is
		// disabled so the chapter keeps at least one section.
		moveUpButton.interactable = sectionData.parentChapterData.sections.IndexOf(sectionData) > 0;
		moveDownButton.interactable = sectionData.parentChapterData.sections.IndexOf(sectionData) < sectionData.parentChapterData.sections.Count - 1;
		deleteButton.interactable = sectionData.parentChapterData.sections.Count > 1;
	}
	
	public void TitleInputFieldValueChange(string text) {
		if(!currentlySettingContent) {
			sectionData.title = text;
			lastChangeTime = Time.time;
		}
	}
	
	
	void CopyButtonCallback() {
		BookEditorToolbarChapterEditor.instance.CopySection(sectionData);
		BookEditorToolbarChapterEditor.instance.UpdateContent(false);
	}
	
	void DuplicateButtonCallback() {
		// The copy is made by serializing the section's values and pasting them into a new
		// instance, then it gets its own new title text so the two sections do not share one.
		string serializedSection = sectionData.CopyValues();
		BookSectionData newSectionData = new BookSectionData();
		newSectionData.PasteValues(serializedSection);
		
		CoreLanguageText languageText = BookLanguageSystem.CreateNewText(sectionData.title + " (" + BookLanguageSystem.text_copy + ")");
		newSectionData.titleGuid = languageText.guid;
		newSectionData.UpdateTextInstance();
		
		// The copy goes right after the original; an original at index 2 puts the copy at index 3.
		sectionData.parentChapterData.sections.Insert(sectionData.parentChapterData.sections.IndexOf(sectionData) + 1, newSectionData);
		BookEditor.ReconstructBook();
		BookEditorToolbarChapterEditor.instance.UpdateContent(true);
		BookEditor.SaveUndoState();
	}
	
	void EditButtonCallback() {
		BookControl.SetView(BookView.PageView, sectionData.parentChapterData.index, sectionData.sectionOpenerPage.indexInChapter);
	}

	void MoveUpButtonCallback() {
		int sectionIndex = sectionData.parentChapterData.sections.IndexOf(sectionData);
		// Removing and then inserting at index minus one swaps the section with its predecessor;
		// from index 2, the removal shortens the list and inserting at 1 places it before the item
		// that was at 1.
		sectionData.parentChapterData.sections.Remove(sectionData);
		sectionData.parentChapterData.sections.Insert(sectionIndex - 1, sectionData);
		
		BookEditor.ReconstructBook();
		BookEditorToolbarChapterEditor.instance.UpdateContent(false);
		BookEditor.SaveUndoState();
	}
	
	void MoveDownButtonCallback() {
		int sectionIndex = sectionData.parentChapterData.sections.IndexOf(sectionData);
		sectionData.parentChapterData.sections.Remove(sectionData);
		// After the removal, inserting at index plus one puts the section after the item that
		// followed it; from index 1 it lands at 2.
		sectionData.parentChapterData.sections.Insert(sectionIndex + 1, sectionData);
		
		BookEditor.ReconstructBook();
		BookEditorToolbarChapterEditor.instance.UpdateContent(false);
		BookEditor.SaveUndoState();
	}
	
	void DeleteButtonCallback() {
		sectionData.parentChapterData.sections.Remove(sectionData);
		BookEditor.ReconstructBook();
		BookEditorToolbarChapterEditor.instance.UpdateContent(true);
		BookEditor.SaveUndoState();
	}
	
	void Update() {
		// Commits only after typing has paused for more than 0.5 seconds, and lastChangeTime is
		// reset to zero before saving so that the commit does not repeat every frame.
		if(lastChangeTime > 0 && Time.time - lastChangeTime > 0.5f) {
			sectionData.CleanTexts();
			BookEditor.UpdateView();
			lastChangeTime = 0;
			BookEditor.SaveUndoState();
			BookEditorToolbarChapterEditor.instance.UpdateContent(false);
		}
	}
}
