// Stand-in for Unity's ParticleSystem: plain state; the particles emitted or set are kept, nothing is simulated or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public float lifetime { get; set; }
			public float startLifetime { get; set; }
			public float size { get; set; }
			public Color32 color { get; set; }
		}

		List<Particle> particles = new List<Particle>();

		public float emissionRate { get; set; }
		public float startLifetime { get; set; }
		public float startSize { get; set; }
		public int maxParticles { get; set; }

		/// <summary>Copies the particles alive into the array, as many as fit; returns how many.</summary>
		public int GetParticles(Particle[] particles)
		{
			int n = Mathf.Min(particles.Length, this.particles.Count);
			this.particles.CopyTo(0, particles, 0, n);
			return n;
		}
		/// <summary>The first size particles of the array become the particles alive (at most maxParticles).</summary>
		public void SetParticles(Particle[] particles, int size)
		{
			int n = Mathf.Max(0, Mathf.Min(Mathf.Min(size, particles.Length), maxParticles));
			this.particles.Clear();
			for (int i = 0; i < n; i++) this.particles.Add(particles[i]);
		}
		/// <summary>Adds one particle unless maxParticles are alive.</summary>
		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color)
		{
			if (particles.Count >= maxParticles) return;
			particles.Add(new Particle { position = position, velocity = velocity, size = size, lifetime = lifetime, startLifetime = lifetime, color = color });
		}

		internal override Component CloneComponent()
		{
			ParticleSystem copy = (ParticleSystem)base.CloneComponent();
			copy.particles = new List<Particle>(particles);
			return copy;
		}
	}
}
