// Stand-in for the Unity engine's Physics (UnityEngine): queries against the colliders enabled on active objects
// right now - real ray tests against boxes, spheres, capsules and meshes (see the collider stand-ins), sphere casts
// as rays against the shapes grown by the radius, overlap tests by closest points. Layer masks select by the
// collider object's layer. No bodies are simulated.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;

		static Physics()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
			queriesHitTriggers = true;
		}

		public static Vector3 gravity { get; set; }

		public static bool queriesHitTriggers { get; set; }

		// ---- Raycast ----

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Ray ray, float maxDistance)
		{
			return Raycast(ray, maxDistance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, float maxDistance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(ray, out hit, maxDistance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Cast(ray, maxDistance, 0f, layerMask, null, queriesHitTriggers, out hitInfo);
		}

		// ---- RaycastAll ----

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
		{
			return RaycastAll(new Ray(origin, direction), maxDistance, DefaultRaycastLayers);
		}

		// Every collider the ray hits (in no particular order, as in the engine; here nearest first).
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in LiveColliders(layerMask, queriesHitTriggers))
			{
				RaycastHit hit;
				if (c.CastRay(ray, maxDistance, 0f, out hit))
				{
					hits.Add(hit);
				}
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		// ---- Linecast ----

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			return Linecast(start, end, out hitInfo, DefaultRaycastLayers);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			Vector3 d = end - start;
			return Raycast(new Ray(start, d), out hitInfo, d.magnitude, layerMask);
		}

		// ---- SphereCast ----

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return SphereCast(new Ray(origin, direction), radius, out hitInfo, maxDistance, layerMask);
		}

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Cast(ray, maxDistance, radius < 0f ? 0f : radius, layerMask, null, queriesHitTriggers, out hitInfo);
		}

		// ---- overlap ----

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> result = new List<Collider>();
			foreach (Collider c in LiveColliders(layerMask, queriesHitTriggers))
			{
				if ((c.ClosestPointWorld(position) - position).sqrMagnitude <= radius * radius)
				{
					result.Add(c);
				}
			}
			return result.ToArray();
		}

		// ---- for the collider stand-ins ----

		// Nearest solid (non-trigger) hit, leaving out the colliders on the mover's own object and its children.
		internal static bool CastSolid(Ray ray, float maxDistance, Collider mover, out RaycastHit hitInfo)
		{
			return Cast(ray, maxDistance, 0f, AllLayers, mover, false, out hitInfo);
		}

		// Every live collider (triggers too, any layer) within radius of the point, by bounds.
		internal static List<Collider> OverlapSphereAll(Vector3 position, float radius)
		{
			List<Collider> result = new List<Collider>();
			foreach (Collider c in LiveColliders(AllLayers, true))
			{
				if (c.bounds.SqrDistance(position) <= radius * radius)
				{
					result.Add(c);
				}
			}
			return result;
		}

		private static bool Cast(Ray ray, float maxDistance, float inflate, int layerMask, Collider mover, bool hitTriggers, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			float best = float.PositiveInfinity;
			Transform moverRoot = mover != null ? mover.transform : null;
			foreach (Collider c in LiveColliders(layerMask, hitTriggers))
			{
				if (moverRoot != null && c.transform.IsChildOf(moverRoot))
				{
					continue;
				}
				RaycastHit hit;
				if (c.CastRay(ray, maxDistance, inflate, out hit) && hit.distance < best)
				{
					best = hit.distance;
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		private static IEnumerable<Collider> LiveColliders(int layerMask, bool includeTriggers)
		{
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (c == null || !c.IsLive)
				{
					continue;
				}
				if (!includeTriggers && c.isTrigger)
				{
					continue;
				}
				int layer = c.gameObject.layer;
				if ((layerMask & (1 << layer)) == 0)
				{
					continue;
				}
				yield return c;
			}
		}
	}
}
