// Stand-in for the Unity engine's TextureFormat (UnityEngine): the pixel layout of a Texture2D or Cubemap.
namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7,
		RGBAHalf = 17
	}
}
