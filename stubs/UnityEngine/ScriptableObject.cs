// Stand-in for the Unity engine's ScriptableObject (UnityEngine): a data object outside every scene.
// It gets Awake and OnEnable when created (CreateInstance, Resources, Instantiate), OnDisable and
// OnDestroy when destroyed.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public ScriptableObject()
		{
			EngineHost.RegisterScriptableObject(this);
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("Instance of " + type + " couldn't be created because it is not a concrete ScriptableObject.");
				return null;
			}
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			SerializedFields.ApplyDefaults(so);
			EngineHost.SendMessageTo(so, "Awake");
			EngineHost.SendMessageTo(so, "OnEnable");
			return so;
		}
	}
}
