/*
 * Holds a texture, a set of lights and drawing settings, and offers two helpers: one reads a
 * texture's pixels through the GPU, the other drops null entries from the light list.
 */
using UnityEngine;
using System.Collections.Generic;

public class LightPainter : MonoBehaviour
{
	public Texture2D texture;
    public Light[] lightList;
    public bool showGizmoAlways = false;
    public float intensity = 20.0f;
    public LayerMask screenGrabLayers = -1;
	
	/// <summary>
	/// Blitting into a render texture and reading it back gives the pixels even when the source
	/// texture is not CPU-readable; both temporary objects are destroyed before returning.
	/// </summary>
	Color[] GetPixelsFromTexture( Texture2D tex )
	{
        RenderTexture texWithAppliedMods = new RenderTexture(tex.width, tex.height, 0);
        Texture2D readablePixels = new Texture2D(tex.width, tex.height);
        Graphics.Blit(tex, texWithAppliedMods);
        RenderTexture.active = texWithAppliedMods;
        readablePixels.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
        readablePixels.Apply(false);
        RenderTexture.active = null;
        Color[] colorArray = readablePixels.GetPixels();
        DestroyImmediate(readablePixels);
        texWithAppliedMods.Release();
        DestroyImmediate(texWithAppliedMods);
        return colorArray;
	}
	
    /// <summary>
    /// Rebuilds lightList without null entries, keeping their order; a null or empty list becomes
    /// an empty array.
    /// </summary>
    void CheckConsistency()
    {
        List<Light> tempLightList = new List<Light>(0);
        if (lightList != null && lightList.Length > 0)
        {
            for (int i = 0; i < lightList.Length; i++)
            {
                if (lightList[i] != null)
                {
                    tempLightList.Add(lightList[i]);
                }
            }
        }
        lightList = tempLightList.ToArray();
    }
}
