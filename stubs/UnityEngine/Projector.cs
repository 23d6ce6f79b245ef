// Stand-in for the Unity engine's Projector (UnityEngine): holds its projection settings, projects nothing.
namespace UnityEngine
{
	public class Projector : Behaviour
	{
		public Projector()
		{
			aspectRatio = 1f;
			orthographicSize = 10f;
			fieldOfView = 60f;
			nearClipPlane = 0.1f;
			farClipPlane = 100f;
		}

		public float aspectRatio { get; set; }

		public bool orthographic { get; set; }

		public float orthographicSize { get; set; }

		public float fieldOfView { get; set; }

		public float nearClipPlane { get; set; }

		public float farClipPlane { get; set; }
	}
}
