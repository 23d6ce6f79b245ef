// Stand-in for the Unity engine's WaitForEndOfFrame (UnityEngine): a coroutine resumes after
// LateUpdate of the frame.
namespace UnityEngine
{
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
