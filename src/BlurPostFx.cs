/*
 * Runs a multi-pass directional blur on the camera image, using a private copy of the shared
 * material and a buffer kept across frames that is bound as _GhostTex. A ghosting pass runs first,
 * then a chain of horizontal and vertical passes ping-pong between dst and the buffer.
 */
using UnityEngine;

public class BlurPostFx : PostFx {
	public Quality quality;

	public float blurWidth = 1.86f;
	public float verticalViewBlurMul = 3.0f;
	[Range(0.0f, 0.99f)]
	public float ghosting = 0.86f;
	
	private Material _mat;
	private RenderTexture buffer;
	private void OnEnable ()
	{
		// Each instance works on its own copy, so its per-frame SetFloat and SetVector calls leave
		// the shared material unchanged.
		_mat = new Material(material);
	}


	private void OnDisable ()
	{
		DestroyImmediate(_mat);
		if (buffer != null) {
			RenderTexture.ReleaseTemporary(buffer);
			buffer = null;
		}
	}

	
	public override void OnRenderPostFx (RenderTexture src, RenderTexture dst)
	{
		if (material == null || _mat == null) {
			return;
		}

		// The absolute dot product is 0 for a level view and 1 for a view straight up or down, and
		// it scales the extra vertical blur.
		float viewDot = Vector3.Dot(transform.forward, Vector3.up);
		if (viewDot < 0.0f) {
			viewDot = -viewDot;
		}

		// Created at dst's size on the first frame only and bound to _GhostTex once, so its
		// contents from the previous frame stay available.
		if (buffer == null) {
			buffer = RenderTexture.GetTemporary(dst.width, dst.height);
			_mat.SetTexture("_GhostTex", buffer);
		}
		// Tells Unity that rendering into this texture without a clear or discard is intended, so
		// it skips the restore warning.
		buffer.MarkRestoreExpected();
		buffer.name = "BlurPostFx:buffer";
        
		_mat.SetFloat("_Ghosting", ghosting);
        Graphics.Blit(src, dst, _mat, 2);
        
        switch (quality)
        {
            case Quality.HIGH:
                //================
                //==   High    ==
                //================
                
				//PASS ONE 	- Horizontal First
				_mat.SetFloat("_BlurWidth", blurWidth);
				_mat.SetVector("_VelocityChannels", Vector3.right);            
                buffer.DiscardContents();
                buffer.DiscardContents();
                Graphics.Blit(dst, buffer, _mat, 1);

				//PASS TWO 	- Vertical First
				_mat.SetVector("_VelocityChannels", Vector3.up);
				// With blurWidth 1.86, verticalViewBlurMul 3 and viewDot 0.5, this gives 1.86*1.5
				// + 1.5 = 4.29.
				_mat.SetFloat("_BlurWidth", blurWidth * 1.5f + verticalViewBlurMul * viewDot);
                dst.DiscardContents();                
                Graphics.Blit(buffer, dst, _mat, 1);
                
				//PASS THREE- Horizontal Second
				_mat.SetFloat("_BlurWidth", blurWidth * 0.5f);
				_mat.SetVector("_VelocityChannels", Vector3.right);
                buffer.DiscardContents();
				Graphics.Blit(dst, buffer, _mat, 1);

				//PASS FOUR	- Vertical Second
				_mat.SetFloat("_BlurWidth", blurWidth * 1.5f * 0.5f + verticalViewBlurMul * viewDot);
				_mat.SetVector("_VelocityChannels", Vector3.up);
                dst.DiscardContents();				
				Graphics.Blit(buffer, dst, _mat, 1);                
                break;
                
            case Quality.MEDIUM:
                //================
                //== Medium    ==
                //================
                
				//PASS ONE 	- Horizontal First
				_mat.SetFloat("_BlurWidth", blurWidth);
				_mat.SetVector("_VelocityChannels", Vector3.right);
                buffer.DiscardContents();
                Graphics.Blit(dst, buffer, _mat, 1);

				//Pass TWO	- Vertical First
				_mat.SetVector("_VelocityChannels", Vector3.up);
                Graphics.Blit(buffer, dst, _mat, 1);                
                break;
                
            case Quality.LOW:                
                // No blur is applied here; dst is only copied into the buffer that feeds
                // _GhostTex.
                Graphics.Blit(dst, buffer);
                break;
        }    
	}
}
