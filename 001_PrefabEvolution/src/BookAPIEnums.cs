using UnityEngine;

// --- types of values ---------------------------------------------------------------------

/** content type categories, use for statistic purposes and event filtering */
public enum BookContentType {
	NONE,
	ALL,
	TEXT,
	BOX,
	PICTURE,
	SCENE3D,
	VIDEO,
	BUTTON,
	SLIDER,
	SWITCH,
}

/** attribut type addressing specic font definitions in BookFonts */
public enum BookFontType {
	MAIN_TEXT = 0,
	HEADLINE = 1,
	CELL_CONTENT_DESCRIPTION = 2,
	CONTENT_DESCRIPTION_TOP = 3,
	CONTENT_DESCRIPTION_BOTTOM = 4,
	TOOLBAR_TITLE = 5,
	CHAPTER_HEAD_LABEL = 6,
	CHAPTER_HEAD_TITLE = 7,
	CHAPTER_SECTION_LIST = 8,
	SECTION_HEAD_LABEL = 9,
	SECTION_HEAD_TITLE = 10,
	PAGE_NUMBER = 11
}

/** attribut type to handle different information types in BookMediaFile */
public enum BookMediaFileType {
	PICTURE,
	VIDEO,
	SCENE3D,
	PAGE_THUMB
}

/** attribut type to set the desired scaling algorithm when interpolating picture data to various sizes */
public enum BookContentScaleMode {
	Envelope,
	Fit
}

/** attribut type to determine the handling of scaled out textures per scaling mode when interpolating textures to various sizes */
public enum BookVideoContentScalingMode {
	None,
	AspectFit,
	AspectFill,
	Fill
}

/** attribut type to determine the handling of input events on running video content */
public enum BookVideoContentControlMode {
	Full,
	Minimal,
	CancelOnInput,
	Hidden
}

/** attribut type specifing book navigation events to consider for BookAPI.OnNavigation callbacks */
public enum BookEventType {
	OPEN_URL,
	TRIGGER_3D_EVENT,
	GOTO_PAGE
}

/** attribut type for the state of animated book state controls, use to altering behaviour in callbacks accessed via BookAPI */
public enum BookView {
	/// <summary>
	/// Explicit values keep the numbering stable when members are added.
	/// </summary>
	Unknown = 0,
	ChapterView = 1,
	PageView = 2,
	Inner_Content = 3,
	Sketch = 4,
	Marking = 5
}
