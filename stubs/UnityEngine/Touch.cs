// Stand-in for the Unity engine's Touch (UnityEngine): one finger on the screen in this frame (see Input for how a
// host feeds them).
namespace UnityEngine
{
	public struct Touch
	{
		public int fingerId { get; set; }

		public Vector2 position { get; set; }

		public Vector2 rawPosition { get; set; }

		public float deltaTime { get; set; }

		public int tapCount { get; set; }

		public TouchPhase phase { get; set; }
	}
}
