/*
 * Root object that a language file is deserialized into, holding its Language elements.
 */
using UnityEngine;
using System.Xml.Serialization;

public class CoreLanguageContainer {

	[XmlElement("Language")]
	public CoreLanguage[] languages;
}
