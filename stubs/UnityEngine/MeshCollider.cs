// Stand-in for the Unity engine's MeshCollider (UnityEngine): rays hit the mesh's triangles (both faces); a mesh
// without triangles is tested by its bounds. Without a mesh of its own it uses the MeshFilter's, as the engine
// assigns it.
namespace UnityEngine
{
	public class MeshCollider : Collider
	{
		private Mesh m_Mesh;

		public Mesh sharedMesh
		{
			get
			{
				// While no mesh is set, the MeshFilter's mesh is looked up on every read, so a
				// later change of the filter's mesh shows up here. Unity takes the filter's mesh
				// once, when the collider is added, and does not follow later changes.
				if (m_Mesh == null && gameObject != null)
				{
					MeshFilter filter = gameObject.GetComponent<MeshFilter>();
					if (filter != null)
					{
						return filter.sharedMesh;
					}
				}
				return m_Mesh;
			}
			set { m_Mesh = value; }
		}

		public override Bounds bounds
		{
			get
			{
				Mesh mesh = sharedMesh;
				if (mesh == null)
				{
					return base.bounds;
				}
				return Renderer.WorldBounds(transform, mesh.bounds);
			}
		}

		internal override bool IntersectRay(Vector3 origin, Vector3 dir, float inflate, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.up;
			Mesh mesh = sharedMesh;
			Transform t = transform;
			if (mesh == null || t == null)
			{
				return false;
			}
			int[] tris = mesh.triangles;
			if (tris.Length < 3)
			{
				Bounds local = mesh.bounds;
				if (local.size == Vector3.zero)
				{
					return false;
				}
				return IntersectLocalBox(origin, dir, local.center, local.extents, inflate, out distance, out normal);
			}
			Vector3[] v = mesh.vertices;
			Vector3[] w = new Vector3[v.Length];
			for (int i = 0; i < v.Length; i++)
			{
				w[i] = t.TransformPoint(v[i]);
			}
			bool found = false;
			float best = float.PositiveInfinity;
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				int ia = tris[i];
				int ib = tris[i + 1];
				int ic = tris[i + 2];
				if (ia < 0 || ib < 0 || ic < 0 || ia >= w.Length || ib >= w.Length || ic >= w.Length)
				{
					continue;
				}
				float d;
				if (IntersectTriangle(origin, dir, w[ia], w[ib], w[ic], out d) && d < best)
				{
					best = d;
					Vector3 n = Vector3.Cross(w[ib] - w[ia], w[ic] - w[ia]).normalized;
					normal = Vector3.Dot(n, dir) > 0f ? -n : n;
					found = true;
				}
			}
			distance = best;
			return found;
		}

		private static bool IntersectTriangle(Vector3 origin, Vector3 dir, Vector3 a, Vector3 b, Vector3 c, out float distance)
		{
			distance = 0f;
			Vector3 e1 = b - a;
			Vector3 e2 = c - a;
			Vector3 p = Vector3.Cross(dir, e2);
			float det = Vector3.Dot(e1, p);
			if (System.Math.Abs(det) < 1e-12f)
			{
				return false;
			}
			float inv = 1f / det;
			Vector3 s = origin - a;
			float u = Vector3.Dot(s, p) * inv;
			if (u < 0f || u > 1f)
			{
				return false;
			}
			Vector3 q = Vector3.Cross(s, e1);
			float v = Vector3.Dot(dir, q) * inv;
			if (v < 0f || u + v > 1f)
			{
				return false;
			}
			distance = Vector3.Dot(e2, q) * inv;
			return distance >= 0f;
		}
	}
}
