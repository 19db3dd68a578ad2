/*
 * Gives each new instance a fresh random GUID string, serialized as the XML guid attribute.
 */
using System;
using System.Xml.Serialization;

public class GuidObject
{
	public GuidObject()
	{
		if(string.IsNullOrEmpty(guid))
		{
			guid = System.Guid.NewGuid().ToString();
		}
	}
	
	[System.Xml.Serialization.XmlAttributeAttribute("guid")]
	public string guid;
}
