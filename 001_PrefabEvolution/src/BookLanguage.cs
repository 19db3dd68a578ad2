using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Called by BookData.RemoveUnusedContents once every content list has been pruned.
/// </summary>
public class BookLanguage : MonoBehaviour
{
	/// <summary>
	/// Removes the texts of the book's language package that no chapter, section or content of
	/// the book and no article or paragraph of the package refers to.
	/// </summary>
	public static void RemoveUnusedEntries ()
	{
		CoreLanguagePackage package = BookLanguageSystem.languagePackage;

		// The package's own articles and paragraphs use texts as well.
		List<string> usedGuids = new List<string> ();
		foreach (CoreLanguageArticle article in package.articleContainer.articles)
		{
			usedGuids.Add (article.titleGuid);
		}
		foreach (CoreLanguageParagraph paragraph in package.paragraphContainer.paragraphs)
		{
			usedGuids.Add (paragraph.textGuid);
		}
		package.textContainer.texts.RemoveAll (text => !usedGuids.Contains (text.guid) && !BookData.IsTextUsed (text.guid));
	}
}
