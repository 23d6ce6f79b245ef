// Stand-in for the Unity engine's AnimationClip (UnityEngine): a named clip with a length in seconds; it holds no
// curves, so sampling it poses nothing. A clip loaded as a blank placeholder has length 0.
namespace UnityEngine
{
	public class AnimationClip : Object
	{
		// Settable here (read-only in the engine) so a host or loader can give a clip its length.
		public float length { get; set; }

		public WrapMode wrapMode { get; set; }

		public void SampleAnimation(GameObject go, float time)
		{
		}
	}
}
