using System;
using UnityEngine;

/// <summary>
/// Debug spawner of test scenes: holds the level that demons spawned for testing get. The last
/// one awoken is the instance the debug screens use.
/// </summary>
public class TestDemons : MonoBehaviour
{
	public static TestDemons instance;

	public int demonGlobalLevel = 1;

	public event Action onLevelChanged;

	protected virtual void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Levels below 1 become 1.
	/// </summary>
	public void SetLevel(int level)
	{
		demonGlobalLevel = Mathf.Max(1, level);
		if (onLevelChanged != null)
		{
			onLevelChanged();
		}
	}

	protected virtual void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
