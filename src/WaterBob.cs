using UnityEngine;

/// <summary>
/// Bobs the object up and down like something floating, and sways it about an axis, around the
/// local position and rotation it had when it started bobbing. Amounts are in local units and
/// degrees, speeds in radians a second.
/// </summary>
public class WaterBob : MonoBehaviour
{
	public enum AnimateDirection
	{
		AnimatePositionY
	}

	public enum RotationDirection
	{
		AnimateRotationY
	}

	public AnimateDirection directionAnimate = AnimateDirection.AnimatePositionY;
	public float animateAmount = 1f;
	public float animateSpeed = 1f;

	public RotationDirection directionRotation = RotationDirection.AnimateRotationY;
	public float rotationAmount = 0f;
	public float rotationSpeed = 1f;

	private bool _hasRestPose;
	private Vector3 _restPosition;
	private Quaternion _restRotation;
	private float _bobTime;
	private float _rotationTime;

	private void OnEnable()
	{
		if (!_hasRestPose)
		{
			_restPosition = transform.localPosition;
			_restRotation = transform.localRotation;
			_hasRestPose = true;
		}
	}

	private void Update()
	{
		_bobTime += Time.deltaTime * animateSpeed;
		_rotationTime += Time.deltaTime * rotationSpeed;

		// The one bob direction and the one sway axis are both the local Y axis.
		transform.localPosition = _restPosition + Vector3.up * (Mathf.Sin(_bobTime) * animateAmount);
		transform.localRotation = _restRotation * Quaternion.AngleAxis(Mathf.Sin(_rotationTime) * rotationAmount, Vector3.up);
	}

	/// <summary>
	/// Puts the object back at its rest pose and restarts the motion from there.
	/// </summary>
	public void ResetPosition()
	{
		if (_hasRestPose)
		{
			transform.localPosition = _restPosition;
			transform.localRotation = _restRotation;
		}
		_bobTime = 0f;
		_rotationTime = 0f;
	}

	/// <summary>
	/// Starts the bob and sway at random points of their cycles, so several bobbing objects do not
	/// move in step.
	/// </summary>
	public void RandomizeTimes()
	{
		_bobTime = Random.Range(0f, 2f * Mathf.PI);
		_rotationTime = Random.Range(0f, 2f * Mathf.PI);
	}
}
