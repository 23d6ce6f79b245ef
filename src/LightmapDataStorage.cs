/*
 * Restores a saved lightmap setup. ApplyData installs the stored textures and light probes into
 * the scene's lightmap settings, then points each stored renderer at its lightmap index and
 * scale-offset. Awake runs it automatically only when light probes are assigned.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LightmapCoordinatesData
{
    public MeshRenderer meshRenderer;
    public int lightmapIndex;
    public Vector4 lightmapScaleOffset;

    public LightmapCoordinatesData(MeshRenderer meshRenderer, int lightmapIndex, Vector4 lightmapScaleOffset)
    {
        this.meshRenderer = meshRenderer;
        this.lightmapIndex = lightmapIndex;
        this.lightmapScaleOffset = lightmapScaleOffset;
    }
}

[ExecuteInEditMode]
public class LightmapDataStorage : MonoBehaviour
{
    public LightProbes lightProbes;
    public List<Texture2D> lightmaps = new List<Texture2D>();
    public List<LightmapCoordinatesData> lightmapCoordinatesData = new List<LightmapCoordinatesData>();

    void Awake()
    {
        if (lightProbes != null)
        {
            ApplyData();
        }
    }

    public void ApplyData()
    {
        // Built in list order, so a stored lightmapIndex refers to the position of its texture in
        // lightmaps.
        LightmapData[] lightData = new LightmapData[lightmaps.Count];
        for (int i = 0; i < lightmaps.Count; i++)
        {
            lightData[i] = new LightmapData();
            lightData[i].lightmapFar = lightmaps[i];
        }

        LightmapSettings.lightmaps = lightData;
        LightmapSettings.lightProbes = lightProbes;
        // Single mode matches filling only lightmapFar above.
        LightmapSettings.lightmapsMode = LightmapsMode.Single;

        // Renderers are updated after the lightmaps are installed; entries with a null renderer
        // are skipped.
        for (int i = 0; i < lightmapCoordinatesData.Count; i++)
        {
            if (lightmapCoordinatesData[i].meshRenderer != null)
            {
                lightmapCoordinatesData[i].meshRenderer.lightmapIndex = lightmapCoordinatesData[i].lightmapIndex;
                lightmapCoordinatesData[i].meshRenderer.lightmapScaleOffset = lightmapCoordinatesData[i].lightmapScaleOffset;
            }
        }
    }
}
