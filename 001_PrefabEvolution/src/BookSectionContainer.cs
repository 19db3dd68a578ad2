/*
 * XML wrapper that gives a serialized section a Section root element.
 */
using System.Xml.Serialization;
using UnityEngine;

public class BookSectionContainer
{
    [XmlElement("Section")]
    public BookSectionData section;
}
