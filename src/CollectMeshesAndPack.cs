/*
 * Builds one reduced mesh from a set of source meshes. PackMeshes gathers each source's chosen
 * submesh triangles and can drop small disconnected pieces of them (MeshElements, SharedData,
 * RemoveMeshElements, BoundsVolume). It then keeps only triangles a play area can see and collects
 * their vertices in the target transform's local space. The merged mesh goes through a simplify
 * processor, its winding is optionally flipped or doubled, and repeated triangles are removed. The
 * result is returned, and when a path is given it is also placed on this object's renderer and
 * kept in the mesh field for CleanMesh.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectMeshesAndPack : MonoBehaviour
{
    public float triangleCountMultiplier = 0.2f;
    public float weldDistance = 0.02f;
    public bool weldVerticesBeforeOptimize = false;
    /// <summary>
    /// Last mesh placed on this object by PackMeshes with a non-empty path; CleanMesh works on it.
    /// </summary>
    Mesh mesh;

    public List<MeshFilter> excludedMeshFilters = new List<MeshFilter>();
    public List<Material> excludedMaterials = new List<Material>();
    public List<Shader> excludedShaders = new List<Shader>();

    /// <summary>
    /// Splits a triangle list into connected pieces. A triangle joins every existing piece that
    /// holds one of its vertex indices or has a vertex within squared distance 0.2 (about 0.45
    /// units) of one of its corners. The first such piece takes the triangle and absorbs the
    /// others, which are then removed. Example: pieces A and B both touch the new triangle, so A
    /// gets the triangle plus all of B's indices and B is dropped. A triangle touching nothing
    /// starts a new piece. Each triangle scans every stored index, so the cost grows with the
    /// square of the triangle count.
    /// </summary>
    List<MeshElement> MeshElements(int[] triangles, Vector3[] vertices)
    {
        List<MeshElement> meshElements = new List<MeshElement>();
        for (int i = 0; i < triangles.Length; i += 3)
        {
            List<MeshElement> intersections = new List<MeshElement>();
            for (int j = 0; j < 3; j++)
            {
                SharedData(meshElements, triangles[i + j], intersections, vertices);
            }
            if (intersections.Count > 0)
            {
                intersections[0].triangles.Add(triangles[i]);
                intersections[0].triangles.Add(triangles[i + 1]);
                intersections[0].triangles.Add(triangles[i + 2]);
                for (int j = 1; j < intersections.Count; j++)
                {
                    intersections[0].triangles.AddRange(intersections[j].triangles);
                    // Removing each absorbed piece keeps every triangle in exactly one piece.
                    meshElements.Remove(intersections[j]);
                }
            }
            else
            {
                MeshElement newElement = new MeshElement();
                newElement.triangles.Add(triangles[i]);
                newElement.triangles.Add(triangles[i + 1]);
                newElement.triangles.Add(triangles[i + 2]);
                meshElements.Add(newElement);
            }
        }
        return meshElements;
    }

    /// <summary>
    /// Appends to result every piece in data that holds vertexIndex itself or any vertex position
    /// within squared distance 0.2 of it. The Contains check keeps a piece from being listed twice
    /// when several of its indices match. result is shared across a triangle's three corners, so it
    /// gathers the pieces touched by any corner.
    /// </summary>
    void SharedData(List<MeshElement> data, int vertexIndex, List<MeshElement> result, Vector3[] vertices)
    {
        for (int i = 0; i < data.Count; i++)
        {
            for (int j = 0; j < data[i].triangles.Count; j++)
            {
                if (data[i].triangles[j] == vertexIndex || Vector3.SqrMagnitude(vertices[vertexIndex] - vertices[data[i].triangles[j]]) < 0.2f)
                {
                    if (!result.Contains(data[i]))
                    {
                        result.Add(data[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Drops every piece whose box over its vertex positions scores below volumeThreshold in
    /// BoundsVolume. Every piece holds at least one triangle, so triangles[0] exists and the box
    /// can start there with zero size and grow to enclose the rest. The i-- after RemoveAt makes
    /// the loop revisit the index that the next piece has shifted into.
    /// </summary>
    void RemoveMeshElements(List<MeshElement> meshElements, Vector3[] vertices, float volumeThreshold)
    {
        for (int i = 0; i < meshElements.Count; i++)
        {
            Bounds bounds = new Bounds(vertices[meshElements[i].triangles[0]], Vector3.zero);
            for (int j = 1; j < meshElements[i].triangles.Count; j++)
            {
                bounds.Encapsulate(vertices[meshElements[i].triangles[j]]);
            }
            if (BoundsVolume(bounds) < volumeThreshold)
            {
                meshElements.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// Scores a box for the deletion test rather than giving its true volume. Any extent above 3 on
    /// x or z, or above 2 on y, returns 100000, so large pieces pass any smaller threshold.
    /// Otherwise the first axis thinner than 0.5, checked x then y then z, counts as 0.5: size
    /// (0.1, 1, 2) scores 0.5·1·2 = 1. Size (0.1, 0.1, 2) still scores 0.5·0.1·2 = 0.1, because
    /// only one axis is raised.
    /// </summary>
    float BoundsVolume(Bounds bounds)
    {
        if (bounds.size.x > 3 || bounds.size.y > 2 || bounds.size.z > 3)
            return 100000;

        if (bounds.size.x < 0.5f)
            return 0.5f * bounds.size.y * bounds.size.z;
        if (bounds.size.y < 0.5f)
            return bounds.size.x * 0.5f * bounds.size.z;
        if (bounds.size.z < 0.5f)
            return bounds.size.x * bounds.size.y * 0.5f;

        return bounds.size.x * bounds.size.y * bounds.size.z;
    }

    /// <summary>
    /// Concatenates the pieces' indices in piece order; each piece holds whole triangles, so the
    /// length stays a multiple of three.
    /// </summary>
    int[] ConvertElementsToTriangles(List<MeshElement> meshElements)
    {
        List<int> result = new List<int>();
        for (int i = 0; i < meshElements.Count; i++)
        {
            result.AddRange(meshElements[i].triangles);
        }
        return result.ToArray();
    }

    /// <summary>
    /// Swaps the first two indices of each triangle, reversing its winding: (0, 1, 2) becomes (1,
    /// 0, 2).
    /// </summary>
    List<int> FlippedTriangles(int[] triangles)
    {
        List<int> flippedTriangles = new List<int>();
        for (int i = 0; i < triangles.Length; i += 3)
        {
            flippedTriangles.Add(triangles[i + 1]);
            flippedTriangles.Add(triangles[i]);
            flippedTriangles.Add(triangles[i + 2]);
        }
        return flippedTriangles;
    }

	/// <summary>
	/// Builds the packed mesh for packingEnvelope relative to target. It returns null, after a log,
	/// when no triangle survived. With an empty path it returns the processed mesh without touching
	/// this object's components.
	/// </summary>
	public MeshResultData PackMeshes(string path, Transform target, PackingEnvelope packingEnvelope)
	{
        Mesh combinedMesh = new Mesh();
        List<Vector3> vertices = new List<Vector3>();
        List<int> triangles = new List<int>();

        int triangleCountSource = 0;
        Matrix4x4 sourceToTarget;

        // Every play area is initialized before any NormalIsVisible call below.
        PlayableAreaDefine[] playAreas = FindObjectsOfType<PlayableAreaDefine>();
        for (int index = 0; index < playAreas.Length; index++)
        {
            playAreas[index].Initialize();
        }

        for (int i = 0; i < packingEnvelope.meshSourceDatas.Count; i++)
        {
            // Maps source-local positions through world space into target-local space, so the
            // packed vertices are relative to target.
            sourceToTarget = target.worldToLocalMatrix * packingEnvelope.meshSourceDatas[i].localToWorld;

            Mesh cMesh = packingEnvelope.meshSourceDatas[i].mesh;
            List<int> cTriangles = new List<int>();

            for (int j = 0; j < packingEnvelope.meshSourceDatas[i].submeshes.Count; j++)
            {

                if (!packingEnvelope.packingSetup.packingRules.Contains(PackingRules.ExcludeFromLOD))
                {
                    int[] subMeshTriangles = cMesh.GetTriangles(packingEnvelope.meshSourceDatas[i].submeshes[j]);
                    for (int k = 0; k < subMeshTriangles.Length; k++)
                    {
                        cTriangles.Add(subMeshTriangles[k]);
                    }
                }
            }

            Vector3[] cVertices = cMesh.vertices;
            Vector3[] cNormals = cMesh.normals;
            int[] orignalTriangles = cTriangles.ToArray();

            // Piece deletion runs on the source's own vertices, before visibility and space
            // conversion, so the threshold is in the source mesh's local units.
            if (packingEnvelope.packingSetup.packingRules.Contains(PackingRules.DeleteSubElements))
            {
                List<MeshElement> meshElements = MeshElements(orignalTriangles, cVertices);
                RemoveMeshElements(meshElements, cVertices, packingEnvelope.packingSetup.submeshDeletionThreshold);
                orignalTriangles = ConvertElementsToTriangles(meshElements);
            }
            triangleCountSource += orignalTriangles.Length / 3;

            for (int j = 0; j < orignalTriangles.Length; j += 3)
            {
                bool visible = false;

                // A triangle is kept when any one of its corners, moved to world space with its
                // normal, passes NormalIsVisible for any play area. Without play areas, or without
                // normals on the source mesh, every triangle is kept.
                if (playAreas.Length > 0 && cNormals.Length > 0)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        Vector3 nP = packingEnvelope.meshSourceDatas[i].localToWorld.MultiplyPoint3x4(cVertices[orignalTriangles[j + k]]);
                        // MultiplyVector ignores translation, so only rotation and scale act on
                        // the normal.
                        Vector3 nD = packingEnvelope.meshSourceDatas[i].localToWorld.MultiplyVector(cNormals[orignalTriangles[j + k]]);
                        
                        for (int playIndex = 0; playIndex < playAreas.Length; playIndex++)
                        {
                            if (playAreas[playIndex].NormalIsVisible(nP, nD))
                            {
                                visible = true;
                                break;
                            }
                        }


                        if (visible)
                            break;
                    }
                }
                else
                {
                    visible = true;
                }


                if (visible)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        // Vertices are stored in target-local space; the returned
                        // target.localToWorldMatrix places them back in the world.
                        Vector3 targetVertex = sourceToTarget.MultiplyPoint3x4(cVertices[orignalTriangles[j + k]]);

                        int index = -1;
                        float dist = 10000;
                        for (int ii = 0; ii < vertices.Count; ii++)
                        {
                            float newDist = Vector3.Distance(targetVertex, vertices[ii]);
                            if (newDist <= 0 && newDist < dist)
                            {
                                dist = newDist;
                                index = ii;
                            }
                        }

                        // An index of -1 means no stored vertex was chosen, so the position is
                        // appended and its new index used.
                        if (index >= 0)
                        {
                            triangles.Add(index);
                        }
                        else
                        {
                            vertices.Add(targetVertex);
                            triangles.Add(vertices.Count - 1);
                        }
                    }
                }
            }
        }

        if (vertices.Count > 0)
        {
            combinedMesh.vertices = vertices.ToArray();
            combinedMesh.triangles = triangles.ToArray();
            // Normals are rebuilt from the merged triangles, since source normals are not copied
            // in.
            combinedMesh.RecalculateNormals();

            KMProcessorProgram combineProgram = ScriptableObject.CreateInstance<KMProcessorProgram>();
            combineProgram.processors = new KrablMesh.Processor[1];
            combineProgram.processors[0] = ScriptableObject.CreateInstance<KMSimplifyProcessor>();
            (combineProgram.processors[0] as KMSimplifyProcessor).targetTriangleCount = (int)((triangles.Count / 3) * packingEnvelope.packingSetup.triangleMultiplier);

            Mesh resultMesh = null;

            resultMesh = combineProgram.Process(combinedMesh, null);

            List<int> finalTriangles = new List<int>();
            // Only submesh 0 of the processed mesh is read back.
            int[] combineTriangles = resultMesh.GetTriangles(0);

            // FlipTriangles replaces every triangle with its reversed copy, and
            // CloneAndFlipTriangles keeps both copies, giving double-sided faces. FlipTriangles
            // wins when both rules are present; with neither, the triangles pass through
            // unchanged.
            if (packingEnvelope.packingSetup.packingRules.Contains(PackingRules.FlipTriangles))
            {
                List<int> flippedTriangles = new List<int>();
                flippedTriangles = FlippedTriangles(combineTriangles);

                for (int j = 0; j < flippedTriangles.Count; j++)
                {
                    finalTriangles.Add(flippedTriangles[j]);
                }
            }
            else if (packingEnvelope.packingSetup.packingRules.Contains(PackingRules.CloneAndFlipTriangles))
            {
                List<int> flippedTriangles = new List<int>();
                flippedTriangles = FlippedTriangles(combineTriangles);

                for (int j = 0; j < combineTriangles.Length; j++)
                {
                    finalTriangles.Add(combineTriangles[j]);
                }

                for (int j = 0; j < flippedTriangles.Count; j++)
                {
                    finalTriangles.Add(flippedTriangles[j]);
                }
            }
            else
            {
                for (int j = 0; j < combineTriangles.Length; j++)
                {
                    finalTriangles.Add(combineTriangles[j]);
                }
            }

            // This runs after flipping; reversed copies are not rotations of their originals, so
            // both windings survive while same-winding repeats go.
            RemoveDoubleTriangles(finalTriangles);

            resultMesh.triangles = finalTriangles.ToArray();

            // path is only tested for emptiness; its value is not used otherwise.
            if (path == string.Empty)
            {
                return new MeshResultData(resultMesh, target.localToWorldMatrix);
            }
            
            MeshFilter meshFilter = GetComponent<MeshFilter>();
            MeshRenderer meshRenderer = GetComponent<MeshRenderer>();

            if (meshFilter == null)
            {
                meshFilter = gameObject.AddComponent<MeshFilter>();
            }
            if (meshRenderer == null)
            {
                meshRenderer = gameObject.AddComponent<MeshRenderer>();
            }

            // A new material is created from the named shader on each call.
            meshRenderer.sharedMaterial = new Material(Shader.Find("Release/LOD/Unlit Cutout"));
            // The second UV set becomes the first and the second is cleared; tangents become a
            // zero-filled array as long as the normals.
            resultMesh.uv = resultMesh.uv2;
            resultMesh.uv2 = null;
            resultMesh.tangents = new Vector4[resultMesh.normals.Length];

            meshFilter.sharedMesh = resultMesh;

            resultMesh.Optimize();

            mesh = resultMesh;

            return new MeshResultData(resultMesh, target.localToWorldMatrix);
		}
        Debug.Log("Null");
		return null;

	}

    /// <summary>
    /// Removes repeated triangles in place. Two triangles match when one's indices are a cyclic
    /// rotation of the other's, such as (a, b, c), (b, c, a) and (c, a, b). The reversed (b, a, c)
    /// does not match, so opposite windings both stay. For each triangle at i1 the scan removes the
    /// first other match it finds, logs it and goes to the next outer step.
    /// </summary>
    void RemoveDoubleTriangles(List<int> triangles)
    {
        for (int i1 = 0; i1 < triangles.Count; i1 += 3)
        {
            for (int i2 = 0; i2 < triangles.Count; i2 += 3)
            {
                if (i1 != i2)
                {
                    if (triangles[i2] == triangles[i1] && triangles[i2 + 1] == triangles[i1 + 1] && triangles[i2 + 2] == triangles[i1 + 2]) //Same orientation
                    {
                        Debug.Log("Found dublet");
                        triangles.RemoveRange(i2, 3);

                        if (i2 <= i1 + 3) { i1 = i1 - 3; }

                        break;
                    }
                    else if (triangles[i2] == triangles[i1 + 1] && triangles[i2 + 1] == triangles[i1 + 2] && triangles[i2 + 2] == triangles[i1]) //Same orientation
                    {
                        Debug.Log("Found dublet");
                        triangles.RemoveRange(i2, 3);

                        if (i2 <= i1 + 3) { i1 = i1 - 3; }

                        break;
                    }
                    else if (triangles[i2] == triangles[i1 + 2] && triangles[i2 + 1] == triangles[i1] && triangles[i2 + 2] == triangles[i1 + 1]) //Same orientation
                    {
                        Debug.Log("Found dublet");
                        triangles.RemoveRange(i2, 3);

                        if (i2 <= i1 + 3) { i1 = i1 - 3; }

                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears normals and tangents of the mesh stored by the last PackMeshes call that placed a
    /// mesh; before any such call it does nothing.
    /// </summary>
    public void CleanMesh()
    {
        if (mesh != null)
        {
            mesh.normals = null;
            mesh.tangents = null;
            Debug.Log("Mesh found and Cleaned!");
        }
    }
}
