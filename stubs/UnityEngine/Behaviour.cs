// Stand-in for the Unity engine's Behaviour (UnityEngine): a component that can be enabled and
// disabled; turning it on or off on an active object sends OnEnable/OnDisable.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
				{
					return;
				}
				m_Enabled = value;
				if (m_Destroyed || m_GameObject == null || !m_GameObject.IsLive)
				{
					return;
				}
				if (value)
				{
					EngineHost.ActivateComponent(this);
				}
				else
				{
					EngineHost.DeactivateComponent(this);
				}
			}
		}

		internal override bool IsEnabledForMessages
		{
			get { return m_Enabled; }
		}
	}
}
