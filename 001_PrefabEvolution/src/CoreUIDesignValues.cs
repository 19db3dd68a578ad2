/*
 * Holds one set of UI sprites, one public field per visual element, and offers two operations on
 * the set. Combine merges another set into this one field by field, copying a sprite only when the
 * source has one and replacing an existing sprite only when asked. GetSprite maps a
 * CoreUISpriteType value to the matching field, so callers can look up a sprite by kind instead of
 * by field name. Both methods list every field by hand, so a new sprite needs a field, a Combine
 * block and a GetSprite case.
 */
using System;
using UnityEngine;

/// <summary>
/// Serializable so Unity saves these public Sprite fields when an instance is a field of a
/// serialized component or asset. Any field left unassigned stays null.
/// </summary>
[System.Serializable]
public class CoreUIDesignValues {

	/// <summary>
	/// Sprites for the infobox window body. Each stays null until it is assigned or filled in by
	/// Combine.
	/// </summary>
	public Sprite	infoboxBG;
	public Sprite	infoboxTitlebarBG;
	public Sprite	infoboxPanelBG;
	public Sprite	infoboxResizer;
	public Sprite	infoboxButtonClose;

	/// <summary>
	/// Each toggle button has a paired Un- sprite, and each sprite is looked up through its own
	/// CoreUISpriteType value.
	/// </summary>
	public Sprite	infoboxButtonMaximize;
	public Sprite	infoboxButtonUnMaximize;
	public Sprite	infoboxButtonMinimize;
	public Sprite	infoboxButtonUnMinimize;

	public Sprite	scrollbarBG;
	public Sprite	scrollbarHandle;

	public Sprite	markerTextBG;
	public Sprite	markerPointer;
	public Sprite	markerHead;

	/// <summary>
	/// Button sprites for three states, looked up separately by BUTTON_DEFAULT, BUTTON_HIGHLIGHTED
	/// and BUTTON_ACTIVE.
	/// </summary>
	public Sprite	buttonDefault;
	public Sprite	buttonHighlighted;
	public Sprite	buttonActive;

	public Sprite	checkmarkChecked;
	/// <summary>
	/// GetSprite returns this field for CHECKMARK_UNCHECKED, so renaming it means updating Combine
	/// and GetSprite as well.
	/// </summary>
	public Sprite	ckeckmarkUnChecked;

	public Sprite	iconFastForward;
	public Sprite	iconHelp;
	public Sprite	iconInfo;
	public Sprite	iconLayout;
	public Sprite	iconMail;
	public Sprite	iconMarkerHidden;
	public Sprite	iconMarkerShown;
	public Sprite	iconNews;
	public Sprite	iconPause;
	public Sprite	iconPlay;
	public Sprite	iconReset;
	public Sprite	iconSceneSelection;
	public Sprite	iconSettings;
	public Sprite	iconShare;
	public Sprite	iconSoundOff;
	public Sprite	iconSoundOn;
	public Sprite	iconBack;

