using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes the boxes of the interface: each box is the infobox prefab of CoreUILayout, put into the
/// canvas's infobox container (where this component sits), holding the content prefab that
/// CoreUILayout loads for it. It also opens the news and update boxes when the news and update
/// managers report something new for the user.
/// </summary>
public class CoreUIInfoboxManager : CoreUIObject {

	public static CoreUIInfoboxManager instance;

	/// <summary>
	/// The open boxes, in the order they were made.
	/// </summary>
	public static List<CoreUIInfobox> infoboxes = new List<CoreUIInfobox>();

	void Awake () {
		instance = this;
		CoreEventSystem.AddEventListener("coreBase_newNews", NewNews);
		CoreEventSystem.AddEventListener("coreBase_newVersion", NewVersion);
	}

	protected override void OnDestroy () {
		CoreEventSystem.RemoveEventListener("coreBase_newNews", NewNews, true);
		CoreEventSystem.RemoveEventListener("coreBase_newVersion", NewVersion, true);
		if (instance == this) {
			instance = null;
		}
		base.OnDestroy();
	}

	private void NewNews () {
		if (CoreUINewsInfoboxContent.instance == null) {
			CreateNewsInfobox();
		}
	}

	private void NewVersion () {
		if (CoreUIUpdateInfoboxContent.instance == null) {
			CreateUpdateInfobox();
		}
	}

	/// <summary>
	/// Puts a new infobox holding a copy of contentPrefab into the infobox container. Returns null
	/// when there is no container or no prefab.
	/// </summary>
	public static CoreUIInfobox CreateInfobox (GameObject contentPrefab) {
		// CoreBase starts the modules from its Awake, which may come before this one's.
		if (instance == null) {
			instance = FindObjectOfType<CoreUIInfoboxManager>();
		}
		if (instance == null || contentPrefab == null || CoreUILayout.coreUIInfobox == null) {
			Debugger.LogWarningLow("CoreUIInfoboxManager: no infobox container or prefab, the infobox is not created.");
			return null;
		}
		instance.hidden = false;
		CoreUIInfobox infobox = CoreUISupplier.InstantiateObject<CoreUIInfobox>(CoreUILayout.coreUIInfobox, instance.transform, false);
		infobox.gameObject.name = contentPrefab.name;
		GameObject content = CoreUISupplier.InstantiateObject(contentPrefab, infobox.contentContainer, true);
		content.name = contentPrefab.name;
		return infobox;
	}

	public static CoreUIInfobox CreateMainInfobox () {
		return CreateInfobox(CoreUILayout.coreUIMainInfoboxContent);
	}

	public static CoreUIInfobox CreateQuitInfobox () {
		return CreateInfobox(CoreUILayout.coreUIQuitInfoboxContent);
	}

	public static CoreUIInfobox CreateSceneSelectionInfobox () {
		return CreateInfobox(CoreUILayout.coreUISceneSelectionInfoboxContent);
	}

	public static CoreUIInfobox CreateNewsInfobox () {
		return CreateInfobox(CoreUILayout.coreUINewsInfoboxContent);
	}

	public static CoreUIInfobox CreateUpdateInfobox () {
		return CreateInfobox(CoreUILayout.coreUIUpdateInfoboxContent);
	}

	/// <summary>
	/// The welcome, layout and mail contents bring no code of their own; their box is a centred
	/// box with a title and a close button.
	/// </summary>
	public static CoreUIInfobox CreateWelcomeInfobox () {
		return CreatePlainInfobox(CoreUILayout.coreUIWelcomeInfoboxContent);
	}

	public static CoreUIInfobox CreateLayoutInfobox () {
		return CreatePlainInfobox(CoreUILayout.coreUISceneLayoutInfoboxContent);
	}

	public static CoreUIInfobox CreateMailInfobox () {
		return CreatePlainInfobox(CoreUILayout.coreUIMailInfoboxContent);
	}

	private static CoreUIInfobox CreatePlainInfobox (GameObject contentPrefab) {
		CoreUIInfobox infobox = CreateInfobox(contentPrefab);
		if (infobox != null) {
			infobox.SetOptions(true, false, false, true, false, false, true, true);
			infobox.SetRelativePosition(0.2f, 0.2f, 0.8f, 0.8f);
			infobox.AddTermTextButton("core_system", "close", infobox.Close, true);
		}
		return infobox;
	}
}
