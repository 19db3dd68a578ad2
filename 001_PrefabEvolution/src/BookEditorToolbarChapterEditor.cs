/*
 * Edits the chapter the book view shows as active: its title, background picture, introduction
 * flag, place in the chapter list and sections. Update follows the view and calls SetChapterData
 * whenever the active chapter changes, which rebuilds the section entries from a hidden template.
 * The handlers change BookData, rebuild the book, refresh this panel and save an undo state. The
 * move, create and delete handlers pass ReconstructBook an offset so the view follows the chapter.
 * Title typing is stored at once, but cleanup, view update and the undo save wait in Update until
 * half a second after the last change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BookEditorToolbarChapterEditor : MonoBehaviour 
{
	//---------------------------------------------------------------------
	// Internal members
	//---------------------------------------------------------------------
	static string clipboardValues;
	
	//---------------------------------------------------------------------
	// Members
	//---------------------------------------------------------------------
	public static BookEditorToolbarChapterEditor instance;
	
	//---------------------------------------------------------------------
	// Inspector
	//---------------------------------------------------------------------
	public CoreUIIconButton selectPreviousChapterButton;

	public CoreUIIconButton selectNextChapterButton;

	public CoreUIIconButton createChapterButton;

	public CoreUIIconButton moveLeftButton;

	public CoreUIIconButton moveRightButton;

	public CoreUIIconButton deleteButton;

	public InputField titleInputField;

	public BookEditorContentDragDropField backgroundDragDropField;

	public CoreUIIconButton createBackgroundContentButton;

	public CoreUIIconButton editBackgroundContentButton;

	public CoreUIIconButton openBackgroundContentBrowserButton;

	public CoreUISwitch hasIntroductionSwitch;

	public CoreUIIconButton pasteSectionButton;

	public CoreUIIconButton createSectionButton;

	public BookChapterData chapterData;
	
	public GameObject sectionPrefab;

	//---------------------------------------------------------------------
	// Internal Members
	//---------------------------------------------------------------------
	List<BookEditorToolbarChapterSectionEntry> sectionsEntries = new List<BookEditorToolbarChapterSectionEntry>();
	
	/// <summary>
	/// Set while the panel writes the title field itself, so InputChangeTitle ignores changes that
	/// were not typed.
	/// </summary>
	bool currentlySettingContent;

	/// <summary>
	/// Time of the last typed title change; a value of 0 means no change is pending.
	/// </summary>
	float lastChangeTime;

	//---------------------------------------------------------------------
	// Methods
	//---------------------------------------------------------------------
	void Awake ()
	{
		instance = this;
		selectPreviousChapterButton.callbackFunction = SelectPreviousChapterButtonCallback;
		selectNextChapterButton.callbackFunction = SelectNextChapterButtonCallback;
		createChapterButton.callbackFunction = CreateChapterButtonCallback;
		moveLeftButton.callbackFunction = MoveLeftButtonCallback;
		moveRightButton.callbackFunction = MoveRightButtonCallback;
		deleteButton.callbackFunction = DeleteButtonCallback;
		backgroundDragDropField.canBeDroppedFunction = BackgroundContentCanBeDropped;
		backgroundDragDropField.dropFunction = BackgroundContentDropFunction;
		createBackgroundContentButton.callbackFunction = CreateBackgroundContentButtonCallback;
		editBackgroundContentButton.callbackFunction = EditBackgroundContentButtonCallback;
		openBackgroundContentBrowserButton.callbackFunction = OpenBackgroundContentBrowserButtonCallback;
		hasIntroductionSwitch.callbackFunction = HasIntroductionSwitchCallback;
		pasteSectionButton.callbackFunction = PasteSectionButtonCallback;
		createSectionButton.callbackFunction = CreateSectionButtonCallback;
	}
	
	public void SetChapterData (BookChapterData chapterData)
	{
		this.chapterData = chapterData;
		UpdateContent (true);
	}
	
	public void CopySection(BookSectionData sectionData)
	{
		clipboardValues = sectionData.CopyValues ();
	}

	public void UpdateContent (bool rebuild)
	{
		// The move and select buttons share the same limits: left and previous need a chapter
		// before this one, and right and next need one after it. Delete needs at least two
		// chapters, so the last chapter cannot be deleted.
		moveLeftButton.interactable = chapterData.index > 0;
		moveRightButton.interactable = chapterData.index < BookData.instance.chapters.Count - 1;
		selectPreviousChapterButton.interactable = moveLeftButton.interactable;
		selectNextChapterButton.interactable = moveRightButton.interactable;
		deleteButton.interactable = BookData.instance.chapters.Count > 1;
		
		currentlySettingContent = true;
		titleInputField.text = chapterData.title;
		currentlySettingContent = false;
		
		backgroundDragDropField.contentGuid = chapterData != null ? chapterData.pictureGuid : null;
		backgroundDragDropField.UpdateContent ();
		// Editing is only possible once the field resolves to a picture.
		editBackgroundContentButton.interactable = backgroundDragDropField.objectToDrag.pictureData != null;
		hasIntroductionSwitch.switchedOn = chapterData.hasIntroduction;
		pasteSectionButton.interactable = ! string.IsNullOrEmpty (clipboardValues);
		// A rebuild creates one entry per section. Without it, the existing entries are reused,
		// which is only done when the section count is unchanged.
		if (rebuild)
		{
			foreach (BookEditorToolbarChapterSectionEntry entry in sectionsEntries)
			{
				Destroy (entry.gameObject);
			}
			sectionsEntries.Clear ();
			sectionPrefab.SetActive (true);
			for (int i = 0; i < chapterData.sections.Count; i++)
			{
				BookEditorToolbarChapterSectionEntry entry = Instantiate (sectionPrefab).GetComponent <BookEditorToolbarChapterSectionEntry>();
				entry.transform.SetParent (sectionPrefab.transform.parent);
				sectionsEntries.Add (entry);
			}
			sectionPrefab.SetActive (false);				
		}
		// Entries are paired with sections by index on every call.
		for (int i = 0; i < chapterData.sections.Count; i++)
		{
			sectionsEntries [i].sectionData = chapterData.sections [i];
			sectionsEntries [i].UpdateContent ();
		}
	}

	//Callbacks
	private void SelectPreviousChapterButtonCallback ()
	{
		// The select buttons only move the view and leave the chapter data untouched.
		BookChapterView.SetActiveChapter (BookChapterView.leftChapter, false);
	}
	
	private void SelectNextChapterButtonCallback ()
	{
		BookChapterView.SetActiveChapter (BookChapterView.rightChapter, false);
	}
	
	private void CreateChapterButtonCallback ()
	{
		BookChapterData newChapter = BookData.CreateNewChapterData ();
		// CreateNewChapterData appends the chapter; it moves to right after the current one, and the
		// view moves forward one.
		BookData.instance.chapters.Remove (newChapter);
		BookData.instance.chapters.Insert (chapterData.index + 1, newChapter);
		BookEditor.ReconstructBook (1);
	}
	
	private void MoveLeftButtonCallback ()
	{
		// Removing the chapter and inserting it one place earlier swaps it with the one before, so
		// A,B,C with B at index 1 becomes B,A,C. The offset of -1 moves the view left along with
		// it.
		int chapterIndex = BookData.instance.chapters.IndexOf (chapterData);
		BookData.instance.chapters.Remove (chapterData);
		BookData.instance.chapters.Insert (chapterIndex - 1, chapterData);
		BookEditor.ReconstructBook (-1);
		UpdateContent (false);
		BookEditor.SaveUndoState ();
	}
	
	private void DeleteButtonCallback ()
	{
		// The active index is read before the removal. If the deleted chapter was the last one,
		// the index now equals the count and the view steps back one; deleting index 2 of 3 leaves
		// 2 chapters, so the offset is -1. Otherwise the offset is 0.
		int chapterIndex = BookChapterView.activeChapterIndex;
		BookData.instance.chapters.Remove (chapterData);
		BookEditor.ReconstructBook (chapterIndex == BookData.instance.chapters.Count ? -1 : 0);
		BookEditor.SaveUndoState ();
	}
	
	private void MoveRightButtonCallback ()
	{
		// Mirrors MoveLeftButtonCallback, moving the chapter and the view one step right.
		int chapterIndex = BookData.instance.chapters.IndexOf (chapterData);
		BookData.instance.chapters.Remove (chapterData);
		BookData.instance.chapters.Insert (chapterIndex + 1, chapterData);
		BookEditor.ReconstructBook (1);
		UpdateContent (false);
		BookEditor.SaveUndoState ();
	}
	
	private bool BackgroundContentCanBeDropped (BookEditorDraggableObject draggableObject)
	{
		// Only pictures are accepted as a chapter background.
		return draggableObject != null && draggableObject.pictureData != null;
	}
	
	private void BackgroundContentDropFunction (BookEditorDraggableObject draggableObject)
	{
		if (draggableObject == null || draggableObject.pictureData == null)
		{
			return;
		}
		if (chapterData != null)
		{
			chapterData.pictureGuid = draggableObject.bookContentId;
		}
		// A background change only updates the view; the book is not rebuilt.
		BookEditor.UpdateView ();
		UpdateContent (false);
		BookEditor.SaveUndoState ();
	}
	
	private void CreateBackgroundContentButtonCallback ()
	{
		// A new picture is created and assigned, then opened right away in the content editor.
		BookPictureData newPictureData = BookData.CreateNewPictureData ();
		chapterData.pictureGuid = newPictureData.guid;
		BookEditor.ReconstructBook (0);
		UpdateContent (false);
		BookEditor.SaveUndoState ();
		EditBackgroundContentButtonCallback ();
	}
	
	private void EditBackgroundContentButtonCallback ()
	{
		BookEditorToolbarMain.instance.contentEditor.Open ();
		BookEditorToolbarContentEditor.instance.SetContent (BookContentType.PICTURE, chapterData.pictureGuid);
	}
	
	private void OpenBackgroundContentBrowserButtonCallback ()
	{
		BookEditorToolbarMain.instance.contentBrowser.Open ();
		BookEditorToolbarContentBrowser.instance.SetContentType (BookContentType.PICTURE);
	}
	
	private void HasIntroductionSwitchCallback (bool switchedOn)
	{
		chapterData.hasIntroduction = switchedOn;
		BookEditor.ReconstructBook (0);
		UpdateContent (false);
		BookEditor.SaveUndoState ();
	}
	
	private void CreateSectionButtonCallback ()
	{
		// New sections start with no content, and the rebuild below adds an entry for them.
		BookSectionData newSection = new BookSectionData ();
		newSection.contentType = BookContentType.NONE;
		chapterData.sections.Add (newSection);
		BookEditor.ReconstructBook (0);
		UpdateContent (true);
		BookEditor.SaveUndoState ();
	}
	
	private void PasteSectionButtonCallback ()
	{
		BookSectionData newSectionData = new BookSectionData ();
		newSectionData.PasteValues (clipboardValues);
		// The copy gets a new title text made from the old title followed by
		// BookLanguageSystem.text_copy in parentheses. Its titleGuid is replaced, so it does not
		// share a title text with the original section.
		CoreLanguageText newText = BookLanguageSystem.CreateNewText (newSectionData.title + " (" + BookLanguageSystem.text_copy + ")");
		newSectionData.titleGuid = newText.guid;
		newSectionData.UpdateTextInstance ();
		chapterData.sections.Add (newSectionData);
		BookEditor.ReconstructBook (0);
		instance.UpdateContent (true);
		BookEditor.SaveUndoState ();
	}
	
	public void InputChangeTitle (string text)
	{
		// Typed changes are stored at once, and the rest of the work is left to Update.
		if (! currentlySettingContent)
		{
			chapterData.title = text;
			lastChangeTime = Time.time;
		}
	}

	//---------------------------------------------------------------------
	// Methods
	//---------------------------------------------------------------------
	void Update ()
	{
		//If the global chapter changed
		if (BookChapterView.activeChapter != null && chapterData != BookChapterView.activeChapter.chapterData)
		{
			SetChapterData (BookChapterView.activeChapter.chapterData);
		}

		// Half a second after the last edit, the title is cleaned, the view updated and a single
		// undo state saved for the whole burst of typing. Resetting lastChangeTime to 0 makes this
		// run once per burst.
		if (lastChangeTime > 0)
		{
			if (Time.time - lastChangeTime > 0.5f)
			{
				//mark any disallowed characters
				if (chapterData.title != null)
				{
					string cleanText = chapterData.title;
					// The cleaned text is written back only when the call returns true.
					if (NGUISupplier.CleanSingleText (ref cleanText))
					{
						chapterData.title = cleanText;
					}
				}
				
				BookEditor.UpdateView ();
				lastChangeTime = 0;
				//Save Undo State
				BookEditor.SaveUndoState ();
			}
		}
	}
}
