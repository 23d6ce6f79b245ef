// Stand-in for the Unity engine's SendMessageOptions (UnityEngine): whether a message without a
// receiver logs an error.
namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1,
	}
}
