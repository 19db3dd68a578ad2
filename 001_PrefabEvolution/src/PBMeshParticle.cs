/*
 * Particle that sits on one vertex of a PBMesh, shifted by a fixed baseOffset and an adjustable
 * extraOffset. When updateEveryFrame is set, it follows the vertex each time CalculateDetails
 * runs.
 */
using UnityEngine;

public class PBMeshParticle : PBBaseParticle {

	protected Vector3 basePosition = Vector3.zero;
	protected int vertexIndex = 0;
	public bool updateEveryFrame = true;
	public Vector3 baseOffset = Vector3.zero;
	public Vector3 extraOffset = Vector3.zero;

	private PBMesh pBMesh = null;

	public PBMeshParticle(PBBase pBBase, float sizeMultiply, float lifeDuration, float startPercent, PBBaseParticleTexture textureInfo, int vertexIndex) : base(pBBase, sizeMultiply, lifeDuration, startPercent, textureInfo){
		// The cast gives null when the emitter is not a PBMesh. The base position then stays at
		// zero.
		this.pBMesh = pBBase as PBMesh;
		this.vertexIndex = vertexIndex;
		CalculateBasePosition();
	}

	public override void CalculateDetails()	{
		// When updateEveryFrame is false, the particle keeps the vertex position taken in the
		// constructor.
		if (updateEveryFrame){
			CalculateBasePosition();
		}
		pos = basePosition + baseOffset + extraOffset;
	}

	private void CalculateBasePosition()	{
		if (pBMesh != null){
			basePosition = pBMesh.CalculateBasePosition(vertexIndex);
		}
	}
}
