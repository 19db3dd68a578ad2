// Stand-in for the MegaFiers package's MegaMorph: keeps its channels' percents; the morph targets are not blended into the mesh (that is the renderer's business).
using System;
using UnityEngine;

public class MegaMorph : MegaModifier
{
	// Replaced, never written in place, so a copy made by Instantiate does not share its channels.
	float[] percents = new float[0];

	public float GetPercent(int channel)
	{
		return channel >= 0 && channel < percents.Length ? percents[channel] : 0f;
	}

	public void SetPercent(int channel, float percent)
	{
		if (channel < 0) throw new ArgumentOutOfRangeException("channel");
		float[] p = new float[Math.Max(percents.Length, channel + 1)];
		Array.Copy(percents, p, percents.Length);
		p[channel] = percent;
		percents = p;
	}

	// The channel's animation at time t, its peak of 100 scaled to maxPercent.
	public void SetAnimNew(int channel, float t, float maxPercent)
	{
		SetPercent(channel, Anim(t) * maxPercent / 100f);
	}

	// Every channel's animation at time t, mapped from 0..100 into minPercent..maxPercent.
	public void SetAnimLimited(float t, float minPercent, float maxPercent)
	{
		float[] p = new float[percents.Length];
		for (int i = 0; i < p.Length; i++) p[i] = Mathf.Lerp(minPercent, maxPercent, Anim(t) / 100f);
		percents = p;
	}

	// The keyframes live in the scene, which the stand-in does not load; here a channel's animation is one
	// pulse 0 -> 100 -> 0 over t in 0..1 (100 sin^2(pi t)), held at 0 outside.
	static float Anim(float t)
	{
		float s = Mathf.Sin(Mathf.PI * Mathf.Clamp01(t));
		return 100f * s * s;
	}
}
