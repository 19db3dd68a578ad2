using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Minimal new UI components for games. This module provides the popups, input-fields and other required ui-elements. To make it fast and light-weight, we suggest that you use widgets only for tabs, to seperate highly complex components.
/// </summary>
[ExecuteInEditMode]
public class CoreUI : MonoBehaviour
{
	public const string moduleName = "CoreUI";
	public const string moduleVersion = "3.0";
	/// <summary>
	/// The root game object. If CoreUI is loaded from an external asset bundle, this will be the asset bundle's game object.
	/// </summary>
	public static GameObject rootGameObject;
	/// <summary>
	/// Instance of CoreUI
	/// </summary>
	public static CoreUI instance;

	/// <summary>
	/// Whether the welcome infobox has already been shown
	/// </summary>
	private static bool showedWelcomeInfobox;
	private static bool showWelcomeScreen;
	/// <summary>
	/// Automatically shows the main information box
	/// </summary>
	private static bool createMainInfobox;
	/// <summary>
	/// Gets the buttons that are displayed in the main infobox
	/// </summary>
	public static CoreUIMainInfoboxPanelContent.ButtonType[] mainInfoBoxPanelButtons;
	private static bool createNavigator;
	private static bool showCloseInfobox;

	[SerializeField] private string actualVersion = string.Empty;
	[SerializeField] private bool _showWelcomeScreen;
	[SerializeField] private bool _createMainInfobox;
	[SerializeField] private bool _createNavigator;
	[SerializeField] private RectTransform canvasTransform;
	[SerializeField] private RectTransform mainContainer;
	[SerializeField] private RectTransform markerContainer;
	[SerializeField] private RectTransform contentContainer;
	[SerializeField] private RectTransform infoboxContainer;
	[SerializeField] private RectTransform navigatorTransform;

	[SerializeField] private bool _hideMainInfobox;
	/// <summary>
	/// Checks or sets if the infobox handle is shown. If an infobox is opened while this is enabled, the infobox will not automatically be opened, until this property is false.
	/// </summary>
	public bool hideMainInfoBox {
		get {
			return _hideMainInfobox;
		}
		set {
			_hideMainInfobox = value;
			if (CoreUIMainInfoboxContent.instance != null) {
				CoreUIMainInfoboxContent.instance.infobox.hidden = value;
			}
		}
	}

	[SerializeField] private bool _hideNavigator;
	/// <summary>
	/// Checks or sets if the menu navigator is shown.
	/// </summary>
	public bool hideNavigator {
		get {
			return _hideNavigator;
		}
		set {
			_hideNavigator = value;
			if (CoreUINavigator.instance != null) {
				CoreUINavigator.instance.hidden = value;
			}
		}
	}

