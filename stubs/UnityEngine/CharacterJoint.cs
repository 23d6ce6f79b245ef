// Stand-in for the Unity engine's CharacterJoint (UnityEngine): a ragdoll joint to a connected body; holds the
// link, simulates nothing.
namespace UnityEngine
{
	public class CharacterJoint : Component
	{
	}
}
