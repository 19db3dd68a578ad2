/*
 * Fills a chapter header: it applies the label and title fonts, then shows the localized chapter
 * word with the chapter's one-based position and its title.
 */
using UnityEngine;

public class BookChapterHead : MonoBehaviour
{
	public UILabel chapterLabel;
	public UILabel chapterTitle;
	public UISprite topLine;
	BookChapterData chapterData;
	
	public void SetChapterData(BookChapterData chapterData)
	{
		this.chapterData = chapterData;
		
		BookLayout.SetUILabelFont(chapterLabel, BookFontType.CHAPTER_HEAD_LABEL);
		BookLayout.SetUILabelFont(chapterTitle, BookFontType.CHAPTER_HEAD_TITLE);
		
		UpdateContent();
	}
	
	public void UpdateContent()
	{
		chapterLabel.text = BookLanguageSystem.text_chapter + " " + (BookChapterView.GetChapterIndex(chapterData.instance)+1);
		chapterTitle.text = chapterData.title;
	}
}
