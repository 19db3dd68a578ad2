/*
 * Static helpers for NGUI: anchoring one UIRect to another, saving and restoring anchors, mapping
 * widgets, panels and the mouse between pixel and NGUI coordinates, and turning BBCode text into
 * NGUI markup. Every SetAnchors overload ends in one of two full forms, one that sets all four
 * sides and one that sets only the flagged sides. The coordinate helpers scale between pixel space
 * (Screen) and the virtual size held in UIDisplayInfo. The screen-rect helpers return an empty
 * rect when there is no current UICamera.
 */
using UnityEngine;

/// <summary>
/// Provides additional functionality etc.
/// This script is supposed to contain methods applicable in most NGUI projects.
/// </summary>
public class NGUISupplier : MonoBehaviour {
	
	/// <summary>
	/// With resize true, uiRect is stretched over the whole target. With resize false, only the
	/// four anchors are retargeted, and their relative and absolute values are kept.
	/// </summary>
	public static void SetAnchors(UIRect uiRect, UIRect target, bool resize = true) {
		if (resize) {
			// The f suffixes matter: with int literals, overload resolution would pick the
			// absolute-offset version instead.
			SetAnchors(uiRect, target, 0f, 1f, 0f, 1f);
		} else {
			// A null target clears both the transform and the rect of each anchor.
			uiRect.leftAnchor.target = uiRect.rightAnchor.target = uiRect.bottomAnchor.target = uiRect.topAnchor.target = (target!=null?target.transform:null);
			uiRect.leftAnchor.rect = uiRect.rightAnchor.rect = uiRect.bottomAnchor.rect = uiRect.topAnchor.rect = target;
		}
	}
	
	public static void SetAnchors(UIRect uiRect, UIRect target, float relLeft, float relRight, float relBottom, float relTop) {
		SetAnchors(uiRect, target, relLeft, relRight, relBottom, relTop, 0, 0, 0, 0);
	}
	
	/// <summary>
	/// Keeps relative 0,1,0,1, so uiRect fills the target, and adds pixel offsets per side.
	/// </summary>
	public static void SetAnchors(UIRect uiRect, UIRect target, int absLeft, int absRight, int absBottom, int absTop) {
		SetAnchors(uiRect, target, 0, 1, 0, 1, absLeft, absRight, absBottom, absTop);
	}
	
	public static void SetAnchors(UIRect uiRect, UIRect target, float relLeft, float relRight, float relBottom, float relTop, int absLeft, int absRight, int absBottom, int absTop) {
		uiRect.leftAnchor.target = uiRect.rightAnchor.target = uiRect.bottomAnchor.target = uiRect.topAnchor.target = (target != null ? target.transform:null);
		uiRect.leftAnchor.rect = uiRect.rightAnchor.rect = uiRect.bottomAnchor.rect = uiRect.topAnchor.rect = target;
		uiRect.leftAnchor.relative = relLeft;
		uiRect.rightAnchor.relative = relRight;
		uiRect.bottomAnchor.relative = relBottom;
		uiRect.topAnchor.relative = relTop;
		uiRect.leftAnchor.absolute = absLeft;
		uiRect.rightAnchor.absolute = absRight;
		uiRect.bottomAnchor.absolute = absBottom;
		uiRect.topAnchor.absolute = absTop;
	}
	
	public static void SetAnchors(UIRect uiRect, UIRect target, bool left, bool right, bool bottom, bool top, float relLeft, float relRight, float relBottom, float relTop) {
		SetAnchors(uiRect, target, left, right, bottom, top, relLeft, relRight, relBottom, relTop, 0, 0, 0, 0);
	}
	
	public static void SetAnchors(UIRect uiRect, UIRect target, bool left, bool right, bool bottom, bool top, int absLeft, int absRight, int absBottom, int absTop) {
		SetAnchors(uiRect, target, left, right, bottom, top, 0, 1, 0, 1, absLeft, absRight, absBottom, absTop);
	}
	
