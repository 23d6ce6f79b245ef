// Stand-in for the Unity engine's Animator (UnityEngine): holds the bool parameters set on it; no state
// machine runs.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		// The instance id of the animator these parameters belong to (a copy made field by field takes its own
		// on first use).
		private int m_OwnerId;

		public void SetBool(string name, bool value)
		{
			Own();
			m_Bools[name] = value;
		}

		private void Own()
		{
			if (m_OwnerId != GetInstanceID())
			{
				m_Bools = new Dictionary<string, bool>(m_Bools ?? new Dictionary<string, bool>());
				m_OwnerId = GetInstanceID();
			}
		}
	}
}
