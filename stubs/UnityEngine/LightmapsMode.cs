// Stand-in for the Unity engine's LightmapsMode (UnityEngine): which lightmap textures a scene uses.
namespace UnityEngine
{
	public enum LightmapsMode
	{
		Single = 0,
		Dual = 1,
		Directional = 2
	}
}
