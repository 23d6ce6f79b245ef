// Stand-in for the Unity engine's AudioClip (UnityEngine): a named sound with a length in seconds and no samples.
// A clip loaded as a blank placeholder has length 0.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip()
		{
			frequency = 44100;
		}

		// Settable here (read-only in the engine) so a host or loader can give a clip its length.
		public float length { get; set; }

		public int frequency { get; set; }
	}
}
