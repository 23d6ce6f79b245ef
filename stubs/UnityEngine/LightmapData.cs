// Stand-in for the Unity engine's LightmapData (UnityEngine): the textures of one lightmap slot.
namespace UnityEngine
{
	public class LightmapData
	{
		public Texture2D lightmapFar { get; set; }

		public Texture2D lightmapNear { get; set; }
	}
}
