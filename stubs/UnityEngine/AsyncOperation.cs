// Stand-in for the Unity engine's AsyncOperation (UnityEngine): a background operation that a
// coroutine can yield to wait until isDone.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;
		internal float m_Progress;
		private bool m_AllowSceneActivation = true;

		public bool isDone
		{
			get { return m_IsDone; }
		}

		public float progress
		{
			get { return m_IsDone ? 1f : m_Progress; }
		}

		// While false, a scene load stops at progress 0.9 and does not finish.
		public bool allowSceneActivation
		{
			get { return m_AllowSceneActivation; }
			set { m_AllowSceneActivation = value; }
		}

		internal void SetDone()
		{
			if (m_IsDone)
			{
				return;
			}
			m_IsDone = true;
			m_Progress = 1f;
		}
	}
}
