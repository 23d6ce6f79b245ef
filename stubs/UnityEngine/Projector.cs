// Stand-in for the Unity engine's Projector (UnityEngine): holds its projection settings, projects nothing.
namespace UnityEngine
{
	public class Projector : Behaviour
	{
		public Projector()
		{
			aspectRatio = 1f;
			orthographicSize = 10f;
		}

		public float aspectRatio { get; set; }

		public bool orthographic { get; set; }

		public float orthographicSize { get; set; }
	}
}
