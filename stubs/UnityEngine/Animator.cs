// Stand-in for the Unity engine's Animator (UnityEngine): holds the parameters set on it; no state machine
// runs.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		private Dictionary<string, int> m_Ints = new Dictionary<string, int>();
		private HashSet<string> m_Triggers = new HashSet<string>();
		// The instance id of the animator these parameters belong to (a copy made field by field takes its own
		// on first use).
		private int m_OwnerId;

		public Animator()
		{
			speed = 1f;
		}

		public float speed { get; set; }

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
				m_Floats = new Dictionary<string, float>(m_Floats ?? new Dictionary<string, float>());
				m_Ints = new Dictionary<string, int>(m_Ints ?? new Dictionary<string, int>());
				m_Triggers = new HashSet<string>(m_Triggers ?? new HashSet<string>());
				m_OwnerId = GetInstanceID();
			}
		}
	}
}
