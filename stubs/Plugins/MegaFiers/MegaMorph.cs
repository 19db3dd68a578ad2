// Stand-in for the MegaFiers package's MegaMorph: each channel holds its percent and its animation as
// keyframes, set on the component like the rest of its data; the animation calls set the percents
// from those keys. The morph targets are not blended into the mesh (that is the renderer's business).
using System;
using UnityEngine;

public class MegaMorph : MegaModifier
{
	public MegaMorphChannel[] channels = new MegaMorphChannel[0];

	public float GetPercent(int channel)
	{
		return channel >= 0 && channel < channels.Length ? channels[channel].percent : 0f;
	}

	// The channel's animation at time t, its 100 scaled to maxPercent.
	public void SetAnimNew(int channel, float t, float maxPercent)
	{
		if (channel >= 0 && channel < channels.Length) channels[channel].Animate(t, 0f, maxPercent);
	}

	// Every channel's animation at time t, mapped from 0..100 into minPercent..maxPercent.
	public void SetAnimLimited(float t, float minPercent, float maxPercent)
	{
		foreach (MegaMorphChannel channel in channels) channel.Animate(t, minPercent, maxPercent);
	}
}

[Serializable]
public class MegaMorphChannel
{
	public float percent;
	// The animation: (time in seconds, percent) in order of time, straight lines between them and
	// the end values held before the first and after the last. Without keys the percent stays as set.
	public Vector2[] keys = new Vector2[0];

	public void Animate(float t, float minPercent, float maxPercent)
	{
		if (keys.Length == 0) return;
		int next = 0;
		while (next < keys.Length && keys[next].x < t) next++;
		float value = next == 0 ? keys[0].y : next == keys.Length ? keys[next - 1].y
			: Mathf.Lerp(keys[next - 1].y, keys[next].y, (t - keys[next - 1].x) / (keys[next].x - keys[next - 1].x));
		percent = Mathf.Lerp(minPercent, maxPercent, value / 100f);
	}
}
