/*
 * Defines data holders for scene rendering. CombineMeshData collects source mesh filters and
 * renderers for a root that receives its own filter and renderer. DataMesh pairs a mesh filter
 * with a Vector4 array and its original parent. SceneRendering itself has no members.
 */
using UnityEngine;
using DorteVan;
using System;
using System.Collections.Generic;
using Seltalio.Common.Extensions;

public class CombineMeshData 
{
	public Transform combineRoot;
	public MeshFilter combinedMeshFilter;
	public MeshRenderer combinedMeshRenderer;
	public List<MeshFilter> meshFilters = new List<MeshFilter>();
	public List<MeshRenderer> meshRenderers = new List<MeshRenderer>();

	public CombineMeshData( MeshFilter meshFilter, MeshRenderer meshRenderer, Transform combineRoot )
	{
		this.combineRoot = combineRoot;

		meshFilters.Add( meshFilter );
		meshRenderers.Add( meshRenderer );
		combinedMeshFilter = combineRoot.AddComponent<MeshFilter>();
		combinedMeshRenderer = combineRoot.AddComponent<MeshRenderer>();
		// The new renderer takes the first source's materials and lightmap index; sources added
		// later do not change them.
		combinedMeshRenderer.materials = meshRenderer.sharedMaterials; 
		combinedMeshRenderer.lightmapIndex = meshRenderer.lightmapIndex;
	}

	public void AddComponents( MeshFilter meshFilter, MeshRenderer meshRenderer )
	{
		meshFilters.Add( meshFilter );
		meshRenderers.Add( meshRenderer );
	}
}

[Serializable]
public class DataMesh
{
	public MeshFilter meshFilter;
	public Vector4[] data;
	public Transform originalParent;

	public DataMesh( MeshFilter meshFilter, Vector4[] data, Transform originalParent )
	{
		this.meshFilter = meshFilter;
		this.data = data;
		this.originalParent = originalParent;
	}
}

public class SceneRendering : MonoBehaviour
{
}
