/*
 * SphericalNormalsData pairs a source mesh and a result mesh with a sphere given in mesh-local
 * space, and tracks which scene MeshFilters use either mesh. SphericalNormals holds several such
 * configurations and draws each enabled one's sphere around every tracked filter.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SphericalNormalsData
{
    public Mesh mesh;

    public Vector3 sphereCenter;

    public float sphereRadius;

    public Mesh meshResult = null;

    public bool showGizmos = false;

    // list of MeshFilters to apply normals calculation/interpolation
    public List<MeshFilter> sceneFilters = new List<MeshFilter>(2);

    public List<MeshFilter> meshUsers = new List<MeshFilter>();

    /// <summary>
    /// Rebuilds sceneFilters from the filters passed in. A filter is kept when its sharedMesh is
    /// the source mesh or meshResult. With no source mesh, the list is emptied.
    /// </summary>
    public void UpdateMeshFilterList(MeshFilter[] allSceneFilters)
    {
        if (mesh != null)
        {
            sceneFilters.Clear();
            foreach (MeshFilter meshFilter in allSceneFilters)
            {
                if ((meshFilter.sharedMesh != null && meshFilter.sharedMesh == mesh) || (meshFilter.sharedMesh != null && meshFilter.sharedMesh == meshResult))
                    sceneFilters.Add(meshFilter);
            }
        }
        else
        {
            sceneFilters.Clear();
        }
    }
}

public class SphericalNormals : MonoBehaviour
{

    // List of all configurations
    public List<SphericalNormalsData> sphericalNormalsDatas = new List<SphericalNormalsData>(2);

    void OnDrawGizmos()
    {
        for (int i = 0; i < sphericalNormalsDatas.Count; i++)
        {
            if ((sphericalNormalsDatas[i].showGizmos))
            {
                for (int j = 0; j < sphericalNormalsDatas[i].sceneFilters.Count; j++)
                {
                    if ((sphericalNormalsDatas[i].sceneFilters[j] != null) && (sphericalNormalsDatas[i].sceneFilters[j].sharedMesh != null))
                    {
                        // TransformPoint places the centre in each filter's world space. The
                        // radius is drawn as given, without the filter's scale.
                        Gizmos.DrawWireSphere(sphericalNormalsDatas[i].sceneFilters[j].transform.TransformPoint(sphericalNormalsDatas[i].sphereCenter), sphericalNormalsDatas[i].sphereRadius);
                    }
                }
            }
        }
    }
}
