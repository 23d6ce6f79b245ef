// Stand-in for the Unity engine's LogType (UnityEngine): the kind of a Debug message, as passed to
// Application.logMessageReceived.
namespace UnityEngine
{
	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4,
	}
}
