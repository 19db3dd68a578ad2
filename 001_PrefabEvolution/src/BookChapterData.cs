using UnityEngine;

using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

/// <summary>
/// Chapter node of the book tree. XML-mapped fields are saved. XmlIgnore fields are rebuilt by Init
/// and cleared by ResetAllNonDataValues.
/// </summary>
public class BookChapterData
{
	//ANCHOR: DATA 

	// This is the text data for the chapter title:
	// It can have up to three different texts, depending on the language
	// (...and they can all be empty)
	[XmlAttribute("titleId")]
	public string titleGuid;

	// A book chapter starts with a page that goes only over the height
	// of the book page and does not have a page number instead a picture
	// representing the chapter or any other kind of illustration
	// Optionally this might by a introduction text.
	[XmlAttribute("pictureId")]
	public string pictureGuid;
	
	[XmlAttribute("hasIntroduction")]
	public bool hasIntroduction;
	
	[XmlElement("OpenerPage")]
	public BookPageData openerPage;

	// A chapter can have sections. If there is no more than one section,
	// it will not get a title, but other when there are several,
	// they will get automatically numbers, followed by the title.
	[XmlElement("Section")]
	public List<BookSectionData> sections = new List<BookSectionData> ();

	// ANCHOR: NON-DATA

	// Not in Xml:
	[XmlIgnore]
	public int index = 0;

	[XmlIgnore]
	public int startPageNum;

	[XmlIgnore]
	public List<BookPageData> pages = new List<BookPageData> ();
	
	[XmlIgnore]
	public BookChapter instance;

	[XmlIgnore]
	public List<BookCellData> countableContents = new List<BookCellData> ();

	[XmlIgnore]
	public List<string> figureAppearances = new List<string>();
	
	[XmlIgnore]
	public List<string> scene3DAppearances = new List<string>();
	
	[XmlIgnore]
	public List<string> movieAppearances = new List<string>();

	// There is no need to save this as a string: the text is referenced by "titleGuid"
	[XmlIgnore]
	public string title {
		// titleTextInstance is only assigned in Init, so reading or writing the title before Init
		// throws a NullReferenceException.
		get 
		{
			return titleTextInstance.currentTextContent;
		}
		set {
			titleTextInstance.currentTextContent = value;
		}
	}

	private CoreLanguageText titleTextInstance;


	/// <summary>
	/// This needs Init to have run, because it uses titleTextInstance. Clearing titleGuid when
	/// CleanUp reports an empty text leaves that text unreferenced, so later pruning can drop it.
	/// </summary>
	public void RemoveEmptyTexts ()
	{
		// Check if the chapters title is empty
		if (titleTextInstance.CleanUp ()) {
			titleGuid = null;
		}
		
		// ...and the same for all sections:
		foreach (BookSectionData section in sections)
		{
			section.RemoveEmptyTexts ();
		}
	}
	
	/// <summary>
	/// Kills the displayed instance and clears all derived lists so that Init can rebuild them.
	/// Saved fields are left untouched.
	/// </summary>
	public void ResetAllNonDataValues ()
	{
		foreach (BookSectionData section in sections)
		{
			section.ResetAllNonDataValues ();
		}
		
		startPageNum = 0;
		
		if (instance != null)
			instance.Kill ();
		instance = null;
		
		pages.Clear ();
		
		countableContents.Clear ();
		
		figureAppearances.Clear ();
		scene3DAppearances.Clear();
		movieAppearances.Clear();
	}
	
	/// <summary>
	/// New lists are created instead of clearing the old ones, so lists handed out earlier keep
	/// their previous contents. The opener page is scanned before the sections, and that sets the
	/// counting order.
	/// </summary>
	public void CheckCountableContents()
	{
		figureAppearances = new List<string>();
		scene3DAppearances = new List<string>();
		movieAppearances = new List<string>();
		countableContents = new List<BookCellData>();
		
		if (openerPage != null && openerPage.contentCell != null)
		{
			openerPage.contentCell.CheckCountableContents (countableContents, figureAppearances, scene3DAppearances, movieAppearances);
		}
		
		if (sections != null)
		{
			foreach (BookSectionData section in sections)
			{
				section.CheckCountableContents (countableContents, figureAppearances, scene3DAppearances, movieAppearances);
			}
		}
	}
	