	/// <summary>
	/// Sides whose flag is false keep their anchor untouched, so one side can be re-anchored alone.
	/// The SetLeft/Right/Bottom/TopAnchor helpers below work this way.
	/// </summary>
	public static void SetAnchors(UIRect uiRect, UIRect target, bool left, bool right, bool bottom, bool top, float relLeft, float relRight, float relBottom, float relTop, int absLeft, int absRight, int absBottom, int absTop) {
		if (left) {
			uiRect.leftAnchor.target = (target != null ? target.transform:null);
			uiRect.leftAnchor.rect = target;
			uiRect.leftAnchor.relative = relLeft;
			uiRect.leftAnchor.absolute = absLeft;
		}
		if (right) {
			uiRect.rightAnchor.target = (target != null ? target.transform:null);
			uiRect.rightAnchor.rect = target;
			uiRect.rightAnchor.relative = relRight;
			uiRect.rightAnchor.absolute = absRight;
		}
		if (bottom) {
			uiRect.bottomAnchor.target = (target != null ? target.transform:null);
			uiRect.bottomAnchor.rect = target;
			uiRect.bottomAnchor.relative = relBottom;
			uiRect.bottomAnchor.absolute = absBottom;
		}
		if (top) {
			uiRect.topAnchor.target = (target != null ? target.transform:null);
			uiRect.topAnchor.rect = target;
			uiRect.topAnchor.relative = relTop;
			uiRect.topAnchor.absolute = absTop;
		}
	}
	
	public static void SetLeftAnchor(UIRect uiRect, UIRect target, float rel, int abs) {
		SetAnchors(uiRect, target, true, false, false, false, rel, 0, 0, 0, abs, 0, 0, 0);
	}
	
	public static void SetRightAnchor(UIRect uiRect, UIRect target, float rel, int abs) {
		SetAnchors(uiRect, target, false, true, false, false, 0, rel, 0, 0, 0, abs, 0, 0);
	}
	
	public static void SetBottomAnchor(UIRect uiRect, UIRect target, float rel, int abs) {
		SetAnchors(uiRect, target, false, false, true, false, 0, 0, rel, 0, 0, 0, abs, 0);
	}
	
	public static void SetTopAnchor(UIRect uiRect, UIRect target, float rel, int abs) {
		SetAnchors(uiRect, target, false, false, false, true, 0, 0, 0, rel, 0, 0, 0, abs);
	}
	
	
	/// <summary>
	/// Viewport coordinates (0 to 1 from the bottom left) are scaled to the virtual size, so the
	/// origin stays at the bottom left. Viewport (0.5, 0.25) on a 1920x1080 virtual screen gives
	/// (960, 270). Without a current camera the result is (-1, -1).
	/// </summary>
	public static Vector2 GetMousePosition() {
		if (UICamera.currentCamera != null) {
			Vector2 v2 = UICamera.currentCamera.ScreenToViewportPoint(Input.mousePosition);
			return new Vector2(v2.x * UIDisplayInfo.screenWidth, v2.y * UIDisplayInfo.screenHeight);
		} else {
			return Vector2.one * -1;
		}
	}
	
	/// <summary>
	/// Captures the anchors in the order left, right, bottom, top; SetAnchorInfo reads the arrays
	/// in that same order, so the two form a save and restore pair.
	/// </summary>
	public static NGUIAnchorInfo GetAnchorInfo(UIRect uiRect) {
		return new NGUIAnchorInfo {
			rects = new UIRect[] {
				uiRect.leftAnchor.rect,
				uiRect.rightAnchor.rect,
				uiRect.bottomAnchor.rect,
				uiRect.topAnchor.rect
			},
			rels = new float[] {
				uiRect.leftAnchor.relative,
				uiRect.rightAnchor.relative,
				uiRect.bottomAnchor.relative,
				uiRect.topAnchor.relative
			}, 
			abs = new int[] {
				uiRect.leftAnchor.absolute,
				uiRect.rightAnchor.absolute,
				uiRect.bottomAnchor.absolute,
				uiRect.topAnchor.absolute
			}
		};
	}
	
