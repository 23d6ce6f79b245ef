// Stand-in for the Unity engine's AudioListener (UnityEngine): the ears of the scene; holds the global volume
// and pause flag (a paused listener holds every AudioSource's time unless it ignores the pause).
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static float volume = 1f;

		public static bool pause;
	}
}
