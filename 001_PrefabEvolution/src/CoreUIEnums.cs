/*
 * UI enums for widget kind, display size, show rule, marker display, sprite slots and button press
 * handling. All are numbered implicitly from 0, so reordering members changes their values.
 * CoreUISpriteType begins with NONE, and CoreUIButtonPressType offers AUTOMATIC besides the click
 * and pointer-down options.
 */
using UnityEngine;

public enum CoreUIWidgetType {
	Unknown,
	Information,
	Control
}

public enum CoreUIWidgetDisplayType {
	Full,
	Medium,
	Minimal,
	Hidden
}

public enum CoreUIWidgetShowType {
	OnlyFull,
	MediumAndFull,
	Always
}

public enum MarkerDisplayType {
	NONE,
	ALL
}

public enum CoreUISpriteType {
	NONE,
	INFOBOX_BG,
	INFOBOX_TITLE_BG,
	INFOBOX_PANEL_BG,
	INFOBOX_RESIZER,
	INFOBOX_BUTTON_CLOSE,
	INFOBOX_BUTTON_MINIMIZE,
	INFOBOX_BUTTON_UNMINIMIZE,
	INFOBOX_BUTTON_MAXIMIZE,
	INFOBOX_BUTTON_UNMAXIMIZE,
	SCROLLBAR_BG,
	SCROLLBAR_HANDLE,
	MARKER_TEXT_BG,
	MARKER_POINTER,
	MARKER_HEAD,
	BUTTON_DEFAULT,
	BUTTON_HIGHLIGHTED,
	BUTTON_ACTIVE,
	CHECKMARK_CHECKED,
	CHECKMARK_UNCHECKED,
	ICON_FASTFORWARD,
	ICON_HELP,
	ICON_INFO,
	ICON_LAYOUT,
	ICON_MAIL,
	ICON_MARKER_HIDDEN,
	ICON_MARKER_SHOWN,
	ICON_NEWS,
	ICON_PAUSE,
	ICON_PLAY,
	ICON_RESET,
	ICON_SCENE_SELECTION,
	ICON_SETTINGS,
	ICON_SHARE,
	ICON_SOUND_OFF,
	ICON_SOUND_ON,
	ICON_BACK
}

public enum CoreUIButtonPressType {
	AUTOMATIC,
	ON_CLICK,
	ON_POINTER_DOWN
}
