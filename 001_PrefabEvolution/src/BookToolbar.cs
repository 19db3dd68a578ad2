/*
 * Slides a top toolbar in and out and swaps which of four content panels it shows. The static
 * methods act through the instance set in Awake, so they must not run before it. Show and the Hide
 * overloads only flip isHidden; Update then moves showingPercent toward 0 or 1 at
 * toolbarBlendSpeed per real second and positions the panel from it. Once fully hidden, Update
 * applies any content queued by Hide(BookView) and deactivates the panel objects. Start picks
 * chapter content before calling Show, because Show uses currentContent.
 */
using UnityEngine;
using UnityEngine.UI;

public class BookToolbar : MonoBehaviour {
	
	public static BookToolbar instance;
	
	/// <summary>
	/// Starts true so that the first Show call, made from Start, passes its check and activates the
	/// panels.
	/// </summary>
	private static bool isHidden = true;
	
	public static BookToolbarContent currentContent;
	
	public UIPanel topPanelRepresentative;
	public GameObject topPanel;
	public CoreUILayoutSetter topPanelLayoutSetter;
	
	public BookToolbarChapterViewContent chapterViewContent;
	public BookToolbarPageViewContent pageViewContent;
	public BookToolbarSketchContent sketchContent;
	public BookToolbarMarkingContent markingContent;
	
	private static float showingPercent = 0; // 0 = hidden, 1 = fully visible
	/// <summary>
	/// Content to switch to once hiding finishes; Unknown means nothing is queued.
	/// </summary>
	private static BookView contentAfterHiding = BookView.Unknown;
	
	public static void SetContent(BookView newContentType) {
		// While a hide is still animating, asking again for the content already queued does
		// nothing, and the swap is left to Update.
		if (isHidden && showingPercent > 0 && newContentType == contentAfterHiding) {
			return;
		}
		
		instance.pageViewContent.Hide();
		instance.chapterViewContent.Hide();
		instance.sketchContent.Hide();
		instance.markingContent.Hide();
		
		// Any other value, such as Unknown, leaves currentContent as it was, so the previous panel
		// is shown again after all four were hidden.
		switch(newContentType) {
			case BookView.PageView: currentContent = instance.pageViewContent; break;
			case BookView.ChapterView: currentContent = instance.chapterViewContent; break;
			case BookView.Sketch: currentContent = instance.sketchContent; break;
			case BookView.Marking: currentContent = instance.markingContent; break;
		}
		
		currentContent.Show();
	}
	
	public static void Hide(bool animated = true) {
		contentAfterHiding = BookView.Unknown;
		
		isHidden = true;
		// Without animation the slide jumps straight to 0, so the next Update deactivates the
		// panels at once.
		if (!animated) showingPercent = 0;
	}
	
	/// <summary>
	/// The parameter shadows the static field, hence the class-qualified assignment. A visible
	/// toolbar queues the content and starts hiding. An already hidden toolbar swaps content right
	/// away.
	/// </summary>
	public static void Hide(BookView contentAfterHiding) {
		if (!isHidden) {
			BookToolbar.contentAfterHiding = contentAfterHiding;
			isHidden = true;
		} else {
			SetContent(contentAfterHiding);
		}
	}
	
	public static void Show() {
		// In edit mode the toolbar stays hidden, but the current content is still shown below.
		if (isHidden && !BookControl.editMode) {
			isHidden = false;
			instance.topPanel.SetActive(true);
			instance.topPanelRepresentative.gameObject.SetActive(true);
		}
		
		currentContent.Show();
	} 
	
	public static void Switch() {
		if (isHidden) {
			Show();
		} else {
			// Only chapter and page views let this toggle hide the toolbar; in other views it
			// stays up.
			switch (BookControl.currentView) {
			   case BookView.ChapterView:
			   case BookView.PageView:
				Hide(true);
				break;
			}
		}
	}
	
	void Awake() {
		instance = this;
		topPanel.SetActive(false);
	}
	
	void Start() {
		SetContent(BookView.ChapterView);
		Show();
	}
	
	public void Update() {
		if (isHidden) {
			// Unscaled time keeps the slide speed the same in real time.
			showingPercent = Mathf.Max(0, showingPercent - Time.unscaledDeltaTime * BookLayout.toolbarBlendSpeed);
			if (showingPercent == 0) {
				if (contentAfterHiding != BookView.Unknown) {
					SetContent(contentAfterHiding);
					contentAfterHiding = BookView.Unknown;
				}
				
				topPanel.SetActive(false);
				topPanelRepresentative.gameObject.SetActive(false);
			}
		} else {
			showingPercent = Mathf.Min(1, showingPercent + Time.unscaledDeltaTime * BookLayout.toolbarBlendSpeed);
		}
		// The curve input runs from 0 when fully shown to 1 when hidden, and the result is scaled
		// by the panel's height multiplier.
		topPanelLayoutSetter.rectTransformOffsetTopMulti = -topPanelLayoutSetter.heightMulti * Transition.Calc(2, 2, 1-showingPercent);
		
		// Places the representative panel's bottom edge at the toolbar's lower edge: a 100-pixel
		// toolbar on a 1000-pixel screen gives 0.9.
		topPanelRepresentative.bottomAnchor.relative = 1 - (topPanelLayoutSetter.transform as RectTransform).rect.height / Screen.height;
	}
}
