// Stand-in for the Unity engine's Rigidbody (UnityEngine): holds its velocity and settings; no body is simulated.
// Forces change the velocity as one physics step would (force / mass * fixedDeltaTime).
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Rigidbody()
		{
			mass = 1f;
			useGravity = true;
		}

		public Vector3 velocity { get; set; }

		public Vector3 angularVelocity { get; set; }

		public float mass { get; set; }

		public bool isKinematic { get; set; }

		public bool useGravity { get; set; }

		public bool freezeRotation { get; set; }

		public Vector3 position
		{
			get { return transform != null ? transform.position : Vector3.zero; }
			set
			{
				if (transform != null)
				{
					transform.position = value;
				}
			}
		}

		public void AddForce(Vector3 force)
		{
			if (!isKinematic && mass > 0f)
			{
				velocity += force / mass * Time.fixedDeltaTime;
			}
		}

		// Pushes away from the centre, weaker with distance, nothing beyond the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = position - explosionPosition;
			float dist = away.magnitude;
			if (explosionRadius > 0f && dist > explosionRadius)
			{
				return;
			}
			float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			Vector3 dir = dist > 1e-6f ? away / dist : Vector3.up;
			AddForce(dir * explosionForce * falloff);
		}
	}
}
