/*
 * Editor culling display. A scene-wide DrawCullingDistances holds CullingData entries, each with a
 * layer mask, colour, draw toggle and gizmo list. Each DrawCullingDistancesGizmo draws its mesh
 * filter's mesh in the colour of the entry it references, restoring gizmo colour and matrix
 * afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CullingData
{
    public LayerMask layerMask;
    public Color drawColor = Color.white;
    public bool drawLayer = true;
    public List<DrawCullingDistancesGizmo> gizmos = new List<DrawCullingDistancesGizmo>();
}

[ExecuteInEditMode]
public class DrawCullingDistances : MonoBehaviour {

    public static DrawCullingDistances instance;
    public List<CullingData> cullingDatas = new List<CullingData>();

    void Awake()
    {
        // DontSaveInBuild keeps this object out of player builds.
        gameObject.hideFlags = HideFlags.DontSaveInBuild;
        // The last DrawCullingDistances to wake becomes instance.
        instance = this;
    }
}

[ExecuteInEditMode]
public class DrawCullingDistancesGizmo : MonoBehaviour
{
    public CullingData cullingData;
    public MeshFilter meshFilter;

    void Awake()
    {
        // DontSave keeps the gizmo object out of both the saved scene and builds.
        gameObject.hideFlags = HideFlags.DontSave;
    }

    void OnDrawGizmos()
    {
        // cullingData must be set; a null entry throws here on every gizmo pass.
        if (cullingData.drawLayer && meshFilter != null && meshFilter.sharedMesh != null)
        {
            Color oldColor = Gizmos.color;
            Gizmos.color = cullingData.drawColor;

            Matrix4x4 oldMatrix = Gizmos.matrix;
            Gizmos.matrix = meshFilter.transform.localToWorldMatrix;
            Gizmos.DrawMesh(meshFilter.sharedMesh);
            Gizmos.matrix = oldMatrix;

            Gizmos.color = oldColor;
        }
    }
}
