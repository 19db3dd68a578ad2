using UnityEngine;

/// <summary>
/// Particles that flow along a spline: each one runs from the start to the end of the spline over
/// its life.
/// </summary>
public class PBSpline : PBBase {

	public Spline spline;

	public override PBBaseParticle CreateParticle(float sizeMultiply, float lifeDuration, float startPercent, PBBaseParticleTexture textureInfo)	{
		return new PBBaseParticle(this, sizeMultiply, lifeDuration, startPercent, textureInfo);
	}

	protected override void CalculateDetails(PBBaseParticle particle)	{
		particle.pos = spline.GetPositionOnSpline(particle.percent);
	}
}
