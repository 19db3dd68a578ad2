/*
 * XML data for news: a container of News elements, each with date, relevance and paragraphs, and a
 * check of whether an entry applies to this application.
 */
using System;
using System.Xml.Serialization;

[XmlRoot("NewsContainer")]
public class CoreNewsEntryContainer
{
	[XmlElement("News")]
	public CoreNewsEntry[] news;
}

#region data classes
public class CoreNewsEntry
{
	[XmlAttribute("date")]
	public string date;
	
	[XmlAttribute("relevance")]
	public string relevance;
	
	[XmlElement("Paragraph")]
	public CoreLanguageParagraphOld[] paragraphs = new CoreLanguageParagraphOld[0];
	
	public bool IsRelevant() {
		if(relevance != null) {
			// Split on commas without trimming, so "all, x" yields " x", which does not match.
			string[] relevantFor = relevance.Split(new char[] {','});
			
			foreach(string relevantForAll in relevantFor) {
				if(relevantForAll == "all" || relevantForAll == ClassSupplier.GetStaticFieldOfClass("CoreBaseData", "applicationName", null).ToString()) {
					return true;
				}
			}
		}
		return false;
	}
}
#endregion
