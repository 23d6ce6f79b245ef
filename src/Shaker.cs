using UnityEngine;

/// <summary>
/// Shakes the object around the local position it had when the shake began, by a random offset
/// of up to the shake amount on each axis every frame.
/// </summary>
public class Shaker : MonoBehaviour
{
	[SerializeField] private float _defaultAmount = 0.05f;

	private bool _shaking;
	private float _timeLeft;
	private float _amount;
	private Vector3 _restPosition;

	/// <summary>
	/// A time of 0 or less shakes until StopShake; an amount of 0 or less uses the default amount.
	/// </summary>
	public void Shake(float time, float amount)
	{
		if (!_shaking)
		{
			_restPosition = transform.localPosition;
		}
		_shaking = true;
		_timeLeft = time > 0f ? time : float.PositiveInfinity;
		_amount = amount > 0f ? amount : _defaultAmount;
	}

	public void StopShake()
	{
		if (_shaking)
		{
			transform.localPosition = _restPosition;
		}
		_shaking = false;
	}

	private void Update()
	{
		if (!_shaking)
		{
			return;
		}
		_timeLeft -= Time.deltaTime;
		if (_timeLeft <= 0f)
		{
			StopShake();
			return;
		}
		transform.localPosition = _restPosition + new Vector3(
			Random.Range(-_amount, _amount),
			Random.Range(-_amount, _amount),
			Random.Range(-_amount, _amount));
	}

	private void OnDisable()
	{
		StopShake();
	}
}
