using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Root of the saved book. Content pools are stored as flat lists and are referenced from the
/// chapter tree by guid.
/// </summary>
[XmlRoot("BookData")]
public class BookData
{
	// The version of the data format. A fairly easy concept
	// to find out if the data format is compatible
	[XmlAttribute ("Version")]
	public int version;

	// This is the free changeable name that this book will be referred to
	// in menu structures, if applicable.
	[XmlAttribute ("id")]
	public string id = "noName";


	[XmlElement("Chapter")]
	public List<BookChapterData> chapters = new List<BookChapterData> ();

	// In the XML file we add lists of the different minibook assets.
	// Since the minibook assets reference each other, we need them
	// to be direct child nodes of the minibook itself.
	[XmlElement("Text")]
	public List<BookTextData> texts = new List<BookTextData> ();

	[XmlElement("Picture")]
	public List<BookPictureData> pictures = new List<BookPictureData> ();

	[XmlElement("Video")]
	public List<BookVideoData> videos = new List<BookVideoData> ();

	[XmlElement("Scene3D")]
	public List<BookScene3DData> scenes3D = new List<BookScene3DData> ();

	[XmlElement("Button")]
	public List<BookButtonData> buttons = new List<BookButtonData> ();

	[XmlElement("Slider")]
	public List<BookSliderData> sliders = new List<BookSliderData> ();

	[XmlElement("Switch")]
	public List<BookSwitchData> switches = new List<BookSwitchData> ();


	// Referring to BookLanguageSystem to load separate data file
	// if required, load Standard-language
	
	[XmlAttribute ("languageData")]
	public string languageDataGuid;
	
	[XmlIgnore]
	private CoreLanguagePackage languagePackage;

	/// <summary>
	/// All static accessors go through this field. Only GetContentByGuid checks it for null.
	/// </summary>
	public static BookData instance;
	
	/// <summary>
	/// Starting at -1 means that an empty pool hands out 0 as the first new id. For example,
	/// existing ids 0 and 3 give a maxId of 3, and the next created item gets 4.
	/// </summary>
	public static void CalculateMaxIds ()
	{
		BookTextData.maxId = -1;
		BookPictureData.maxId = -1;
		BookVideoData.maxId = -1;
		BookScene3DData.maxId = -1;
		BookButtonData.maxId = -1;
		BookSliderData.maxId = -1;
		BookSwitchData.maxId = -1;

		foreach (BookTextData data in instance.texts) {
			BookTextData.maxId = Mathf.Max (BookTextData.maxId, data.readableId);
		}
		foreach (BookPictureData data in instance.pictures) {
			BookPictureData.maxId = Mathf.Max (BookPictureData.maxId, data.readableId);
		}
		foreach (BookVideoData data in instance.videos) {
			BookVideoData.maxId = Mathf.Max (BookVideoData.maxId, data.readableId);
		}
		foreach (BookScene3DData data in instance.scenes3D) {
			BookScene3DData.maxId = Mathf.Max (BookScene3DData.maxId, data.readableId);
		}
		foreach (BookButtonData data in instance.buttons) {
			BookButtonData.maxId = Mathf.Max (BookButtonData.maxId, data.readableId);
		}
		foreach (BookSliderData data in instance.sliders) {
			BookSliderData.maxId = Mathf.Max (BookSliderData.maxId, data.readableId);
		}
		foreach (BookSwitchData data in instance.switches) {
			BookSwitchData.maxId = Mathf.Max (BookSwitchData.maxId, data.readableId);
		}
	}
	
	/// <summary>
	/// Returns a copy, so changing the returned list does not change the book's chapters.
	/// </summary>
	public static List<BookChapterData> GetAllChapters ()
	{
		List<BookChapterData> result = new List<BookChapterData> ();
		foreach (BookChapterData chapter in instance.chapters)
		{
			result.Add (chapter);
		}
		return result;
	}

	public static List<BookSectionData> GetAllSections ()
	{
		List<BookChapterData> chapters = GetAllChapters ();
		List<BookSectionData> result = new List<BookSectionData> ();
		foreach (BookChapterData chapter in chapters)
		{
			result.AddRange (chapter.sections);
		}
		return result;
	}

