/*
 * Copies a stored lightmap index and scale-offset onto this object's renderer on Awake, in edit
 * and play mode; the defaults are index -1 and zero.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LightmapRendererData : MonoBehaviour
{
    public int lightmapIndex = -1;
    public Vector4 lightmapScaleOffset = Vector4.zero;

    void Awake()
    {
        Renderer meshRenderer = GetComponent<Renderer>();
        if (meshRenderer != null)
        {
            meshRenderer.lightmapIndex = lightmapIndex;
            meshRenderer.lightmapScaleOffset = lightmapScaleOffset;
        }
    }

	void Start () {}
}
