// Stand-in for the Unity engine's RenderTextureFormat (UnityEngine): the pixel layout of a RenderTexture.
namespace UnityEngine
{
	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Depth = 1,
		ARGBHalf = 2,
		Default = 7
	}
}
