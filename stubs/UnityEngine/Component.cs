// Stand-in for the Unity engine's Component (UnityEngine): the base of everything attached to a
// GameObject, with the GameObject's lookups and messages forwarded.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		[ThreadStatic]
		internal static GameObject s_PendingOwner;

		internal GameObject m_GameObject;

		// Lifecycle bookkeeping of the host: Awake ran, OnEnable ran (and no OnDisable since),
		// Start ran, Start is waiting in the queue, registered for frame messages.
		internal bool m_Awoken;
		internal bool m_EnableSent;
		internal bool m_Started;
		internal bool m_StartQueued;
		internal bool m_Registered;

		public Component()
		{
			m_GameObject = s_PendingOwner;
			s_PendingOwner = null;
		}

		internal override string GetName()
		{
			return m_GameObject != null ? m_GameObject.name : base.GetName();
		}

		internal override void SetName(string value)
		{
			if (m_GameObject != null)
			{
				m_GameObject.name = value;
			}
			else
			{
				base.SetName(value);
			}
		}

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject != null ? m_GameObject.transform : null; }
		}

		public string tag
		{
			get { return m_GameObject != null ? m_GameObject.tag : "Untagged"; }
			set
			{
				if (m_GameObject != null)
				{
					m_GameObject.tag = value;
				}
			}
		}

		public bool CompareTag(string tag)
		{
			return m_GameObject != null && m_GameObject.CompareTag(tag);
		}

		// Enabled and on an active object: what Behaviour.enabled adds to this.
		internal virtual bool IsEnabledForMessages
		{
			get { return true; }
		}

		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return m_GameObject.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return m_GameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return m_GameObject.GetComponentInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return m_GameObject.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return m_GameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return m_GameObject.GetComponentInParent<T>(false);
		}

		public void SendMessage(string methodName)
		{
			m_GameObject.SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			m_GameObject.SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			m_GameObject.SendMessage(methodName, value, options);
		}
	}
}
