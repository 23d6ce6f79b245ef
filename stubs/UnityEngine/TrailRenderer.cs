// Stand-in for the Unity engine's TrailRenderer (UnityEngine): holds its settings, draws no trail.
namespace UnityEngine
{
	public class TrailRenderer : Renderer
	{
		public TrailRenderer()
		{
			time = 5f;
			startWidth = 1f;
			endWidth = 1f;
		}

		public float time { get; set; }

		public float startWidth { get; set; }

		public float endWidth { get; set; }
	}
}