	public void RebuildObjectTree()
	{
		Debugger.LogLow("CoreUI: Rebuilding Object Tree");
		// Builds a fresh canvas from the prefab first, then moves existing children into it, so
		// nothing placed under the old containers is lost when the tree is rebuilt.
		RectTransform newCanvasTransform = CoreUISupplier.InstantiateObject<RectTransform>(ResourceSupplier.LoadGameObject("CoreUICanvas"), transform, true);
		RectTransform newMainContainer = newCanvasTransform.FindChild("MainContainer") as RectTransform;
		RectTransform newMarkerContainer = newMainContainer.FindChild("MarkerContainer") as RectTransform;
		RectTransform newContentContainer = newMainContainer.FindChild("ContentContainer") as RectTransform;
		RectTransform newInfoboxContainer = newMainContainer.FindChild("InfoboxContainer") as RectTransform;
		RectTransform newNavigatorTransform = newMainContainer.FindChild("Navigator") as RectTransform;

		// Loading scenes keep only the content container; markers, navigator and infoboxes are
		// removed from the new tree before any children are moved, so old children of those
		// containers are destroyed with them below.
		if (CoreSceneManager.currentSceneType == CoreSceneManager.SceneType.LOADING_SCENE) {
			DestroyImmediate(newMarkerContainer.gameObject, false);
			DestroyImmediate(newNavigatorTransform.gameObject, false);
			DestroyImmediate(newInfoboxContainer.gameObject, false);
		}

		if (markerContainer != null) {
			Transform[] childs = TransformSupplier.GetChilds(markerContainer);
			foreach (Transform childTransform in childs) {
				childTransform.SetParent(newMarkerContainer, false);
			}
			DestroyImmediate(markerContainer.gameObject, false);
		}
		if (contentContainer != null) {
			Transform[] childs = TransformSupplier.GetChilds(contentContainer);
			foreach (Transform childTransform in childs) {
				childTransform.SetParent(newContentContainer, false);
			}
			DestroyImmediate(contentContainer.gameObject, false);
		}
		if (infoboxContainer != null) {
			Transform[] childs = TransformSupplier.GetChilds(infoboxContainer);
			foreach (Transform childTransform in childs) {
				childTransform.SetParent(newInfoboxContainer, false);
			}
			DestroyImmediate(infoboxContainer.gameObject, false);
		}
		// The navigator has no user children to keep, so it is destroyed instead of being
		// migrated.
		if (navigatorTransform != null) {
			DestroyImmediate(navigatorTransform.gameObject, false);
		}
		if (mainContainer != null) {
			// If anything is still left under the old main container, the old canvas is kept under
			// a backup name instead of being destroyed, so unknown children survive.
			if (mainContainer.childCount > 0) {
				canvasTransform.name = "_OldCanvasBackup";
			} else {
				DestroyImmediate(canvasTransform.gameObject, false);
			}
		}
		canvasTransform = newCanvasTransform;
		mainContainer = newMainContainer;
		markerContainer = newMarkerContainer;
		contentContainer = newContentContainer;
		infoboxContainer = newInfoboxContainer;
		navigatorTransform = newNavigatorTransform;
		// Renamed last, so the backup rename above can never hit the new canvas.
		canvasTransform.name = "CoreUICanvas";
	}

	private static CoreUIObject _currentInteractionBlocker;
	/// <summary>
	/// Checks if there is currently an instance of CoreUIObject blocking the interaction.
	/// </summary>
	public static CoreUIObject currentInteractionBlocker {
		get {
			return _currentInteractionBlocker;
		}
		set {
			// Camera input is locked or unlocked only when the blocker actually changes, so
			// repeated assignments of the same object do not toggle the lock again.
			if (value != _currentInteractionBlocker) {
				CoreCameraBridge.LockAllCameraInputs(value != null);
				_currentInteractionBlocker = value;
			}
		}
	}

	/// <summary>
	/// Non-Static Init.
	/// </summary>
	public void Init()
	{
		instance = this;
		rootGameObject = gameObject;

		// A stored version that differs from the module version, including the empty default on a
		// new object, triggers a full rebuild of the object tree.
		if (actualVersion != moduleVersion)
		{
			actualVersion = moduleVersion;
			Debugger.LogWarningLow("CoreUI: Old version found. Updating...");
			RebuildObjectTree();
		}

		// build the infobox
		if (Application.isPlaying) {
			if (createMainInfobox && CoreSceneManager.currentSceneType == CoreSceneManager.SceneType.NORMAL_SCENE)
			{
				CoreUIInfoboxManager.CreateMainInfobox();
				// The setter is called again so the hidden flag is pushed onto the infobox just
				// created; before creation there was no instance to receive it.
				if (_hideMainInfobox) {
					hideMainInfoBox = _hideMainInfobox;
				}
			}
			// Runs only in play mode, so the navigator remains in the edited scene when it is not
			// enabled.
			if (!createNavigator && navigatorTransform != null) {
				Destroy(navigatorTransform.gameObject);
			}

			// show welcome screen
			if (CoreSceneManager.currentSceneType != CoreSceneManager.SceneType.LOADING_SCENE && showWelcomeScreen && !showedWelcomeInfobox && !CoreUIPrefs.dontShowWelcomeScreenByUser) {
				// The static flag is set before creating the box, so it appears at most once per
				// session even across scene reloads.
				showedWelcomeInfobox = true;
				CoreUIInfoboxManager.CreateWelcomeInfobox();
			}
		}
	}

	void OnDestroy()
	{
		// Make sure static instance and root gameobject is free for a new initialization
		instance = null;
		rootGameObject = null;
	}

