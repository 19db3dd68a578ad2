/*
 * Provides one clickable entry in a chapter's section list. Its text is prefix plus the title, or
 * the introduction text for a chapter's first section when the chapter has one. Vertical drags
 * scroll its own view, horizontal drags go to the chapter view, and a click asks the chapter to
 * open the section's opener page.
 */
using UnityEngine;

public class BookSectionLabel : BookInteractionElement
{
	public BookSectionData sectionData;
	public string prefix;
	public UILabel uiLabel;
	public UIScrollView uiScrollView;

	public override void Start ()
	{
		verticalDragNotify = this;
		horizontalDragNotify = BookChapterView.instance;
		base.Start ();

		uiLabel = GetComponent<UILabel>();

		if (sectionData.parentChapterData.hasIntroduction && sectionData.parentChapterData.sections[0] == sectionData) {
			uiLabel.text = prefix + " " + BookLanguageSystem.text_introduction;
		} else {
			uiLabel.text = prefix + " " + sectionData.title;
		}

		BookLayout.SetUILabelFont( uiLabel, BookFontType.CHAPTER_SECTION_LIST );
	}

	public override void Press (bool pressed)
	{
		if (uiScrollView != null)
			uiScrollView.Press (pressed);
	}
	
	public override void Drag (Vector2 delta)
	{
		if (uiScrollView != null)
			uiScrollView.Drag ();
	}

	public override void OnScroll (float delta)
	{
		if (uiScrollView != null)
			uiScrollView.Scroll (delta);
	}
	

	public override void Click ()
	{
		// A section with a null pages list only logs and opens nothing.
		if (sectionData.pages != null){
			sectionData.parentChapterData.instance.OpenPageRequest( sectionData.sectionOpenerPage  );
		} else {
			Debug.Log ("no section");
		}
	}

}
