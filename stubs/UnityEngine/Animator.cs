// Stand-in for the Unity engine's Animator (UnityEngine): holds its parameters (bools, floats, ints, triggers)
// and returns them; no state machine runs.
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

		public bool applyRootMotion { get; set; }

		public void SetBool(string name, bool value)
		{
			Own();
			m_Bools[name] = value;
		}

		public bool GetBool(string name)
		{
			Own();
			bool v;
			return m_Bools.TryGetValue(name, out v) && v;
		}

		public void SetFloat(string name, float value)
		{
			Own();
			m_Floats[name] = value;
		}

		public float GetFloat(string name)
		{
			Own();
			float v;
			return m_Floats.TryGetValue(name, out v) ? v : 0f;
		}

		public void SetInteger(string name, int value)
		{
			Own();
			m_Ints[name] = value;
		}

		public int GetInteger(string name)
		{
			Own();
			int v;
			return m_Ints.TryGetValue(name, out v) ? v : 0;
		}

		public void SetTrigger(string name)
		{
			Own();
			m_Triggers.Add(name);
		}

		public void ResetTrigger(string name)
		{
			Own();
			m_Triggers.Remove(name);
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
