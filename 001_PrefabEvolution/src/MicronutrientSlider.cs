using UnityEngine;

/// <summary>
/// The micronutrient supply of the 3D scenes, one slider at a time like CoreUISpeedSlider.
/// </summary>
public class MicronutrientSlider : CoreUISlider {

	public static MicronutrientSlider instance;

	protected override void Awake () {
		base.Awake();
		instance = this;
	}

	protected override void OnDestroy () {
		if (instance == this) {
			instance = null;
		}
		base.OnDestroy();
	}
}
