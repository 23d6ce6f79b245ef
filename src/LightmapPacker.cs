/*
 * Rebuilds the scene's lightmaps at play start through the Hidden/Lightmap Unpack shader,
 * combining each current lightmap, used as colours, with a matching intensity texture. Results
 * replace the entries in LightmapSettings.lightmaps, after which the intensity list is cleared and
 * dropped.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class LightmapPacker : MonoBehaviour
{
    public bool unpackFinished = false;
    public int intensitySize = 1024;
    public int colorSize = 256;
    public List<Texture2D> lightmapIntensities = new List<Texture2D>();

    void Start()
    {
        if (Application.isPlaying)
        {
            Unpack();
        }
    }

    public void Unpack()
    {
        Material unpacker = new Material(Shader.Find("Hidden/Lightmap Unpack"));
        RenderTexture targ = null;

        LightmapData[] lData = LightmapSettings.lightmaps;
        // Intensities are matched to lightmaps by index, so a count mismatch aborts before
        // anything is changed.
        if (lightmapIntensities.Count != lData.Length)
        {
            Debug.Log("Lightmap intensities count doesn't match lightmap count!");
            return;
        }
        for (int i = 0; i < lData.Length; i++)
        {
            // Target size follows the texture quality limit, with 256 as a floor: a 1024 intensity
            // map gives 1024 at limit 0, 512 at limit 1 and 256 at limit 3.
            int lmw = Mathf.Max(256, lightmapIntensities[i].width / (QualitySettings.masterTextureLimit + 1));
            int lmh = Mathf.Max(256, lightmapIntensities[i].height / (QualitySettings.masterTextureLimit + 1));
            // A lightmap already at the target width is left as it is.
            if (lmw != lData[i].lightmapFar.width)
            {
                Texture2D lm = new Texture2D(lmw, lmh, TextureFormat.ARGB32, true);
                if (targ == null || targ.width != lmw || targ.height != lmh)
                {
                    targ = new RenderTexture(lmw, lmh, 0, RenderTextureFormat.ARGB32);
                }

                unpacker.SetTexture("_LMColors", lData[i].lightmapFar);
                unpacker.SetTexture("_LMIntensities", lightmapIntensities[i]);
                RenderTexture.active = targ;
                Graphics.Blit(null, targ, unpacker);
                lm.ReadPixels(new Rect(0, 0, lmw, lmh), 0, 0);
                lm.Apply();
                lData[i].lightmapFar = lm;
            }
        }
        RenderTexture.active = null;
        LightmapSettings.lightmaps = lData;
        unpackFinished = true;
        lData = null;
        lightmapIntensities.Clear();
        lightmapIntensities = null;
    }
}
