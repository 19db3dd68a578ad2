/*
 * Drives a particle system by hand instead of through emission. Each frame it reads the live
 * particles, respawns those whose remaining lifetime leaves the middle band at random vertices of
 * the target mesh, sets their colour from lifetime so they fade in and out, then trims or tops up
 * the live count to particleCount.
 */
using System;

using UnityEngine;

public class MitochondrionLightning : MonoBehaviour
{
	public ParticleSystem particleSystem;
	public MeshFilter targetMeshFilter;

	public int particleCount = 100;

	void Awake()
	{
		// Emission is off, so only this script creates particles.
		particleSystem.emissionRate = 0;
	}

	MeshFilter currentTargetMeshFilter;
	Vector3[] verts;

	ParticleSystem.Particle[] particles;

	void Update()
	{
		float startLifetime = particleSystem.startLifetime;

		particleCount = Mathf.Clamp(particleCount, 0, particleSystem.maxParticles);

		// Vertices are cached and read again only when a different MeshFilter is assigned; a null
		// mesh disables all updates.
		if (currentTargetMeshFilter != targetMeshFilter)
		{
			currentTargetMeshFilter = targetMeshFilter;
			verts = targetMeshFilter.sharedMesh == null ? null : targetMeshFilter.sharedMesh.vertices;
		}

		if (particles == null || particles.Length != particleSystem.maxParticles)
		{
			particles = new ParticleSystem.Particle[particleSystem.maxParticles];
		}

		int c = particleSystem.GetParticles(particles);

		if (verts != null)
		{
			for (int i = 0; i < c; i++)
			{
				ParticleSystem.Particle particle = particles[i];

				// Lifetime counts down, so this ratio falls from 1 toward 0; below 0.25 or above
				// 0.8 the particle is respawned with 0.25 to 0.8 of the start lifetime.
				float normalizedLi = particle.lifetime / particleSystem.startLifetime;

				if (normalizedLi < 0.25f)
				{
					particle.lifetime = startLifetime * UnityEngine.Random.Range(0.25f, 0.8f);
					particle.position = targetMeshFilter.transform.TransformPoint(verts[UnityEngine.Random.Range(0, verts.Length - 1)]);
					normalizedLi = particle.lifetime / startLifetime;
					particle.color = Color.green;
					particle.startLifetime = startLifetime;
				}
				else if (normalizedLi > 0.8f)
				{
					particle.lifetime = startLifetime * UnityEngine.Random.Range(0.25f, 0.8f);
					particle.position = targetMeshFilter.transform.TransformPoint(verts[UnityEngine.Random.Range(0, verts.Length - 1)]);
					normalizedLi = particle.lifetime / startLifetime;
					particle.color = Color.red;
					particle.startLifetime = startLifetime;
				}

				// Clear outside 0.25..0.75; from 0.5 to 0.75 it fades white to clear, e.g. 0.625
				// gives a half blend, and from 0.25 to 0.5 it fades clear to white.
				if (normalizedLi <= 0.25f || normalizedLi >= 0.75f)
				{
					particle.color = Color.clear;
				}
				else if (normalizedLi > 0.5f)
				{
					particle.color = Color.Lerp(Color.white, Color.clear, (normalizedLi - 0.5f) * 4f);
				}
				else
				{
					particle.color = Color.Lerp(Color.clear, Color.white, (normalizedLi - 0.25f) * 4f);
				}

				particles[i] = particle;
			}

			// Keeps at most particleCount particles: with 300 alive and particleCount 100, only
			// the first 100 are written back.
			particleSystem.SetParticles(particles, Mathf.Min(c, particleCount));

			if (particleCount > c)
			{
				// Missing particles are emitted clear and motionless at random vertices.
				for (int i = c; i < particleCount; i++)
				{
					particleSystem.Emit(targetMeshFilter.transform.TransformPoint(verts[UnityEngine.Random.Range(0, verts.Length - 1)]), Vector3.zero, particleSystem.startSize, startLifetime, Color.clear);
				}
			}
		}
	}
}
