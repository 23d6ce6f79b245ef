using UnityEngine;

/// <summary>
/// A manager that exists once and is created on first access. It is a plain engine object, not a
/// component: its Start/Update/Init methods are called by the classes that own it. Deriving from
/// UnityEngine.Object lets subclasses call Instantiate and DontDestroyOnLoad directly.
/// </summary>
public class Singleton<T> : Object where T : Singleton<T>, new()
{
	private static T _instance;

	public static T GetInstance
	{
		get
		{
			if (ReferenceEquals(_instance, null))
			{
				_instance = new T();
			}
			return _instance;
		}
	}
}
