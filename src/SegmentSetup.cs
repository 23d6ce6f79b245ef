/*
 * On Start, unloads every texture in lightmaps from memory, removes this component, then unloads
 * unused assets and forces a garbage collection. The SetLightMapping context-menu command assigns
 * lightProbes and writes each texture into LightmapSettings as a far lightmap.
 */
using System;
using UnityEngine;
using System.Collections;

public class SegmentSetup : MonoBehaviour 
{
	//#############
	//Assets
	//#############
	public Texture2D[] lightmaps;
	public LightProbes lightProbes;

	void Start () 
	{
		
		for (int i = 0; i < lightmaps.Length; i++) 
		{
			Resources.UnloadAsset(lightmaps[i]);
		}
		
		// Removes only this component, and only at the end of the frame, so the rest of Start
		// still runs.
		Destroy(this);
		
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}
	
	public void DoSetup()
	{
	}

	System.Collections.IEnumerator SetRenderSettingsOverTime()
	{
		yield return 1;
	}

	[ContextMenu("SetLightMapping")]
	void SetLightMapping()
	{
		LightmapSettings.lightProbes = lightProbes;
		
		LightmapData[] lightMapsNew = LightmapSettings.lightmaps;
		// Array.Resize keeps the existing entries up to the new length and pads with null, which
		// the loop below fills.
		Array.Resize(ref lightMapsNew, lightmaps.Length);
		
		for (int i = 0; i < lightmaps.Length; i++)
		{
			if(lightMapsNew[i] == null)
			{
				lightMapsNew[i] = new LightmapData();
			}
			
			lightMapsNew[i].lightmapNear = null;
			lightMapsNew[i].lightmapFar = lightmaps[i];
		}
		
		LightmapSettings.lightmaps = lightMapsNew;
	}

	[ContextMenu("TestRenderSettingsOverTime")]
	void TestRenderSettingsOverTime()
	{
		StartCoroutine(SetRenderSettingsOverTime());
	}
}
