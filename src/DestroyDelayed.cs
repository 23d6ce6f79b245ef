using UnityEngine;

/// <summary>
/// Destroys its GameObject timeToDestroy seconds of game time after the component starts.
/// </summary>
public class DestroyDelayed : MonoBehaviour
{
	public float timeToDestroy = 1f;

	private float _elapsed;

	private void Update()
	{
		_elapsed += Time.deltaTime;
		if (_elapsed >= timeToDestroy)
		{
			enabled = false;
			Destroy(gameObject);
		}
	}
}
