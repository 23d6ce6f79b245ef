// Stand-in for the Unity engine's Light (UnityEngine): holds its colour, intensity, range and culling mask; lights
// nothing.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public Light()
		{
			color = Color.white;
			intensity = 1f;
			range = 10f;
			cullingMask = -1;
		}

		public Color color { get; set; }

		public float intensity { get; set; }

		public float range { get; set; }

		public int cullingMask { get; set; }
	}
}
