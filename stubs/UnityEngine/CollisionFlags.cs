// Stand-in for the Unity engine's CollisionFlags (UnityEngine): which sides of a CharacterController touched
// something during Move.
namespace UnityEngine
{
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}
}
