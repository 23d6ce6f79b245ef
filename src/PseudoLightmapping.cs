/*
 * Feeds a pseudo lightmap texture and this object's world-to-local matrix to shaders. They go out
 * globally, or, with localSystem set, only into per-instance material clones that replace the
 * source materials on the listed renderers. Clones are created in Awake during play, and both
 * paths are refreshed every frame along with a camera-to-lightmap matrix.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Seltalio.Common.Extensions;
using DorteVan;
using DorteVan.Utility;

/// <summary>
/// Pairs a renderer with the enabled state to restore on it later.
/// </summary>
public class MeshRendererEnabledSettings
{
	public MeshRenderer meshRenderer;
	public bool enabled;

	public MeshRendererEnabledSettings( MeshRenderer meshRenderer, bool enabled )
	{
		this.meshRenderer = meshRenderer;
		this.enabled = enabled;
	}
}

[Serializable]
public class MaterialInstantiationData
{
	public Material source;
	public Material clone;
	public List<MeshRenderer> meshRenderers = new List<MeshRenderer>();
}

[ExecuteInEditMode]
public class PseudoLightmapping : MonoBehaviour
{
	public bool showColorTapIndicator;
	public Texture2D pseudoLightmap;
	public Vector2 pxPerUnit;
	public bool showAlpha;
	public PseudoLightSize size;
	public bool localSystem;
	public List<MaterialInstantiationData> materialInstantiationDatas;
	
	private void Awake()
	{
		if ( Application.isPlaying && localSystem ) 
		{
			InstantiateMaterials();
		}
	
		SetShaderParams();
	}

	private void Update()
	{
		SetShaderParamsUpdate();
		SetShaderParams();
	}

	private void InstantiateMaterials()
	{
		for ( int i = 0; i < materialInstantiationDatas.Count; ++i )
		{
			if ( materialInstantiationDatas[i].clone == null )
			{
				// An existing clone is reused, so repeated calls do not stack copies.
				materialInstantiationDatas[i].clone = Instantiate( materialInstantiationDatas[i].source );
			}

			for ( int j = 0; j < materialInstantiationDatas[i].meshRenderers.Count; ++j )
			{
				materialInstantiationDatas[i].meshRenderers[j].sharedMaterial = materialInstantiationDatas[i].clone;
			}
		}
	}

	public void SetShaderParams()
	{
		// With localSystem set but no list, nothing is sent at all.
		if ( localSystem && materialInstantiationDatas != null ) 
		{
			for ( int i = 0; i < materialInstantiationDatas.Count; ++i )
			{
				if ( materialInstantiationDatas[i].clone != null )
				{
					materialInstantiationDatas[i].clone.SetTexture( "_PseudoLightmap", pseudoLightmap );
					materialInstantiationDatas[i].clone.SetMatrix( "_PseudoWorldToLocal", transform.worldToLocalMatrix );
				}
			}
		}
		else if ( !localSystem )
		{
			Shader.SetGlobalTexture( "_PseudoLightmap", pseudoLightmap );
			Shader.SetGlobalMatrix( "_PseudoWorldToLocal", transform.worldToLocalMatrix );
		}
	}

	public void SetShaderParamsUpdate()
	{
		if ( !GameCamera.IsNull() )
		{
			// Maps points from the game camera's space through world space into this object's
			// local space; skipped while no game camera exists.
			Shader.SetGlobalMatrix( "_CameraToPseudoLightmap", transform.worldToLocalMatrix * GameCamera.camera.cameraToWorldMatrix );
		}
	}
}
