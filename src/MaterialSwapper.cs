/*
 * Switches a renderer between two inspector-set material lists, either as shared materials or as
 * per-renderer instances, and can remove itself. The renderer is looked up once and cached. Swaps
 * do nothing when the object has no Renderer.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialSwapper : MonoBehaviour
{
	private Renderer 				_renderer;
	public List<Material> 			oldMaterials = new List<Material>();
	public List<Material> 			newMaterials = new List<Material>();
	
	public Renderer renderer
	{
		get
		{
			if( _renderer == null )
				_renderer = GetComponent<Renderer>();
			
			return _renderer;
		}
	}
	
	public void SwapToOld( bool swapToShared = true )
	{
		if( renderer != null ) {
			if( swapToShared ) {
				renderer.sharedMaterials = oldMaterials.ToArray();
			} else {
				// Assigning materials gives this renderer its own copies rather than changing
				// assets shared with other renderers.
				renderer.materials = oldMaterials.ToArray();
			}
		}
	}
	
	public void SwapToNew( bool swapToShared = true )
	{
		if( renderer != null ) {
			if( swapToShared ) {
				renderer.sharedMaterials = newMaterials.ToArray();
			} else {
				renderer.materials = newMaterials.ToArray();
			}
		}
	}
	
	public void Remove()
	{
		Destroy( this );
	}
}
