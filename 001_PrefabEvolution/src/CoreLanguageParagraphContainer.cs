/*
 * Serializable paragraph list with one XmlArrayItem per subtype, so each element name under
 * Paragraphs reads back as its class. Lookups and removals scan the list in order, and a blank key
 * (per StringSupplier.HasContent) yields null, false, zero or an empty list. CleanUpAllPragraphs
 * rebuilds the list in three passes: per-paragraph cleanup, merging same-guid copies with equal
 * content, then logging content duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Xml.Serialization;

[XmlRoot("ParagraphContainer")]
public class CoreLanguageParagraphContainer {

	[XmlArray("Paragraphs")]
	[XmlArrayItem(typeof(CoreLanguageEventIconParagraph), ElementName = "EventIcon")]
	[XmlArrayItem(typeof(CoreLanguageTextParagraph), ElementName = "Text")]
	[XmlArrayItem(typeof(CoreLanguageHeadlineParagraph), ElementName = "Headline")]
	[XmlArrayItem(typeof(CoreLanguageListElementParagraph), ElementName = "ListElement")]
	[XmlArrayItem(typeof(CoreLanguagePictureParagraph), ElementName = "Picture")]
	[XmlArrayItem(typeof(CoreLanguageWebLinkParagraph), ElementName="WebLink")]
	[XmlArrayItem(typeof(CoreLanguageEventLinkParagraph), ElementName = "EventLink")]
	[XmlArrayItem(typeof(CoreLanguageEventButtonParagraph), ElementName = "EventButton")]
	public List<CoreLanguageParagraph> paragraphs = new List<CoreLanguageParagraph>();

	public CoreLanguageParagraphContainer() {}

	public void Add(CoreLanguageParagraph paragraph) {
		paragraphs.Add(paragraph);
	}

	public CoreLanguageParagraph GetParagraphByGuid(string guid) {
		if (StringSupplier.HasContent (guid)) {
			foreach (CoreLanguageParagraph p in this.paragraphs) {
				if (p.guid == guid)
					return p;
			}
		}

		return null;
	}

	public CoreLanguageParagraph GetParagraphById(string id) {
		if (StringSupplier.HasContent (id)) {
			foreach (CoreLanguageParagraph p in this.paragraphs) {
				if (p.id == id)
					return p;
			}
		}

		return null;
	}

	/// <summary>
	/// Substring match on id; case-insensitive mode lowers both sides, e.g. "Intro" finds "intro_1"
	/// and "MAININTRO". Paragraphs without an id never match.
	/// </summary>
	public List<CoreLanguageParagraph> SearchForParagraphId(string searchString, bool caseSensitive) {
		List<CoreLanguageParagraph> list = new List<CoreLanguageParagraph> ();

		if (StringSupplier.HasContent (searchString)) {
			if (caseSensitive) {
				foreach (CoreLanguageParagraph p in this.paragraphs) {
					if(p.id != null && p.id.IndexOf(searchString) != -1)
						list.Add(p);
				}
			} else {
				searchString = searchString.ToLower ();

				foreach (CoreLanguageParagraph p in this.paragraphs) {
					if(p.id != null && p.id.ToLower().IndexOf(searchString) != -1)
						list.Add(p);
				}
			}
		}

		return list;
	}

	public bool RemoveParagraphByGuid(string guid)
	{
		if (StringSupplier.HasContent (guid)) {
			// Loops over a snapshot array so the list can change meanwhile; only the first
			// paragraph with the guid is removed.
			var paragraphAry = this.paragraphs.ToArray ();
			foreach (CoreLanguageParagraph p in paragraphAry) {
				if (p.guid == guid)
					return paragraphs.Remove (p); // can return early here ... no need to go through the whole array anymore
			}
		}

		return false;
	}

	public int RemoveAllParagraphsByGuid(string guid)
	{
		int count = 0;

		if (StringSupplier.HasContent (guid)) {
			// The snapshot lets an object listed twice be removed twice, each counted.
			var paragraphAry = this.paragraphs.ToArray ();
			foreach (CoreLanguageParagraph p in paragraphAry) {
				if (p.guid == guid && paragraphs.Remove (p))
					count++;
			}
		}

		return count;
	}

	public void ConnectAllParagraphs() {
		foreach (CoreLanguageParagraph p in this.paragraphs)
			p.Connect ();
	}

    /// <summary>
    /// Pass one calls CleanUp on every paragraph, which also normalizes fields, and drops it only
    /// when it reports removable and removeEmptyContent is true.
    /// </summary>
    public void CleanUpAllPragraphs(bool removeMissingLinks = false, bool removeEmptyContent = true, bool searchForDuplicatesByGuid = true, bool searchForDuplicatesByContent = true) {
	    Debug.LogFormat (DebugSupplier.GetMessage("Cleaning up paragraphs", DebugType.INFO, DebugImportance.HIGH));

		List<CoreLanguageParagraph> lParagraphs = new List<CoreLanguageParagraph> ();
		int count = 0;

		foreach (CoreLanguageParagraph p in this.paragraphs) {
			if (p.CleanUp (removeMissingLinks, removeEmptyContent) && removeEmptyContent)
				count++;
			else
				lParagraphs.Add (p);
		}

		if(count > 0)
			Debug.LogFormat(DebugSupplier.GetMessage ("Removed " + count + " empty paragraphs", DebugType.NEUTRAL, DebugImportance.MEDIUM));

	    CoreLanguageParagraph p1, p2;

	    // Each paragraph is compared only with the first later one sharing its guid; an equal copy
	    // drops the earlier one, so of equal copies A, B, C only C survives. Different content
	    // keeps both and warns.
	    if (searchForDuplicatesByGuid) {
            paragraphs.Clear();

		    for (int i = 0; i < lParagraphs.Count; i++) {
                bool isDuplication = false;
			    p1 = lParagraphs[i];

			    for (int j = i + 1; j < lParagraphs.Count; j++) {
				    p2 = lParagraphs[j];
				    if (p1.guid == p2.guid) {
                        if (p1.EqualsByContent(p2)) {
                            Debug.LogFormat(DebugSupplier.GetMessage("Paragraph found twice (same guid) with same sontent. Removing duplicate. (guid: <i>" + p1.guid +"</i>)", DebugType.NEUTRAL, DebugImportance.NONE));
                            isDuplication = true;
                        } else {
						    Debug.LogWarningFormat (DebugSupplier.GetMessage ("Paragraph found twice (same guid) with different content. This needs to be fixed manually. (guid: <i>" + p1.guid + "</i>)", DebugType.WARNING, DebugImportance.HIGH));
                        }
                        break;
				    }
			    }

                if (isDuplication)
                    continue;
                
                paragraphs.Add(p1);
		    }
        } else {
            // Without the guid pass the container takes over the first-pass list object itself.
            paragraphs = lParagraphs;
        }

		// Scans the first-pass list and only logs each equal pair with both paragraphs' details;
		// nothing is removed, and cost grows with the square of the count.
		if (searchForDuplicatesByContent) {
            for (int i = 0; i < lParagraphs.Count; i++) {
                p1 = lParagraphs[i];
                for (int j = i + 1; j < lParagraphs.Count; j++) {
                    p2 = lParagraphs[j];
                    if (p1.EqualsByContent(p2)) {
                        Debug.LogWarningFormat (DebugSupplier.GetMessage ("Two paragraphs found with the same content but different guids. This needs to be fixed manually. (guids: <i>" + p1.guid + ", " + p2.guid +"</i>)", DebugType.WARNING, DebugImportance.MEDIUM));
                        DebugSupplier.BeginTab();
                        p1.GetInfo();
                        p2.GetInfo();
                        DebugSupplier.EndTab();
                    }
                }
            }
        }
	}

	/// <summary>
	/// Matches the stored guid or the connected text's guid, so it works before and after
	/// connecting; each paragraph is added at most once.
	/// </summary>
	public List<CoreLanguageParagraph> GetParagraphsByTextGuid(string textGuid) {
		List<CoreLanguageParagraph> list = new List<CoreLanguageParagraph> ();

		if (StringSupplier.HasContent (textGuid)) {
			foreach (CoreLanguageParagraph p in this.paragraphs) {
				if (p.textGuid == textGuid || (p.linkedText != null && p.linkedText.guid == textGuid))
					list.Add (p);
			}
		}

		return list;
	}
}
