// Stand-in for the Unity engine: a particle system that keeps its particles for their lifetime in game time; nothing moves or is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public float rotation { get; set; }
			public float lifetime { get; set; }
		}

		public struct MainModule
		{
			readonly ParticleSystem system;
			internal MainModule(ParticleSystem system) { this.system = system; }
			public bool loop { get => system.loop; set => system.loop = value; }
			public float duration { get => system.duration; set => system.duration = value; }
		}

		readonly List<(Particle p, float dies)> alive = new List<(Particle, float)>();
		bool playing = true;
		float startedAt;

		/// <summary>
		/// Neither emission setting produces particles here, and only Emit adds them. Unity emits
		/// about emissionRate particles a second on its own while the system plays.
		/// </summary>
		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public float startLifetime { get; set; } = 5f;
		public bool loop { get; internal set; } = true;
		public float duration { get; internal set; } = 5f;
		public MainModule main => new MainModule(this);
		public bool isPlaying => playing && (loop || Time.time - startedAt < duration);

		public int particleCount { get { alive.RemoveAll(a => a.dies <= Time.time); return alive.Count; } }

		public void Play() { playing = true; startedAt = Time.time; }
		public void Stop() { playing = false; }
		public void Clear() { alive.Clear(); }

		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
				alive.Add((new Particle { position = transform.position, lifetime = startLifetime }, Time.time + startLifetime));
		}

		public int GetParticles(Particle[] particles)
		{
			int n = Mathf.Min(particleCount, particles.Length);
			for (int i = 0; i < n; i++) { var p = alive[i].p; p.lifetime = alive[i].dies - Time.time; particles[i] = p; }
			return n;
		}

		public void SetParticles(Particle[] particles, int size)
		{
			alive.Clear();
			for (int i = 0; i < size && i < particles.Length; i++)
				if (particles[i].lifetime > 0f) alive.Add((particles[i], Time.time + particles[i].lifetime));
		}
	}
}
