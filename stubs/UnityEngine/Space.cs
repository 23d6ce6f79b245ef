// Stand-in for the Unity engine's Space (UnityEngine): whether a Transform move or turn is given in
// world axes or in the object's own axes.
namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}
}
