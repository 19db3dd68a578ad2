/*
 * Toolbar panel for book pages that shows the current chapter title and offers close, sketch and
 * marking buttons, each disabled while the page moves.
 */
using UnityEngine;
using UnityEngine.UI;

public class BookToolbarPageViewContent : BookToolbarContent
{
	/// <summary>
	/// Shared by all instances and pushed to the title in Update every frame. A null chapter keeps
	/// the previous title.
	/// </summary>
	static string chapterTitle;
	
	public static void SetChapterTitle(BookChapterData chapterData) {
		if (chapterData != null) {
			// IndexOf gives -1 for a chapter not in the list, which prints chapter 0. The chapter
			// at index 2 prints as 3.
			int chapterIndex = BookData.instance.chapters.IndexOf(chapterData)+1;
			chapterTitle = BookLanguageSystem.text_chapter + " " + chapterIndex + ": " + chapterData.title;
		}
	}
	
	public CoreUITextSetter titleTextSetter;
	public Button closeButton;
	public Button sketchButton;
	public Button markingButton;
	
	public void CloseButtonClick() {
		BookToolbar.Hide(BookView.ChapterView);
		// Hiding first queues chapter content, so the toolbar shows it once the slide-out ends.
		BookPageView.activePage.GoBackToChapterView(true);
	}
	
	public void SketchButtonClick() {
		BookControl.SetView(BookView.Sketch, -1, -1);
	}
	
	public void MarkingButtonClick() {
		// Only swaps the toolbar content; the book view itself is not changed here.
		BookToolbar.SetContent(BookView.Marking);
	}
	
	public override void Show() {
		base.Show();
	}
	
	void Update() {
		titleTextSetter.text = chapterTitle;
	
		// All three buttons are disabled while IsDragOrSpring reports true.
		closeButton.interactable = !BookPageView.IsDragOrSpring();
		sketchButton.interactable = !BookPageView.IsDragOrSpring();
		markingButton.interactable = !BookPageView.IsDragOrSpring();
	}
}
