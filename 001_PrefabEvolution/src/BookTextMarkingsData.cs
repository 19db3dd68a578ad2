/*
 * Holds a book version number and text markings for XML serialization.
 */
using UnityEngine;
using System.Xml.Serialization;

public class BookTextMarkingsData
{
	[XmlElement("bookVersion")]
	public int bookVersion;
	
	[XmlElement("Marking")]
	public BookContentTextMarkingData[]	 markings;
}
