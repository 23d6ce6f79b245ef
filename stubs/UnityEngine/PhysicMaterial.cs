// Stand-in for the Unity engine's PhysicMaterial (UnityEngine): a named surface (friction and bounciness held).
namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
		public PhysicMaterial()
		{
			dynamicFriction = 0.6f;
			staticFriction = 0.6f;
		}

		public PhysicMaterial(string name)
			: this()
		{
			this.name = name;
		}

		public float dynamicFriction { get; set; }

		public float staticFriction { get; set; }

		public float bounciness { get; set; }
	}
}
