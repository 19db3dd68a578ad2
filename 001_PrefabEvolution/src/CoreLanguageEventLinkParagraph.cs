/*
 * Paragraph that carries an event name (attribute e) next to its inherited text link, and folds
 * that name into emptiness, equality and cleanup.
 */
using UnityEngine;
using System.Xml.Serialization;

public class CoreLanguageEventLinkParagraph : CoreLanguageParagraph {

	[XmlAttribute("e")]
	public string eventName;

	public CoreLanguageEventLinkParagraph() { }

	/// <summary>
	/// Empty only when there is no linked text and the event name is null or empty.
	/// </summary>
	public override bool isEmpty {
		get {
			return base.isEmpty && string.IsNullOrEmpty(eventName);
		}
	}

    public override bool EqualsByContent(CoreLanguageParagraph paragraph) {
        return paragraph is CoreLanguageEventLinkParagraph && base.EqualsByContent(paragraph) && this.eventName == (paragraph as CoreLanguageEventLinkParagraph).eventName;
    }

    /// <summary>
    /// An empty event name becomes null before the base cleanup; the paragraph is reported
    /// removable only if the base agrees and no event name remains.
    /// </summary>
    public override bool CleanUp(bool removeMissingLinks = false, bool removeEmptyContent = false) {
        this.eventName = string.IsNullOrEmpty(this.eventName) ? null : this.eventName;

        return base.CleanUp(removeMissingLinks, removeEmptyContent) && this.eventName == null;
    }
}
