/*
 * Static layout settings for the book UI: paddings, drag and spring thresholds, blend speeds,
 * colors and font choices. Init must run before SetUILabelFont, because it loads the fonts and, on
 * mobile, sets the physical font size factor from screen DPI. SetUILabelFont maps each font type
 * to a base size and spacing scaled by textSizeMultiplier, then clamps the size to a DPI-based
 * minimum and, on mobile, a maximum.
 */
using UnityEngine;

public class BookLayout {
    public static Color normalTextColor = new Color(0.2f, 0.2f, 0.2f, 1);
    /// <summary>
    /// NGUI inline color tag with the same gray as normalTextColor: hex 34 is 52, and 52/255 is
    /// about 0.2.
    /// </summary>
    public static string textColor = "[343434]";

    public static string contentTypeNameColor = "999999";

	public static int scrollingTextFieldFadeHeight = 100;
	public static int scrollingTextFieldFadeDistance = 20;

	public static int mainCellPaddingTop = 50;
	public static int mainCellPaddingLeft = 50;
	public static int mainCellPaddingRight = 50;
	public static int mainCellPaddingBottom = 50;
	public static int cellPadding = 10;

    public static int contentDescriptionPadding = 10;

	public static float zoomSwitchOvershootSpring = 1.75f;
	public static float zoomSwitchSpeed = 2f;
	public static float zoomSwitchThresholdToFullscreen = 0.2f;
	public static float zoomSwitchThresholdFromFullscreen = 0.15f;
	public static int zoomShadowSize = 24;

	public static float dragThreshold = 10f;
	public static float pageDragSpringStrength = 2f;
	public static float quickSwipeTreshold = 0.1f;
	public static float relativeDrawSwitchTreshold = 0.25f;
    public static int pageDragSpringType = 10;

    public static int headLineSize = 0;

    public static float pageThumbScale = 0.16f;
    public static float textSizeMultiplier = 1;

    public static float chapterSelectionPanelSize = 0.075f;

    public static float pageChangeSpringStrength = 16;

    public static float relativeToolbarHeight = 0.06f;
    public static float toolbarBlendSpeed = 4f;

    public static float contentDescriptionBlendSpeed = 6f;

    /// <summary>
    /// -1 means no maximum; Init sets a maximum only on mobile devices that report a DPI.
    /// </summary>
    private static float maxPhysicalFontSize = -1f;
    private static Font font_verdana_normal;
    private static Font font_verdana_bold;
    private static Font font_verdana_italic;
    private static Font font_verdana_bold_italic;
    public static Texture2D whiteSpace;

    public static void SetDefaultRenderSettings() {
        RenderSettings.ambientLight = new Color(0.33f, 0.33f, 0.33f, 1);
        RenderSettings.fog = false;
        RenderSettings.skybox = null;
    }

    /// <summary>
    /// Applies the global multiplier scaled by strechfactor: a factor of 1 applies it fully and 0
    /// ignores it. Example: multiplier 1.5 and factor 0.4 give 0.5 * 0.4 + 1 = 1.2.
    /// </summary>
    private static float TextSizeFactor(float strechfactor) {
        return (textSizeMultiplier - 1) * strechfactor + 1;
    }

