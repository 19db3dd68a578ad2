using UnityEngine;

/// <summary>
/// The phases of one heart cycle as percents of it, starting with the closing of the atrioventricular
/// valves: I isovolumetric contraction, IIa rapid and IIb reduced ejection, III isovolumetric
/// relaxation, IVa rapid filling, IVb slow filling (diastasis), IVc atrial systole. At 75 beats a
/// minute (0.8 s) the systole (I to IIb) takes 0.24 s.
/// </summary>
public static class HeartPhases
{
	static readonly float[] mainPhaseStarts = { 0f, 0.06f, 0.15f, 0.3f, 0.4f, 0.55f, 0.85f, 1f };

	/// <summary>
	/// Left ventricle and aorta pressures in mmHg at given percents; the charts' top is 140 mmHg.
	/// </summary>
	static readonly float[] ventriclePercents = { 0f, 0.06f, 0.1f, 0.15f, 0.3f, 0.4f, 0.55f, 0.85f, 0.93f, 1f };
	static readonly float[] ventriclePressures = { 10f, 80f, 115f, 120f, 100f, 5f, 3f, 5f, 12f, 10f };
	// The dip at 0.315 is the incisura, where the aortic valve closes.
	static readonly float[] aortaPercents = { 0f, 0.06f, 0.1f, 0.15f, 0.3f, 0.315f, 0.33f, 0.6f, 1f };
	static readonly float[] aortaPressures = { 82f, 80f, 112f, 118f, 102f, 94f, 100f, 90f, 82f };
	const float chartMaxPressure = 140f;

	public static HeartPhase[] GetMainPhases()
	{
		return CreatePhases(null);
	}

	/// <summary>
	/// First heart sound when the atrioventricular valves close, second when the aortic and
	/// pulmonary valves close.
	/// </summary>
	public static HeartPhase[] GetSoundPhases()
	{
		return new HeartPhase[] { new HeartPhase(0f, 0.12f), new HeartPhase(0.3f, 0.38f) };
	}

	public static HeartPhase[] GetMainPressurePhases()
	{
		return CreatePhases(GetVentriclePressureCurve);
	}

	public static HeartPhase[] GetAortaPressurePhases()
	{
		return CreatePhases(GetAortaPressureCurve);
	}

	static float GetVentriclePressureCurve(float percent)
	{
		return Curve(ventriclePercents, ventriclePressures, percent) / chartMaxPressure;
	}

	public static float GetAortaPressureCurve(float percent)
	{
		return Curve(aortaPercents, aortaPressures, percent) / chartMaxPressure;
	}

	static HeartPhase[] CreatePhases(System.Func<float, float> curveFunction)
	{
		HeartPhase[] phases = new HeartPhase[mainPhaseStarts.Length - 1];
		for (int i = 0; i < phases.Length; i++)
		{
			phases[i] = new HeartPhase(mainPhaseStarts[i], mainPhaseStarts[i + 1], curveFunction);
		}
		return phases;
	}

	/// <summary>
	/// Eases between neighbouring points; percents outside 0 to 1 wrap into the cycle.
	/// </summary>
	static float Curve(float[] percents, float[] values, float percent)
	{
		percent = Mathf.Repeat(percent, 1f);
		int i = 1;
		while (i < percents.Length - 1 && percent > percents[i])
		{
			i++;
		}
		return Mathf.SmoothStep(values[i - 1], values[i], Mathf.InverseLerp(percents[i - 1], percents[i], percent));
	}
}
