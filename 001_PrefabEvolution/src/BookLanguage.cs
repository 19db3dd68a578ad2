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
		foreach (BookChapterData chapter in BookData.instance.chapters)
		{
			usedGuids.Add (chapter.titleGuid);
			foreach (BookSectionData section in chapter.sections)
			{
				usedGuids.Add (section.titleGuid);
			}
		}
		foreach (BookTextData data in BookData.instance.texts)
		{
			usedGuids.AddRange (new string[] { data.headlineId, data.textId });
		}
		foreach (BookPictureData data in BookData.instance.pictures)
		{
			usedGuids.AddRange (new string[] { data.titleId, data.descriptionId });
		}
		foreach (BookVideoData data in BookData.instance.videos)
		{
			usedGuids.AddRange (new string[] { data.titleId, data.descriptionId });
		}
		foreach (BookScene3DData data in BookData.instance.scenes3D)
		{
			usedGuids.AddRange (new string[] { data.titleId, data.descriptionId });
		}
		foreach (BookButtonData data in BookData.instance.buttons)
		{
			usedGuids.AddRange (new string[] { data.titleId, data.descriptionId });
		}
		foreach (BookSliderData data in BookData.instance.sliders)
		{
			usedGuids.AddRange (new string[] { data.titleId, data.minTextId, data.maxTextId });
		}
		foreach (BookSwitchData data in BookData.instance.switches)
		{
			usedGuids.Add (data.titleId);
		}

		package.textContainer.texts.RemoveAll (text => !usedGuids.Contains (text.guid));
	}
}
