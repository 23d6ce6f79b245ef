// Stand-in for the Unity engine's Mesh (UnityEngine): holds its vertex arrays and sub-mesh triangle lists; the
// array getters return copies, as in the engine. Bounds, normals and CombineMeshes are computed for real.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Mesh : Object
	{
		private Vector3[] m_Vertices = new Vector3[0];
		private Vector3[] m_Normals = new Vector3[0];
		private Vector4[] m_Tangents = new Vector4[0];
		private Vector2[] m_Uv = new Vector2[0];
		private Vector2[] m_Uv2 = new Vector2[0];
		private Color[] m_Colors = new Color[0];
		private List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
		private Bounds m_Bounds;
		// The MeshFilter that made this mesh as its own copy (see MeshFilter.mesh).
		internal MeshFilter m_OwnerFilter;

		public Mesh()
		{
		}

		public Vector3[] vertices
		{
			get { return Copy(m_Vertices); }
			set { m_Vertices = Copy(value); }
		}

		public Vector3[] normals
		{
			get { return Copy(m_Normals); }
			set { m_Normals = Copy(value); }
		}

		public Vector4[] tangents
		{
			get { return Copy(m_Tangents); }
			set { m_Tangents = Copy(value); }
		}

		public Vector2[] uv
		{
			get { return Copy(m_Uv); }
			set { m_Uv = Copy(value); }
		}

		public Vector2[] uv2
		{
			get { return Copy(m_Uv2); }
			set { m_Uv2 = Copy(value); }
		}

		public Color[] colors
		{
			get { return Copy(m_Colors); }
			set { m_Colors = Copy(value); }
		}

		public int vertexCount
		{
			get { return m_Vertices != null ? m_Vertices.Length : 0; }
		}

		// All sub-meshes' triangles one after another; setting it leaves a single sub-mesh.
		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] sub in SubMeshes)
				{
					all.AddRange(sub);
				}
				return all.ToArray();
			}
			set
			{
				// Indices are stored without any check; Unity's triangles setter refuses an array
				// whose length is not a multiple of three, or whose indices point past the vertex
				// array, and logs an error.
				m_SubMeshes = new List<int[]> { Copy(value) };
				RecalculateBounds();
			}
		}

		public Bounds bounds
		{
			get { return m_Bounds; }
			set { m_Bounds = value; }
		}

		public int[] GetTriangles(int submesh)
		{
			if (submesh < 0 || submesh >= SubMeshes.Count)
			{
				throw new IndexOutOfRangeException("Failed getting triangles. Submesh index is out of bounds.");
			}
			return Copy(m_SubMeshes[submesh]);
		}

		public void RecalculateBounds()
		{
			Vector3[] v = m_Vertices ?? new Vector3[0];
			if (v.Length == 0)
			{
				m_Bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Vector3 min = v[0];
			Vector3 max = v[0];
			for (int i = 1; i < v.Length; i++)
			{
				min = Vector3.Min(min, v[i]);
				max = Vector3.Max(max, v[i]);
			}
			m_Bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		// Each vertex gets the normalised sum of the (area-weighted) normals of the triangles using it.
		public void RecalculateNormals()
		{
			Vector3[] v = m_Vertices ?? new Vector3[0];
			Vector3[] n = new Vector3[v.Length];
			foreach (int[] sub in SubMeshes)
			{
				for (int i = 0; i + 2 < sub.Length; i += 3)
				{
					int a = sub[i];
					int b = sub[i + 1];
					int c = sub[i + 2];
					if (a < 0 || b < 0 || c < 0 || a >= v.Length || b >= v.Length || c >= v.Length)
					{
						continue;
					}
					Vector3 face = Vector3.Cross(v[b] - v[a], v[c] - v[a]);
					n[a] += face;
					n[b] += face;
					n[c] += face;
				}
			}
			for (int i = 0; i < n.Length; i++)
			{
				n[i] = n[i].sqrMagnitude > 0f ? n[i].normalized : Vector3.up;
			}
			m_Normals = n;
		}

		/// <summary>
		/// Does nothing in this stub, while Unity's Optimize reorders the mesh's vertex and index
		/// data for faster drawing.
		/// </summary>
		public void Optimize()
		{
		}

		public void CombineMeshes(CombineInstance[] combine)
		{
			CombineMeshes(combine, true, true);
		}

		// Appends every instance's vertices (moved by its matrix when useMatrices) and triangles; a missing
		// normal, uv, uv2 or colour array is filled with defaults where others have one.
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			List<Vector3> verts = new List<Vector3>();
			List<Vector3> norms = new List<Vector3>();
			List<Vector4> tans = new List<Vector4>();
			List<Vector2> uvs = new List<Vector2>();
			List<Vector2> uvs2 = new List<Vector2>();
			List<Color> cols = new List<Color>();
			bool anyNormals = false, anyTangents = false, anyUv = false, anyUv2 = false, anyColors = false;
			List<int[]> subs = new List<int[]>();
			List<int> merged = new List<int>();
			if (combine != null)
			{
				foreach (CombineInstance ci in combine)
				{
					Mesh m = ci.mesh;
					if (m == null)
					{
						continue;
					}
					anyNormals |= m.m_Normals != null && m.m_Normals.Length > 0;
					anyTangents |= m.m_Tangents != null && m.m_Tangents.Length > 0;
					anyUv |= m.m_Uv != null && m.m_Uv.Length > 0;
					anyUv2 |= m.m_Uv2 != null && m.m_Uv2.Length > 0;
					anyColors |= m.m_Colors != null && m.m_Colors.Length > 0;
				}
				foreach (CombineInstance ci in combine)
				{
					Mesh m = ci.mesh;
					if (m == null)
					{
						continue;
					}
					int baseIndex = verts.Count;
					int count = m.vertexCount;
					Matrix4x4 mat = ci.transform;
					bool zeroMatrix = mat == Matrix4x4.zero;
					for (int i = 0; i < count; i++)
					{
						Vector3 p = m.m_Vertices[i];
						verts.Add(useMatrices && !zeroMatrix ? mat.MultiplyPoint3x4(p) : p);
						if (anyNormals)
						{
							Vector3 nrm = i < m.m_Normals.Length ? m.m_Normals[i] : Vector3.up;
							norms.Add(useMatrices && !zeroMatrix ? mat.MultiplyVector(nrm).normalized : nrm);
						}
						if (anyTangents)
						{
							// Tangents are copied without the instance matrix, though normals are
							// turned by it; Unity's CombineMeshes transforms tangents as well.
							tans.Add(i < m.m_Tangents.Length ? m.m_Tangents[i] : new Vector4(1f, 0f, 0f, 1f));
						}
						if (anyUv)
						{
							uvs.Add(i < m.m_Uv.Length ? m.m_Uv[i] : Vector2.zero);
						}
						if (anyUv2)
						{
							uvs2.Add(i < m.m_Uv2.Length ? m.m_Uv2[i] : Vector2.zero);
						}
						if (anyColors)
						{
							cols.Add(i < m.m_Colors.Length ? m.m_Colors[i] : Color.white);
						}
					}
					int[] source = mergeSubMeshes ? m.triangles : (ci.subMeshIndex < m.SubMeshes.Count ? m.m_SubMeshes[ci.subMeshIndex] : new int[0]);
					int[] shifted = new int[source.Length];
					for (int i = 0; i < source.Length; i++)
					{
						shifted[i] = source[i] + baseIndex;
					}
					if (mergeSubMeshes)
					{
						merged.AddRange(shifted);
					}
					else
					{
						subs.Add(shifted);
					}
				}
			}
			m_Vertices = verts.ToArray();
			m_Normals = norms.ToArray();
			m_Tangents = tans.ToArray();
			m_Uv = uvs.ToArray();
			m_Uv2 = uvs2.ToArray();
			m_Colors = cols.ToArray();
			if (mergeSubMeshes)
			{
				subs.Add(merged.ToArray());
			}
			if (subs.Count == 0)
			{
				subs.Add(new int[0]);
			}
			m_SubMeshes = subs;
			RecalculateBounds();
		}

		internal void CopyFrom(Mesh src)
		{
			m_Vertices = Copy(src.m_Vertices);
			m_Normals = Copy(src.m_Normals);
			m_Tangents = Copy(src.m_Tangents);
			m_Uv = Copy(src.m_Uv);
			m_Uv2 = Copy(src.m_Uv2);
			m_Colors = Copy(src.m_Colors);
			m_SubMeshes = new List<int[]>();
			foreach (int[] sub in src.SubMeshes)
			{
				m_SubMeshes.Add(Copy(sub));
			}
			m_Bounds = src.m_Bounds;
		}

		private List<int[]> SubMeshes
		{
			get
			{
				if (m_SubMeshes == null || m_SubMeshes.Count == 0)
				{
					m_SubMeshes = new List<int[]> { new int[0] };
				}
				return m_SubMeshes;
			}
		}

		private static T[] Copy<T>(T[] source)
		{
			return source != null ? (T[])source.Clone() : new T[0];
		}
	}
}
