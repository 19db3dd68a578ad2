/*
 * Adds no fields to the event link paragraph; content equality also requires the other paragraph
 * to be this type or a subtype.
 */
using UnityEngine;
using System.Xml.Serialization;

public class CoreLanguageEventButtonParagraph : CoreLanguageEventLinkParagraph {

	public CoreLanguageEventButtonParagraph() { }

    public override bool EqualsByContent(CoreLanguageParagraph paragraph) {
        return paragraph is CoreLanguageEventButtonParagraph && base.EqualsByContent(paragraph);
    }
}
