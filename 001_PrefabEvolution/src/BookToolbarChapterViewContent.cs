/*
 * Chapter toolbar panel: close hides the toolbar, and each Show resets the table-of-contents
 * title.
 */
using UnityEngine;

public class BookToolbarChapterViewContent : BookToolbarContent {
	
	
	public CoreUITextSetter titleTextSetter;
	
	public void CloseButtonClick() {
		BookToolbar.Hide();
	}
	
	public override void Show() {
		base.Show();
		titleTextSetter.text = BookLanguageSystem.text_tableOfContents;
	}
}