	/// <summary>
	/// Each array needs at least four entries. Anchor targets are rebuilt from the stored rects
	/// rather than saved separately.
	/// </summary>
	public static void SetAnchorInfo(UIRect uiRect, NGUIAnchorInfo anchorInfo) {
		uiRect.leftAnchor.rect = anchorInfo.rects[0];
		uiRect.rightAnchor.rect = anchorInfo.rects[1];
		uiRect.bottomAnchor.rect = anchorInfo.rects[2];
		uiRect.topAnchor.rect = anchorInfo.rects[3];
		uiRect.leftAnchor.target = (uiRect.leftAnchor.rect != null ? uiRect.leftAnchor.rect.transform : null);
		uiRect.rightAnchor.target = (uiRect.rightAnchor.rect != null ? uiRect.rightAnchor.rect.transform : null);
		uiRect.bottomAnchor.target = (uiRect.bottomAnchor.rect != null ? uiRect.bottomAnchor.rect.transform : null);
		uiRect.topAnchor.target = (uiRect.topAnchor.rect != null ? uiRect.topAnchor.rect.transform : null);
		uiRect.leftAnchor.relative = anchorInfo.rels[0];
		uiRect.rightAnchor.relative = anchorInfo.rels[1];
		uiRect.bottomAnchor.relative = anchorInfo.rels[2];
		uiRect.topAnchor.relative = anchorInfo.rels[3];
		uiRect.leftAnchor.absolute = anchorInfo.abs[0];
		uiRect.rightAnchor.absolute = anchorInfo.abs[1];
		uiRect.bottomAnchor.absolute = anchorInfo.abs[2];
		uiRect.topAnchor.absolute = anchorInfo.abs[3];
	}
	
	public static Rect GetUIPanelClippedScreenRect(UIPanel uiPanel) {
		if (UICamera.currentCamera == null) return new Rect();
		
		// Panel centre in pixels, plus the clip-region offset converted from NGUI units by Screen
		// size over UIDisplayInfo size.
		Vector3 v1 = UICamera.currentCamera.WorldToScreenPoint(uiPanel.transform.position) + new Vector3((uiPanel.baseClipRegion.x / UIDisplayInfo.screenWidth) * Screen.width, (uiPanel.baseClipRegion.y / UIDisplayInfo.screenHeight) * Screen.height);
		// The clip size is scaled the same way: with a 1000-unit virtual width on a 2000-pixel
		// screen, a clip width of 200 becomes 400 pixels.
		Vector3 v2 = new Vector3((uiPanel.baseClipRegion.z / UIDisplayInfo.screenWidth) * Screen.width, (uiPanel.baseClipRegion.w / UIDisplayInfo.screenHeight) * Screen.height);
		// The clip region is centred on v1, so half the size is subtracted to get the lower-left
		// corner.
		return new Rect(v1.x - v2.x * 0.5f, v1.y - v2.y * 0.5f, v2.x, v2.y);
	}
	
	public static Rect GetScreenRect(Transform transform, bool cropToScreenSize = false) {
		if (UICamera.currentCamera == null) return new Rect();
		
		// The bounds cover the widgets under the transform, and their min and max corners are
		// projected to pixels.
		Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(transform);
		Vector3 vMin = UICamera.currentCamera.WorldToScreenPoint(bounds.min);
		Vector3 vMax = UICamera.currentCamera.WorldToScreenPoint(bounds.max);
		float width = vMax.x - vMin.x;
		float height = vMax.y - vMin.y;
		
		if (cropToScreenSize) {
			// Cropping moves an off-screen lower-left edge to 0 and shortens the size by the same
			// amount: x -50 with width 200 becomes x 0 with width 150.
			if (vMin.x < 0) {
				width += vMin.x;
				vMin.x = 0;
			}
			if (vMin.y < 0) {
				height += vMin.y;
				vMin.y = 0;
			}
			
			// Then the far edges are clipped to the screen size.
			if (vMin.x + width > Screen.width) {
				width = Screen.width - vMin.x;
			}
			if (vMin.y + height > Screen.height) {
				height = Screen.height - vMin.y;
			}
		}
		
		return new Rect(vMin.x, vMin.y, width, height);
	}
	
