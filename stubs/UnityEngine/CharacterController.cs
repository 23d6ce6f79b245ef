// Stand-in for the Unity engine's CharacterController (UnityEngine): an upright capsule that Move carries through
// the scene. The horizontal part of a move stops at the first solid collider in the way (no sliding); a downward
// part lands on the first solid collider below (CollisionFlags.Below). Entering or leaving a trigger collider
// sends OnTriggerEnter/OnTriggerExit to both objects.
using System.Collections.Generic;

namespace UnityEngine
{
	public class CharacterController : Collider
	{
		private List<Collider> m_Touching = new List<Collider>();

		public CharacterController()
		{
			height = 2f;
			radius = 0.5f;
			skinWidth = 0.08f;
		}

		public float height { get; set; }

		public float radius { get; set; }

		public Vector3 center { get; set; }

		public float skinWidth { get; set; }

		public override Bounds bounds
		{
			get
			{
				Vector3 a;
				Vector3 b;
				float r;
				CapsuleCollider.WorldCapsule(transform, center, radius, height, 1, out a, out b, out r);
				Bounds result = new Bounds(a, Vector3.zero);
				result.Encapsulate(b);
				result.Expand(r * 2f);
				return result;
			}
		}

		internal override bool IntersectRay(Vector3 origin, Vector3 dir, float inflate, out float distance, out Vector3 normal)
		{
			Vector3 a;
			Vector3 b;
			float r;
			CapsuleCollider.WorldCapsule(transform, center, radius, height, 1, out a, out b, out r);
			return IntersectCapsule(origin, dir, a, b, r + inflate, out distance, out normal);
		}

		internal override Vector3 ClosestPointWorld(Vector3 position)
		{
			Vector3 a;
			Vector3 b;
			float r;
			CapsuleCollider.WorldCapsule(transform, center, radius, height, 1, out a, out b, out r);
			Vector3 c = ClosestOnSegment(a, b, position);
			Vector3 d = position - c;
			return d.magnitude <= r ? position : c + d.normalized * r;
		}

		/// <summary>
		/// Unlike Unity's Move, which sweeps the whole capsule, slides along surfaces and climbs
		/// steps, this casts single rays from the capsule centre, first sideways and then straight
		/// down or up. Obstacles off those lines are missed, and no OnControllerColliderHit is
		/// sent.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			Transform t = transform;
			if (t == null || !enabled)
			{
				return CollisionFlags.None;
			}
			Vector3 start = t.position;
			CollisionFlags flags = CollisionFlags.None;
			Vector3 worldCenter = t.TransformPoint(center);
			float halfHeight = System.Math.Max(height * 0.5f, radius) * System.Math.Abs(t.lossyScale.y);

			Vector3 horizontal = new Vector3(motion.x, 0f, motion.z);
			float hLen = horizontal.magnitude;
			if (hLen > 1e-6f)
			{
				Vector3 dir = horizontal / hLen;
				RaycastHit hit;
				if (Physics.CastSolid(new Ray(worldCenter, dir), hLen + radius, this, out hit))
				{
					float allowed = System.Math.Max(0f, hit.distance - radius - skinWidth);
					horizontal = dir * System.Math.Min(hLen, allowed);
					flags |= CollisionFlags.Sides;
				}
				worldCenter += horizontal;
			}

			float vertical = motion.y;
			if (vertical < 0f)
			{
				RaycastHit hit;
				if (Physics.CastSolid(new Ray(worldCenter, Vector3.down), halfHeight - vertical + skinWidth, this, out hit))
				{
					float fall = System.Math.Max(0f, hit.distance - halfHeight);
					vertical = -System.Math.Min(-vertical, fall);
					flags |= CollisionFlags.Below;
				}
			}
			else if (vertical > 0f)
			{
				RaycastHit hit;
				if (Physics.CastSolid(new Ray(worldCenter, Vector3.up), halfHeight + vertical, this, out hit))
				{
					vertical = System.Math.Min(vertical, System.Math.Max(0f, hit.distance - halfHeight));
					flags |= CollisionFlags.Above;
				}
			}

			t.position = start + horizontal + new Vector3(0f, vertical, 0f);
			// Trigger enter and exit messages go out here, inside Move, rather than during Unity's
			// physics step, and no OnTriggerStay is ever sent.
			UpdateTriggers();
			return flags;
		}

		private void UpdateTriggers()
		{
			if (m_Touching == null)
			{
				m_Touching = new List<Collider>();
			}
			List<Collider> now = new List<Collider>();
			foreach (Collider c in Physics.OverlapSphereAll(bounds.center, bounds.extents.magnitude))
			{
				if (c != this && c.isTrigger && Intersects(c))
				{
					now.Add(c);
				}
			}
			foreach (Collider c in now)
			{
				if (!m_Touching.Contains(c))
				{
					c.gameObject.SendMessage("OnTriggerEnter", this, SendMessageOptions.DontRequireReceiver);
					gameObject.SendMessage("OnTriggerEnter", c, SendMessageOptions.DontRequireReceiver);
				}
			}
			foreach (Collider c in m_Touching)
			{
				if (c != null && !now.Contains(c))
				{
					c.gameObject.SendMessage("OnTriggerExit", this, SendMessageOptions.DontRequireReceiver);
					gameObject.SendMessage("OnTriggerExit", c, SendMessageOptions.DontRequireReceiver);
				}
			}
			m_Touching = now;
		}

		// The capsule touches the other shape: the other's closest point to the capsule's axis lies inside it.
		private bool Intersects(Collider other)
		{
			Vector3 a;
			Vector3 b;
			float r;
			CapsuleCollider.WorldCapsule(transform, center, radius, height, 1, out a, out b, out r);
			Vector3 mid = (a + b) * 0.5f;
			Vector3 p = other.ClosestPointWorld(mid);
			Vector3 onAxis = ClosestOnSegment(a, b, p);
			if ((p - onAxis).sqrMagnitude <= r * r)
			{
				return true;
			}
			p = other.ClosestPointWorld(a);
			if ((p - ClosestOnSegment(a, b, p)).sqrMagnitude <= r * r)
			{
				return true;
			}
			p = other.ClosestPointWorld(b);
			return (p - ClosestOnSegment(a, b, p)).sqrMagnitude <= r * r;
		}
	}
}
