/*
 * Edits one cell of the book layout at a time, held in cellData, through a row of buttons and a
 * list of child entries. Most edits change the cell data and then go through ChildOrderChanged,
 * which rebuilds the book, rebuilds this panel and saves an undo state. SetCellData switches to
 * another cell and rebuilds. UpdateContent hands the cell to the resizer and the content panel,
 * enables buttons according to the cell's state, and either recreates child entries from a hidden
 * template or only refreshes them. A static string holds copied cell values for paste, and the
 * static instance set in Awake lets the child and content entries reach this panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BookEditorToolbarCellEditor : MonoBehaviour
{
	//---------------------------------------------------------------------
	// Members
	//---------------------------------------------------------------------
	public static BookEditorToolbarCellEditor instance;
	
	//---------------------------------------------------------------------
	// Internal Members
	//---------------------------------------------------------------------
	static string clipboardValues;
	
	//---------------------------------------------------------------------
	// Inspector
	//---------------------------------------------------------------------
	public BookEditorToolbarCellCellContent cellContent;

	/// <summary>
	/// Template for child entries. It is switched on only while clones are made, so the clones
	/// start active and the template itself stays hidden.
	/// </summary>
	public GameObject childPrefab;

	public CoreUIIconButton parentCellButton;

	public CoreUIIconButton copyContentButton;

	public CoreUIIconButton pasteContentButton;

	public CoreUIIconButton clearContentButton;

	public CoreUIIconButton createContentButton;

	public CoreUIIconButton editContentButton;

	//Media asset browser and creator
	public CoreUIIconButton openContentBrowserButton;

	public CoreUIIconButton addChildButton;

	public CoreUIIconButton uniformChildSizesButton;

	public CoreUIIconButton childOrientationButton;

	public BookEditorCellSizeResizer resizer;
	
	//---------------------------------------------------------------------
	// Privates
	//---------------------------------------------------------------------
	BookCellData cellData;

	List<BookEditorToolbarCellCellChild> children = new List<BookEditorToolbarCellCellChild>();

	//---------------------------------------------------------------------
	// Methods
	//---------------------------------------------------------------------
	void Awake ()
	{
		instance = this;
		parentCellButton.callbackFunction = ParentCellButtonCallback;
		copyContentButton.callbackFunction = CopyContentButtonCallback;
		pasteContentButton.callbackFunction = PasteContentButtonCallback;
		clearContentButton.callbackFunction = ClearContentButtonCallback;
		createContentButton.callbackFunction = CreateContentButtonCallback;
		editContentButton.callbackFunction = EditContentButtonCallback;
		openContentBrowserButton.callbackFunction = OpenContentBrowserButtonCallback;
		addChildButton.callbackFunction = AddChildButtonCallback;
		uniformChildSizesButton.callbackFunction = UniformChildSizesButtonCallback;
		childOrientationButton.callbackFunction = ChildOrientationButtonCallBack;
		// Runs while cellData is still null, so the panel starts with every button disabled and no
		// child entries.
		UpdateContent (true);
	}
	
	//Callbacks
	void ParentCellButtonCallback ()
	{
		// Moves the editor up one level; this button can only be pressed when the cell has a
		// parent.
		SetCellData (cellData.parentCellData);
	}
	
	void CopyContentButtonCallback ()
	{
		clipboardValues = cellData.CopyValues ();
		// Refreshes without a rebuild so the paste button picks up the new clipboard.
		UpdateContent (false);
	}
	
	void PasteContentButtonCallback ()
	{
		cellData.PasteValues (clipboardValues);
		ChildOrderChanged ();
	}
	
	void ClearContentButtonCallback ()
	{
		cellData.contentGuid = null;
		cellData.contentType = BookContentType.NONE;
		// Clearing removes the children as well as the content, which leaves an empty leaf cell.
		cellData.children = new BookCellData[0];
		ChildOrderChanged ();
	}
	
	void CreateContentButtonCallback ()
	{
		// The creator calls back with the new content's type and guid.
		BookEditorContentCreator.Open (createContentButton.transform as RectTransform, CreateContentCallback);
	}
	
	void CreateContentCallback (BookContentType contentType, string contentGuid)
	{
		cellData.contentType = contentType;
		cellData.contentGuid = contentGuid;
		BookEditor.ReconstructBook (0);
		BookEditor.SaveUndoState ();
		// Once the content is assigned, it is opened in the content editor.
		BookEditorToolbarMain.instance.contentEditor.Open ();
		BookEditorToolbarContentEditor.instance.SetContent (cellData.contentType, cellData.contentGuid);
	}
	
	void EditContentButtonCallback ()
	{
		BookEditorToolbarMain.instance.contentEditor.Open ();
		BookEditorToolbarContentEditor.instance.SetContent (cellData.contentType, cellData.contentGuid);
	}
	
	void OpenContentBrowserButtonCallback ()
	{
		BookEditorToolbarMain.instance.contentBrowser.Open ();
	}
	
	void AddChildButtonCallback ()
	{
		// A cell with no content is split. A leaf gets two halves, and a cell that already has
		// children gets one more child.
		if (cellData.contentType == BookContentType.NONE)
		{
			if (cellData.children.Length == 0)
			{
				BookCellData newChildCellData1 = new BookCellData ();
				BookCellData newChildCellData2 = new BookCellData ();
				newChildCellData1.percentSize = 0.5f;
				newChildCellData2.percentSize = 0.5f;
				// Both halves take the opposite orientation flag to this cell.
				newChildCellData1.horizontal = !cellData.horizontal;
				newChildCellData2.horizontal = !cellData.horizontal;
				cellData.children = new BookCellData[] {newChildCellData1, newChildCellData2};
				ChildOrderChanged ();
			}
			else
			{
				// Walks backward from the last child and halves the first child holding at least
				// 0.2, then appends the new half at the end rather than next to it. Sizes 0.5, 0.3
				// and 0.2 become 0.5, 0.3, 0.1 and 0.1. If no child reaches 0.2, nothing changes.
				for (int i = cellData.children.Length - 1; i > -1; i--)
				{
					if (cellData.children [i].percentSize >= 0.2f)
					{
						List< BookCellData> newChildrenData = new List<BookCellData> (cellData.children);
						BookCellData newChildCellData = new BookCellData ();
						newChildCellData.percentSize = cellData.children [i].percentSize * 0.5f;
						cellData.children[i].percentSize *= 0.5f;
						newChildrenData.Insert (newChildrenData.Count, newChildCellData);
						cellData.children = newChildrenData.ToArray ();
						ChildOrderChanged ();
						break;
					}
				}
			}
		}
		else
		{
			//Turn this content container into a cell container
			BookCellData newChildCellData1 = new BookCellData ();
			BookCellData newChildCellData2 = new BookCellData ();
			newChildCellData1.percentSize = 0.5f;
			newChildCellData2.percentSize = 0.5f;
			newChildCellData1.horizontal = cellData.horizontal;
			newChildCellData2.horizontal = cellData.horizontal;
			
			// The values are copied out before the content is cleared and then pasted into the
			// first child, so the content moves into the first half. Both children get this cell's
			// orientation flag before the paste.
			string values = cellData.CopyValues ();
			cellData.contentType = BookContentType.NONE;
			cellData.contentGuid = null;
			cellData.children = new BookCellData[] {newChildCellData1, newChildCellData2};
			newChildCellData1.PasteValues (values);
			ChildOrderChanged ();
		}
	}
	
	void UniformChildSizesButtonCallback ()
	{
		// Gives every child an equal share, so three children get 1/3 each. Only sizes change, so
		// the view is updated instead of the book being rebuilt, and the child entries are
		// refreshed without a rebuild.
		for (int i = 0; i < cellData.children.Length; i++)
		{
			cellData.children [i].percentSize = 1.0f / cellData.children.Length;
		}
		BookEditor.UpdateView ();
		UpdateContent (false);
		BookEditor.SaveUndoState ();
	}
	
	void ChildOrientationButtonCallBack ()
	{
		cellData.horizontal = !cellData.horizontal;
		ChildOrderChanged ();
	}
	
	public void UpdateContent (bool rebuild)
	{
		//Resizer
		resizer.cellData = cellData;
		// The resizer and the content panel are given the cell even when it is null.
		resizer.UpdateContent ();
		
		cellContent.SetCellData (cellData);
		
		// With no cell, every button is disabled and the child entries are destroyed.
		if (cellData == null)
		{
			pasteContentButton.interactable = false;
			parentCellButton.interactable = false;
			addChildButton.interactable = false;
			uniformChildSizesButton.interactable = false;
			childOrientationButton.interactable = false;
			copyContentButton.interactable = false;
			pasteContentButton.interactable = false;
			clearContentButton.interactable = false;
			editContentButton.interactable = false;
			createContentButton.interactable = false;
			
			//Delete children
			foreach (BookEditorToolbarCellCellChild child in children)
			{
				Destroy (child.gameObject);
			}
			children.Clear ();
			childPrefab.SetActive (false);
		}
		else
		{
			// Content can only be created on a leaf cell.
			createContentButton.interactable = cellData.children.Length == 0;
			if (cellData.instance != null)
			{
				// Highlights the cell's instance in the book, and Update keeps that highlight on.
				cellData.instance.highlight.active = true;
			}
			copyContentButton.interactable = true;
			pasteContentButton.interactable = !string.IsNullOrEmpty (clipboardValues);
			parentCellButton.interactable = cellData.parentCellData != null;
			addChildButton.interactable = true;
			uniformChildSizesButton.interactable = cellData.children.Length > 1;
			childOrientationButton.interactable = cellData.children.Length > 1;
			childOrientationButton.image.rectTransform.localEulerAngles = new Vector3 (0, 0, cellData.horizontal ? 0 : 90);
			// Clear is enabled unless the cell is already empty, with no content and no children.
			clearContentButton.interactable = !(cellData.contentType == BookContentType.NONE && cellData.children.Length == 0);
			editContentButton.interactable = !(cellData.contentType == BookContentType.NONE);
			
			// A rebuild destroys the entries and creates one per child. Otherwise the existing
			// entries are refreshed, which happens only after edits that keep the same child list.
			if (rebuild)
			{
				//Reconstruct children
				foreach (BookEditorToolbarCellCellChild child in children)
				{
					Destroy (child.gameObject);
				}
				children.Clear ();
				childPrefab.SetActive (true);
				foreach (BookCellData childData in cellData.children)
				{
					Transform newChild = Instantiate (childPrefab).transform;
					// Clones are placed under the template's parent, and their scale is reset
					// because reparenting keeps world scale by default.
					newChild.SetParent (childPrefab.transform.parent);
					newChild.transform.localScale = Vector3.one;
					BookEditorToolbarCellCellChild child = newChild.GetComponent <BookEditorToolbarCellCellChild>();

					child.SetCellData (childData);
					children.Add(child);
				}
				childPrefab.SetActive (false);
			}
			else
			{
				//Just update the children
				foreach (BookEditorToolbarCellCellChild child in children)
				{
					child.UpdateContent ();
				}
			}
		}
	}
	
	public void ChildOrderChanged ()
	{
		// Structural edits come through here. The book is rebuilt with offset 0, then this panel
		// and its child entries are rebuilt, and then the change is saved as an undo state.
		BookEditor.ReconstructBook (0);
		UpdateContent (true);
		BookEditor.SaveUndoState ();
	}
	
	public void SetCellData (BookCellData cellData)
	{
		this.cellData = cellData;
		UpdateContent (true);
	}

	void Update ()
	{
		//Always keep the highlight box on for the content being edited.
		if (cellData != null)
		{
			if (cellData.instance != null)
			{
				if (! cellData.instance.highlight.active)
				{
					cellData.instance.highlight.active = true;
				}
			}
		}
	}
}
