/*
 * Serializable configuration for an LOD grid component: segment counts, default LOD distance and
 * optimization, the volumes with their bounds and transforms, and excluded transforms. Packing
 * setups choose objects by transform, material or mesh identifiers and carry per-LOD rules and
 * reduction settings. PackingEnvelope pairs one setup with the mesh source data gathered for it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class LODVolume
{
    public Bounds bounds;
    public List<Transform> transforms = new List<Transform>();

    public List<Transform> newRoots = new List<Transform>();

    public Transform sourceParent;
    public Transform lodParent;
    public Transform gridParent;
}


[Serializable]
public class PackingSetup
{
    public string name = "Name";
    public bool active = true;

    /// <summary>
    /// Identifier lists used to match objects to this setup by transform, material or mesh.
    /// </summary>
    public List<Transform> identifierTransforms = new List<Transform>();
    public List<Material> identifierMaterials = new List<Material>();
    public List<Mesh> identifierMeshes = new List<Mesh>();

    public List<PackingRules> packingRules = new List<PackingRules>(); //<- different rules for different lod
    
    //ptimized settings

    public float triangleMultiplier = 0.6f;
    public float submeshDeletionThreshold = 30.0f;
}

public class PackingEnvelope
{
    public PackingSetup packingSetup;
    public List<MeshSourceData> meshSourceDatas = new List<MeshSourceData>();
    public PackingEnvelope(PackingSetup packingSetup)
    {
        this.packingSetup = packingSetup;
    }
}

public class LODGrid : MonoBehaviour
{    
    public PackingSetup defaultPackingSetup;
    public PackingSetup finalPackingSetup;

    public string gridName = string.Empty;

    /// <summary>
    /// Segment counts per axis, defaulting to 3, 1 and 3.
    /// </summary>
    public int xSegments = 3;
    public int ySegments = 1;
    public int zSegments = 3;

    public float defaultLodDistance = 35f;
    public float defaultOptimization = 0.6f;

    public List<PackingSetup> packingSetupExceptions = new List<PackingSetup>();

    public LODVolume[] LODVolumes;
    public List<Transform> excludeFromLODGrid = new List<Transform>();

    /// <summary>
    /// Grid mesh drawing is switched by this flag, with drawX, drawY and drawZ naming a cell.
    /// </summary>
    public bool drawGridMeshes = false;
    public int drawX;
    public int drawY;
    public int drawZ;
}
