// Stand-in for the Unity engine's PhysicMaterial (UnityEngine): a named surface (friction held).
namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
		public PhysicMaterial()
		{
			dynamicFriction = 0.6f;
			staticFriction = 0.6f;
		}

		public float dynamicFriction { get; set; }

		public float staticFriction { get; set; }
	}
}
