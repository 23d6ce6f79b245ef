// Stand-in for the Unity engine's PhysicMaterial (UnityEngine): a named physics surface.
namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
	}
}
