// Stand-in for Krabl Mesh's KMSimplifyProcessor: reduces a mesh to about targetTriangleCount
// triangles. Its own simple method: vertices at the same position are welded (a merged vertex keeps
// the UVs of the first one), then the shortest edge is collapsed to its midpoint, again and again,
// dropping the triangles that flatten, until the count is reached or no edge is left. A target of
// 0 or one at or above the mesh's count returns an unchanged copy.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Vertices are mapped to the first vertex at the same exact position, and each live triangle is
/// listed under the welded vertices it touches. Edges wait in a priority queue keyed by length; an
/// entry no longer on a live triangle is dropped, and one whose length has since changed is queued
/// again at its current length. Collapsing edge (a, b) moves a to the midpoint and hands b's
/// triangles to a. Build then renumbers only the used vertices, copying UVs when the UV array
/// matches the vertex count.
/// </summary>
public class KMSimplifyProcessor : KrablMesh.Processor
{
	public int targetTriangleCount;

	public override Mesh Process(Mesh input)
	{
		Vector3[] vertices = input.vertices;
		int[] triangles = input.triangles;
		Vector2[] uv = input.uv;
		Vector2[] uv2 = input.uv2;
		int triangleCount = triangles.Length / 3;
		if (targetTriangleCount <= 0 || triangleCount <= targetTriangleCount)
		{
			return Build(vertices, uv, uv2, triangles, vertices);
		}

		int[] owner = new int[vertices.Length];
		Dictionary<(float, float, float), int> firstAt = new Dictionary<(float, float, float), int>();
		for (int i = 0; i < vertices.Length; i++)
		{
			var key = (vertices[i].x, vertices[i].y, vertices[i].z);
			int first;
			if (!firstAt.TryGetValue(key, out first))
			{
				first = i;
				firstAt[key] = i;
			}
			owner[i] = first;
		}

		Vector3[] positions = (Vector3[])vertices.Clone();
		int[] corners = new int[triangleCount * 3];
		bool[] alive = new bool[triangleCount];
		List<int>[] touching = new List<int>[vertices.Length];
		int aliveCount = 0;
		for (int t = 0; t < triangleCount; t++)
		{
			for (int c = 0; c < 3; c++)
			{
				corners[t * 3 + c] = owner[triangles[t * 3 + c]];
			}
			alive[t] = !Flat(corners, t);
			if (!alive[t])
			{
				continue;
			}
			aliveCount++;
			for (int c = 0; c < 3; c++)
			{
				int v = corners[t * 3 + c];
				if (touching[v] == null)
				{
					touching[v] = new List<int>();
				}
				touching[v].Add(t);
			}
		}

		PriorityQueue<(int, int), float> edges = new PriorityQueue<(int, int), float>();
		for (int t = 0; t < triangleCount; t++)
		{
			if (alive[t])
			{
				QueueEdges(edges, positions, corners, t, -1);
			}
		}

		(int, int) edge;
		float length;
		while (aliveCount > targetTriangleCount && edges.TryDequeue(out edge, out length))
		{
			int a = edge.Item1;
			int b = edge.Item2;
			if (!SharesTriangle(touching, alive, corners, a, b))
			{
				continue;
			}
			float current = Vector3.Distance(positions[a], positions[b]);
			if (Math.Abs(current - length) > 1e-6f)
			{
				edges.Enqueue((a, b), current);
				continue;
			}
			positions[a] = (positions[a] + positions[b]) * 0.5f;
			foreach (int t in touching[b])
			{
				if (!alive[t])
				{
					continue;
				}
				for (int c = 0; c < 3; c++)
				{
					if (corners[t * 3 + c] == b)
					{
						corners[t * 3 + c] = a;
					}
				}
				if (Flat(corners, t))
				{
					alive[t] = false;
					aliveCount--;
				}
				else
				{
					touching[a].Add(t);
				}
			}
			touching[b].Clear();
			foreach (int t in touching[a])
			{
				if (alive[t])
				{
					QueueEdges(edges, positions, corners, t, a);
				}
			}
		}

		List<int> kept = new List<int>();
		for (int t = 0; t < triangleCount; t++)
		{
			if (alive[t])
			{
				kept.Add(corners[t * 3]);
				kept.Add(corners[t * 3 + 1]);
				kept.Add(corners[t * 3 + 2]);
			}
		}
		return Build(vertices, uv, uv2, kept.ToArray(), positions);
	}

	private static bool Flat(int[] corners, int t)
	{
		int a = corners[t * 3];
		int b = corners[t * 3 + 1];
		int c = corners[t * 3 + 2];
		return a == b || b == c || a == c;
	}

	private static bool SharesTriangle(List<int>[] touching, bool[] alive, int[] corners, int a, int b)
	{
		if (touching[a] == null)
		{
			return false;
		}
		foreach (int t in touching[a])
		{
			if (alive[t] && (corners[t * 3] == b || corners[t * 3 + 1] == b || corners[t * 3 + 2] == b))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>Queues the edges of a triangle, only those touching vertex onlyAt unless it is -1.</summary>
	private static void QueueEdges(PriorityQueue<(int, int), float> edges, Vector3[] positions, int[] corners, int t, int onlyAt)
	{
		for (int c = 0; c < 3; c++)
		{
			int a = corners[t * 3 + c];
			int b = corners[t * 3 + (c + 1) % 3];
			if (onlyAt >= 0 && a != onlyAt && b != onlyAt)
			{
				continue;
			}
			if (b == onlyAt)
			{
				int swap = a;
				a = b;
				b = swap;
			}
			edges.Enqueue((a, b), Vector3.Distance(positions[a], positions[b]));
		}
	}

	/// <summary>A new mesh of the vertices the triangles use, numbered in order of first use.</summary>
	private static Mesh Build(Vector3[] vertices, Vector2[] uv, Vector2[] uv2, int[] triangles, Vector3[] positions)
	{
		Dictionary<int, int> newIndex = new Dictionary<int, int>();
		List<int> used = new List<int>();
		int[] newTriangles = new int[triangles.Length];
		for (int i = 0; i < triangles.Length; i++)
		{
			int index;
			if (!newIndex.TryGetValue(triangles[i], out index))
			{
				index = used.Count;
				newIndex[triangles[i]] = index;
				used.Add(triangles[i]);
			}
			newTriangles[i] = index;
		}
		Vector3[] newVertices = new Vector3[used.Count];
		bool hasUv = uv != null && uv.Length == vertices.Length;
		bool hasUv2 = uv2 != null && uv2.Length == vertices.Length;
		Vector2[] newUv = hasUv ? new Vector2[used.Count] : null;
		Vector2[] newUv2 = hasUv2 ? new Vector2[used.Count] : null;
		for (int i = 0; i < used.Count; i++)
		{
			newVertices[i] = positions[used[i]];
			if (hasUv)
			{
				newUv[i] = uv[used[i]];
			}
			if (hasUv2)
			{
				newUv2[i] = uv2[used[i]];
			}
		}
		Mesh mesh = new Mesh();
		mesh.vertices = newVertices;
		if (hasUv)
		{
			mesh.uv = newUv;
		}
		if (hasUv2)
		{
			mesh.uv2 = newUv2;
		}
		mesh.triangles = newTriangles;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		return mesh;
	}
}
