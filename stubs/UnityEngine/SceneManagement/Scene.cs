// Stand-in for the Unity engine's Scene (UnityEngine.SceneManagement): a handle to a loaded (empty at
// load) scene of the stand-in engine and the root objects placed in it since.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		private readonly int m_Handle;

		internal Scene(int handle)
		{
			m_Handle = handle;
		}

		internal SceneManager.SceneRecord Record
		{
			get { return SceneManager.RecordOf(m_Handle); }
		}

		public string name
		{
			get
			{
				SceneManager.SceneRecord r = Record;
				return r != null ? r.name : null;
			}
		}

		public int buildIndex
		{
			get
			{
				SceneManager.SceneRecord r = Record;
				return r != null ? r.buildIndex : -1;
			}
		}

		// A scene that is loaded (a default Scene is not).
		public bool IsValid()
		{
			return Record != null;
		}

		public static bool operator ==(Scene lhs, Scene rhs)
		{
			return lhs.m_Handle == rhs.m_Handle;
		}

		public static bool operator !=(Scene lhs, Scene rhs)
		{
			return lhs.m_Handle != rhs.m_Handle;
		}

		public override bool Equals(object other)
		{
			return other is Scene && ((Scene)other).m_Handle == m_Handle;
		}

		public override int GetHashCode()
		{
			return m_Handle;
		}
	}
}
