// Stand-in for the Unity engine's legacy ParticleEmitter (UnityEngine): emits (while emit is on) between
// minEmission and maxEmission particles a second, each living between minEnergy and maxEnergy seconds (the
// averages are used), on the game clock; Simulate runs it forward by hand. Draws nothing.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		private ParticleSystem.Simulation m_Sim = new ParticleSystem.Simulation();
		private float m_Stamp;
		private bool m_Enabled = true;

		public ParticleEmitter()
		{
			emit = true;
			minEnergy = 3f;
			maxEnergy = 3f;
			minEmission = 50f;
			maxEmission = 50f;
			minSize = 0.1f;
			maxSize = 0.1f;
			m_Stamp = Time.time;
		}

		public bool emit { get; set; }

		public float minEnergy { get; set; }

		public float maxEnergy { get; set; }

		public float minEmission { get; set; }

		public float maxEmission { get; set; }

		public float minSize { get; set; }

		public float maxSize { get; set; }

		public Vector3 localVelocity { get; set; }

		public int particleCount
		{
			get
			{
				Advance();
				return m_Sim.Count;
			}
		}

		public ParticleSystem.Particle[] particles
		{
			get
			{
				Advance();
				return m_Sim.particles.ToArray();
			}
			set
			{
				Advance();
				m_Sim.Clear();
				if (value != null)
				{
					m_Sim.particles.AddRange(value);
				}
			}
		}

		public void ClearParticles()
		{
			Advance();
			m_Sim.Clear();
		}

		public void Simulate(float deltaTime)
		{
			Advance();
			Step(deltaTime);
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
			if (m_Enabled)
			{
				Step(dt);
			}
		}

		private void Step(float dt)
		{
			if (dt <= 0f)
			{
				return;
			}
			m_Sim.Age(dt, Vector3.zero);
			if (emit)
			{
				m_Sim.accumulator += (minEmission + maxEmission) * 0.5f * dt;
				while (m_Sim.accumulator >= 1f)
				{
					m_Sim.accumulator -= 1f;
					Spawn();
				}
			}
		}

		private void Spawn()
		{
			float energy = (minEnergy + maxEnergy) * 0.5f;
			if (energy <= 0f)
			{
				return;
			}
			ParticleSystem.Particle p = new ParticleSystem.Particle();
			p.startLifetime = energy;
			p.lifetime = energy;
			p.velocity = localVelocity;
			m_Sim.particles.Add(p);
		}
	}
}
