using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component holding a reference to the main content container; Is the parent for all the tabs
/// </summary>
public class CoreUIContentContainer : MonoBehaviour {

	/// <summary>
	/// Static instance of this CoreUIContentContainer. Will be found/set on awake.
	/// </summary>
	public static CoreUIContentContainer instance;
	/// <summary>
	/// RectTransform of this GameObject. Will be found/set on awake.
	/// </summary>
	public static RectTransform rectTransform;

	public bool useCustomRect = false;
	public Rect customRect = new Rect();
	public bool adjustWithMainInfobox = true;
	public bool adjustCameraRect = true;
	private float shrinkBy = 0;
	/// <summary>
	/// The layout element.
	/// </summary>
	private LayoutElement layoutElement;

	void Awake() {
		instance = this;
		rectTransform = transform as RectTransform;
	}

	void OnDestroy() {
		instance = null;
	}

	void Start() {
		layoutElement = GetComponent<LayoutElement>();
		// Without this workaround, after changing the screen size, the value can never decrease anymore. This might be a Unity 5 bug.
		layoutElement.flexibleWidth = 0;
	}

	void Update() {
		// A custom rect takes the container out of the layout and anchors it at the bottom left,
		// in pixels.
		layoutElement.ignoreLayout = useCustomRect;
		if (useCustomRect) {
			rectTransform.anchorMin = Vector2.zero;
			rectTransform.anchorMax = Vector2.zero;
			rectTransform.anchoredPosition = new Vector2(customRect.x, customRect.y);
			rectTransform.sizeDelta = new Vector2(customRect.width, customRect.height);
		}
		if (adjustWithMainInfobox && CoreUIMainInfoboxContent.instance != null) {
			if (CoreUIMainInfoboxContent.instance != null) {
				// Shrinks by the infobox width scaled by eased visibility, e.g. a 300 px box half
				// shown gives 150 px.
				shrinkBy = Transition.EaseInOutCubic(CoreUIMainInfoboxContent.instance.infobox.GetVisibilityPercent(false)) * CoreUIMainInfoboxContent.instance.infobox.rectTransform.rect.width;
			}
		} else {
			shrinkBy = 0;
		}
		// Recomputed every frame, so the content width follows the infobox while it animates.
		layoutElement.preferredWidth = UnityEngine.Screen.width - shrinkBy;
		if (adjustCameraRect) {
			// The camera viewport follows the content area, so the scene is not drawn behind the
			// open panel.
			CoreCameraBridge.SetScreenRect(GetComponent<RectTransform>().rect);
		}
	}
}
