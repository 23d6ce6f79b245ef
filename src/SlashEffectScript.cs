using UnityEngine;

/// <summary>
/// The particle part of the sword slash: DoSlice turns the one slash emitter in the scene to the
/// swipe's angle (about its forward axis) and plays its particles once.
/// </summary>
public class SlashEffectScript : MonoBehaviour
{
	private static SlashEffectScript _instance;

	[SerializeField] private ParticleSystem _particles;

	private Quaternion _restRotation;

	public static void DoSlice(float rotation)
	{
		if (_instance != null)
		{
			_instance.Slice(rotation);
		}
	}

	private void Awake()
	{
		_instance = this;
		_restRotation = transform.localRotation;
		if (_particles == null)
		{
			_particles = GetComponent<ParticleSystem>();
		}
	}

	private void Slice(float rotation)
	{
		transform.localRotation = _restRotation * Quaternion.AngleAxis(rotation, Vector3.forward);
		if (_particles != null)
		{
			_particles.Stop();
			_particles.Play();
		}
	}

	private void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}
}
