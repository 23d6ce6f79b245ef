using UnityEngine;

/// <summary>
/// One copy of a pooled effect. While out it plays its particle systems, follows FollowObject
/// when one is set, and goes back to its pool (and under OriginalParent, or the pool) when its
/// time is over.
/// </summary>
public class PooledParticleSystem : MonoBehaviour
{
	public Transform OriginalParent;
	public bool ForceWorldSpace;
	public Transform FollowObject;

	internal GameObjectPool pool;

	private float _timeLeft;
	private bool _untilFinished;

	internal void Spawn(Vector3 position, float duration)
	{
		transform.position = position;
		_timeLeft = duration;
		_untilFinished = duration <= 0f;
		gameObject.SetActive(true);
		foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>(true))
		{
			particles.Clear();
			particles.Play();
		}
	}

	internal void ReturnToPool()
	{
		FollowObject = null;
		gameObject.SetActive(false);
		if (OriginalParent != null)
		{
			transform.parent = OriginalParent;
			OriginalParent = null;
		}
		if (pool != null)
		{
			pool.Returned(this);
		}
	}

	private void LateUpdate()
	{
		if (FollowObject != null)
		{
			transform.position = FollowObject.position;
		}

		if (_untilFinished)
		{
			if (!AnyAlive())
			{
				ReturnToPool();
			}
			return;
		}
		_timeLeft -= Time.deltaTime;
		if (_timeLeft <= 0f)
		{
			ReturnToPool();
		}
	}

	private bool AnyAlive()
	{
		foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
		{
			if (particles.IsAlive(true))
			{
				return true;
			}
		}
		return false;
	}
}
