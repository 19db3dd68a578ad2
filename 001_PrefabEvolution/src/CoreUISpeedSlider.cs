/*
 * A speed slider on a non-linear scale. Awake sets defaultValue to 0.5 and makes the newest slider
 * the static instance, which OnDestroy clears.
 */
using UnityEngine;

public class CoreUISpeedSlider : CoreUISlider {

	public static CoreUISpeedSlider instance;
	public override float value {
		get {
			float modifiedValue = slider != null ? slider.value * 2 : 0;
			// The lower half of the track maps quadratically onto 0..1 and the upper half by
			// fourth power onto 1..maxValue. A fraction of 0.25 gives 0.25, and a fraction of 1
			// gives maxValue.
			return modifiedValue < 1 ? modifiedValue * modifiedValue : (modifiedValue * modifiedValue * modifiedValue * modifiedValue - 1) / 15 * (maxValue-1) + 1;
		}
		set {
			value =  Mathf.Clamp(value, 0, maxValue);
			if (slider != null) {
				// Inverse of the getter, applied after clamping to 0..maxValue; percentValue marks the
				// change as the script's.
				percentValue = value < 1 ? Mathf.Sqrt(value) * 0.5f : Mathf.Pow((value-1) / (maxValue-1) * 15 + 1, 1/4f) * 0.5f;
			}
		}
	}
	
	protected override void Awake () {
		base.Awake();
		defaultValue = 0.5f;
		instance = this;
	}
	
	protected override void OnDestroy () {
		instance = null;
		base.OnDestroy();
	}
}
