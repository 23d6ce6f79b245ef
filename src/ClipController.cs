/*
 * Runs every frame to turn the screen area of an NGUI panel, or else a widget, into normalized
 * screen coordinates. It writes that area and a sharpness value into the clipped renderer's
 * material as _ClipRect and _ClipSharpness. A panel takes precedence when the object has both.
 */
using Seltalio.Common.Extensions;

using UnityEngine;

public class ClipController : MonoBehaviour {
	public GameObject clippingObject;
	public Renderer clippedRenderer;
	public float clippingSharpness = 1000.0f;

	private void Update() 
	{
		if( clippingObject && clippedRenderer ) 
		{
			UIPanel panel = clippingObject.GetComponent<UIPanel>();
			UIWidget widget = clippingObject.GetComponent<UIWidget>();
			
			Vector4 clipRegion = new Vector4();
			
			if( panel )
			{
				Vector4 finalClipRegion = panel.finalClipRegion;
				// The region is shifted by the panel's local position, and the conversion below
				// treats local units as pixels with the origin at the screen centre.
				finalClipRegion.x += panel.transform.localPosition.x;
				finalClipRegion.y += panel.transform.localPosition.y;
				
				// The result is the normalized minimum corner plus half size. Example on a
				// 1000x800 screen with a 200x400 region centred at (100,0):
				// x=(500+100-100)/1000=0.5, y=(400-200)/800=0.25, z=0.1, w=0.25.
				clipRegion = new Vector4( (Screen.width * 0.5f + finalClipRegion.x - (finalClipRegion.z * 0.5f))/Screen.width, 
										  (Screen.height * 0.5f + finalClipRegion.y - (finalClipRegion.w * 0.5f))/Screen.height, 
										  (finalClipRegion.z/Screen.width) * 0.5f, 
										  (finalClipRegion.w/Screen.height) * 0.5f);
			}
			else if( widget )
			{
				Bounds bounds = widget.CalculateBounds(widget.root.transform);
				
				// Bounds.min gives the corner directly and extents is already half the size, so no
				// halving is needed here.
				clipRegion = new Vector4( (Screen.width * 0.5f + bounds.min.x)/Screen.width, 
										  (Screen.height * 0.5f + bounds.min.y)/Screen.height, 
										  (bounds.extents.x / Screen.width), 
										  (bounds.extents.y / Screen.height) );
			}
			else
			{
				Log.Error("Unsupported clipping object type: " + clippingObject.GetType().Name , null);
				// Returning here leaves the material's previous clip values untouched.
				return;
			}
			// Renderer.material gives this renderer its own material instance, so other objects
			// sharing the material are unaffected.
			clippedRenderer.material.SetVector("_ClipRect", clipRegion );
			clippedRenderer.material.SetFloat("_ClipSharpness", clippingSharpness);
		}
	}
}
