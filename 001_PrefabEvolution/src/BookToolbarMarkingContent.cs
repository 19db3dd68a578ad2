/*
 * Toolbar panel for text markings: it recolours, deletes, annotates and copies the marking
 * selected in BookTextData. Update polls BookTextData.currentMarking each frame, caches it,
 * refreshes the buttons when it changes and fades the copy checkmark. Each click handler ends with
 * UpdateButtons, so button states and the colour selection follow the new state. Showing the panel
 * turns quick marking on, and closing it turns quick marking off and clears the selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class BookToolbarMarkingContent : BookToolbarContent {
	
	public static BookToolbarMarkingContent instance = null;
	
	private static int selectedColor;
	
	public Image color1ButtonSelection;
	public Image color2ButtonSelection;
	public Image color3ButtonSelection;
	public Image color4ButtonSelection;
	public Image color5ButtonSelection;
	public Image color6ButtonSelection;
	
	public Button deleteButton;
	public Button noteButton;
	public Button copyButton;
	public Button copyWithHierarchyButton;
	
	public Image checkmark;
	
	/// <summary>
	/// Alpha of the green checkmark. It is set to 1 after a copy and fades to 0 over one real
	/// second in Update.
	/// </summary>
	private float checkmarkVisibility;
	
	public void ColorButtonClick(int color) {
		// With no marking selected, the colour is still remembered as the default for the next
		// marking.
		if (currentMarking != null) {
			currentMarking.color = color;
			currentMarking.ApplyChanges();
		}
		
		BookContentTextMarkingData.lastUsedColor = color;
		
		UpdateButtons();
	}
	
	public void CloseButtonClick() {
		BookContentText.quickMarking = false;
		// Queues page-view content, so the toolbar swaps to it once it has finished sliding out.
		BookToolbar.Hide(BookView.PageView);
		BookTextData.SetCurrentMarking(null);
	}
	
	public void DeleteButtonClick() {
		// The delete button is interactable only while currentMarking is set.
		currentMarking.Delete();
		UpdateButtons();
	}
	
	public void NoteButtonClick() {
		BookControl.SetView(BookView.Marking, -1, -1);
		UpdateButtons();
	}
	
	public void ShowNote() {
		BookMarkingNote.instance.SetMarkingData(currentMarking);
		UpdateButtons();
	}
	
	public void CopyButtonClick() {
		if (currentMarking != null) {
			string markedText = currentMarking.textData.bbCodeText;			
			// Takes the inclusive range startIndex..endIndex, with the start clamped to 0 and the
			// length cut at the end of the text. For a 20-character text, 5..9 gives Substring(5,
			// 5) and 5..30 gives Substring(5, 15).
			markedText = markedText.Substring(Mathf.Max(0, currentMarking.startIndex), Mathf.Min(markedText.Length - Mathf.Max(0, currentMarking.startIndex), (currentMarking.endIndex+1) - Mathf.Max(0, currentMarking.startIndex)));
			markedText = StringSupplier.ConvertLineEndingsToEnvironment(markedText);
			
			ClipboardSupplier.CopyToClipboard(markedText);
			
			checkmarkVisibility = 1;
		}
		UpdateButtons();
	}
		
	public void CopyWithHierarchyButtonClick() {
		string lineEnding = System.Environment.NewLine;
	
		// The note panel is closed before copying.
		if (BookMarkingNote.isActive) {
			BookMarkingNote.instance.Hide();
		}
		
		if (currentMarking != null) {
			// Chapter and section come from the active page, not from the marking itself.
			BookChapterData chapterData = BookPageView.activePage.pageData.parentChapterData;
			BookSectionData sectionData = BookPageView.activePage.pageData.parentSectionData;
			
			int sectionIndex = chapterData.sections.IndexOf(sectionData);
			
			string text = string.Empty;
			// The chapter number is printed 1-based, so index 2 yields a line numbered 3 followed
			// by the chapter title.
			text += BookLanguageSystem.text_chapter + " " + (BookChapterView.GetChapterIndex(chapterData.instance) + 1) + ": " + chapterData.title;
			
			// An ellipsis line marks that earlier sections are left out.
			if (sectionIndex > 0) text += lineEnding + "...";
				
			// A null title adds the introduction label only when the section is not in the
			// chapter's list. An empty title gives a numbered section line with no name.
			if (sectionData.title == null) {
				if (sectionIndex == -1) {
					text += BookLanguageSystem.text_introduction;
				}
			} else {
				text += lineEnding + BookLanguageSystem.text_section + " " + (sectionIndex+1);
				if (!string.IsNullOrEmpty(sectionData.title)) text += ": " + sectionData.title;
			}
			
			bool unmarkedPartsBeforeText = false;
			for (int pageIndex = 0; pageIndex < sectionData.pages.Count; pageIndex++) {
				foreach (BookCellData contentData in sectionData.pages[pageIndex].textCells) {
					if (contentData.contentGuid == currentMarking.textId) {
						unmarkedPartsBeforeText = true;
					}
					pageIndex = int.MaxValue - 1;
					break;
				}
			}
			if (!unmarkedPartsBeforeText) text += lineEnding + "...";
			
			text += lineEnding;
			
			string headline = currentMarking.textData.headline;
			string bbCodeText = currentMarking.textData.bbCodeText;
			
			if (!string.IsNullOrEmpty(headline)) text += lineEnding + headline;
			// These [...] lines mark text that lies before or after the marked range.
			if (currentMarking.startIndex > 0) text += lineEnding + "[...]"; 
			Debug.Log(currentMarking.startIndex + " " + currentMarking.endIndex);
			text += lineEnding + bbCodeText.Substring(Mathf.Max(0, currentMarking.startIndex), Mathf.Min(bbCodeText.Length - Mathf.Max(0, currentMarking.startIndex), (currentMarking.endIndex+1) - Mathf.Max(0, currentMarking.startIndex)));
			if (currentMarking.endIndex < bbCodeText.Length) text += lineEnding + "[...]"; 
			
			// The note is appended under the title label.
			if (!string.IsNullOrEmpty(currentMarking.note)) {
				text += lineEnding + lineEnding + BookLanguageSystem.text_title + ": " + currentMarking.note;
			}
			
			// Page numbers are stored 0-based and printed 1-based.
			text += lineEnding + lineEnding + "(" + BookLanguageSystem.text_page + " " + (BookPageView.activePage.pageData.pageNum+1) + ")";
			
			ClipboardSupplier.CopyToClipboard(text);
			
			checkmarkVisibility = 1;
		}
		UpdateButtons();
	}
	
	/// <summary>
	/// The four action buttons need a marking. The selection image matching lastUsedColor (0 to 5)
	/// is enabled, and any other value enables none.
	/// </summary>
	public void UpdateButtons() {
		deleteButton.interactable = (currentMarking != null);
		copyButton.interactable = (currentMarking != null);
		copyWithHierarchyButton.interactable = (currentMarking != null);
		noteButton.interactable = (currentMarking != null);
		
		// set selection images
		selectedColor = BookContentTextMarkingData.lastUsedColor;
		color1ButtonSelection.enabled = selectedColor == 0;
		color2ButtonSelection.enabled = selectedColor == 1;
		color3ButtonSelection.enabled = selectedColor == 2;
		color4ButtonSelection.enabled = selectedColor == 3;
		color5ButtonSelection.enabled = selectedColor == 4;
		color6ButtonSelection.enabled = selectedColor == 5;
	}
	
	public override void Show() {
		base.Show();
		
		checkmarkVisibility = 0;
		
		BookContentText.quickMarking = true;
		UpdateButtons();
		
		// Running Update once syncs the marking and the checkmark before the first frame is shown.
		Update();
	}

	void Awake() {
		instance = this;
	}
	
	/// <summary>
	/// Cached copy of BookTextData.currentMarking, refreshed only in Update.
	/// </summary>
	BookContentTextMarkingData currentMarking;
	
	void Update() {
		
		checkmarkVisibility = Mathf.MoveTowards(checkmarkVisibility, 0, Time.unscaledDeltaTime);
		checkmark.color = new Color(0, 1, 0, checkmarkVisibility);
		
		// This is a reference comparison, so the buttons refresh only when a different marking, or
		// none, is selected. The selected marking's colour becomes the highlighted one.
		if (currentMarking != BookTextData.currentMarking) {
			currentMarking = BookTextData.currentMarking;
			if (currentMarking != null) BookContentTextMarkingData.lastUsedColor = currentMarking.color;
			UpdateButtons();
		}
	}
}