	public static Rect GetScreenRect(UIRect uiRect) {
		if (UICamera.currentCamera == null) return new Rect();
		
		// Corners 0 and 2 are taken as opposite corners, lower left and upper right.
		Vector3[] corners = uiRect.worldCorners;
		Vector2 leftBottom = UICamera.currentCamera.WorldToScreenPoint(corners[0]);
		Vector2 rightTop = UICamera.currentCamera.WorldToScreenPoint(corners[2]);
		return new Rect(leftBottom.x, leftBottom.y, rightTop.x - leftBottom.x, rightTop.y - leftBottom.y);
	}
	
	public static Camera nGUICamera {
		// The camera of the first UICamera in NGUI's list.
		get { return UICamera.list[0].GetComponent<Camera>(); }
	}
	
	/// <summary>
	/// cleans the text from BBCode tags and converts line endings 
	/// </summary>
	public static bool CleanSingleText(ref string text) {
		// Null is treated as an empty string. The result reports whether cleaning or line-ending
		// conversion changed the text: "[center]Hi[/center]" becomes "Hi" and returns true.
		text = (text == null ? string.Empty : text);
		string oldText = text;
		text = CleanBBCode(text);
		text = StringSupplier.ConvertLineEndingsToEnvironment(text);
		return !text.Equals(oldText);
	}


	public static string CleanBBCode(string text) {
		// Null and empty text are returned as they are.
		if (string.IsNullOrEmpty(text)) return text;
		
		// Alignment tags are removed outright, leaving their content in place.
		string result = text.Replace("[left]", string.Empty);
		result = result.Replace("[/left]", string.Empty);
		result = result.Replace("[center]", string.Empty);
		result = result.Replace("[/center]", string.Empty);
		result = result.Replace("[right]", string.Empty);
		result = result.Replace("[/right]", string.Empty);
		// A colour tag such as [color=#ff0000] becomes NGUI's [ff0000].
		result = result.Replace("[color=#", "[");
		// [-] resets the color to what it was before the color definition
		result = result.Replace("[/color]", "[-]");
		// Strike-through maps to NGUI's [s] tag.
		result = result.Replace("[strike]", "[s]");
		result = result.Replace("[/strike]", "[/s]");
		// font sizes are dropped
		result = result.Replace("[size=1]", string.Empty); // extra small
		result = result.Replace("[size=2]", string.Empty); // small
		result = result.Replace("[size=3]", string.Empty); // default
		result = result.Replace("[size=4]", string.Empty); // medium (default larger)
		result = result.Replace("[size=5]", string.Empty); // large
		result = result.Replace("[size=6]", string.Empty); // xl
		result = result.Replace("[size=7]", string.Empty); // xxl
		result = result.Replace("[size=8]", string.Empty); // xxxl
		result = result.Replace("[size=9]", string.Empty); // xxxxl
		result = result.Replace("[/size]", string.Empty); 
		
		// labels
		result = result.Replace("•    ", "    •  ");
		// These replacements run before the ones for 1 to 9. That order matters because "1.    "
		// and "2.    " are substrings of "11.    " and "12.    ".
		result = result.Replace("10.    ", "    10. ");
		result = result.Replace("11.    ", "    11. ");
		result = result.Replace("12.    ", "    12. ");
		result = result.Replace("1.    ", "    1. ");
		result = result.Replace("2.    ", "    2. ");
		result = result.Replace("3.    ", "    3. ");
		result = result.Replace("4.    ", "    4. ");
		result = result.Replace("5.    ", "    5. ");
		result = result.Replace("6.    ", "    6. ");
		result = result.Replace("7.    ", "    7. ");
		result = result.Replace("8.    ", "    8. ");
		result = result.Replace("9.    ", "    9. ");
		
		return result;
	}
	
}
