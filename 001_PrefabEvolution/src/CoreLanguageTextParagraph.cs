/*
 * Adds no fields; the container reads Text elements as this type, and equality also requires the
 * other paragraph to be one.
 */
using UnityEngine;
using System.Xml.Serialization;

public class CoreLanguageTextParagraph : CoreLanguageParagraph {

	public CoreLanguageTextParagraph() {}

    public override bool EqualsByContent(CoreLanguageParagraph paragraph) {
        return paragraph is CoreLanguageTextParagraph && base.EqualsByContent(paragraph);
    }
}
