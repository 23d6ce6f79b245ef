using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fixed set of copies of an effect prefab, made once and reused. The pool is found by the
/// effect's name. GetInstance activates a free copy at a position for the pool's duration; when
/// every copy is busy the one shown longest is taken back and reused.
/// </summary>
public class GameObjectPool : MonoBehaviour
{
	private static readonly Dictionary<string, GameObjectPool> _pools = new Dictionary<string, GameObjectPool>();

	private readonly List<PooledParticleSystem> _instances = new List<PooledParticleSystem>();
	private readonly LinkedList<PooledParticleSystem> _inUse = new LinkedList<PooledParticleSystem>();
	private string _poolName;
	private float _duration;

	/// <summary>
	/// Null when no pool has that name.
	/// </summary>
	public static GameObjectPool GetPool(string poolName)
	{
		GameObjectPool pool;
		if (poolName != null && _pools.TryGetValue(poolName, out pool) && pool != null)
		{
			return pool;
		}
		return null;
	}

	/// <summary>
	/// Makes count inactive copies of the prefab under this object. A duration of 0 or less
	/// keeps a copy out until its particle systems have finished.
	/// </summary>
	public void Init(string poolName, GameObject prefab, int count, float duration)
	{
		_poolName = poolName;
		_duration = duration;
		_pools[poolName] = this;
		if (prefab == null)
		{
			Debug.LogWarning("Effect pool " + poolName + " has no prefab");
			return;
		}
		for (int i = 0; i < count; i++)
		{
			GameObject copy = Instantiate(prefab);
			copy.name = prefab.name;
			copy.transform.parent = transform;
			copy.SetActive(false);
			PooledParticleSystem pooled = copy.GetComponent<PooledParticleSystem>();
			if (pooled == null)
			{
				pooled = copy.AddComponent<PooledParticleSystem>();
			}
			pooled.pool = this;
			_instances.Add(pooled);
		}
	}

	public PooledParticleSystem GetInstance(Vector3 position)
	{
		PooledParticleSystem instance = null;
		foreach (PooledParticleSystem candidate in _instances)
		{
			if (candidate != null && !candidate.gameObject.activeSelf)
			{
				instance = candidate;
				break;
			}
		}
		while (_inUse.Count > 0 && _inUse.First.Value == null)
		{
			_inUse.RemoveFirst();
		}
		if (instance == null && _inUse.Count > 0)
		{
			instance = _inUse.First.Value;
			instance.ReturnToPool();
		}
		if (instance == null)
		{
			return null;
		}

		_inUse.AddLast(instance);
		instance.Spawn(position, _duration);
		return instance;
	}

	internal void Returned(PooledParticleSystem instance)
	{
		_inUse.Remove(instance);
		if (instance.transform.parent != transform)
		{
			instance.transform.parent = transform;
		}
	}

	private void OnDestroy()
	{
		GameObjectPool registered;
		if (_poolName != null && _pools.TryGetValue(_poolName, out registered) && registered == this)
		{
			_pools.Remove(_poolName);
		}
	}
}
