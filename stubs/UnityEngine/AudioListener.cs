// Stand-in for the Unity engine's AudioListener (UnityEngine): the ears of the scene; holds the global
// pause flag (a paused listener holds every AudioSource's time unless it ignores the pause).
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static bool pause;
	}
}
