/*
 * Event button paragraph that also stores a picture path (attribute p); emptiness, content
 * equality and cleanup each extend the inherited checks with that path.
 */
using UnityEngine;
using System.Xml.Serialization;

public class CoreLanguageEventIconParagraph : CoreLanguageEventButtonParagraph {

	[XmlAttribute("p")]
	public string picturePath;

	public CoreLanguageEventIconParagraph() { }

	public override bool isEmpty {
		get {
			return base.isEmpty && string.IsNullOrEmpty(picturePath);
		}
	}

    public override bool EqualsByContent(CoreLanguageParagraph paragraph) {
        return paragraph is CoreLanguageEventIconParagraph && base.EqualsByContent(paragraph) && this.picturePath == (paragraph as CoreLanguageEventIconParagraph).picturePath;
    }

    /// <summary>
    /// The base cleanup is leftmost in the &amp;&amp; chain, so it always runs and normalizes text
    /// and event name, even when a picture path keeps the paragraph.
    /// </summary>
    public override bool CleanUp(bool removeMissingLinks = false, bool removeEmptyContent = false) {
        this.picturePath = string.IsNullOrEmpty(this.picturePath) ? null : this.picturePath;

        return base.CleanUp(removeMissingLinks, removeEmptyContent) && this.picturePath == null;
    }
}
