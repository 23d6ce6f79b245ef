using UnityEngine;

/// <summary>
/// Component singleton. Subclasses usually assign _instance in Awake; GetInstance falls back to
/// the first such component in the scene, and is null when none exists (callers test for that).
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T _instance;

	public static T GetInstance()
	{
		if (_instance == null)
		{
			_instance = FindObjectOfType<T>();
		}
		return _instance;
	}
}
