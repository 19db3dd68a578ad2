/*
 * Serializable bundle of articles, paragraphs and texts under one id, with a static registry of
 * packages searchable by guid or by a contained article.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;


[XmlRoot("LanguagePackage")]
public class CoreLanguagePackage : GuidObject {

	public static List<CoreLanguagePackage> allPackages = new List<CoreLanguagePackage>();

	[XmlAttribute("id")]
	public string id = "unnamedLanguagePackage";

	[XmlElement("Articles")]
	public CoreLanguageArticleContainer articleContainer = new CoreLanguageArticleContainer();

	[XmlElement("ParagraphContainer")]
	public CoreLanguageParagraphContainer paragraphContainer = new CoreLanguageParagraphContainer();

	[XmlElement("Texts")]
	public CoreLanguageTextContainer textContainer = new CoreLanguageTextContainer();

	/// <summary>
	/// When the system flag is set, every constructed package, including those the XmlSerializer
	/// creates while deserializing, joins allPackages.
	/// </summary>
	public CoreLanguagePackage() {
        if (CoreLanguageSystem.autoIntergrateDeserializedContent) {
            allPackages.Add(this);
        }
	}

	/*
	 *
	 * all packages (static)
	 * 
	*/

	public static CoreLanguagePackage GetPackageByGuid(string guid) {
		foreach (CoreLanguagePackage p in allPackages)
			if (p.guid == guid) return p;
		return null;
	}

	/// <summary>
	/// Returns a new list with each package whose article container finds the guid; empty when none
	/// does.
	/// </summary>
	public static List<CoreLanguagePackage> GetPackagesByArticleGuid(string articleGuid) {
		List<CoreLanguagePackage> lpkgs = new List<CoreLanguagePackage>();
		foreach (CoreLanguagePackage p in allPackages)
			if (p.articleContainer.GetArticleByGuid(articleGuid) != null) lpkgs.Add(p);
		return lpkgs;
	}

	public void GetInfo() {
		Debug.LogFormat (DebugSupplier.GetMessage("<b>PACKAGE</b> - id: <i>" + id + "</i>, guid: <i>" + guid + "</i>", DebugType.NEUTRAL, DebugImportance.NONE));
	}

	/*
	*
	* functions
	*  
	*/

	public void Connect() {
		// Texts go first because each paragraph's Connect resolves its text by guid; articles are
		// connected last.
		textContainer.ConnectAllTexts();
		paragraphContainer.ConnectAllParagraphs();
		articleContainer.ConnectAllArticles();
	}
}
