/*
 * Stores one language's text for a CoreLanguageText, with version counters that its parent
 * compares against its own.
 */
using System.Xml.Serialization;
using UnityEngine;

public class CoreLanguageTextEntry
{
	[XmlIgnore]
	public CoreLanguageText parentText;

	[XmlAttribute("v")]
	public int version = -1;

	[XmlAttribute("i")]
	public int internVersion = -1;

	[XmlAttribute("l")]
	public CoreLanguageID languageID = CoreLanguageID.undefined;

	[XmlAttribute("t")]
	public string text = string.Empty;
}
