using UnityEngine;

/// <summary>
/// The mesh of the sword slash in combat: DoSlice turns the one slash in the scene to the swipe's
/// angle (about its forward axis) and shows it in the normal or the wrath colour, fading out over
/// the slash duration.
/// </summary>
public class SlashEffectMeshScript : MonoBehaviour
{
	private const string TINT_PROPERTY = "_TintColor";

	private static SlashEffectMeshScript _instance;

	[SerializeField] private Renderer _slashRenderer;
	[SerializeField] private Color _normalColor = Color.white;
	[SerializeField] private Color _wrathColor = Color.red;
	[SerializeField] private float _duration = 0.3f;

	private Quaternion _restRotation;
	private Color _color;
	private float _timeLeft;

	public static void DoSlice(float rotation, bool wrath)
	{
		if (_instance != null)
		{
			_instance.Slice(rotation, wrath);
		}
	}

	private void Awake()
	{
		_instance = this;
		_restRotation = transform.localRotation;
		if (_slashRenderer == null)
		{
			_slashRenderer = GetComponent<Renderer>();
		}
		ShowSlash(false);
	}

	private void Slice(float rotation, bool wrath)
	{
		transform.localRotation = _restRotation * Quaternion.AngleAxis(rotation, Vector3.forward);
		_color = wrath ? _wrathColor : _normalColor;
		_timeLeft = _duration;
		SetAlpha(1f);
		ShowSlash(true);
	}

	private void Update()
	{
		if (_timeLeft <= 0f)
		{
			return;
		}
		_timeLeft -= Time.deltaTime;
		if (_timeLeft <= 0f)
		{
			ShowSlash(false);
		}
		else
		{
			SetAlpha(_timeLeft / _duration);
		}
	}

	private void SetAlpha(float alpha)
	{
		if (_slashRenderer != null)
		{
			Color color = _color;
			color.a *= alpha;
			_slashRenderer.material.SetColor(TINT_PROPERTY, color);
		}
	}

	private void ShowSlash(bool show)
	{
		if (_slashRenderer != null)
		{
			_slashRenderer.enabled = show;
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
