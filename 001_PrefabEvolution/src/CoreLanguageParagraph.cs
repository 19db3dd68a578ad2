/*
 * Base paragraph linking to one text by guid, plus a static registry of every paragraph built
 * while the system flag is set, through which lookups, connecting and cleanup run.
 * ConnectParagraphs turns each textGuid into a linkedText object, and isEmpty, EqualsByContent and
 * CleanUp work on that object, so they answer differently before connecting. Subclasses extend
 * those three with their own fields.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Xml.Serialization;

public class CoreLanguageParagraph : GuidObject {

	static CoreLanguageParagraphContainer globalContainer = new CoreLanguageParagraphContainer();

	[XmlAttribute("id")]
	public string id;

	[XmlAttribute("t")]
	public string textGuid;

	[XmlIgnore]
	public CoreLanguageText linkedText;

	/// <summary>
	/// The XmlSerializer calls this constructor too, so deserialized paragraphs register
	/// themselves.
	/// </summary>
	public CoreLanguageParagraph() {
        if (CoreLanguageSystem.autoIntergrateDeserializedContent) {
            globalContainer.paragraphs.Add(this);
        }
	}

	public static CoreLanguageParagraph GetParagraphByGuid(string guid)
	{
		return globalContainer.GetParagraphByGuid(guid);
	}

	public static CoreLanguageParagraph GetParagraphById(string id)
	{
		return globalContainer.GetParagraphById(id);
	}

	public static List<CoreLanguageParagraph> SearchForParagraphId(string searchString, bool caseSensitive)
	{
		return globalContainer.SearchForParagraphId (searchString, caseSensitive);
	}

	/// <summary>
	/// The copy holds a new list with the same paragraph objects, so adding or removing there
	/// leaves the registry unchanged.
	/// </summary>
	public static CoreLanguageParagraphContainer CreateContainer() {
		CoreLanguageParagraphContainer c = new CoreLanguageParagraphContainer () {
			paragraphs = new List<CoreLanguageParagraph>(globalContainer.paragraphs)
		};

		return c;
	}

	public static void SetParagraphs(IEnumerable<CoreLanguageParagraph> collection) {
		globalContainer.paragraphs = new List<CoreLanguageParagraph>(collection);
	}

	public static void ConnectParagraphs() {
		globalContainer.ConnectAllParagraphs ();
	}

	public static void CleanUpAllParagraphs(bool removeMissingLinks = false, bool removeEmptyContent = true, bool searchForDuplicatesByGuid = true, bool searchForDuplicatesByContent = true) {
		globalContainer.CleanUpAllPragraphs (removeMissingLinks, removeEmptyContent, searchForDuplicatesByGuid, searchForDuplicatesByContent);
	}

	public static List<CoreLanguageParagraph> GetParagraphsByTextGuid(string textGuid) {
		return globalContainer.GetParagraphsByTextGuid (textGuid);
	}

	/// <summary>
	/// Before Connect, linkedText is null, so a paragraph counts as empty even when textGuid is
	/// set.
	/// </summary>
	public virtual bool isEmpty {
		get {
			return linkedText == null;
		}
	}

	public virtual void Connect() {
		linkedText = CoreLanguageText.GetTextByGuid(textGuid);

		// A null or empty guid marks an unlinked paragraph and is not logged.
		if (linkedText == null && !string.IsNullOrEmpty (textGuid)) {
			Debug.LogErrorFormat (DebugSupplier.GetMessage ("Text could not be found by guid. (paragraph-id: " + id + " , text-guid: " + textGuid, DebugType.FAIL, DebugImportance.HIGH));
		}
	}

    /// <summary>
    /// Returns true when the paragraph may be dropped. A guid with no found text clears the guid
    /// and returns true under removeMissingLinks, else returns false. An empty linked text under
    /// removeEmptyContent is unlinked and returns true; otherwise textGuid is resynced from the
    /// text. No link and no guid returns removeEmptyContent.
    /// </summary>
    public virtual bool CleanUp(bool removeMissingLinks = false, bool removeEmptyContent = false) {
        this.id = string.IsNullOrEmpty(this.id) ? null : this.id;
        
        if (linkedText == null && textGuid != null) {
		    if(removeMissingLinks) {
                Debug.LogFormat(DebugSupplier.GetMessage("Removing missing text link from paragraph", DebugType.NEUTRAL, DebugImportance.LOW));
                textGuid = null;
                return true;
            }
            return false;
        }

	    if (linkedText != null) {
		    // linkedText.CleanUp is leftmost in the &&, so the text is cleaned even when
		    // removeEmptyContent is false.
		    if (linkedText.CleanUp () && removeEmptyContent) {
                Debug.LogFormat(DebugSupplier.GetMessage("Removing empty text from paragraph", DebugType.NEUTRAL, DebugImportance.LOW));
                linkedText = null;
                textGuid = null;
                return true;
		    } else {
                textGuid = linkedText.guid;
                return false;
		    }
	    }

        return removeEmptyContent;
	}

    public void SetId(string newId) {
        this.id = newId;
    }

    /// <summary>
    /// Two empty paragraphs never match, so blank paragraphs are not treated as duplicates;
    /// otherwise ids and linkedText must be equal under ==.
    /// </summary>
    public virtual bool EqualsByContent(CoreLanguageParagraph paragraph) {
        if (this.isEmpty && paragraph.isEmpty)
            return false;
        if (this.id != paragraph.id || this.linkedText != paragraph.linkedText)
            return false;
        
        return true;
    }

    public virtual void GetInfo() {
        Debug.LogFormat(DebugSupplier.GetMessage("<b>PARAGRAPH</b> - id: <i>" + id + "</i>, guid: <i>" + guid + "</i>", DebugType.NEUTRAL, DebugImportance.NONE));

		List<CoreLanguageArticle> articles = CoreLanguageArticle.GetArticlesByParagraphGuid(guid);
		DebugSupplier.BeginTab();
		foreach (CoreLanguageArticle a in articles)
			a.GetInfo();
		DebugSupplier.EndTab();
	}
}
