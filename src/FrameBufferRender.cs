using UnityEngine;

// This script forwards the framebuffer to the FrameBufferWrite script but first apply the final composition shader.
// Since it is attached to the second camera we are guaranteed the visibility of all objects (main character etc.)
[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class FrameBufferRender : MonoBehaviour
{
	public FrameBufferWrite frameBufferWrite;

	void OnPostRender()
	{
		// The width check skips frames where the frame buffer exists but has no usable size.
		if ( frameBufferWrite != null && FrameBufferWrite.UsePostFx() && frameBufferWrite.compMaterial != null && frameBufferWrite.frameBuffer != null && frameBufferWrite.frameBuffer.width > 0 )
		{
			RenderHigh( frameBufferWrite.frameBuffer, null );
		}
	}

	public void RenderHigh( RenderTexture src, RenderTexture dst )
	{
		// A null dst makes Blit draw straight to the screen through pass 0 of the composition
		// material.
		Graphics.Blit( src, dst, frameBufferWrite.compMaterial, 0 );
	}
}
