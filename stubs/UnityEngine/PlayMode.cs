// Stand-in for the Unity engine's PlayMode (UnityEngine): which other states Animation.Play stops.
namespace UnityEngine
{
	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}
}
