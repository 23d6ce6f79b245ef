/*
 * Plain data holders for mesh combining: MeshSourceData pairs an input mesh and its local-to-world
 * matrix with the submesh indices to take, MeshResultData pairs an output mesh with its matrix,
 * MeshPackingSettings carries packing rules and two float thresholds, and MeshElement holds one
 * flat list of triangle indices.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeshResultData
{
    public Mesh mesh;
    public Matrix4x4 localToWorld;

    public MeshResultData(Mesh mesh, Matrix4x4 localToWorld)
    {
        this.mesh = mesh;
        this.localToWorld = localToWorld;
    }
}

public class MeshPackingSettings
{
    public List<PackingRules> packingRules;
    public float submeshDeletionThreshold = 30f;
    public float triangleCountMultiplier = 1f;        
}


public class MeshSourceData
{
    public Matrix4x4 localToWorld;
    public Mesh mesh;
    public List<int> submeshes;

    public MeshSourceData(Matrix4x4 localToWorld, Mesh mesh, List<int> submeshes)
    {
        this.localToWorld = localToWorld;
        this.mesh = mesh;
        this.submeshes = submeshes;
    }
}

public class MeshElement
{
    public List<int> triangles;
        
    public MeshElement()
    {
        triangles = new List<int>();
    }

}
