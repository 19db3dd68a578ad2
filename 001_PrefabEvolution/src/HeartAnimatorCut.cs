using UnityEngine;

/// <summary>
/// The heart cut open, with arrows at the vessels that show where blood flows in and out.
/// </summary>
public class HeartAnimatorCut : HeartAnimatorBase
{
	public HeartArrows arrows;
}
