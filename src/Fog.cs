/*
 * Runs a two-pass fog material over each frame. It binds the volume fog render texture once, then
 * passes the camera's field of view and aspect to the shader. Pass 0 draws the source into a
 * half-size temporary, and pass 1 draws that into the destination.
 */
using UnityEngine;

public class Fog : PostFx
{
	//----------------------------------------------------------------------------
	private bool _fogTexSet;


	//----------------------------------------------------------------------------
	private void Start()
	{
		_fogTexSet = false;
	}


	// Post-FX
	// ------------------------------------------------------------------
	public override void OnRenderPostFx( RenderTexture src, RenderTexture dst )
	{
		if ( material == null )
			return;

		// Correct volume fog textures interpolation onthefly
		if ( !_fogTexSet && VolumeFog.GetInstance() != null && VolumeFog.GetInstance().rt != null )
		{
			material.SetTexture( "_VolFog_Tex", VolumeFog.GetInstance().rt.Read );
			_fogTexSet = true;
		}

		// Get focal cross indexes
		Vector4 focalCross = Vector4.zero;
		// The degree difference is converted to radians, which makes this tan of half the field of
		// view: a 60 degree view gives 1/tan(60°) = 0.577.
		focalCross[0] = 1.0f / 
			Mathf.Tan( 0.017453292f * ( 180.0f - GetComponent<Camera>().fieldOfView ) / 2.0f );
		focalCross[1] = GetComponent<Camera>().aspect * focalCross[0];
		material.SetVector( "_FocalCross", focalCross );

		RenderTexture buffer = RenderTexture.GetTemporary( src.width / 2, src.height / 2, 0 );
		buffer.name = "Fog:buffer";

		Graphics.Blit( src, buffer, material, 0 );
		Graphics.Blit( buffer, dst, material, 1 );

		RenderTexture.ReleaseTemporary( buffer );
	}
}
