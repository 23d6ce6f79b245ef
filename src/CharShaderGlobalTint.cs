/*
 * Tints a character's materials from a fog tint texture: Start gathers each child renderer
 * material that has _TintColor and seeds it grey, and Update samples the tint at the object's
 * position every frame and applies it to them.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharShaderGlobalTint : MonoBehaviour {

	public List<Material> charMaterials;
	private Color currentTintColor = Color.grey;
	
	// Use this for initialization
	void Start () 
	{
		if(FogTexture2D.instance != null && FogTexture2D.instance.charTintTexture != null)
		{
			Renderer[] renderers = GetComponentsInChildren<Renderer>();
			if(renderers != null && renderers.Length > 0)
			{
				for(int i=0; i<renderers.Length; i++)
				{
					if(renderers[i].material.HasProperty("_TintColor"))
					{
						// add to list
						// and set initial intensity color
						charMaterials.Add(renderers[i].material);
						charMaterials[charMaterials.Count-1].SetColor("_TintColor", currentTintColor);
					}
				}
			}
		}
	}
	
	void Update () 
	{
		// With no collected materials there is nothing to tint, so the fog sample is skipped.
		if(charMaterials == null || charMaterials.Count == 0)
		{
			return;
		}
		
		Vector3 tilePos = transform.position;
		
		// Colors are written only when sampling succeeds, so on failure the materials keep their
		// previous tint.
		if(FogTexture2D.instance.SampleCharTintPixelAt(tilePos, ref currentTintColor))
		{
			for(int i=0; i<charMaterials.Count; i++)
			{
				charMaterials[i].SetColor("_TintColor", currentTintColor);
			}
		}
	}
	
}
