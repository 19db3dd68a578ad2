/*
 * Pairs a language id with the strokes drawn for that language.
 */
using System.Xml.Serialization;

public class BookSketchDataLocalizedContainer
{
    [XmlAttribute("l")]
    public CoreLanguageID languageId;

    [XmlElement("s")]
    public BookSketchLineState[] lineStates;
}
