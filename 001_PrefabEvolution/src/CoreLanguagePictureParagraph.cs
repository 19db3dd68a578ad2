/*
 * Paragraph holding a picture path (p) and a reference (r) next to its optional text link.
 */
using UnityEngine;
using System.Xml.Serialization;

public class CoreLanguagePictureParagraph : CoreLanguageParagraph {

	[XmlAttribute("p")]
	public string path;

	[XmlAttribute("r")]
	public string reference;

	public CoreLanguagePictureParagraph() { }

	/// <summary>
	/// Empty only if there is no linked text and both strings are null or empty.
	/// </summary>
	public override bool isEmpty {
		get {
			return base.isEmpty && string.IsNullOrEmpty (path) && string.IsNullOrEmpty (reference);
		}
	}

    public override bool EqualsByContent(CoreLanguageParagraph paragraph) {
        return paragraph is CoreLanguagePictureParagraph && base.EqualsByContent(paragraph) && this.path == (paragraph as CoreLanguagePictureParagraph).path && this.reference == (paragraph as CoreLanguagePictureParagraph).reference;
    }

    /// <summary>
    /// Blank strings become null first; removable only when the base cleanup agrees and neither
    /// path nor reference is set, e.g. a paragraph with only a reference is kept.
    /// </summary>
    public override bool CleanUp(bool removeMissingLinks = false, bool removeEmptyContent = false) {
        this.path = string.IsNullOrEmpty(this.path) ? null : this.path;
        this.reference = string.IsNullOrEmpty(this.reference) ? null : this.reference;

        return base.CleanUp(removeMissingLinks, removeEmptyContent) && this.path == null && this.reference == null;
    }
}
