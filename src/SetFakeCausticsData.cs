using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bakes per-vertex caustic data into tangents in the editor and writes it back onto the meshes at
/// load, so the shader reads it from the tangent channel.
/// </summary>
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
		if (this.dataMeshes == null)
		{
			Debug.LogError("missing meshes", base.gameObject);
			return;
		}
		int i = 0;
		while (i < this.dataMeshes.Count)
		{
			// Any null entry aborts the whole pass, so meshes after it keep their original
			// tangents.
			if (this.dataMeshes[i] == null || this.dataMeshes[i].meshFilter == null || this.dataMeshes[i].data == null)
			{
                Debug.LogError("missing meshes", base.gameObject);
				return;
			}
			else
			{
				// Reading .mesh gives this renderer its own mesh instance, so writing tangents
				// does not touch the shared asset.
				Mesh mesh = this.dataMeshes[i].meshFilter.mesh;
				// Baked arrays are matched by count only; a mesh edited after baking with the same
				// vertex count still takes the stale data.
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
		// Baking runs only in the editor, from the inspector toggle; the flag is cleared so it
		// runs once per tick.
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
		// Restores the parents saved by the previous bake before the list is cleared, or those
		// objects would stay under this transform.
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
				foreach (Material value in meshRenderer.sharedMaterials)
				{
					if (value == this.relevantMaterial)
					{
						MeshFilter component = meshRenderer.gameObject.GetComponent<MeshFilter>();
						if (!(component == null) && !(component.sharedMesh == null))
						{
							Mesh sharedMesh = component.sharedMesh;
							if (sharedMesh != null)
							{
								Vector3[] vertices = sharedMesh.vertices;
								Vector3[] normals = sharedMesh.normals;
								Vector4[] array = new Vector4[vertices.Length];
								for (int k = 0; k < vertices.Length; k++)
								{
									Vector4 vector = default(Vector4);
									// Position relative to root is used for the mask lookup; the
									// plain world position is used for the projected coordinates.
									Matrix4x4 matrix4x = this.root.worldToLocalMatrix * meshRenderer.transform.localToWorldMatrix;
									Vector3 vector2 = matrix4x.MultiplyPoint3x4(vertices[k]);
									Vector3 position = meshRenderer.transform.localToWorldMatrix.MultiplyPoint3x4(vertices[k]);
									// Height above root plus yOffset, e.g. vertex y 3, root y 1,
									// offset 0 gives 2.
									float num = position.y - this.root.position.y + this.yOffset;
									// Maps root-local x and z into 0..1 mask UVs centred on root;
									// with worldSize 50, x = 12.5 gives u = 0.75.
									Vector2 vector3 = new Vector2(vector2.x / this.worldSize.x + 0.5f, vector2.z / this.worldSize.y + 0.5f);
									Color pixelBilinear = this.mask.GetPixelBilinear(vector3.x, vector3.y);
									// Shifts the sample point by half the height in x and against
									// z, a fixed slant for the projected pattern.
									vector.x = position.x + num * 0.5f;
									vector.y = position.z - num * 0.5f;
									// Strength fades linearly with height: with lightRange 15 and
									// height 6 it is 0.6, zero at 15 and above, full below root;
									// then scaled by the mask green channel.
									vector.z = Mathf.Max(0f, (this.lightRange - Mathf.Max(0f, num)) / this.lightRange) * pixelBilinear.g;
									// Lighting term from the world normal against the reversed
									// light direction; negative where the surface faces away.
									vector.w = Vector3.Dot(-this.lightDirection, meshRenderer.transform.TransformDirection(normals[k]));
									array[k] = vector;
								}
								this.dataMeshes.Add(new DataMesh(component, array, component.transform.parent));
								// Baked objects are moved under this transform; the old parent is
								// kept so the next bake can restore it.
								component.transform.parent = base.transform;
							}
						}
					}
				}
			}
		}
	}

	private void CombineMeshesRaw(Transform combineRoot)
	{
		// One bucket per lightmap; renderers with a higher lightmap index are skipped.
		CombineMeshData[] array = new CombineMeshData[LightmapSettings.lightmaps.Length];
		for (int i = 0; i < combineRoot.childCount; i++)
		{
			// Every child must have both a MeshRenderer and a MeshFilter.
			MeshRenderer component = combineRoot.GetChild(i).GetComponent<MeshRenderer>();
			MeshFilter component2 = combineRoot.GetChild(i).GetComponent<MeshFilter>();
			int lightmapIndex = component.lightmapIndex;
			if (lightmapIndex >= 0 && lightmapIndex < array.Length)
			{
				if (array[lightmapIndex] == null)
				{
					GameObject gameObject = new GameObject("Raw Combined: " + lightmapIndex);
					gameObject.transform.position = combineRoot.transform.position;
					gameObject.transform.rotation = combineRoot.transform.rotation;
					array[lightmapIndex] = new CombineMeshData(component2, component, gameObject.transform);
				}
				else
				{
					array[lightmapIndex].AddComponents(component2, component);
				}
			}
		}
		for (int j = 0; j < array.Length; j++)
		{
			if (array[j] != null)
			{
				CombineInstance[] array2 = new CombineInstance[array[j].meshFilters.Count];
				for (int k = 0; k < array[j].meshFilters.Count; k++)
				{
					array2[k].mesh = array[j].meshFilters[k].mesh;
					Vector2[] array3 = array2[k].mesh.uv2;
					bool flag = true;
					// Without a second UV set, the first set is rewritten with the lightmap scale
					// and offset instead.
					if (array3.Length == 0)
					{
						array3 = array2[k].mesh.uv;
						flag = false;
					}
					for (int l = 0; l < array3.Length; l++)
					{
						// Bakes lightmapScaleOffset into the UVs so the combined mesh needs no
						// per-renderer offset: u * scale.x + offset.z.
						array3[l].x = array3[l].x * array[j].meshRenderers[k].lightmapScaleOffset.x + array[j].meshRenderers[k].lightmapScaleOffset.z;
						array3[l].y = array3[l].y * array[j].meshRenderers[k].lightmapScaleOffset.y + array[j].meshRenderers[k].lightmapScaleOffset.w;
					}
					if (flag)
					{
						array2[k].mesh.uv2 = array3;
					}
					else
					{
						array2[k].mesh.uv = array3;
					}
					array2[k].transform = array[j].combineRoot.worldToLocalMatrix * array[j].meshFilters[k].transform.localToWorldMatrix;
					// Source objects are destroyed once their mesh is queued; the combined mesh
					// replaces them.
					UnityEngine.Object.Destroy(array[j].meshFilters[k].gameObject);
				}
				array[j].combinedMeshFilter.mesh = new Mesh();
				array[j].combinedMeshFilter.mesh.CombineMeshes(array2);
				array[j].combineRoot.parent = combineRoot;
			}
		}
		array = null;
	}
}
