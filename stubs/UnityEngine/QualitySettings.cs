// Stand-in for the Unity engine's QualitySettings (UnityEngine): quality options, held and returned.
namespace UnityEngine
{
	public static class QualitySettings
	{
		// 0 = full-size textures, 1 = half, 2 = quarter, ...
		public static int masterTextureLimit { get; set; }
	}
}
