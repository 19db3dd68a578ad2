using UnityEngine;

/// <summary>
/// Attach this to a prefab, asset bundle or scene root you are using, to change the appearance of CoreUI.
/// </summary>
public class CoreUIDesign : MonoBehaviour {
	/// <summary>
	/// True for primary usage.
	/// </summary>
	public bool isPrimaryDesign;
	/// <summary>
	/// Values defining the appearance
	/// </summary>
	public CoreUIDesignValues values = new CoreUIDesignValues();

	/// <summary>
	/// Shared by every design instance; each one merges into it on Awake, so the order in which
	/// designs load affects the combined result.
	/// </summary>
	private static CoreUIDesignValues globalValues = new CoreUIDesignValues();
	void Awake() {
		globalValues.Combine(values, isPrimaryDesign);
	}

	/// <summary>
	/// Gets a sprite - automatically chosen by the processor, which scale is best for the current screen size.
	/// </summary>
	public static Sprite GetSprite(CoreUISpriteType type) {
		// Returns sprites from the combined values of all designs that have loaded so far.
		return globalValues.GetSprite(type);
	}
}
