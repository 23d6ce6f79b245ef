using System.Collections.Generic;
using UnityEngine;
using DorteVan.Utility;

/// <summary>
/// Static utility to allow the use of PC-Lightmaps in IOS-Builds
/// </summary>
public static class Rendering
{
	/// <summary> Method to replace the Lightmaps with PC-Lightmaps. Therefore the Shaders are notivied, that the current
	/// build is a PC-Build and that they have to use Pc-Versions of the Lightmaps.</summary>
	public static void ApplyLightmapping( List<Texture2D> LigthmapsForPc, bool ForceIOSLightmaps = false )
	{
		// ForceIOSLightmaps overrides platform detection, so desktop players and editors then take
		// the non-PC path.
		bool pcPlatform = ( Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor
		                   || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor )
			&& !ForceIOSLightmaps;

		if ( pcPlatform )
		{
			Shader.SetGlobalFloat( "IS_PC_VERSION", 4f );

			// In the upper world the flag is still set, but the current lightmaps are left
			// untouched.
			if (!Singleton<OftenUsedObjectsCache>.GetInstance.IsUpperWorld)
			{
				// One entry per texture with only lightmapFar filled, so an empty list clears all
				// lightmaps.
				LightmapData[] lightmaps = new LightmapData[LigthmapsForPc.Count];
				for ( int i = 0; i < LigthmapsForPc.Count; i++ )
				{
					lightmaps[i] = new LightmapData();
					lightmaps[i].lightmapFar = LigthmapsForPc[i];
				}
				
				LightmapSettings.lightmaps = lightmaps;
			}
		}
		else
			Shader.SetGlobalFloat( "IS_PC_VERSION", 8f );
	}
}
