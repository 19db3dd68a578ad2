using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// A marking in a text: a coloured range of the text's BBCode (endIndex included) with an
/// optional note. The markings of a book are saved together by BookLanguageSystem.SaveMarkings.
/// </summary>
public class BookContentTextMarkingData
{
	public static int lastUsedColor = 0;

	[XmlAttribute("textId")]
	public string textId;

	[XmlAttribute("start")]
	public int startIndex;

	[XmlAttribute("end")]
	public int endIndex;

	[XmlAttribute("color")]
	public int color;

	[XmlAttribute("note")]
	public string note = string.Empty;

	[XmlIgnore]
	public BookTextData textData;

	[XmlIgnore]
	public bool highlight;

	// Set while the marking is being drawn; it changes with each drag until the finger is lifted.
	[XmlIgnore]
	public bool lookForMarkingChanges;

	/// <summary>
	/// Every text content that shows a part of the text draws its markings again.
	/// </summary>
	public void RebuildMarkingInstances()
	{
		if (textData == null)
			return;

		foreach (BookContentText content in textData.contents)
		{
			content.ApplyMarkings();
		}
	}

	public void ApplyChanges()
	{
		RebuildMarkingInstances();
		BookLanguageSystem.SaveMarkings();
	}

	public void Delete()
	{
		if (BookTextData.currentMarking == this)
			BookTextData.SetCurrentMarking(null);

		textData.markingData.Remove(this);
		ApplyChanges();
	}
}