    public static void SetUILabelFont(UILabel uiLabel, BookFontType type) {
        Font fontToSet = font_verdana_normal;
        // These defaults apply when the type matches no case: the normal font at size 20 with no
        // spacing.
        float fontSizeToSet = 20;
        Vector2 spacingToSet = Vector2.zero;

        switch (type) {
            case BookFontType.MAIN_TEXT:
                fontSizeToSet = 16 * TextSizeFactor(1);
                spacingToSet = new Vector2(0, 6) * TextSizeFactor(1);
                fontToSet = font_verdana_normal;
                break;
            case BookFontType.HEADLINE:
                fontSizeToSet = 25 * TextSizeFactor(1);
                spacingToSet = new Vector2(0, 0) * TextSizeFactor(1);
                fontToSet = font_verdana_bold;
                break;
            case BookFontType.CELL_CONTENT_DESCRIPTION:
                fontSizeToSet = 14 * TextSizeFactor(1);
                spacingToSet = new Vector2(0, 4) * TextSizeFactor(1);
                fontToSet = font_verdana_italic;
                break;
            case BookFontType.CONTENT_DESCRIPTION_TOP:
                fontSizeToSet = 16 * TextSizeFactor(1);
                spacingToSet = new Vector2(0, 0) * TextSizeFactor(1);
                fontToSet = font_verdana_normal;
                break;
            case BookFontType.CONTENT_DESCRIPTION_BOTTOM:
                fontSizeToSet = 16 * TextSizeFactor(1);
                spacingToSet = new Vector2(0, 0) * TextSizeFactor(1);
                fontToSet = font_verdana_normal;
                break;
            case BookFontType.TOOLBAR_TITLE:
                fontSizeToSet = 20 * TextSizeFactor(1);
                spacingToSet = new Vector2(0, 0) * TextSizeFactor(1);
                fontToSet = font_verdana_bold;
                break;
            case BookFontType.CHAPTER_HEAD_LABEL:
                fontSizeToSet = 20 * TextSizeFactor(1);
                spacingToSet = new Vector2(0f, 0f) * TextSizeFactor(1);
                fontToSet = font_verdana_bold;
                break;
            case BookFontType.CHAPTER_HEAD_TITLE:
                // Large titles use a factor of 0.4, so they grow less with the multiplier than
                // body text does.
                fontSizeToSet = 65 * TextSizeFactor(0.4f);
                spacingToSet = new Vector2(0f, 0f) * TextSizeFactor(0.4f);
                fontToSet = font_verdana_bold;
                break;
            case BookFontType.CHAPTER_SECTION_LIST:
                fontSizeToSet = 19 * TextSizeFactor(1);
                spacingToSet = new Vector2(0f, 0f) * TextSizeFactor(1);
                fontToSet = font_verdana_normal;
                break;
            case BookFontType.SECTION_HEAD_LABEL:
                fontSizeToSet = 16 * TextSizeFactor(1);
                spacingToSet = new Vector2(1f, 4f) * TextSizeFactor(1);
                fontToSet = font_verdana_bold;
                break;
            case BookFontType.SECTION_HEAD_TITLE:
                fontSizeToSet = 36 * TextSizeFactor(0.4f);
                spacingToSet = new Vector2(0f, 1f) * TextSizeFactor(0.4f);
                fontToSet = font_verdana_bold;
                break;
            case BookFontType.PAGE_NUMBER:
                fontSizeToSet = 16 * TextSizeFactor(0.6f);
                // Page number spacing is not scaled by the multiplier.
                spacingToSet = new Vector2(0f, 8f);
                fontToSet = font_verdana_normal;
                break;
        }

        // The minimum is the main text size times the DPI factor. On desktop the factor is 1, so
        // any type below 16 is raised to 16. At 320 dpi the factor is 0.8, so the minimum at
        // multiplier 1 is 12.8, which the int cast below turns into 12.
        float minPhysicalFontSize = 16 * TextSizeFactor(1) * physicalFontSizeFactor;
        if (fontSizeToSet < minPhysicalFontSize) {
            fontSizeToSet = minPhysicalFontSize;
        }

        // The mobile maximum is 30 times the factor, which is 24 at 320 dpi. It is applied after
        // the minimum, so it takes precedence if the two cross.
        if (maxPhysicalFontSize != -1) {
            fontSizeToSet = Mathf.Min(fontSizeToSet, maxPhysicalFontSize);
        }

        uiLabel.trueTypeFont = fontToSet;
        // The int casts truncate size and spacing toward zero.
        uiLabel.fontSize = (int)fontSizeToSet;
        uiLabel.spacingX = (int)spacingToSet.x;
        uiLabel.spacingY = (int)spacingToSet.y;
    }

    /// <summary>
    /// Chapter opener thumbnails are 12.5 percent larger than page thumbnails: 0.18 at the default
    /// scale.
    /// </summary>
    public static float chapterOpenerThumbScale { get { return pageThumbScale * 1.125f; } }
    /// <summary>
    /// Line spacing grows with the multiplier: it is 1.1 at multiplier 1.
    /// </summary>
    public static float sectionLabelLineSpacing { get { return 0.6f + 0.5f * textSizeMultiplier; } }

    private static float physicalFontSizeFactor;
    public static float physicalMinimumInteractionElementSize;

    public static void Init() {
        whiteSpace = (Texture2D) ResourceSupplier.LoadTexture2D("book_static/whitespace");
        font_verdana_normal = ResourceSupplier.LoadResource("book_static/fonts/Verdana", typeof (Font)) as Font;
        font_verdana_bold = ResourceSupplier.LoadResource("book_static/fonts/Verdana Bold", typeof (Font)) as Font;
        font_verdana_italic = ResourceSupplier.LoadResource("book_static/fonts/Verdana Italic", typeof (Font)) as Font;
        SetDefaultRenderSettings();
        // Screen.dpi returns 0 when the DPI is unknown, so such devices fall back to a factor of 1
        // and get no maximum.
        if (CoreBase.isMobile && Screen.dpi > 0) {
            physicalFontSizeFactor = 0.0025f * Screen.dpi;
            maxPhysicalFontSize = physicalFontSizeFactor * 30;
        } else {
            physicalFontSizeFactor = 1;
        }
        // The minimum touch size is 45 units at factor 1 and 36 units at 320 dpi.
        physicalMinimumInteractionElementSize = physicalFontSizeFactor * 45;
    }
}
