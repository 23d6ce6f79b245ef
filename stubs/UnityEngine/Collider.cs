// Stand-in for the Unity engine's Collider base (UnityEngine): a shape that Physics ray casts and overlap tests
// see while it is enabled on an active object. Each shape computes its own world bounds, ray hits and closest
// points; this base is an empty shape.
namespace UnityEngine
{
	public class Collider : Component
	{
		private bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public bool isTrigger { get; set; }

		public PhysicMaterial sharedMaterial { get; set; }

		// World-space axis-aligned box around the shape.
		public virtual Bounds bounds
		{
			get { return new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero); }
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			return bounds.ClosestPoint(position);
		}

		// Whether Physics queries see this collider now.
		internal bool IsLive
		{
			get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; }
		}

		// The ray (direction of any length) against the shape grown by inflate (for sphere casts); misses when the
		// ray starts inside. The hit point is on the grown shape less inflate along the normal.
		internal bool CastRay(Ray ray, float maxDistance, float inflate, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 dir = ray.direction;
			if (dir.sqrMagnitude < 1e-12f)
			{
				return false;
			}
			dir = dir.normalized;
			float distance;
			Vector3 normal;
			if (!IntersectRay(ray.origin, dir, inflate, out distance, out normal) || distance < 0f || distance > maxDistance)
			{
				return false;
			}
			hit.distance = distance;
			hit.normal = normal;
			hit.point = ray.origin + dir * distance - normal * inflate;
			hit.collider = this;
			return true;
		}

		// dir is unit length; distance is along it; normal is the world outward normal at the hit.
		internal virtual bool IntersectRay(Vector3 origin, Vector3 dir, float inflate, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.up;
			return false;
		}

		internal virtual Vector3 ClosestPointWorld(Vector3 position)
		{
			return bounds.ClosestPoint(position);
		}

		// Ray against an axis-aligned box given in the transform's local space (scale, rotation and position
		// applied), the box grown by inflate world units.
		internal bool IntersectLocalBox(Vector3 origin, Vector3 dir, Vector3 center, Vector3 halfSize, float inflate, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.up;
			Transform t = transform;
			if (t == null)
			{
				return false;
			}
			Vector3 scale = t.lossyScale;
			Vector3 half = new Vector3(
				halfSize.x + SafeDiv(inflate, scale.x),
				halfSize.y + SafeDiv(inflate, scale.y),
				halfSize.z + SafeDiv(inflate, scale.z));
			Vector3 o = t.InverseTransformPoint(origin) - center;
			Vector3 d = t.InverseTransformVector(dir);
			float tMin = float.NegativeInfinity;
			float tMax = float.PositiveInfinity;
			int axis = -1;
			float sign = 1f;
			for (int i = 0; i < 3; i++)
			{
				float lo = -System.Math.Abs(half[i]);
				float hi = System.Math.Abs(half[i]);
				if (System.Math.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < lo || o[i] > hi)
					{
						return false;
					}
					continue;
				}
				float t1 = (lo - o[i]) / d[i];
				float t2 = (hi - o[i]) / d[i];
				float s = -1f;
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
					s = 1f;
				}
				if (t1 > tMin)
				{
					tMin = t1;
					axis = i;
					sign = s;
				}
				tMax = System.Math.Min(tMax, t2);
			}
			if (axis < 0 || tMin < 0f || tMax < tMin)
			{
				return false;
			}
			Vector3 localNormal = Vector3.zero;
			localNormal[axis] = sign;
			normal = LocalNormalToWorld(t, localNormal);
			distance = tMin;
			return true;
		}

		internal static Vector3 LocalNormalToWorld(Transform t, Vector3 localNormal)
		{
			Matrix4x4 w = t.worldToLocalMatrix;
			Vector3 n = new Vector3(
				w.m00 * localNormal.x + w.m10 * localNormal.y + w.m20 * localNormal.z,
				w.m01 * localNormal.x + w.m11 * localNormal.y + w.m21 * localNormal.z,
				w.m02 * localNormal.x + w.m12 * localNormal.y + w.m22 * localNormal.z);
			return n.sqrMagnitude > 0f ? n.normalized : Vector3.up;
		}

		internal static float MaxAbs(float a, float b)
		{
			return System.Math.Max(System.Math.Abs(a), System.Math.Abs(b));
		}

		private static float SafeDiv(float a, float b)
		{
			return System.Math.Abs(b) < 1e-12f ? 0f : a / System.Math.Abs(b);
		}

		// Ray against a sphere (world space); misses when the origin is inside.
		internal static bool IntersectSphere(Vector3 origin, Vector3 dir, Vector3 center, float radius, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.up;
			Vector3 m = origin - center;
			float b = Vector3.Dot(m, dir);
			float c = Vector3.Dot(m, m) - radius * radius;
			if (c <= 0f)
			{
				return false;
			}
			if (b > 0f)
			{
				return false;
			}
			float disc = b * b - c;
			if (disc < 0f)
			{
				return false;
			}
			distance = -b - (float)System.Math.Sqrt(disc);
			if (distance < 0f)
			{
				return false;
			}
			normal = (origin + dir * distance - center).normalized;
			return true;
		}

		// Ray against a capsule (segment a-b, radius) in world space; misses when the origin is inside.
		internal static bool IntersectCapsule(Vector3 origin, Vector3 dir, Vector3 a, Vector3 b, float radius, out float distance, out Vector3 normal)
		{
			distance = float.PositiveInfinity;
			normal = Vector3.up;
			if ((ClosestOnSegment(a, b, origin) - origin).sqrMagnitude <= radius * radius)
			{
				return false;
			}
			bool found = false;
			float d;
			Vector3 n;
			if (IntersectSphere(origin, dir, a, radius, out d, out n) && d < distance)
			{
				distance = d;
				normal = n;
				found = true;
			}
			if (IntersectSphere(origin, dir, b, radius, out d, out n) && d < distance)
			{
				distance = d;
				normal = n;
				found = true;
			}
			Vector3 ab = b - a;
			float len = ab.magnitude;
			if (len > 1e-6f)
			{
				Vector3 axis = ab / len;
				Vector3 m = origin - a;
				Vector3 dp = dir - axis * Vector3.Dot(dir, axis);
				Vector3 mp = m - axis * Vector3.Dot(m, axis);
				float qa = Vector3.Dot(dp, dp);
				float qb = 2f * Vector3.Dot(mp, dp);
				float qc = Vector3.Dot(mp, mp) - radius * radius;
				float disc = qb * qb - 4f * qa * qc;
				if (qa > 1e-12f && disc >= 0f)
				{
					float t = (-qb - (float)System.Math.Sqrt(disc)) / (2f * qa);
					if (t >= 0f && t < distance)
					{
						Vector3 p = origin + dir * t;
						float s = Vector3.Dot(p - a, axis);
						if (s >= 0f && s <= len)
						{
							distance = t;
							normal = (p - (a + axis * s)).normalized;
							found = true;
						}
					}
				}
			}
			return found;
		}

		internal static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 ab = b - a;
			float lenSq = ab.sqrMagnitude;
			if (lenSq < 1e-12f)
			{
				return a;
			}
			float s = Vector3.Dot(p - a, ab) / lenSq;
			s = s < 0f ? 0f : (s > 1f ? 1f : s);
			return a + ab * s;
		}
	}
}