	/// <summary>
	/// chapter.pages is only filled by chapter Init, so this is empty before BookData.Init.
	/// </summary>
	public static List<BookPageData> GetAllPages ()
	{
		List<BookChapterData> chapters = GetAllChapters ();
		List<BookPageData> result = new List<BookPageData> ();
		foreach (BookChapterData chapter in chapters)
		{
			result.AddRange(chapter.pages);
		}
		return result;
	}

	/// <summary>
	/// The first match in chapter order wins. Pages exist only after Init.
	/// </summary>
	public static BookPageData GetPageDataByPageNumber (int pageNumber)
	{
		foreach (BookChapterData chapter in instance.chapters)
		{
			foreach (BookPageData page in chapter.pages)
			{
				if (page.pageNum == pageNumber)
				{
					return page;
				}
			}
		}
		return null;
	}

	public static BookPageData GetPageByAnchor (string anchorName)
	{
		foreach (BookChapterData chapter in instance.chapters)
		{
			foreach (BookPageData page in chapter.pages)
			{
				if (page.anchor == anchorName)
				{
					return page;
				}
			}
		}
		return null;
	}
	
	// ANCHOR: DATA HANDLING
	
	public static void RemoveEmptyTexts()
	{
		// This function will make unused texts empty
		// so that they can be removed later
		
		foreach (BookChapterData data in instance.chapters)
		{
			data.RemoveEmptyTexts ();
		}
		
		foreach (BookTextData data in instance.texts)
		{
			data.RemoveEmptyTexts ();
		}
		
		foreach (BookPictureData data in instance.pictures)
		{
			data.RemoveEmptyTexts ();
		}
		
		foreach (BookVideoData data in instance.videos)
		{
			data.RemoveEmptyTexts ();
		}
		
		foreach (BookScene3DData data in instance.scenes3D)
		{
			data.RemoveEmptyTexts ();
		}
		
		foreach (BookButtonData data in instance.buttons)
		{
			data.RemoveEmptyTexts ();
		}
		
		foreach (BookSliderData data in instance.sliders)
		{
			data.RemoveEmptyTexts ();
		}
		
		foreach (BookSwitchData data in instance.switches)
		{
			data.RemoveEmptyTexts ();
		}
	}