	/// <summary>
	/// Merges vals into this instance. For each field, a non-null sprite in vals is taken when this
	/// field is null, or in every case when overwrite is true. A null in vals never clears a field
	/// here. Example for iconPlay: this holds A and vals holds B, so overwrite false keeps A and
	/// overwrite true gives B. If vals holds null, A stays either way. If this holds null, B is
	/// taken either way. vals must not be null, since its first field is read unguarded. Only
	/// references are assigned, so both instances then point at the same Sprite objects.
	/// </summary>
	public void Combine(CoreUIDesignValues vals, bool overwrite) {
		// The != null test uses UnityEngine.Object equality, so a destroyed sprite in vals counts
		// as missing and is skipped, and a destroyed one here counts as empty.
		if (vals.infoboxBG != null) {
			if (this.infoboxBG == null || overwrite) {
				this.infoboxBG = vals.infoboxBG;
			}
		}
		if (vals.infoboxTitlebarBG != null) {
			if (this.infoboxTitlebarBG == null || overwrite) {
				this.infoboxTitlebarBG = vals.infoboxTitlebarBG;
			}
		}
		if (vals.infoboxPanelBG != null) {
			if (this.infoboxPanelBG == null || overwrite) {
				this.infoboxPanelBG = vals.infoboxPanelBG;
			}
		}
		if (vals.infoboxResizer != null) {
			if (this.infoboxResizer == null || overwrite) {
				this.infoboxResizer = vals.infoboxResizer;
			}
		}
		if (vals.infoboxButtonClose != null) {
			if (this.infoboxButtonClose == null || overwrite) {
				this.infoboxButtonClose = vals.infoboxButtonClose;
			}
		}
		
		if (vals.infoboxButtonMaximize != null) {
			if (this.infoboxButtonMaximize == null || overwrite) {
				this.infoboxButtonMaximize = vals.infoboxButtonMaximize;
			}
		}
		if (vals.infoboxButtonUnMaximize != null) {
			if (this.infoboxButtonUnMaximize == null || overwrite) {
				this.infoboxButtonUnMaximize = vals.infoboxButtonUnMaximize;
			}
		}
		if (vals.infoboxButtonMinimize != null) {
			if (this.infoboxButtonMinimize == null || overwrite) {
				this.infoboxButtonMinimize = vals.infoboxButtonMinimize;
			}
		}
		if (vals.infoboxButtonUnMinimize != null) {
			if (this.infoboxButtonUnMinimize == null || overwrite) {
				this.infoboxButtonUnMinimize = vals.infoboxButtonUnMinimize;
			}
		}

		if (vals.scrollbarBG != null) {
			if (this.scrollbarBG == null || overwrite) {
				this.scrollbarBG = vals.scrollbarBG;
			}
		}
		if (vals.scrollbarHandle != null) {
			if (this.scrollbarHandle == null || overwrite) {
				this.scrollbarHandle = vals.scrollbarHandle;
			}
		}
		if (vals.markerTextBG != null) {
			if (this.markerTextBG == null || overwrite) {
				this.markerTextBG = vals.markerTextBG;
			}
		}
		if (vals.markerPointer != null) {
			if (this.markerPointer == null || overwrite) {
				this.markerPointer = vals.markerPointer;
			}
		}
		if (vals.markerHead != null) {
			if (this.markerHead == null || overwrite) {
				this.markerHead = vals.markerHead;
			}
		}

		if (vals.buttonDefault != null) {
			if (this.buttonDefault == null || overwrite) {
				this.buttonDefault = vals.buttonDefault;
			}
		}
		if (vals.buttonHighlighted != null) {
			if (this.buttonHighlighted == null || overwrite) {
				this.buttonHighlighted = vals.buttonHighlighted;
			}
		}
		if (vals.buttonActive != null) {
			if (this.buttonActive == null || overwrite) {
				this.buttonActive = vals.buttonActive;
			}
		}

		if (vals.checkmarkChecked != null) {
			if (this.checkmarkChecked == null || overwrite) {
				this.checkmarkChecked = vals.checkmarkChecked;
			}
		}
		if (vals.ckeckmarkUnChecked != null) {
			if (this.ckeckmarkUnChecked == null || overwrite) {
				this.ckeckmarkUnChecked = vals.ckeckmarkUnChecked;
			}
		}

		// The icon blocks follow the same two-step rule. Their order does not matter, since each
		// field is handled on its own.
		if (vals.iconFastForward != null) {
			if (this.iconFastForward == null || overwrite) {
				this.iconFastForward = vals.iconFastForward;
			}
		}
		if (vals.iconHelp != null) {
			if (this.iconHelp == null || overwrite) {
				this.iconHelp = vals.iconHelp;
			}
		}
		if (vals.iconInfo != null) {
			if (this.iconInfo == null || overwrite) {
				this.iconInfo = vals.iconInfo;
			}
		}
		if (vals.iconLayout != null) {
			if (this.iconLayout == null || overwrite) {
				this.iconLayout = vals.iconLayout;
			}
		}
		if (vals.iconMail != null) {
			if (this.iconMail == null || overwrite) {
				this.iconMail = vals.iconMail;
			}
		}
		if (vals.iconMarkerHidden != null) {
			if (this.iconMarkerHidden == null || overwrite) {
				this.iconMarkerHidden = vals.iconMarkerHidden;
			}
		}
		if (vals.iconMarkerShown != null) {
			if (this.iconMarkerShown == null || overwrite) {
				this.iconMarkerShown = vals.iconMarkerShown;
			}
		}
		if (vals.iconNews != null) {
			if (this.iconNews == null || overwrite) {
				this.iconNews = vals.iconNews;
			}
		}
		if (vals.iconPause != null) {
			if (this.iconPause == null || overwrite) {
				this.iconPause = vals.iconPause;
			}
		}
		if (vals.iconPlay != null) {
			if (this.iconPlay == null || overwrite) {
				this.iconPlay = vals.iconPlay;
			}
		}
		if (vals.iconReset != null) {
			if (this.iconReset == null || overwrite) {
				this.iconReset = vals.iconReset;
			}
		}
		if (vals.iconSceneSelection != null) {
			if (this.iconSceneSelection == null || overwrite) {
				this.iconSceneSelection = vals.iconSceneSelection;
			}
		}
		if (vals.iconSettings != null) {
			if (this.iconSettings == null || overwrite) {
				this.iconSettings = vals.iconSettings;
			}
		}
		if (vals.iconShare != null) {
			if (this.iconShare == null || overwrite) {
				this.iconShare = vals.iconShare;
			}
		}
		if (vals.iconSoundOff != null) {
			if (this.iconSoundOff == null || overwrite) {
				this.iconSoundOff = vals.iconSoundOff;
			}
		}
		if (vals.iconSoundOn != null) {
			if (this.iconSoundOn == null || overwrite) {
				this.iconSoundOn = vals.iconSoundOn;
			}
		}
		if (vals.iconBack != null) {
			if (this.iconBack == null || overwrite) {
				this.iconBack = vals.iconBack;
			}
		}
	}

