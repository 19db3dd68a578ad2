/*
 * Fills a section head. An introduction shows the chapter label and number, with the introduction
 * text beneath it. Any other section leaves the label empty and shows chapter.section, a dash and
 * the title. A newline is appended to non-introduction titles only when the content is text or
 * none.
 */
using UnityEngine;

public class BookSectionHead : MonoBehaviour
{
	public UILabel sectionLabel;
	public UILabel sectionTitle;

	public UISprite topLine;

	BookSectionData sectionData;

	public void SetSectionData(BookSectionData sectionData){
		this.sectionData = sectionData;
		BookLayout.SetUILabelFont(sectionLabel, BookFontType.SECTION_HEAD_LABEL);
		BookLayout.SetUILabelFont(sectionTitle, BookFontType.SECTION_HEAD_TITLE);
		UpdateContent();
	}
	public void UpdateContent(){
		topLine.bottomAnchor.absolute = -BookLayout.headLineSize;
		bool moreContent = sectionData.contentType == BookContentType.TEXT || sectionData.contentType == BookContentType.NONE;
		if (sectionData.isIntroduction){
			sectionLabel.text = BookLanguageSystem.text_chapter + " "  + (BookData.GetChapterIndex(sectionData.parentChapterData)+1);
			sectionTitle.text = BookLanguageSystem.text_introduction + System.Environment.NewLine;
		} else {
			int index =  sectionData.parentChapterData.sections.IndexOf(sectionData);
			// As in the page head, sections count from 1 whether or not an introduction takes list
			// slot 0.
			if (!sectionData.parentChapterData.hasIntroduction) index++;
			string label = sectionData.title;
			sectionLabel.text = string.Empty;
			sectionTitle.text = (BookData.GetChapterIndex(sectionData.parentChapterData)+1) + "." + index + " - "  + label + (moreContent ? System.Environment.NewLine : string.Empty);

		}
		sectionTitle.color = BookLayout.normalTextColor;
	}
}