	/// <summary>
	/// pageNr is shared across chapters, and on return it holds the first number after this
	/// chapter. For example, entering with 5 gives the opener page 5, and the sections continue
	/// from 6.
	/// </summary>
	public void Init(ref int pageNr, int chapterIndex)
	{
		titleTextInstance = BookLanguageSystem.GetTextByGuid (titleGuid, BookLanguageSystem.text_chapter);
		
		// Guarantees at least one section, so later steps always have a section to work with.
		if (sections.Count == 0)
		{
			sections.Add (new BookSectionData());
		}
		
		// Check if the picture that represents this chapter is null
		if (BookData.GetPictureDataByGuid (pictureGuid) == null)
		{
			// In editor mode we may have data where only the id was saved, not the guid
			// In this case, this conversion will be done when the data is loaded in the editor
			if (BookControl.developerMode)
			{
				BookPictureData pictureData = BookData.GetPictureDataById (pictureGuid);
				if (pictureData != null)
				{
					pictureGuid = pictureData.guid;
				}
				else
				{
					// Whatever the branch, pictureGuid resolves to an existing picture after this
					// block.
					pictureGuid = BookData.CreateNewPictureData ().guid;
				}
			}
			else
			// When we are not in editor mode, we just create a new picture
			{
				pictureGuid = BookData.CreateNewPictureData().guid;
			}
		}
		
		if (openerPage == null)
		{
			openerPage = new BookPageData();
		}
		
		
		
		// Keeps the saved reference in step with the text object actually in use.
		titleGuid = titleTextInstance.guid;
		
		index = chapterIndex;
		pages.Clear();
		startPageNum = pageNr;
		
		// Reset before the opener page and sections are set up, so no text cell state carries over
		// from the previous chapter.
		BookCellData.lastTextCellData = null;

		// The post-increment gives the opener the current number, and the first section starts at
		// the next one.
		openerPage.pageNum = pageNr++;
		openerPage.parentChapterData = this;
		openerPage.Init ();
		pages.Add(openerPage);
		
		int sectionIndex = 0;
		foreach (BookSectionData section in sections)
		{
			section.parentChapterData = this;
			section.Init (ref pageNr, sectionIndex++);
		}
		
		// Must come last, after the sections have set up their cells.
		CheckCountableContents ();
	}
	
	/// <summary>
	/// A null guid matches any chapter picture, and type ALL matches every type. Matches are
	/// appended to objects in order: chapter first, then opener page, then sections.
	/// </summary>
	public void GetObjectsThatReferToContent (List<object> objects, BookContentType type, string guid)
	{
		// A chapter cannot contain contents except the background picture.
		if (type == BookContentType.PICTURE || type == BookContentType.ALL)
		{
			if (guid == pictureGuid || guid == null)
			{
				objects.Add (this);
			}
		}

		if (openerPage != null)
		{
			openerPage.GetObjectsThatReferToContent (objects, type, guid);
		}

		// A chapter cannot contain contents except sections.
		foreach (BookSectionData section in sections)
		{
			section.GetObjectsThatReferToContent (objects, type, guid);
		}
	}

	/// <summary>
	/// Swaps positions only when both sections belong to this chapter; otherwise it just logs. Page
	/// numbers change only on the next Init.
	/// </summary>
	public void SwitchSections(BookSectionData sectionA, BookSectionData sectionB)
	{
		int indexA = sections.IndexOf(sectionA);
		int indexB = sections.IndexOf(sectionB);

		if(indexA != -1 && indexB != -1)
		{
			sections [indexA] = sectionB;
			sections [indexB] = sectionA;
		}else{
			Debug.Log("seaction not part of chapter");
		}
	}
}
