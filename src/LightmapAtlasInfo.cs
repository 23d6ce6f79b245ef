/*
 * Stores a lightmap index and scale-offset for each mesh renderer and writes them back onto the
 * renderers when the component wakes, in edit mode as well as play mode. name is not set by the
 * constructor and stays empty unless assigned.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LightmapAtlasInfoData
{
    public MeshRenderer meshRenderer;
    public int lightmapIndex;
    public Vector4 lightmapScaleOffset;
    public string name = string.Empty;

    public LightmapAtlasInfoData(MeshRenderer meshRenderer, int lightmapIndex, Vector4 lightmapScaleOffset)
    {
        this.meshRenderer = meshRenderer;
        this.lightmapIndex = lightmapIndex;
        this.lightmapScaleOffset = lightmapScaleOffset;
    }
}

[ExecuteInEditMode]
public class LightmapAtlasInfo : MonoBehaviour 
{
    public List<LightmapAtlasInfoData> lightmapAtlasInfoData = new List<LightmapAtlasInfoData>();
    
    void Awake()
    {
        // Entries whose renderer is missing are skipped.
        for (int i = 0; i < lightmapAtlasInfoData.Count; i++)
        {
            if (lightmapAtlasInfoData[i].meshRenderer != null)
            {
                lightmapAtlasInfoData[i].meshRenderer.lightmapIndex = lightmapAtlasInfoData[i].lightmapIndex;
                lightmapAtlasInfoData[i].meshRenderer.lightmapScaleOffset = lightmapAtlasInfoData[i].lightmapScaleOffset;
            }
        }
    }
}
