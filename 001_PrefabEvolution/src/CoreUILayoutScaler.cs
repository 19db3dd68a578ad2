/*
 * Holds two optional scaling functions. Calculate stores the scaled layout and text sizes, and a
 * null function leaves its size unchanged.
 */
using UnityEngine;

public class CoreUILayoutScaler {

	public System.Func<float, float> layoutSizeScaler;
	public System.Func<float, float> textSizeScaler;

	public float layoutSize;
	public float textSize;

	public CoreUILayoutScaler(System.Func<float, float> layoutSizeScaler, System.Func<float, float> textSizeScaler) {
		this.layoutSizeScaler = layoutSizeScaler;
		this.textSizeScaler = textSizeScaler;
	}

	/// <summary>
	/// Example: with a layoutSizeScaler of x =&gt; x * 2, an input of 10 gives a layoutSize of 20.
	/// </summary>
	public void Calculate(float originalLayoutSize, float originalTextSize) {
		this.layoutSize = (this.layoutSizeScaler != null) ? this.layoutSizeScaler(originalLayoutSize) : originalLayoutSize;
		this.textSize = (this.textSizeScaler != null) ? this.textSizeScaler(originalTextSize) : originalTextSize;
	}
}
