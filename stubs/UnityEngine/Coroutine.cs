// Stand-in for the Unity engine's Coroutine (UnityEngine): a running coroutine of a MonoBehaviour. The
// host steps it each frame; another coroutine may yield it to wait for its end.
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal Coroutine m_Parent;
		internal bool m_Done;

		// What the routine waits for: see EngineHost.CoroutineWait.
		internal int m_WaitKind;
		internal float m_WaitUntil;
		internal int m_WaitFrame;
		internal object m_WaitObject;

		internal Coroutine()
		{
		}
	}
}
