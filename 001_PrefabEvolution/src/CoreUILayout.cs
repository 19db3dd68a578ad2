/*
 * Central static store for UI sizing values and shared UI prefabs. On first use, Init reads the
 * saved user font and touch factors from PlayerPrefs and the scaling settings from CoreUIData,
 * computes device-based preferred sizes, loads every prefab reference and then runs UpdateSizes.
 * UpdateSizes derives layoutSize and textSize from the preferred sizes and user factors, then
 * refreshes CoreUIObject layouts and every layout and text setter. Every prefab getter calls Init
 * first, so whichever is read first triggers the whole load, and later calls return at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoreUILayout : MonoBehaviour
{

#region resources
	/// <summary>
	/// Loaded on first access; if the load yields null, the getter tries again on the next access.
	/// </summary>
	private static Texture2D _iconNotFoundTexture = null;
	public static Texture2D iconNotFoundTexture {
		get
		{
			if (_iconNotFoundTexture == null)
			{
				_iconNotFoundTexture = ResourceSupplier.LoadTexture2D("icon_not_found");
			}
			return _iconNotFoundTexture;
		}
	}
	
	private static Texture2D _imageNotFoundTexture = null;
	public static Texture2D imageNotFoundTexture {
		get
		{
			if (_imageNotFoundTexture == null)
			{
				_imageNotFoundTexture = ResourceSupplier.LoadTexture2D("image_not_found");
			}
			return _imageNotFoundTexture;
		}
	}
#endregion
	
	public static float borderPadding = 10f;
	public static float infoboxTransitionDuration = 0.5f;
	public static float closingDuration = 0.25f;
	public static float openingDuration = 0.25f;
	public static float hidingDuration = 0.25f;
	public static float cursorBlinkRate = 2.5f;
	

#region prefabs
	/// <summary>
	/// Backing fields stay null until Init runs. Each getter calls Init, which does nothing after
	/// its first call.
	/// </summary>
	private static GameObject _coreUIMarker = null;
	public static GameObject coreUIMarker
	{
		get {
			Init();
			return _coreUIMarker;
		}
	}
	private static GameObject _coreUIPrivilegeBackground = null;
	public static GameObject coreUIPrivilegeBackground
	{
		get {
			Init();
			return _coreUIPrivilegeBackground;
		}
	}
	
	private static GameObject _coreUITermText = null;
	public static GameObject coreUITermText
	{
		get {
			Init();
			return _coreUITermText;
		}
	}
	private static GameObject _coreUITermHeadline = null;
	public static GameObject coreUITermHeadline
	{
		get {
			Init();
			return _coreUITermHeadline;
		}
	}
	
	private static GameObject _coreUITermPicture = null;
	public static GameObject coreUITermPicture
	{
		get {
			Init();
			return _coreUITermPicture;
		}
	}
	
	private static GameObject _coreUITermWebLink = null;
	public static GameObject coreUITermWebLink
	{
		get {
			Init();
			return _coreUITermWebLink;
		}
	}
	private static GameObject _coreUITermListElement = null;
	public static GameObject coreUITermListElement
	{
		get {
			Init();
			return _coreUITermListElement;
		}
	}
	private static GameObject _coreUITermEventLink = null;
	public static GameObject coreUITermEventLink
	{
		get {
			Init();
			return _coreUITermEventLink;
		}
	}
	private static GameObject _coreUITermEventButton = null;
	public static GameObject coreUITermEventButton
	{
		get {
			Init();
			return _coreUITermEventButton;
		}
	}
	private static GameObject _coreUITermEventIcon = null;
	public static GameObject coreUITermEventIcon
	{
		get {
			Init();
			return _coreUITermEventIcon;
		}
	}
	
	
	private static GameObject _coreUIInfobox = null;
	public static GameObject coreUIInfobox
	{
		get {
			Init();
			return _coreUIInfobox;
		}
	}
	private static GameObject _coreUIQuitInfoboxContent = null;
	public static GameObject coreUIQuitInfoboxContent
	{
		get {
			Init();
			return _coreUIQuitInfoboxContent;
		}
	}
	private static GameObject _coreUISceneSelectionInfoboxContent = null;
	public static GameObject coreUISceneSelectionInfoboxContent
	{
		get {
			Init();
			return _coreUISceneSelectionInfoboxContent;
		}
	}
	
	private static GameObject _coreUIWelcomeInfoboxContent = null;
	public static GameObject coreUIWelcomeInfoboxContent
	{
		get {
			Init();
			return _coreUIWelcomeInfoboxContent;
		}
	}
	
	private static GameObject _coreUINewsInfoboxContent = null;
	public static GameObject coreUINewsInfoboxContent
	{
		get {
			Init();
			return _coreUINewsInfoboxContent;
		}
	}
	private static GameObject _coreUIUpdateInfoboxContent = null;
	public static GameObject coreUIUpdateInfoboxContent
	{
		get {
			Init();
			return _coreUIUpdateInfoboxContent;
		}
	}
	private static GameObject _coreUIMailInfoboxContent = null;
	public static GameObject coreUIMailInfoboxContent
	{
		get {
			Init();
			return _coreUIMailInfoboxContent;
		}
	}
	
	private static GameObject _coreUISceneLayoutInfoboxContent = null;
	public static GameObject coreUISceneLayoutInfoboxContent
	{
		get {
			Init();
			return _coreUISceneLayoutInfoboxContent;
		}
	}
	private static GameObject _coreUIMainInfoboxPanelContent = null;
	public static GameObject coreUIMainInfoboxPanelContent
	{
		get {
			Init();
			return _coreUIMainInfoboxPanelContent;
		}
	}
	private static GameObject _coreUIMainInfoboxContent = null;
	public static GameObject coreUIMainInfoboxContent
	{
		get {
			Init();
			return _coreUIMainInfoboxContent;
		}
	}
	
	
	private static GameObject _coreUILanguageTermContent = null;
	public static GameObject coreUILanguageTermContent
	{
		get {
			Init();
			return _coreUILanguageTermContent;
		}
	}
	
	private static GameObject _coreUIOptionsMenuContent = null;
	public static GameObject coreUIOptionsMenuContent
	{
		get {
			Init();
			return _coreUIOptionsMenuContent;
		}
	}
	private static GameObject _coreUIOptionsMenuButton = null;
	public static GameObject coreUIOptionsMenuButton
	{
		get {
			Init();
			return _coreUIOptionsMenuButton;
		}
	}
	private static GameObject _coreUILinkButton = null;
	public static GameObject coreUILinkButton
	{
		get {
			Init();
			return _coreUILinkButton;
		}
	}
	private static GameObject _coreUITextButton = null;
	public static GameObject coreUITextButton
	{
		get {
			Init();
			return _coreUITextButton;
		}
	}
	private static GameObject _coreUITextButtonHighlighted = null;
	public static GameObject coreUITextButtonHighlighted
	{
		get {
			Init();
			return _coreUITextButtonHighlighted;
		}
	}
#endregion
	
	/// <summary>
	/// Scalers are addressed by index in GetScaledLayoutSize and GetScaledTextSize, so list order
	/// matters. Each one receives the fresh preferred sizes whenever CalculateLayoutAndTextSize
	/// runs.
	/// </summary>
	public static List<CoreUILayoutScaler> layoutScaler = new List<CoreUILayoutScaler>();
	
	/// <summary>
	/// Common multiplier applied by GetFontSize and GetLayoutSize; at 1 it leaves the interpolated
	/// value unchanged.
	/// </summary>
	private static float baseValue = 1f;
	
	/// <summary>
	/// User factors run from 0 to 1, where 0.5 gives exactly the preferred size, lower values move
	/// toward the minimum and higher ones toward the maximum. Saved values are read in Init.
	/// </summary>
	public static float userFontSize = 0.5f;
	public static float userTouchSize = 0.5f;
	
	/// <summary>
	/// Final sizes after the user factor is applied. UpdateSizes writes them and the setters read
	/// them; they stay 10 until then.
	/// </summary>
	public static float layoutSize = 10f;
	public static float textSize = 10f;
	
	private static bool _isLandscape = true;
	public static bool isLandscape {
		get { return _isLandscape; }
	}
	public static bool isMobile = false;
	
	/// <summary>
	/// Device-based sizes before the user factor, set by CalculateLayoutAndTextSize. They are also
	/// the fallback for an out-of-range scaler index.
	/// </summary>
	private static float preferredLayoutSize = 10f;
	private static float preferredTextSize = 10f;
	
	/// <summary>
	/// Read from CoreUIData in Init. When true, sizes follow the screen relative to
	/// referenceScreenSize instead of the platform rules.
	/// </summary>
	private static bool scaleWithScreenSize = false;
	private static Vector2 referenceScreenSize;
	
	/// <summary>
	/// Piecewise interpolation around the preferred size. With preferred 10, min 7 and max 20:
	/// userFontSize 0.25 gives Lerp(7,10,0.5)=8.5, 0.5 gives 10, and 0.75 gives Lerp(10,20,0.5)=15.
	/// Mathf.Lerp clamps t, so factors outside 0..1 stop at min or max.
	/// </summary>
	private static float GetFontSize(float preferredSize, float minSize, float maxSize)
	{
		if (userFontSize < 0.5f)
			return baseValue * Mathf.Lerp(minSize, preferredSize, userFontSize*2);
		else
			return baseValue * Mathf.Lerp(preferredSize, maxSize, (userFontSize-0.5f)*2);
	}

	/// <summary>
	/// Same two-segment interpolation as GetFontSize, but driven by userTouchSize.
	/// </summary>
	private static float GetLayoutSize(float preferredSize, float minSize, float maxSize)
	{
		if (userTouchSize < 0.5f)
			return baseValue *Mathf.Lerp(minSize, preferredSize, userTouchSize*2);
		else
			return baseValue *Mathf.Lerp(preferredSize, maxSize, (userTouchSize-0.5f)*2);
	}
	
	/// <summary>
	/// Landscape only when width strictly exceeds height, so a square screen counts as portrait.
	/// Preferred sizes are recomputed before layoutSize and textSize, which derive from them. The
	/// setters run last so they read the new values.
	/// </summary>
	public static void UpdateSizes()
	{
		_isLandscape = Screen.width > Screen.height;
		
		CalculateLayoutAndTextSize();
		
		CoreUIObject.RefreshAllLayouts();
		
		// Range is 0.7x to 2x the preferred size: with preferred 10, userTouchSize 0 gives 7, 0.5
		// gives 10 and 1 gives 20.
		layoutSize = GetLayoutSize(preferredLayoutSize, preferredLayoutSize*0.7f, preferredLayoutSize*2f);
		textSize = GetFontSize(preferredTextSize, preferredTextSize*0.7f, preferredTextSize*2f);
		
		CoreUILayoutSetter.UpdateAllSetter();
		CoreUITextSetter.UpdateAllSetter();
	}
	
	/// <summary>
	/// Restores the neutral factors in memory only and reapplies the sizes; nothing is written to
	/// PlayerPrefs.
	/// </summary>
	public static void Reset()
	{
		userFontSize = 0.5f;
		userTouchSize = 0.5f;
		UpdateSizes();
	}
	
	private static void CalculateLayoutAndTextSize()
	{
		// Recomputed on each call, so isMobile reflects the platform only after Init or
		// UpdateSizes has run.
		isMobile = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
		
		if (scaleWithScreenSize)
		{
			// Landscape compares screen height with the reference height; portrait compares width
			// with the reference width. Reference (1920,1080) on a 1280x720 landscape screen gives
			// 10/1080*720, about 6.67.
			if (_isLandscape)
			{
				preferredLayoutSize = (10f/referenceScreenSize.y)*Screen.height;
				preferredTextSize = (10f/referenceScreenSize.y)*Screen.height;
			}
			else
			{
				preferredLayoutSize = (10f/referenceScreenSize.x)*Screen.width;
				preferredTextSize = (10f/referenceScreenSize.x)*Screen.width;
			}
		}
		else if (isMobile)
		{
			// Without a reported DPI the size is a fraction of screen height, so 1080 px gives 30.
			// Otherwise it grows linearly with DPI, so 400 dpi gives about 26.1.
			if (Screen.dpi == 0)
			{
				preferredLayoutSize = 1/36f*Screen.height;
				preferredTextSize = 1/36f*Screen.height;
			}
			else
			{
				preferredLayoutSize = 0.06535948f*Screen.dpi;
				preferredTextSize = 0.06535948f*Screen.dpi;
			}
		}
		else
		{
			preferredLayoutSize = 10f;
			preferredTextSize = 10f;
		}
		// Every registered scaler gets the new preferred sizes, which keeps the indexed getters in
		// step with the device-based values.
		for (int i = 0; i < layoutScaler.Count; i++)
		{
			layoutScaler[i].Calculate(preferredLayoutSize, preferredTextSize);
		}
	}
	
	/// <summary>
	/// An out-of-range index logs a warning and returns preferredLayoutSize, which lacks the user
	/// factor. With an empty list, every index is out of range.
	/// </summary>
	public static float GetScaledLayoutSize(int layoutScalerIndex)
	{
		if (layoutScalerIndex < 0 || layoutScalerIndex > layoutScaler.Count-1)
		{
			Debugger.LogWarningLow("layoutScalerIndex " + layoutScalerIndex + " out of range, returning unscaled value.");
			return preferredLayoutSize;
		}
		return layoutScaler[layoutScalerIndex].layoutSize;
	}

	public static float GetScaledTextSize(int layoutScalerIndex)
	{
		if (layoutScalerIndex < 0 || layoutScalerIndex > layoutScaler.Count-1)
		{
			Debugger.LogWarningLow("layoutScalerIndex " + layoutScalerIndex + " out of range, returning unscaled value.");
			return preferredTextSize;
		}
		return layoutScaler[layoutScalerIndex].textSize;
	}
	
	private static bool initialized = false;
	public static void Init()
	{
		// The flag is set before any loading, so getters reached again during Init, including
		// through UpdateSizes, return their fields as they are instead of re-entering.
		if (initialized)
			return;
		initialized = true;
		
		// Saved factors replace the current values; the current values act as defaults when a key
		// is absent.
		userFontSize = PlayerPrefs.GetFloat("coreUILayouot_textSize", userFontSize);
		userTouchSize = PlayerPrefs.GetFloat("coreUILayouot_layoutSize", userTouchSize);
		
		// These must be set before CalculateLayoutAndTextSize, which branches on them.
		scaleWithScreenSize = (bool)ClassSupplier.GetStaticFieldOfClass("CoreUIData", "scaleWithScreenSize", false);
		referenceScreenSize = (Vector2)ClassSupplier.GetStaticFieldOfClass("CoreUIData", "referenceScreenSize", false);
		
		// Preferred sizes are computed here before the prefabs load, and again by UpdateSizes at
		// the end.
		CalculateLayoutAndTextSize();
		
		// Resource paths differ from field names in places, for example the layout infobox, the
		// web link and the lowercase term entries. When renaming, match paths, not names.
		_coreUIMarker = ResourceSupplier.LoadGameObject("CoreUIMarker");
		_coreUIPrivilegeBackground = ResourceSupplier.LoadGameObject("CoreUIPrivilegeBackground");
		
		_coreUITermText = ResourceSupplier.LoadGameObject("CoreUITermText");
		_coreUITermHeadline = ResourceSupplier.LoadGameObject("CoreUITermHeadline");
		_coreUITermPicture = ResourceSupplier.LoadGameObject("coreUITermPicture");
		_coreUITermListElement = ResourceSupplier.LoadGameObject("coreUITermListElement");
		
		_coreUIMainInfoboxContent = ResourceSupplier.LoadGameObject("CoreUIMainInfoboxContent");
		_coreUIMainInfoboxPanelContent = ResourceSupplier.LoadGameObject("CoreUIMainInfoboxPanelContent");
		_coreUIQuitInfoboxContent = ResourceSupplier.LoadGameObject("CoreUIQuitInfoboxContent");
		_coreUIWelcomeInfoboxContent = ResourceSupplier.LoadGameObject("CoreUIWelcomeInfoboxContent");
		_coreUIMailInfoboxContent = ResourceSupplier.LoadGameObject("CoreUIMailInfoboxContent");
		_coreUISceneSelectionInfoboxContent = ResourceSupplier.LoadGameObject("CoreUISceneSelectionInfoboxContent");
		_coreUISceneLayoutInfoboxContent = ResourceSupplier.LoadGameObject("CoreUILayoutInfoboxContent");
		_coreUINewsInfoboxContent = ResourceSupplier.LoadGameObject("CoreUINewsInfoboxContent");
		_coreUIUpdateInfoboxContent =ResourceSupplier.LoadGameObject("CoreUIUpdateInfoboxContent");

		_coreUIInfobox = ResourceSupplier.LoadGameObject("CoreUIInfobox");
		
		_coreUILanguageTermContent = ResourceSupplier.LoadGameObject("CoreUILanguageTermContent");
		
		_coreUIOptionsMenuContent = ResourceSupplier.LoadGameObject("CoreUIOptionsMenuContent");
		_coreUIOptionsMenuButton = ResourceSupplier.LoadGameObject("CoreUIOptionsMenuButton");
		
		_coreUILinkButton = ResourceSupplier.LoadGameObject("CoreUILinkButton");
		_coreUITextButton = ResourceSupplier.LoadGameObject("nested/CoreUITextButton");
		_coreUITextButtonHighlighted = ResourceSupplier.LoadGameObject("nested/CoreUITextButtonHighlighted");
		
		_coreUITermWebLink = ResourceSupplier.LoadGameObject("CoreUIWebLink");
		_coreUITermEventLink = ResourceSupplier.LoadGameObject("CoreUIEventLink");
		_coreUITermEventButton = ResourceSupplier.LoadGameObject("CoreUIEventButton");
		_coreUITermEventIcon = ResourceSupplier.LoadGameObject("CoreUIEventIcon");

		UpdateSizes();
	}

	/// <summary>
	/// Reading the prefab getter also triggers Init. The button is instantiated under parent and
	/// then given its label and URL.
	/// </summary>
	public static CoreUILinkButton CreateLinkButton(string textToDisplay, string url, RectTransform parent)
	{
		var linkButton = CoreUISupplier.InstantiateObject<CoreUILinkButton>(CoreUILayout.coreUILinkButton, parent, false);
		linkButton.SetLink(textToDisplay, url);
		return linkButton;
	}
}
