// Stand-in for the Unity engine's ParticleSystem (UnityEngine): draws nothing, but runs a small particle model on
// the game clock (Time.time times playbackSpeed, advanced whenever the system is asked): while playing it emits
// emissionRate particles a second for duration seconds (again and again when looping), each living startLifetime
// seconds and moving at startSpeed along the local forward axis with gravityModifier gravity. A system that does
// not loop stops by itself once its duration is over and its particles are gone. Stop ends emission at once (the
// live particles fade out); Play/Stop/Pause/Clear/Simulate reach child systems unless asked not to.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		private Simulation m_Sim = new Simulation();
		private State m_State = State.Stopped;
		private float m_Time;
		private float m_Stamp;

		public ParticleSystem()
		{
			duration = 5f;
			loop = true;
			playOnAwake = true;
			emissionRate = 10f;
			enableEmission = true;
			startLifetime = 5f;
			startSpeed = 5f;
			startSize = 1f;
			startColor = Color.white;
			maxParticles = 1000;
			playbackSpeed = 1f;
			m_Stamp = Time.time;
		}

		private enum State
		{
			Stopped,
			Playing,
			Paused
		}

		public float duration { get; set; }

		public bool loop { get; set; }

		public bool playOnAwake { get; set; }

		public float emissionRate { get; set; }

		public bool enableEmission { get; set; }

		public float startDelay { get; set; }

		public float startLifetime { get; set; }

		public float startSpeed { get; set; }

		public float startSize { get; set; }

		public Color startColor { get; set; }

		public float startRotation { get; set; }

		public float gravityModifier { get; set; }

		public int maxParticles { get; set; }

		public float playbackSpeed { get; set; }

		public EmissionModule emission
		{
			get { return new EmissionModule(this); }
		}

		// Seconds since the system started, within the current cycle when looping.
		public float time
		{
			get
			{
				Advance();
				return m_Time;
			}
			set
			{
				Advance();
				m_Time = Math.Max(0f, value);
			}
		}

		public int particleCount
		{
			get
			{
				Advance();
				return m_Sim.Count;
			}
		}

		public bool isPlaying
		{
			get
			{
				Advance();
				return m_State == State.Playing;
			}
		}

		public bool isStopped
		{
			get
			{
				Advance();
				return m_State == State.Stopped;
			}
		}

		// Playing and still to emit; false from Stop on, while the particles live on.
		public bool isEmitting
		{
			get
			{
				Advance();
				return m_State == State.Playing && (loop || m_Time < startDelay + duration);
			}
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.PlaySelf();
			}
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.Advance();
				ps.m_State = State.Stopped;
				ps.m_Time = 0f;
			}
		}

		public void Pause()
		{
			Pause(true);
		}

		public void Pause(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.Advance();
				if (ps.m_State == State.Playing)
				{
					ps.m_State = State.Paused;
				}
			}
		}

		public void Clear()
		{
			Clear(true);
		}

		public void Clear(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.Advance();
				ps.m_Sim.Clear();
			}
		}

		public void Simulate(float t)
		{
			Simulate(t, true, true);
		}

		// Runs the system forward by t seconds (from the start when restart) and leaves it paused.
		public void Simulate(float t, bool withChildren, bool restart)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.Advance();
				if (restart)
				{
					ps.m_Sim.Clear();
					ps.m_Time = 0f;
				}
				ps.m_State = State.Playing;
				ps.Run(t);
				if (ps.m_State == State.Playing)
				{
					ps.m_State = State.Paused;
				}
			}
		}

		public void Emit(int count)
		{
			Advance();
			for (int i = 0; i < count; i++)
			{
				Spawn(0f);
			}
		}

		public bool IsAlive()
		{
			return IsAlive(true);
		}

		// Has live particles, or is playing and will still emit.
		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.Advance();
				if (ps.m_Sim.Count > 0 || (ps.m_State == State.Playing && (ps.loop || ps.m_Time < ps.startDelay + ps.duration)))
				{
					return true;
				}
			}
			return false;
		}

		public int GetParticles(Particle[] particles)
		{
			Advance();
			if (particles == null)
			{
				return 0;
			}
			int n = Math.Min(particles.Length, m_Sim.Count);
			for (int i = 0; i < n; i++)
			{
				particles[i] = m_Sim.particles[i];
			}
			return n;
		}

		public void SetParticles(Particle[] particles, int size)
		{
			Advance();
			m_Sim.Clear();
			if (particles == null)
			{
				return;
			}
			int n = Math.Min(Math.Min(size, particles.Length), Math.Max(0, maxParticles));
			for (int i = 0; i < n; i++)
			{
				if (particles[i].lifetime > 0f)
				{
					m_Sim.particles.Add(particles[i]);
				}
			}
		}

		private void OnEnable()
		{
			if (playOnAwake && m_State == State.Stopped)
			{
				PlaySelf();
			}
		}

		private void PlaySelf()
		{
			Advance();
			if (m_State == State.Stopped)
			{
				m_Time = 0f;
			}
			m_State = State.Playing;
		}

		private IEnumerable<ParticleSystem> Systems(bool withChildren)
		{
			if (!withChildren || gameObject == null)
			{
				return new[] { this };
			}
			List<ParticleSystem> list = new List<ParticleSystem>(gameObject.GetComponentsInChildren<ParticleSystem>(true));
			if (!list.Contains(this))
			{
				list.Insert(0, this);
			}
			return list;
		}

		private bool InEmissionWindow
		{
			get { return m_Time >= startDelay && (loop || m_Time < startDelay + duration); }
		}

		private void Advance()
		{
			float now = Time.time;
			float dt = now - m_Stamp;
			if (dt <= 0f)
			{
				return;
			}
			m_Stamp = now;
			if (m_State == State.Paused)
			{
				return;
			}
			Run(dt * playbackSpeed);
		}

		// Steps the model t seconds in slices of at most 50 ms (at most 200 slices).
		private void Run(float t)
		{
			if (t <= 0f)
			{
				return;
			}
			int steps = Math.Min(200, Math.Max(1, (int)Math.Ceiling(t / 0.05f)));
			float dt = t / steps;
			for (int i = 0; i < steps; i++)
			{
				Step(dt);
			}
		}

		private void Step(float dt)
		{
			Vector3 gravity = Physics.gravity * gravityModifier;
			m_Sim.Age(dt, gravity);
			if (m_State != State.Playing)
			{
				return;
			}
			bool emitting = InEmissionWindow && enableEmission;
			m_Time += dt;
			if (emitting)
			{
				m_Sim.accumulator += emissionRate * dt;
				while (m_Sim.accumulator >= 1f)
				{
					m_Sim.accumulator -= 1f;
					Spawn(0f);
				}
			}
			if (loop && duration > 0f && m_Time >= startDelay + duration)
			{
				m_Time -= duration;
			}
			if (!loop && m_Time >= startDelay + duration && m_Sim.Count == 0)
			{
				m_State = State.Stopped;
				m_Time = 0f;
			}
		}

		private void Spawn(float age)
		{
			if (m_Sim.Count >= maxParticles || startLifetime <= 0f)
			{
				return;
			}
			Particle p = new Particle();
			p.startLifetime = startLifetime;
			p.lifetime = startLifetime - age;
			p.velocity = Vector3.forward * startSpeed;
			p.position = p.velocity * age;
			m_Sim.particles.Add(p);
		}

		// The live particles of a system (also used by the legacy ParticleEmitter).
		internal class Simulation
		{
			public List<Particle> particles = new List<Particle>();
			public float accumulator;

			public int Count
			{
				get { return particles.Count; }
			}

			public void Clear()
			{
				particles.Clear();
				accumulator = 0f;
			}

			public void Age(float dt, Vector3 gravity)
			{
				for (int i = particles.Count - 1; i >= 0; i--)
				{
					Particle p = particles[i];
					p.lifetime -= dt;
					if (p.lifetime <= 0f)
					{
						particles.RemoveAt(i);
						continue;
					}
					p.velocity += gravity * dt;
					p.position += p.velocity * dt;
					particles[i] = p;
				}
			}
		}

		// One particle: lifetime is the time it has left.
		public struct Particle
		{
			public Vector3 position { get; set; }

			public Vector3 velocity { get; set; }

			public float lifetime { get; set; }

			public float startLifetime { get; set; }
		}

		// A view on the system's emission settings: setting through a copy changes the system, as in the engine.
		public struct EmissionModule
		{
			private readonly ParticleSystem m_System;

			internal EmissionModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool enabled
			{
				get { return m_System != null && m_System.enableEmission; }
				set
				{
					if (m_System != null)
					{
						m_System.enableEmission = value;
					}
				}
			}
		}
	}
}
