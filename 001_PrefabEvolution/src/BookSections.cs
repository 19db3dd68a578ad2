/*
 * Builds a chapter's section list by cloning a template label once per section and stacking the
 * clones downward. It also sizes a helper widget to the panel before resetting the scroll view.
 * Update repeats the layout whenever the rect's size drifts by one unit or more.
 */
using UnityEngine;
using System.Collections.Generic;

public class BookSections : BookInteractionElement
{

	public List<BookSectionData> sections;

	public GameObject sectionLabel;

	public UIWidget panelScrollMinimizer;

	BookSectionLabel[] sectionLabels = new BookSectionLabel[0];

	float labelHeight;

	public static bool draggingPossible = true;


	Vector2 lastDimensions;
	
	public void UpdateLabels(BookChapter chapter){
		// The template is active only while it is cloned, so the clones start active and the
		// template stays hidden.
		sectionLabel.SetActive(true);
		for (int i=0; i<sectionLabels.Length; i++) {
			sectionLabels[i].Kill();
			GameObject.Destroy( sectionLabels[i].gameObject );
		}

		if (sections != null) {
			sectionLabels = new BookSectionLabel[sections.Count];
			for (int i=0; i<sections.Count; i++) {
				sectionLabels[i] = GameObject.Instantiate(sectionLabel).GetComponent<BookSectionLabel>();
				sectionLabels[i].sectionData = sections[i];
				// The prefix is chapter.section; without an introduction, numbering starts at 1,
				// so chapter 2 gives 2.1, 2.2 and so on.
				sectionLabels[i].prefix = (BookChapterView.GetChapterIndex(chapter)+1) + "." + (i+(chapter.chapterData.hasIntroduction ? 0 : 1 ));
				sectionLabels[i].transform.parent = sectionLabel.transform.parent;
				sectionLabels[i].transform.localScale = Vector3.one;
			}
		}

		sectionLabel.SetActive(false);
		UpdateLabelPositions();
	}

	public void UpdateLabelPositions(){
		lastDimensions = GetDimensions(uiRect);
		labelHeight = GetDimensions(sectionLabel.GetComponent<UILabel>()).y;



		for (int i=0; i<sectionLabels.Length; i++) {
			// Label i is centred at -(i+0.5) line steps; for example, a 20-unit label with spacing
			// 1.5 puts the second label at y -45.
			sectionLabels[i].transform.localPosition = new Vector3(0, labelHeight * BookLayout.sectionLabelLineSpacing * -(i+0.5f), 0);
		}

		// The widget matches the panel's width and is shorter by the clip softness at the top and
		// bottom.
		panelScrollMinimizer.SetDimensions((int)lastDimensions.x, (int)(lastDimensions.y-uiPanel.clipSoftness.y*2));
		panelScrollMinimizer.transform.localPosition = new Vector3(0, -lastDimensions.y*0.5f+uiPanel.clipSoftness.y, 0);
		GetComponent<UIScrollView>().ResetPosition();
	}
	public override void ResolutionChange (CoreEvent e)
	{
		UpdateLabelPositions();
	}
	
	public override void Update ()
	{
		if (Vector2.Distance(GetDimensions(uiRect), lastDimensions) >= 1)
			UpdateLabelPositions();
	}
	
}
