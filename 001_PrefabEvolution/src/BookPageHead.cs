/*
 * Shows a page's section heading: an introduction reads as chapter label, number and the
 * introduction text, and any other section reads as chapter.section followed by its title, with
 * numbers counting from 1.
 */
using UnityEngine;

public class BookPageHead : MonoBehaviour
{
	public UILabel sectionLabel;
	public UISprite topLine;

	BookSectionData sectionData;

	public void SetSectionData(BookSectionData sectionData){
		this.sectionData = sectionData;
		BookLayout.SetUILabelFont(sectionLabel, BookFontType.SECTION_HEAD_LABEL);
		UpdateContent();
	}
	public void UpdateContent(){
		topLine.bottomAnchor.absolute = -BookLayout.headLineSize;
		if (sectionData != null) {
			if (sectionData.isIntroduction){
				sectionLabel.text = BookLanguageSystem.text_chapter + " " + (BookData.GetChapterIndex(sectionData.parentChapterData)+1)+ ": " + BookLanguageSystem.text_introduction;
			} else {
				// The list index is bumped when there is no introduction, so regular sections
				// always count from 1; for example, the first entry of a chapter 3 without an
				// introduction reads 3.1.
				int index =  sectionData.parentChapterData.sections.IndexOf(sectionData);
				if (!sectionData.parentChapterData.hasIntroduction) index++;
				string label = sectionData.title;
				sectionLabel.text = (BookData.GetChapterIndex(sectionData.parentChapterData)+1) + "." + index + " "  + label;
			}
		}
	}
}
