/*
 * Each frame, in edit mode too, renders material pass 0 into a 64x64 texture and publishes it with
 * the colour, position and scale as _VolFog_ shader globals.
 */
using UnityEngine;

[ExecuteInEditMode]
public class VolFogSettings : MonoBehaviour
{
    public Material material;
    public Color color = Color.white;
    public float height = 6;

    private RenderTexture2 _rt;

    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireCube(transform.position, transform.localScale);
    }

    private void Update()
    {
        if (_rt == null)
        {
            _rt = new RenderTexture2("VolFogSettings", 64, 64, 0);
        }
        
        UpdateMap();
        
        Shader.SetGlobalColor("_VolFog_Color", color);
        Shader.SetGlobalTexture("_VolFog_Tex", _rt.Read);
        Shader.SetGlobalVector("_VolFog_Pos", transform.position);

        Vector4 scale = transform.localScale;
        // The w component carries height, e.g. scale (20,5,20) with height 6 gives (20,5,20,6).
        scale.w = height;
        Shader.SetGlobalVector("_VolFog_Scale", scale);
    }

    private void OnDestroy()
    {
        if (_rt != null)
        {
            _rt.Destroy();
        }
        _rt = null;
    }

    private void UpdateMap()
    {
        // A null source means the target is filled from the material pass alone.
        Graphics.Blit(null, _rt.Write, material, 0);
    }
}
