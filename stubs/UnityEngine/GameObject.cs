// Stand-in for the Unity engine's GameObject (UnityEngine): a named holder of components with a
// Transform, active state, tag and layer; finds by name, path and tag; SendMessage by name.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Keeps a game object's components in an ordered list whose first entry is the Transform made
	/// by the private constructor; lookups scan the list in that order and skip destroyed
	/// components. The public constructors then place the object in a scene unless an asset is
	/// being created, while CreateDetached leaves it outside every scene. A SetActive change that
	/// makes the object live or not live hands the hierarchy to EngineHost, and AddComponent adds
	/// RequireComponent types first, then registers the new component there. Child and parent
	/// searches walk Transform children and parentRaw, SendMessage calls the method by name on each
	/// usable component through EngineHost, and marking the object destroyed marks its components
	/// too.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal string m_Tag = "Untagged";
		internal int m_Layer;
		internal SceneManager.SceneRecord sceneRecord;
		private Transform m_Transform;

		public bool isStatic;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
			if (!EngineHost.s_CreatingAsset)
			{
				SceneManager.PlaceInScene(this, null);
			}
		}

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			if (components != null)
			{
				foreach (Type t in components)
				{
					AddComponent(t);
				}
			}
			if (!EngineHost.s_CreatingAsset)
			{
				SceneManager.PlaceInScene(this, null);
			}
		}

		private GameObject(string name, bool unused)
		{
			this.name = name ?? "";
			m_Transform = (Transform)AddComponentRaw(typeof(Transform));
		}

		// A GameObject outside every scene: no messages run on it (assets, or a clone being built).
		internal static GameObject CreateDetached(string name)
		{
			return new GameObject(name, false);
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public int layer
		{
			get { return m_Layer; }
			// Any int is stored here, unlike Unity, which logs an error for a layer outside 0..31.
			set { m_Layer = value; }
		}

		public string tag
		{
			get { return m_Tag; }
			// Any non-empty string is taken as a tag here, unlike Unity, which throws for a tag
			// not defined in its tag manager.
			set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}

		public bool CompareTag(string tag)
		{
			return m_Tag == tag;
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.parentRaw)
				{
					if (!t.gameObject.m_ActiveSelf)
					{
						return false;
					}
				}
				return true;
			}
		}

		// Live: in a scene, active in the hierarchy and not destroyed. Only live objects get messages.
		internal bool IsLive
		{
			get { return sceneRecord != null && !m_Destroyed && activeInHierarchy; }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed)
			{
				m_ActiveSelf = value;
				return;
			}
			bool was = IsLive;
			m_ActiveSelf = value;
			bool now = IsLive;
			if (!was && now)
			{
				EngineHost.ActivateHierarchy(this);
			}
			else if (was && !now)
			{
				EngineHost.DeactivateHierarchy(this);
			}
		}

		// ---- components ----

		internal Component AddComponentRaw(Type type)
		{
			Component c;
			Component.s_PendingOwner = this;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			catch (System.Reflection.TargetInvocationException e)
			{
				throw e.InnerException ?? e;
			}
			finally
			{
				Component.s_PendingOwner = null;
			}
			c.m_GameObject = this;
			m_Components.Add(c);
			SerializedFields.ApplyDefaults(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType))
			{
				Debug.LogError("AddComponent asking for invalid type " + componentType);
				return null;
			}
			if (componentType.IsAbstract || componentType.IsInterface)
			{
				Debug.LogError("Cannot add component of type '" + componentType.Name + "' because it is abstract.");
				return null;
			}
			if (componentType == typeof(Transform))
			{
				return m_Transform;
			}
			if (m_Destroyed)
			{
				return null;
			}
			foreach (object a in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				RequireComponent rc = (RequireComponent)a;
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
				{
					if (req != null && req != componentType && GetComponent(req) == null && !req.IsAbstract)
					{
						AddComponent(req);
					}
				}
			}
			Component c = AddComponentRaw(componentType);
			if (sceneRecord != null)
			{
				EngineHost.RegisterComponent(c);
				if (IsLive)
				{
					EngineHost.ActivateComponent(c);
				}
			}
			return c;
		}

		internal void RemoveComponent(Component c)
		{
			m_Components.Remove(c);
		}

		private static bool Usable(Component c)
		{
			return !ReferenceEquals(c, null) && !c.m_Destroyed;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (Usable(c) && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			GetComponents(list);
			return list.ToArray();
		}

		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			foreach (Component c in m_Components)
			{
				if (Usable(c) && c is T)
				{
					results.Add((T)(object)c);
				}
			}
		}

		internal void CollectComponents(Type type, List<Component> list)
		{
			foreach (Component c in m_Components)
			{
				if (Usable(c) && type.IsInstanceOfType(c))
				{
					list.Add(c);
				}
			}
		}

		internal static Component[] ToComponentArray(List<Component> list, Type type)
		{
			if (type != null && typeof(Component).IsAssignableFrom(type))
			{
				Array arr = Array.CreateInstance(type, list.Count);
				for (int i = 0; i < list.Count; i++)
				{
					arr.SetValue(list[i], i);
				}
				return (Component[])arr;
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T), false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return null;
			}
			Component c = GetComponent(type);
			if (c != null)
			{
				return c;
			}
			foreach (Transform child in m_Transform.children)
			{
				c = child.gameObject.GetComponentInChildren(type, includeInactive);
				if (c != null)
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			GetComponentsInChildren(includeInactive, list);
			return list.ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			List<Component> list = new List<Component>();
			CollectInChildren(typeof(T), includeInactive, list);
			foreach (Component c in list)
			{
				results.Add((T)(object)c);
			}
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(type, includeInactive, list);
			return ToComponentArray(list, type);
		}

		internal void CollectInChildren(Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return;
			}
			CollectComponents(type, list);
			foreach (Transform child in m_Transform.children)
			{
				child.gameObject.CollectInChildren(type, includeInactive, list);
			}
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)GetComponentInParent(typeof(T), false);
		}

		public T GetComponentInParent<T>(bool includeInactive)
		{
			return (T)(object)GetComponentInParent(typeof(T), includeInactive);
		}

		public Component GetComponentInParent(Type type, bool includeInactive)
		{
			for (Transform t = m_Transform; t != null; t = t.parentRaw)
			{
				GameObject go = t.gameObject;
				if (includeInactive || go.activeInHierarchy)
				{
					Component c = go.GetComponent(type);
					if (c != null)
					{
						return c;
					}
				}
			}
			return null;
		}

		// ---- messages ----

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool found = SendToSelf(methodName, value);
			ReportNoReceiver(found, methodName, options);
		}

		private bool SendToSelf(string methodName, object value)
		{
			if (m_Destroyed || !activeInHierarchy)
			{
				return false;
			}
			bool found = false;
			foreach (Component c in m_Components.ToArray())
			{
				if (Usable(c))
				{
					found |= EngineHost.CallByName(c, methodName, value);
				}
			}
			return found;
		}

		private void ReportNoReceiver(bool found, string methodName, SendMessageOptions options)
		{
			if (!found && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		// ---- finding ----

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			if (name.IndexOf('/') < 0)
			{
				foreach (GameObject go in EngineHost.SceneGameObjects())
				{
					if (go.name == name && go.activeInHierarchy)
					{
						return go;
					}
				}
				return null;
			}
			bool absolute = name.StartsWith("/");
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			string rest = slash < 0 ? null : path.Substring(slash + 1);
			foreach (GameObject go in EngineHost.SceneGameObjects())
			{
				if (go.name != first || (absolute && go.transform.parentRaw != null))
				{
					continue;
				}
				Transform found = rest == null ? go.transform : go.transform.Find(rest);
				if (found != null && found.gameObject.activeInHierarchy)
				{
					return found.gameObject;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineHost.SceneGameObjects())
			{
				if (go.m_Tag == tag && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in EngineHost.SceneGameObjects())
			{
				if (go.m_Tag == tag && go.activeInHierarchy)
				{
					list.Add(go);
				}
			}
			return list.ToArray();
		}

		// Built from the renderer and collider stand-ins by name, so this file needs only the object model.
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			string kind = type.ToString();
			GameObject go = new GameObject(kind);
			AddByName(go, "MeshFilter");
			AddByName(go, "MeshRenderer");
			switch (kind)
			{
				case "Sphere":
					AddByName(go, "SphereCollider");
					break;
				case "Capsule":
				case "Cylinder":
					AddByName(go, "CapsuleCollider");
					break;
				case "Plane":
				case "Quad":
					AddByName(go, "MeshCollider");
					break;
				default:
					AddByName(go, "BoxCollider");
					break;
			}
			return go;
		}

		private static void AddByName(GameObject go, string typeName)
		{
			Type t = typeof(GameObject).Assembly.GetType("UnityEngine." + typeName);
			if (t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
			{
				go.AddComponent(t);
			}
		}

		internal override void MarkDestroyed()
		{
			base.MarkDestroyed();
			foreach (Component c in m_Components)
			{
				c.MarkDestroyed();
			}
		}
	}
}
