// Stand-in for the Unity engine's PrimitiveType (UnityEngine): the shapes GameObject.CreatePrimitive builds.
namespace UnityEngine
{
	public enum PrimitiveType
	{
		Sphere = 0,
		Capsule = 1,
		Cylinder = 2,
		Cube = 3,
		Plane = 4,
		Quad = 5
	}
}
