/*
 * Serializable record pairing a mesh with a UV array and a path. fixedUvs starts false.
 */
using UnityEngine;

[System.Serializable]
public class UV2Data
{
    public Mesh mesh;
    public Vector2[] uvs;
    public string path;

    public bool fixedUvs = false;

    public UV2Data(Mesh mesh, Vector2[] uvs, string path)
    {
        this.mesh = mesh;
        this.uvs = uvs;
        this.path = path;
    }
}
