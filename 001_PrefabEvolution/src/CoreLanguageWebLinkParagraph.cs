/*
 * Paragraph adding a url (attribute u) that takes part in emptiness, content equality and cleanup.
 */
using UnityEngine;
using System.Xml.Serialization;

public class CoreLanguageWebLinkParagraph : CoreLanguageParagraph {

	[XmlAttribute("u")]
	public string url;

	public CoreLanguageWebLinkParagraph() { }

	public override bool isEmpty {
		get {
			return base.isEmpty && string.IsNullOrEmpty(url);
		}
	}

    public override bool EqualsByContent(CoreLanguageParagraph paragraph) {
        return paragraph is CoreLanguageWebLinkParagraph && base.EqualsByContent(paragraph) && this.url == (paragraph as CoreLanguageWebLinkParagraph).url;
    }

    /// <summary>
    /// An empty url is stored as null; a paragraph that keeps a url is never reported removable,
    /// whatever the base cleanup returns.
    /// </summary>
    public override bool CleanUp(bool removeMissingLinks = false, bool removeEmptyContent = false) {
        this.url = string.IsNullOrEmpty(this.url) ? null : this.url;

        return base.CleanUp(removeMissingLinks, removeEmptyContent) && this.url == null;
    }
}
