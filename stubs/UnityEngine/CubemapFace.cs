// Stand-in for the Unity engine's CubemapFace (UnityEngine): the six faces of a Cubemap, in the engine's order.
namespace UnityEngine
{
	public enum CubemapFace
	{
		Unknown = -1,
		PositiveX = 0,
		NegativeX = 1,
		PositiveY = 2,
		NegativeY = 3,
		PositiveZ = 4,
		NegativeZ = 5
	}
}
