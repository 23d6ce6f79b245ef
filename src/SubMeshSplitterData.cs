/*
 * Serializable settings for splitting meshes, with no behaviour of their own. Each SplitMeshData
 * names a source mesh, the scene objects using it, the generated sub-mesh assets, and optional
 * per-split creation settings such as collider kind, renderer, physics material and layer.
 * SubMeshSplitterData holds the list of these entries.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SplitCreationData
{
    public ColliderDataType colliderType = ColliderDataType.Mesh;

    public bool meshRenderer = true;

    public PhysicMaterial physicMaterial = null;

    public int resultLayer;
}

[System.Serializable]
public class TargetObject
{
    /// <summary>
    /// Per-object record: its materials, the split instances made for it, its lightmap scale and
    /// its collider settings.
    /// </summary>
    public GameObject _targetObject = null;

    public Material[] _targetMaterials;

    public List<MeshFilter> _splitMeshInstances = new List<MeshFilter>();

    public List<GameObject> _splitMeshInstanceGos = new List<GameObject>();

    public float lightmapScale;

    public bool hadCollider;

    public ColliderDataType colliderDataType;
    public PhysicMaterial physicMaterial;
}

[System.Serializable]
public class SplitMeshData
{
    public Mesh _sourceMesh = null;

    public bool optimizeBeforeSplit = false;

    public bool addCollider = false;

    public bool defineSplitCreationDatas = false;

    public List<TargetObject> _targetObjects = new List<TargetObject>();

    public List<Mesh> _subMeshAssets = new List<Mesh>();

    /// <summary>
    /// Marks an entry whose split has already been produced.
    /// </summary>
    public bool processed = false;

    public float optimizationFactor = 0.6f;

    public List<SplitCreationData> splitCreationDatas = new List<SplitCreationData>();
}



public class SubMeshSplitterData : MonoBehaviour
{
    public List<SplitMeshData> splitMeshDatas = new List<SplitMeshData>();

}
