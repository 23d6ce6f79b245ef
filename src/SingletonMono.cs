using UnityEngine;

/// <summary>
/// Component singleton. Subclasses usually assign _instance in Awake; GetInstance falls back to
/// the first such component in the scene, and creates one on a new GameObject when none exists.
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T _instance;

	public static T GetInstance()
	{
		if (_instance == null)
		{
			_instance = FindObjectOfType<T>();
			if (_instance == null)
			{
				_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
		}
		return _instance;
	}
}