	/// <summary>
	/// Returns the sprite stored for type, or null when that field is unassigned or type matches no
	/// case below. The lookup reads the current field, so the result reflects any earlier Combine.
	/// </summary>
	public Sprite GetSprite(CoreUISpriteType type) {
		// Starting at null gives the result for an enum value with no case, such as an integer
		// cast to CoreUISpriteType that names no member.
		Sprite ret = null;

		// Each case copies one field into ret and breaks. The minimize cases come before the
		// maximize ones, which does not change any result.
		switch(type) {
		case CoreUISpriteType.INFOBOX_BG:
			ret = this.infoboxBG;
			break;
		case CoreUISpriteType.INFOBOX_TITLE_BG:
			ret = this.infoboxTitlebarBG;
			break;
		case CoreUISpriteType.INFOBOX_PANEL_BG:
			ret = this.infoboxPanelBG;
			break;
		case CoreUISpriteType.INFOBOX_RESIZER:
			ret = this.infoboxResizer;
			break;
		case CoreUISpriteType.INFOBOX_BUTTON_CLOSE:
			ret = this.infoboxButtonClose;
			break;
		case CoreUISpriteType.INFOBOX_BUTTON_MINIMIZE:
			ret = this.infoboxButtonMinimize;
			break;
		case CoreUISpriteType.INFOBOX_BUTTON_UNMINIMIZE:
			ret = this.infoboxButtonUnMinimize;
			break;
		case CoreUISpriteType.INFOBOX_BUTTON_MAXIMIZE:
			ret = this.infoboxButtonMaximize;
			break;
		case CoreUISpriteType.INFOBOX_BUTTON_UNMAXIMIZE:
			ret = this.infoboxButtonUnMaximize;
			break;
		case CoreUISpriteType.SCROLLBAR_BG:
			ret = this.scrollbarBG;
			break;
		case CoreUISpriteType.SCROLLBAR_HANDLE:
			ret = this.scrollbarHandle;
			break;
		case CoreUISpriteType.MARKER_TEXT_BG:
			ret = this.markerTextBG;
			break;
		case CoreUISpriteType.MARKER_POINTER:
			ret = this.markerPointer;
			break;
		case CoreUISpriteType.MARKER_HEAD:
			ret = this.markerHead;
			break;
		case CoreUISpriteType.BUTTON_DEFAULT:
			ret = this.buttonDefault;
			break;
		case CoreUISpriteType.BUTTON_HIGHLIGHTED:
			ret = this.buttonHighlighted;
			break;
		case CoreUISpriteType.BUTTON_ACTIVE:
			ret = this.buttonActive;
			break;
		case CoreUISpriteType.CHECKMARK_CHECKED:
			ret = this.checkmarkChecked;
			break;
		case CoreUISpriteType.CHECKMARK_UNCHECKED:
			ret = this.ckeckmarkUnChecked;
			break;
		case CoreUISpriteType.ICON_FASTFORWARD:
			ret = this.iconFastForward;
			break;
		case CoreUISpriteType.ICON_HELP:
			ret = this.iconHelp;
			break;
		case CoreUISpriteType.ICON_INFO:
			ret = this.iconInfo;
			break;
		case CoreUISpriteType.ICON_LAYOUT:
			ret = this.iconLayout;
			break;
		case CoreUISpriteType.ICON_MAIL:
			ret = this.iconMail;
			break;
		case CoreUISpriteType.ICON_MARKER_HIDDEN:
			ret = this.iconMarkerHidden;
			break;
		case CoreUISpriteType.ICON_MARKER_SHOWN:
			ret = this.iconMarkerShown;
			break;
		case CoreUISpriteType.ICON_NEWS:
			ret = this.iconNews;
			break;
		case CoreUISpriteType.ICON_PAUSE:
			ret = this.iconPause;
			break;
		case CoreUISpriteType.ICON_PLAY:
			ret = this.iconPlay;
			break;
		case CoreUISpriteType.ICON_RESET:
			ret = this.iconReset;
			break;
		case CoreUISpriteType.ICON_SCENE_SELECTION:
			ret = this.iconSceneSelection;
			break;
		case CoreUISpriteType.ICON_SETTINGS:
			ret = this.iconSettings;
			break;
		case CoreUISpriteType.ICON_SHARE:
			ret = this.iconShare;
			break;
		case CoreUISpriteType.ICON_SOUND_OFF:
			ret = this.iconSoundOff;
			break;
		case CoreUISpriteType.ICON_SOUND_ON:
			ret = this.iconSoundOn;
			break;
		case CoreUISpriteType.ICON_BACK:
			ret = this.iconBack;
			break;
		}
		
		return ret;
	}
}
