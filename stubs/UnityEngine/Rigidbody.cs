// Stand-in for the Unity engine's Rigidbody (UnityEngine): holds its velocity and settings; no body is simulated.
// Forces change the velocity as one physics step would (force / mass * fixedDeltaTime); MovePosition/MoveRotation
// place the transform.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Rigidbody()
		{
			mass = 1f;
			angularDrag = 0.05f;
			useGravity = true;
		}

		public Vector3 velocity { get; set; }

		public Vector3 angularVelocity { get; set; }

		public float mass { get; set; }

		public float drag { get; set; }

		public float angularDrag { get; set; }

		public bool isKinematic { get; set; }

		public bool useGravity { get; set; }

		public bool freezeRotation { get; set; }

		public bool detectCollisions { get; set; } = true;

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

		public Quaternion rotation
		{
			get { return transform != null ? transform.rotation : Quaternion.identity; }
			set
			{
				if (transform != null)
				{
					transform.rotation = value;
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

		public void AddForce(float x, float y, float z)
		{
			AddForce(new Vector3(x, y, z));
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

		public void MovePosition(Vector3 position)
		{
			this.position = position;
		}

		public void MoveRotation(Quaternion rot)
		{
			rotation = rot;
		}

		public void Sleep()
		{
			velocity = Vector3.zero;
			angularVelocity = Vector3.zero;
		}

		public void WakeUp()
		{
		}
	}
}
