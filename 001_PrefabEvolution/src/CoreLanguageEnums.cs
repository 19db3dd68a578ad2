/*
 * Defines the ICoreLanguageTermUser interface and the language enums. CoreLanguageID uses explicit
 * numbers, with -1 for undefined and 999 for ALL, outside the 0 to 14 range.
 */
using UnityEngine;

public interface ICoreLanguageTermUser {
	void ReloadTerm();
}

public enum CoreLanguageID {
	undefined = -1,
	U = 0, // union
	EN = 1,
	DE = 2,
	GR = 3,
	IT = 4,
	ES = 5,
	FR = 6,
	NL = 7,
	UA = 8,
	PL = 9,
	HU = 10,
	RO = 11,
	A = 12,
	RU = 13,
	TR = 14,
	ALL = 999
}

public enum CoreLanguageParagraphType {
	TEXT,
	HEADLINE,
	PICTURE,
	WEB_LINK,
	LIST_ELEMENT,
	EVENT_LINK,
	EVENT_BUTTON,
	EVENT_ICON
}

public enum CoreLanguageEditorPanelEntryType {
	Package,
	Article,
	Paragraph,
	Text
}
