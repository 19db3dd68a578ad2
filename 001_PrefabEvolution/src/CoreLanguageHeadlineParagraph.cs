/*
 * Adds no fields; the container reads Headline elements as this type, and content equality also
 * requires the other paragraph to be one.
 */
using UnityEngine;
using System.Xml.Serialization;

public class CoreLanguageHeadlineParagraph : CoreLanguageParagraph {

	public CoreLanguageHeadlineParagraph() {}

    public override bool EqualsByContent(CoreLanguageParagraph paragraph) {
        return paragraph is CoreLanguageHeadlineParagraph && base.EqualsByContent(paragraph);
    }
}
