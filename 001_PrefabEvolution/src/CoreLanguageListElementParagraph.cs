/*
 * Adds no fields; the container reads ListElement elements as this type, and content equality also
 * requires the other paragraph to be one.
 */
using UnityEngine;
using System.Xml.Serialization;

public class CoreLanguageListElementParagraph : CoreLanguageParagraph {

	public CoreLanguageListElementParagraph() {}

    public override bool EqualsByContent(CoreLanguageParagraph paragraph) {
        return paragraph is CoreLanguageListElementParagraph && base.EqualsByContent(paragraph);
    }
}
