using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the billboard particle emitters: keeps particleCount particles alive, each born again
/// in a new place when its life ends, and draws them as camera-facing quads through
/// particleBillboards. Subclasses say where a particle is born and how it moves.
/// </summary>
public abstract class PBBase : MonoBehaviour {

	public int particleCount = 100;
	public float particleSize = 0.1f;
	public float minSizeMultiply = 0.5f;
	public float maxSizeMultiply = 1f;
	public float minLifeDuration = 1f;
	public float maxLifeDuration = 2f;
	/// <summary>
	/// The images a particle picks from at random; none means the whole texture.
	/// </summary>
	public PBBaseParticleTexture[] textures;
	public ParticleBillboards particleBillboards;

	protected List<PBBaseParticle> particles = new List<PBBaseParticle>();
	private Vector2[] uVTemplates;
	private Billboard billboard = new Billboard();

	public abstract PBBaseParticle CreateParticle(float sizeMultiply, float lifeDuration, float startPercent, PBBaseParticleTexture textureInfo);

	protected virtual void Start () {
		// Four corners per image, in the order ParticleBillboards builds a quad: top-left,
		// top-right, bottom-right, bottom-left.
		PBBaseParticleTexture[] images = textures.Length > 0 ? textures : new PBBaseParticleTexture[] { new PBBaseParticleTexture() };
		uVTemplates = new Vector2[images.Length * 4];
		for (int i = 0; i < images.Length; i++) {
			Rect r = images[i].uvRect;
			uVTemplates[i * 4] = new Vector2(r.xMin, r.yMax);
			uVTemplates[i * 4 + 1] = new Vector2(r.xMax, r.yMax);
			uVTemplates[i * 4 + 2] = new Vector2(r.xMax, r.yMin);
			uVTemplates[i * 4 + 3] = new Vector2(r.xMin, r.yMin);
		}
	}

	private PBBaseParticle CreateRandomParticle(float startPercent)	{
		PBBaseParticleTexture textureInfo = textures.Length > 0 ? textures[Random.Range(0, textures.Length)] : null;
		return CreateParticle(Random.Range(minSizeMultiply, maxSizeMultiply), Random.Range(minLifeDuration, maxLifeDuration), startPercent, textureInfo);
	}

	/// <summary>
	/// Places the particle at its percent; subclasses that move particles themselves override it.
	/// </summary>
	protected virtual void CalculateDetails(PBBaseParticle particle)	{
		particle.CalculateDetails();
	}

	public virtual void Update () {
		// Particles added for a higher count start at a random point of their life, so they don't
		// all come and go together.
		while (particles.Count < particleCount) {
			particles.Add(CreateRandomParticle(Random.value));
		}
		if (particles.Count > particleCount) {
			particles.RemoveRange(particleCount, particles.Count - particleCount);
		}

		particleBillboards.StartBillboards();
		for (int i = 0; i < particles.Count; i++) {
			PBBaseParticle particle = particles[i];
			particle.percent += Time.deltaTime / particle.lifeDuration;
			if (!particle.isAlive) {
				particle = particles[i] = CreateRandomParticle(0);
			}
			CalculateDetails(particle);

			billboard.pos = particle.pos;
			billboard.width = billboard.height = particle.size * particleSize;
			billboard.rotCenterX = billboard.rotCenterY = billboard.width * 0.5f;
			billboard.billboardIndex = Mathf.Max(0, System.Array.IndexOf(textures, particle.textureInfo));
			particleBillboards.AddBillboard(billboard, uVTemplates);
		}
		particleBillboards.EndBillboards();
	}
}
