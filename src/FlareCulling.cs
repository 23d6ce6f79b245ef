/*
 * While a ProFlareBatch instance exists, each render blits the source frame through a copy of the
 * effect material into a small buffer and publishes that buffer as the global _FlareCulling
 * texture.
 */
using UnityEngine;

public class FlareCulling : PostFx
{
    public float blendTime = 1.0f;
    public RenderTexture buffer;

    Material _mat;

    void OnEnable()
    {
        _mat = new Material(material);
    }

    public override void OnRenderPostFx(RenderTexture src, RenderTexture dst)
    {
        if (ProFlareBatch.instance != null)
        {
            if (buffer == null)
            {
                buffer = new RenderTexture(1, 1, 16);
            }

            // The flare position is normalised by source size, e.g. (640,360) on 1280x720 gives
            // (0.5,0.5).
            _mat.SetVector("_FlarePosition", new Vector4((ProFlareBatch.instance.flareScreenPosition.x/src.width), ProFlareBatch.instance.flareScreenPosition.y/src.height, 0, 0));
            Shader.SetGlobalTexture("_FlareCulling", buffer);
            // E.g. a 0.02 s frame with blendTime 1 gives weight 0.02.
            _mat.SetFloat("_BlendWeight", Time.deltaTime/blendTime);


            Graphics.Blit(src, buffer, _mat, 0);
        }
    }

    void OnDestroy()
    {
        Destroy(_mat);
        Destroy(buffer);
        buffer = null;
    }

}