	/// <summary>
	/// Compares only the fields listed here. A null guid matches any unset reference.
	/// </summary>
	public static bool IsTextUsed (string guid)
	{
		foreach (BookChapterData data in instance.chapters)
		{
			if (data.titleGuid == guid)
				return true;

			foreach (BookSectionData data2 in data.sections)
			{
				if (data2.titleGuid == guid)
					return true;
			}
		}

		foreach (BookTextData data in instance.texts)
		{
			if (data.headlineId == guid || data.textId == guid)
				return true;
		}
		
		foreach (BookPictureData data in instance.pictures)
		{
			if (data.titleId == guid || data.descriptionId == guid)
				return true;
		}
		
		foreach (BookVideoData data in instance.videos)
		{
			if (data.titleId == guid || data.descriptionId == guid)
				return true;
		}
		
		foreach (BookScene3DData data in instance.scenes3D)
		{
			if (data.titleId == guid || data.descriptionId == guid)
				return true;
		}
		
		foreach (BookButtonData data in instance.buttons)
		{
			if (data.titleId == guid || data.descriptionId == guid)
				return true;
		}
		
		foreach (BookSliderData data in instance.sliders)
		{
			if (data.titleId == guid || data.minTextId == guid || data.maxTextId == guid)
				return true;
		}
		
		foreach (BookSwitchData data in instance.switches)
		{
			if (data.titleId == guid)
				return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Keeps an entry only if something in the chapter tree refers to it. The lists are replaced
	/// rather than edited, so any reference to an old list no longer sees the book's data.
	/// </summary>
	public static void RemoveUnusedContents ()
	{
		// Remove texts
		List<BookTextData> newTextList = new List<BookTextData> ();
		foreach (BookTextData data in instance.texts)
		{
			if (BookData.GetObjectsThatReferToContent(BookContentType.TEXT, data.guid).Count > 0)
			{
				newTextList.Add (data);
			}
		}
		instance.texts = newTextList;
		Debug.Log (newTextList.Count);

		// Remove pictures
		List<BookPictureData> newPictureList = new List<BookPictureData> ();
		foreach (BookPictureData data in instance.pictures)
		{
			if (BookData.GetObjectsThatReferToContent(BookContentType.PICTURE, data.guid).Count > 0)
			{
				newPictureList.Add (data);
			}
		}
		instance.pictures = newPictureList;

		
		// Remove videos
		List<BookVideoData> newVideoList = new List<BookVideoData> ();
		foreach (BookVideoData data in instance.videos)
		{
			if (BookData.GetObjectsThatReferToContent(BookContentType.VIDEO, data.guid).Count > 0)
			{
				newVideoList.Add (data);
			}
		}
		instance.videos = newVideoList;

		
		// Remove scenes 
		List<BookScene3DData> newScenesList = new List<BookScene3DData> ();
		foreach (BookScene3DData data in instance.scenes3D)
		{
			if (BookData.GetObjectsThatReferToContent(BookContentType.SCENE3D, data.guid).Count > 0)
			{
				newScenesList.Add (data);
			}
		}
		instance.scenes3D = newScenesList;

		
		// Remove buttons 
		List<BookButtonData> newButtonsList = new List<BookButtonData> ();
		foreach (BookButtonData data in instance.buttons)
		{
			if (BookData.GetObjectsThatReferToContent(BookContentType.BUTTON, data.guid).Count > 0)
			{
				newButtonsList.Add (data);
			}
		}
		instance.buttons = newButtonsList;

		
		// Remove sliders 
		List<BookSliderData> newSlidersList = new List<BookSliderData> ();
		foreach (BookSliderData data in instance.sliders)
		{
			if (BookData.GetObjectsThatReferToContent(BookContentType.SLIDER, data.guid).Count > 0)
			{
				newSlidersList.Add (data);
			}
		}
		instance.sliders = newSlidersList;

		
		// Remove switches 
		List<BookSwitchData> newSwitchesList = new List<BookSwitchData> ();
		foreach (BookSwitchData data in instance.switches)
		{
			if (BookData.GetObjectsThatReferToContent(BookContentType.SWITCH, data.guid).Count > 0)
			{
				newSwitchesList.Add (data);
			}
		}
		instance.switches = newSwitchesList;

		// Now the BookLanguage system only contains data that is in the
		// book data, so it can also be cleaned up
		BookLanguage.RemoveUnusedEntries ();
	}
	
	// You want to use this function when you do not care what type
	// of content data you need. It will return the contents
	// instance based on the same type as the content has
	// Else: use content type specific functions
	public static BookContentData GetContentById (BookContentType contentType, string guid)
	{
		BookContentData result = null;
		switch (contentType)
		{
			case BookContentType.TEXT :
				result = GetTextDataById (guid);
				break;
			
			case BookContentType.PICTURE :
				result = GetPictureDataById (guid);
				break;
		
			case BookContentType.VIDEO :
				result = GetVideoDataById (guid);
				break;
		
			case BookContentType.SCENE3D :
				result = GetScene3DDataById (guid);
				break;
		
			case BookContentType.BUTTON :
				result = GetButtonDataById (guid);
				break;
		
			case BookContentType.SLIDER :
				result = GetSliderDataById (guid);
				break;
		
			case BookContentType.SWITCH :
				result = GetSwitchDataById (guid);
				break;
		}
		
		return result;
	}

	public static BookContentData GetContentByGuid (string guid)
	{
		if (instance == null) {
			return null;
		}
		foreach (BookTextData data in instance.texts) {
			if (data.guid == guid)
				return data;
		}
		foreach (BookPictureData data in instance.pictures) {
			if (data.guid == guid)
				return data;
		}
		foreach (BookVideoData data in instance.videos) {
			if (data.guid == guid)
				return data;
		}
		foreach (BookScene3DData data in instance.scenes3D) {
			if (data.guid == guid)
				return data;
		}
		foreach (BookButtonData data in instance.buttons) {
			if (data.guid == guid)
				return data;
		}
		foreach (BookSliderData data in instance.sliders) {
			if (data.guid == guid)
				return data;
		}
		foreach (BookSwitchData data in instance.switches) {
			if (data.guid == guid)
				return data;
		}

		return null;
	}
	
	/// <summary>
	/// With guid left null, this returns every referrer of the given type.
	/// </summary>
	public static List<object> GetObjectsThatReferToContent (BookContentType type, string guid = null)
	{
		// This function will return all the objects containing a reference
		// to a content asset of a certain type. That means:
		// All instances of BookCellData and BookSectionData and BookChapterData
		// (in the case of background pictures)
		// The result will be an object list.
		// You could even pass a type ALL if you want.
		
		List<object> result = new List<object> ();
		
		foreach (BookChapterData chapter in instance.chapters)
		{
			chapter.GetObjectsThatReferToContent (result, type, guid);
		}
		
		return result;
	}
	
	/// <summary>
	/// Section text and section content are checked separately, so one section can be counted
	/// twice. Chapter referrers get newGuid whatever newType is.
	/// </summary>
	public static void ExchangeContent (BookContentType oldType, string oldGuid, BookContentType newType, string newGuid)
	{
		// Find all objects that reference the "old" content and set them to the new content
		// create a list of objects that refer to the old content
		List<object> listOfObjects = GetObjectsThatReferToContent(oldType, oldGuid);
		int count = 0;
		foreach (object o in listOfObjects)
		{
			// check which type it is and change the reference accordingly
			if (o is BookCellData)
			{
				((BookCellData)o).contentType = newType;
				((BookCellData)o).contentGuid = newGuid;
				count ++;
			}
			else if (o is BookSectionData)
			{
				BookSectionData section = (BookSectionData)o;
				
				// We just need to check if the section refers to the old content
				if (oldType == BookContentType.TEXT  && oldGuid == section.textGuid)
				{
					section.textGuid = newGuid;
					count ++;
				}
				if (oldType == section.contentType && oldGuid == section.contentGuid)
				{
					section.contentType = newType;
					section.contentGuid = newGuid;
					count ++;
				}
				
			}
			else if (o is BookChapterData)
			{
				((BookChapterData)o).pictureGuid = newGuid;
				count ++;
			}
		}
		Debug.Log (count + " content excanges made (oldType: " + oldType + ", oldId: " + oldGuid + ", newType: " + newType + ", newId: " + newGuid + ")");
	}
	
	public static void ResetAllNonDataValues ()
	{
		foreach (BookChapterData data in instance.chapters)
		{
			data.ResetAllNonDataValues ();
		}
	}
	
	
	
	/// <summary>
	/// Returns -1 when the chapter is not in the book.
	/// </summary>
	public static int GetChapterIndex (BookChapterData chapterData)
	{
		return instance.chapters.IndexOf (chapterData);
	}
	
	// create chapter
	public static BookChapterData CreateNewChapterData()
	{
		BookChapterData result = new BookChapterData ();
		instance.chapters.Add (result);
		return result;
	}

	public static BookTextData GetTextDataByGuid (string guid)
	{
		for (int i = 0; i < instance.texts.Count; ++i)
		{
			if (instance.texts[i].guid == guid)
			{
				return instance.texts[i];
			}
		}
		
		return null;
	}
	
	public static BookTextData GetTextDataById (string id)
	{
		int i;
		if (int.TryParse (id, out i))
		{
			for (int x = 0; x < instance.texts.Count; ++x)
			{
				if (instance.texts[x].readableId == i)
				{
					return instance.texts[x];
				}
			}
		}
		
		return null;
	}
	
	public static BookTextData CreateNewTextData()
	{
		// The pre-increment relies on maxId being current. CalculateMaxIds runs in Init; without
		// it, ids can collide.
		BookTextData result = new BookTextData {readableId = ++BookTextData.maxId};
		result.Init (true);
		
		instance.texts.Add (result);
		return result;
	}

	/// <summary>
	/// References are cleared before the entry is removed, so no referrer keeps a guid that has
	/// left the pool. This also runs when the guid is not in the list.
	/// </summary>
	public static void RemoveTextData (string guid)
	{
		// Find the old text
		BookTextData oldData = GetTextDataByGuid (guid);
		
		// Exchange content of all objects that refer to the old data (set to none)
		ExchangeContent (BookContentType.TEXT, guid, BookContentType.NONE, null);

		// only remove if not null:
		if (oldData != null)
		{
			instance.texts.Remove (oldData);
		}
	}
	
	
	// Picture Data
	public static BookPictureData GetPictureDataByGuid (string guid)
	{
		for (int i = 0; i < instance.pictures.Count; ++i)
		{
			if (instance.pictures[i].guid == guid)
			{
				return instance.pictures[i];
			}
		}
		
		return null;
	}
	
	public static BookPictureData GetPictureDataById (string id)
	{
		int i;
		if (int.TryParse (id, out i))
		{
			for (int x = 0; x < instance.pictures.Count; ++x)
			{
				if (instance.pictures[x].readableId == i)
				{
					return instance.pictures[x];
				}
			}
		}
		return null;
	}

	public static BookPictureData CreateNewPictureData()
	{
		BookPictureData result = new BookPictureData {readableId = ++BookPictureData.maxId};
		result.Init (true);
		
		instance.pictures.Add (result);
		return result;
	}

	public static void RemovePictureData (string guid)
	{
		// Find the old picture
		BookPictureData oldData = GetPictureDataByGuid (guid);
		
		// Exchange content of all objects that refer to the old data (set to none)
		ExchangeContent (BookContentType.PICTURE, guid, BookContentType.NONE, null);

		// only remove if not null:
		if (oldData != null)
		{
			instance.pictures.Remove (oldData);
		}
	}
	
	// Video Data
	public static BookVideoData GetVideoDataByGuid (string guid)
	{
		for (int i = 0; i < instance.videos.Count; ++i)
		{
			if (instance.videos[i].guid == guid)
			{
				return instance.videos[i];
			}
		}
		
		return null;
	}
	
	public static BookVideoData GetVideoDataById (string id)
	{
		Debug.Log (id);
		int i;
		if (int.TryParse (id, out i))
		{
			for (int x = 0; x < instance.videos.Count; ++x)
			{
				Debug.Log (instance.videos[x].readableId);
				if (instance.videos[x].readableId == i)
				{
					Debug.Log ("found");
					return instance.videos[x];
				}
			}
		}
		return null;
	}

	public static BookVideoData CreateNewVideoData()
	{
		BookVideoData result = new BookVideoData {readableId = ++BookVideoData.maxId};
		result.Init (true);
		
		instance.videos.Add (result);
		return result;
	}

	public static void RemoveVideoData (string guid)
	{
		// Find the old video
		BookVideoData oldData = GetVideoDataByGuid (guid);
		
		// Exchange content of all objects that refer to the old data (set to none)
		ExchangeContent (BookContentType.VIDEO, guid, BookContentType.NONE, null);

		// only remove if not null:
		if (oldData != null)
		{
			instance.videos.Remove (oldData);
		}
	}
	
	// Scene 3D Data
	public static BookScene3DData GetScene3DDataByGuid (string guid)
	{
		for (int i = 0; i < instance.scenes3D.Count; ++i)
		{
			if (instance.scenes3D[i].guid == guid)
			{
				return instance.scenes3D[i];
			}
		}
		
		return null;
	}
	
	public static BookScene3DData GetScene3DDataById (string id)
	{
		int i;
		if (int.TryParse (id, out i))
		{
			for (int x = 0; x < instance.scenes3D.Count; ++x)
			{
				if (instance.scenes3D[x].readableId == i)
				{
					return instance.scenes3D[x];
				}
			}
		}
		return null;
	}

	public static BookScene3DData CreateNewScene3DData()
	{
		BookScene3DData result = new BookScene3DData {readableId = ++BookScene3DData.maxId};
		result.Init (true);
		
		instance.scenes3D.Add (result);
		return result;
	}

	public static void RemoveScene3DData (string guid)
	{
		// Find the old scene
		BookScene3DData oldData = GetScene3DDataByGuid (guid);
		
		// Exchange content of all objects that refer to the old data (set to none)
		ExchangeContent (BookContentType.SCENE3D, guid, BookContentType.NONE, null);

		// only remove if not null:
		if (oldData != null)
		{
			instance.scenes3D.Remove (oldData);
		}
	}
	
	// Button Data
	public static BookButtonData GetButtonDataByGuid (string guid)
	{
		for (int i = 0; i < instance.buttons.Count; ++i)
		{
			if (instance.buttons[i].guid == guid)
			{
				return instance.buttons[i];
			}
		}
		
		return null;
	}
	
	public static BookButtonData GetButtonDataById (string id)
	{
		int i;
		if (int.TryParse (id, out i))
		{
			for (int x = 0; x < instance.buttons.Count; ++x)
			{
				if (instance.buttons[x].readableId == i)
				{
					return instance.buttons[x];
				}
			}
		}
		return null;
	}

	public static BookButtonData CreateNewButtonData()
	{
		BookButtonData result = new BookButtonData {readableId = ++BookButtonData.maxId};
		result.Init (true);
		
		instance.buttons.Add (result);
		return result;
	}

	public static void RemoveButtonData (string guid)
	{
		// Find the old button
		BookButtonData oldData = GetButtonDataByGuid (guid);
		
		// Exchange content of all objects that refer to the old data (set to none)
		ExchangeContent (BookContentType.BUTTON, guid, BookContentType.NONE, null);

		// only remove if not null:
		if (oldData != null)
		{
			instance.buttons.Remove (oldData);
		}
	}
	
	// Slider Data
	public static BookSliderData GetSliderDataByGuid (string guid)
	{
		for (int i = 0; i < instance.sliders.Count; ++i)
		{
			if (instance.sliders[i].guid == guid)
			{
				return instance.sliders[i];
			}
		}
		
		return null;
	}
	
	public static BookSliderData GetSliderDataById (string id)
	{
		int i;
		if (int.TryParse (id, out i))
		{
			for (int x = 0; x < instance.sliders.Count; ++x)
			{
				if (instance.sliders[x].readableId == i)
				{
					return instance.sliders[x];
				}
			}
		}
		return null;
	}

	public static BookSliderData CreateNewSliderData()
	{
		BookSliderData result = new BookSliderData {readableId = ++BookSliderData.maxId};
		result.Init (true);
		
		instance.sliders.Add (result);
		return result;
	}

	public static void RemoveSliderData (string guid)
	{
		// Find the old slider
		BookSliderData oldData = GetSliderDataByGuid (guid);
		
		// Exchange content of all objects that refer to the old data (set to none)
		ExchangeContent (BookContentType.SLIDER, guid, BookContentType.NONE, null);

		// only remove if not null:
		if (oldData != null)
		{
			instance.sliders.Remove (oldData);
		}
	}
	
	// Switch Data
	public static BookSwitchData GetSwitchDataByGuid (string guid)
	{
		for (int i = 0; i < instance.switches.Count; ++i)
		{
			if (instance.switches[i].guid == guid)
			{
				return instance.switches[i];
			}
		}
		
		return null;
	}
	
	public static BookSwitchData GetSwitchDataById (string id)
	{
		int i;
		if (int.TryParse (id, out i))
		{
			for (int x = 0; x < instance.switches.Count; ++x)
			{
				if (instance.switches[x].readableId == i)
				{
					return instance.switches[x];
				}
			}
		}
		return null;
	}

	public static BookSwitchData CreateNewSwitchData()
	{
		BookSwitchData result = new BookSwitchData {readableId = ++BookSwitchData.maxId};
		result.Init (true);
		
		instance.switches.Add (result);
		return result;
	}

	public static void RemoveSwitchData (string guid)
	{
		// Find the old switch
		BookSwitchData oldData = GetSwitchDataByGuid (guid);
		
		// Exchange content of all objects that refer to the old data (set to none)
		ExchangeContent (BookContentType.SWITCH, guid, BookContentType.NONE, null);

		// only remove if not null:
		if (oldData != null)
		{
			instance.switches.Remove (oldData);
		}
	}

	// ANCHOR: INIT
	
	public void Init()
	{
		if (languagePackage == null)
		{
			languagePackage = CoreLanguagePackage.GetPackageByGuid (languageDataGuid);
			if (languagePackage == null)
			{
				languagePackage = new CoreLanguagePackage ();
				languagePackage.Connect ();
				// Listed, so the book finds it by its guid again (after an undo).
				CoreLanguagePackage.allPackages.Add (languagePackage);
				languageDataGuid = languagePackage.guid;
			}
			BookLanguageSystem.Init (languagePackage);
		}
		
		// Init the contents
		foreach (BookTextData data in texts)
		{
			data.Init (false);
		}

		foreach (BookPictureData data in pictures)
		{
			data.Init (false);
		}

		foreach (BookVideoData data in videos)
		{
			data.Init (false);
		}

		foreach (BookScene3DData data in scenes3D)
		{
			data.Init (false);
		}

		foreach (BookButtonData data in buttons)
		{
			data.Init (false);
		}

		foreach (BookSliderData data in sliders)
		{
			data.Init (false);
		}

		foreach (BookSwitchData data in switches)
		{
			data.Init (false);
		}
		
		// calculate the highest ids used
		CalculateMaxIds ();
		
		
		// INIT ALL CHAPTERS // (SECTIONS AND PAGES)
		
		int pageNr = 0;
		int chapterIndex = 0;
		foreach (BookChapterData chapter in chapters)
		{
			chapter.Init (ref pageNr, chapterIndex++);
		}
	}
}
