/*
 * On start, copies another renderer's lightmap index and scale-offset onto this object's renderer.
 */
using UnityEngine;

public class LightmapDataTransfer : MonoBehaviour
{
	public Renderer sourceRenderer;

	public void Start()
	{
		Renderer thisRenderer = GetComponent<Renderer>();
		if(thisRenderer != null)
		{
			thisRenderer.lightmapIndex = sourceRenderer.lightmapIndex;
			thisRenderer.lightmapScaleOffset = sourceRenderer.lightmapScaleOffset;
		}
	}
}