	private static bool dataLoaded;
	/// <summary>
	/// Static Init. Loads the static data and looks for existing instances of CoreUI.
	/// </summary>
	public static void StaticInit()
	{
		// Registers the version before anything else, even when an instance already exists.
		CoreModuleManager.AddModuleVersion(moduleName, moduleVersion);

		// if instance is not the global instance, look for it, or create a new instance.
		if (instance == null)
		{
			instance = CoreModuleManager.GetOrCreateRootGameObject<CoreUI>(moduleName);
			rootGameObject = instance.gameObject;
		}
		CoreUIPrefs.Init();

		// Load data
		if (!dataLoaded)
		{
			// Settings are read from the CoreUIData class only once per session; later calls reuse
			// the cached static values.
			createMainInfobox = (bool)ClassSupplier.GetStaticFieldOfClass("CoreUIData", "createMainInfobox", false);
			mainInfoBoxPanelButtons = (CoreUIMainInfoboxPanelContent.ButtonType[])ClassSupplier.GetStaticFieldOfClass("CoreUIData", "mainInfoBoxPanelButtons", false);
			createNavigator = (bool)ClassSupplier.GetStaticFieldOfClass("CoreUIData", "createNavigator", false);
			showWelcomeScreen = (bool)ClassSupplier.GetStaticFieldOfClass("CoreUIData", "showWelcomeScreen", false);
			showCloseInfobox = (bool)ClassSupplier.GetStaticFieldOfClass("CoreUIData", "showCloseInfobox", false);
			dataLoaded = true;

			if (instance != null) {
				// Copies the loaded values into serialized fields so they are visible on the
				// instance in the inspector.
				instance._showWelcomeScreen = showWelcomeScreen;
				instance._createMainInfobox = createMainInfobox;
				instance._createNavigator = createNavigator;
			}
		}

		// init layout
		CoreUILayout.Init();

		// init scene manager
		CoreSceneManager.StaticInit();

		// clears the list of all UI objects, that are used for blocking the interaction. If this is not done, pieces of the static list might point to objects that are already destroyed, which might cause errors.
		CoreUIObject.ClearList();

		// Init non-static
		if (Application.isPlaying)
		{
			CoreUIOptionsMenu.Init();
		}
		// Always called last, after prefs, layout and scene manager are initialised, because Init
		// depends on the scene type.
		instance.Init();
	}

	void ResolutionChange(CoreEvent c) {
		CoreUILayout.UpdateSizes();
	}

	void Start() {
		CoreEventSystem.AddEventListener("CoreScreenEvent_resolutionChange", ResolutionChange);
	}

	void OnDelete() {
		CoreEventSystem.RemoveEventListener("CoreScreenEvent_resolutionChange", ResolutionChange, true);
	}

	void Update()
	{
		// While a blocker is set, it is released only once every touch, mouse button and scroll
		// input has ended, so a drag that starts on the interface never reaches the camera.
		if (currentInteractionBlocker != null) {
			// Mobile
			if (CoreBase.isMobile) {
				if (Input.touchCount == 0) {
					currentInteractionBlocker = null;
				}
			}
			// Standalone
			else if (!Input.GetMouseButton(0) && !Input.GetMouseButton(1) && !Input.GetMouseButton(2) && Input.GetAxisRaw("Mouse ScrollWheel") == 0) {
				currentInteractionBlocker = null;
			}

		} else if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2) || Input.GetAxisRaw("Mouse ScrollWheel") != 0) {
			// A new blocker is looked up only on a fresh press or a scroll; the first blocking
			// object under the pointer wins.
			CoreUIObject[] gottenObjects = CoreUIObject.GetObjectsUnderPointer(true);
			foreach (CoreUIObject item in gottenObjects) {
				if (item.isInteractionBlocker) {
					currentInteractionBlocker = item;
					break;
				}
			}
		}

		// Escape toggles the quit prompt: it opens one if none exists, otherwise it closes the
		// open one.
		if (Input.GetKeyDown(KeyCode.Escape) && !Application.isWebPlayer && showCloseInfobox) {
			if (CoreUIQuitInfoboxContent.instance == null) {
				CoreUIInfoboxManager.CreateQuitInfobox();
			} else {
				CoreUIQuitInfoboxContent.instance.infobox.Close();
			}
		}
	}
}
