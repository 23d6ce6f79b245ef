/*
 * Bakes per-vertex caustic data into the tangent channel of meshes that use one material. In the
 * editor, ticking rebuildData makes OnDrawGizmos run RebuildData once. That pass scans root's
 * renderers, computes a Vector4 per vertex, records each mesh filter with its data and former
 * parent in dataMeshes, and reparents the filter under this object. At Awake the stored arrays are
 * written into each mesh's tangents, so the shader reads the caustic values through tangents.
 * CombineMeshesRaw separately merges a root's children into one mesh per lightmap, with lightmap
 * scale and offset baked into the UVs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SetFakeCausticsData : MonoBehaviour
{
	public float lightRange = 15f;

	public Transform root;

	public float yOffset;

	public Material relevantMaterial;

	public Vector2 worldSize = new Vector2(50f, 50f);

	public Texture2D mask;

	public List<DataMesh> dataMeshes = new List<DataMesh>();

	public Vector3 lightDirection;

	public bool rebuildData;

	private void Awake()
	{
		// Any null entry, filter or data array stops the loop, so the entries after it keep their
		// original tangents.
		if (this.dataMeshes == null)
		{
			Debug.LogError("missing meshes", base.gameObject);
			return;
		}
		int i = 0;
		while (i < this.dataMeshes.Count)
		{
			if (this.dataMeshes[i] == null || this.dataMeshes[i].meshFilter == null || this.dataMeshes[i].data == null)
			{
                Debug.LogError("missing meshes", base.gameObject);
				return;
			}
			else
			{
				// MeshFilter.mesh gives this renderer its own mesh instance, so writing tangents
				// does not alter the shared asset.
				Mesh mesh = this.dataMeshes[i].meshFilter.mesh;
				// Data holds one value per vertex, so a mesh with no tangents or a changed vertex
				// count is only logged and skipped.
				if (mesh.tangents.Length != this.dataMeshes[i].data.Length)
				{
					Debug.LogError("The vertex tangents in the meshes does not match", base.gameObject);
				}
				else
				{
					mesh.tangents = this.dataMeshes[i].data;
				}
			}
			i++;
		}
	}

	private void OnDrawGizmos()
	{
		// Only outside play mode; clearing the flag keeps the rebuild to a single run per tick.
		if (!Application.isPlaying && this.rebuildData)
		{
			this.RebuildData();
			this.rebuildData = false;
		}
	}

	private void RebuildData()
	{
		if (this.root == null)
		{
			this.root = base.transform;
		}
		// Earlier rebuilds moved these filters under this object, so they are returned to their
		// recorded parents before the list is cleared.
		for (int i = 0; i < this.dataMeshes.Count; i++)
		{
			if (this.dataMeshes[i].originalParent != null && this.dataMeshes[i].meshFilter != null)
			{
				this.dataMeshes[i].meshFilter.transform.parent = this.dataMeshes[i].originalParent;
			}
		}
		this.dataMeshes.Clear();
		if (this.relevantMaterial != null)
		{
			foreach (MeshRenderer meshRenderer in this.root.GetComponentsInChildren<MeshRenderer>())
			{
				foreach (Material material in meshRenderer.sharedMaterials)
				{
					// Each matching material slot adds its own entry, so a renderer with the
					// material in two slots is processed twice.
					if (material == this.relevantMaterial)
					{
						MeshFilter meshFilter = meshRenderer.gameObject.GetComponent<MeshFilter>();
						if (!(meshFilter == null) && !(meshFilter.sharedMesh == null))
						{
							Mesh sharedMesh = meshFilter.sharedMesh;
							if (sharedMesh != null)
							{
								Vector3[] vertices = sharedMesh.vertices;
								Vector3[] normals = sharedMesh.normals;
								Vector4[] causticData = new Vector4[vertices.Length];
								for (int k = 0; k < vertices.Length; k++)
								{
									Vector4 vertexData = default(Vector4);
									// Maps mesh-local vertices into root-local space; the mask
									// lookup uses this, while the caustic coordinates use world
									// space.
									Matrix4x4 meshToRoot = this.root.worldToLocalMatrix * meshRenderer.transform.localToWorldMatrix;
									Vector3 rootLocalPosition = meshToRoot.MultiplyPoint3x4(vertices[k]);
									Vector3 position = meshRenderer.transform.localToWorldMatrix.MultiplyPoint3x4(vertices[k]);
									// Height is measured from the root's world height, raised by
									// yOffset.
									float height = position.y - this.root.position.y + this.yOffset;
									// Centres the mask on the root: with worldSize 50, local x of
									// -25, 0 and 25 gives u of 0, 0.5 and 1.
									Vector2 maskUv = new Vector2(rootLocalPosition.x / this.worldSize.x + 0.5f, rootLocalPosition.z / this.worldSize.y + 0.5f);
									Color maskColor = this.mask.GetPixelBilinear(maskUv.x, maskUv.y);
									// Shifts world x and z by half the height along a fixed
									// diagonal; a height of 4 adds 2 to x and subtracts 2 from z.
									vertexData.x = position.x + height * 0.5f;
									vertexData.y = position.z - height * 0.5f;
									// Fades linearly from 1 at height 0 or below to 0 at
									// lightRange, then scales by the mask's green: with range 15,
									// height 6 gives 9/15 = 0.6 and height 20 gives 0.
									vertexData.z = Mathf.Max(0f, (this.lightRange - Mathf.Max(0f, height)) / this.lightRange) * maskColor.g;
									// Dot product of the world normal with the reversed light
									// direction, which is a cosine only when lightDirection is
									// unit length.
									vertexData.w = Vector3.Dot(-this.lightDirection, meshRenderer.transform.TransformDirection(normals[k]));
									causticData[k] = vertexData;
								}
								// The current parent is recorded before the reparent below so a
								// later rebuild can restore it.
								this.dataMeshes.Add(new DataMesh(meshFilter, causticData, meshFilter.transform.parent));
								meshFilter.transform.parent = base.transform;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Groups combineRoot's children by lightmap index, then merges each group into a new object
	/// under combineRoot. Each group's vertices are expressed in the space of that object, which
	/// copies combineRoot's position and rotation.
	/// </summary>
	private void CombineMeshesRaw(Transform combineRoot)
	{
		CombineMeshData[] lightmapBuckets = new CombineMeshData[LightmapSettings.lightmaps.Length];
		for (int i = 0; i < combineRoot.childCount; i++)
		{
			MeshRenderer meshRenderer = combineRoot.GetChild(i).GetComponent<MeshRenderer>();
			MeshFilter meshFilter = combineRoot.GetChild(i).GetComponent<MeshFilter>();
			int lightmapIndex = meshRenderer.lightmapIndex;
			// Renderers without a lightmap (index -1) or with an index past the lightmap count are
			// left out.
			if (lightmapIndex >= 0 && lightmapIndex < lightmapBuckets.Length)
			{
				if (lightmapBuckets[lightmapIndex] == null)
				{
					GameObject combinedObject = new GameObject("Raw Combined: " + lightmapIndex);
					combinedObject.transform.position = combineRoot.transform.position;
					combinedObject.transform.rotation = combineRoot.transform.rotation;
					lightmapBuckets[lightmapIndex] = new CombineMeshData(meshFilter, meshRenderer, combinedObject.transform);
				}
				else
				{
					lightmapBuckets[lightmapIndex].AddComponents(meshFilter, meshRenderer);
				}
			}
		}
		for (int j = 0; j < lightmapBuckets.Length; j++)
		{
			if (lightmapBuckets[j] != null)
			{
				CombineInstance[] combineInstances = new CombineInstance[lightmapBuckets[j].meshFilters.Count];
				for (int k = 0; k < lightmapBuckets[j].meshFilters.Count; k++)
				{
					combineInstances[k].mesh = lightmapBuckets[j].meshFilters[k].mesh;
					// The lightmap UVs come from uv2 and fall back to uv when a mesh has no second
					// channel.
					Vector2[] uvs = combineInstances[k].mesh.uv2;
					bool hasUv2 = true;
					if (uvs.Length == 0)
					{
						uvs = combineInstances[k].mesh.uv;
						hasUv2 = false;
					}
					for (int l = 0; l < uvs.Length; l++)
					{
						// xy of lightmapScaleOffset scale and zw offset into the atlas: with scale
						// 0.5 and offset 0.25, u of 1 becomes 0.75. Baking this lets merged parts
						// share one lightmap.
						uvs[l].x = uvs[l].x * lightmapBuckets[j].meshRenderers[k].lightmapScaleOffset.x + lightmapBuckets[j].meshRenderers[k].lightmapScaleOffset.z;
						uvs[l].y = uvs[l].y * lightmapBuckets[j].meshRenderers[k].lightmapScaleOffset.y + lightmapBuckets[j].meshRenderers[k].lightmapScaleOffset.w;
					}
					if (hasUv2)
					{
						combineInstances[k].mesh.uv2 = uvs;
					}
					else
					{
						combineInstances[k].mesh.uv = uvs;
					}
					// Converts each part from its own space into the combined object's local
					// space.
					combineInstances[k].transform = lightmapBuckets[j].combineRoot.worldToLocalMatrix * lightmapBuckets[j].meshFilters[k].transform.localToWorldMatrix;
					// Object.Destroy takes effect at the end of the frame, so the meshes gathered
					// here can still be combined below.
					UnityEngine.Object.Destroy(lightmapBuckets[j].meshFilters[k].gameObject);
				}
				lightmapBuckets[j].combinedMeshFilter.mesh = new Mesh();
				lightmapBuckets[j].combinedMeshFilter.mesh.CombineMeshes(combineInstances);
				lightmapBuckets[j].combineRoot.parent = combineRoot;
			}
		}
		lightmapBuckets = null;
	}
}
