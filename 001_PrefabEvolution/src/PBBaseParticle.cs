using UnityEngine;

/// <summary>
/// One particle of a PBBase: it lives lifeDuration seconds, percent tells how much of its life has
/// passed, and it grows in and shrinks out over that time.
/// </summary>
public class PBBaseParticle {

	public Vector3 pos = Vector3.zero;
	public float percent = 0;
	public float sizeMultiply = 1;
	public float lifeDuration = 1;
	public PBBaseParticleTexture textureInfo = null;

	protected PBBase pBBase = null;

	public PBBaseParticle(PBBase pBBase, float sizeMultiply, float lifeDuration, float startPercent, PBBaseParticleTexture textureInfo)	{
		this.pBBase = pBBase;
		this.sizeMultiply = sizeMultiply;
		this.lifeDuration = lifeDuration;
		this.percent = startPercent;
		this.textureInfo = textureInfo;
	}

	public bool isAlive {
		get { return percent < 1f; }
	}

	/// <summary>
	/// Size at the current percent: zero at birth and death, full at half its life.
	/// </summary>
	public float size {
		get { return sizeMultiply * Mathf.Sin(Mathf.Clamp01(percent) * Mathf.PI); }
	}

	/// <summary>
	/// Subclasses place the particle here; a plain particle stays where its emitter put it.
	/// </summary>
	public virtual void CalculateDetails()	{
	}
}
