using UnityEngine;

/// <summary>
/// Sets the glow colour of this object's renderer, which the camera's glow pass draws: a colour
/// that pulses between two colours, black for an occluder that hides glows behind it, or clear
/// (no glow).
/// </summary>
public class ObjectGlowEffect : MonoBehaviour
{
	private const string GLOW_COLOR_PROPERTY = "_GlowColor";

	private Renderer _renderer;
	private bool _flashing;
	private bool _occluder;
	private Color _startColor;
	private Color _endColor;
	private float _frequency;
	private float _flashTime;

	private void Awake()
	{
		_renderer = GetComponent<Renderer>();
	}

	/// <summary>
	/// Pulses from start to end and back frequency times a second. Calling it again while flashing
	/// only updates the colours and frequency, so the pulse carries on.
	/// </summary>
	public void FlashingOn(Color startColor, Color endColor, float frequency)
	{
		if (!_flashing)
		{
			_flashTime = 0f;
		}
		_flashing = true;
		_occluder = false;
		_startColor = startColor;
		_endColor = endColor;
		_frequency = frequency;
		SetGlowColor(CurrentFlashColor());
	}

	public void FlashingOff()
	{
		_flashing = false;
		SetGlowColor(_occluder ? Color.black : Color.clear);
	}

	public void OccluderOn()
	{
		_flashing = false;
		_occluder = true;
		SetGlowColor(Color.black);
	}

	/// <summary>
	/// Takes the glow off the renderer and removes this effect from the object.
	/// </summary>
	public void Die()
	{
		_flashing = false;
		_occluder = false;
		SetGlowColor(Color.clear);
		Destroy(this);
	}

	private void Update()
	{
		if (_flashing)
		{
			_flashTime += Time.deltaTime;
			SetGlowColor(CurrentFlashColor());
		}
	}

	private Color CurrentFlashColor()
	{
		float pulse = 0.5f - 0.5f * Mathf.Cos(2f * Mathf.PI * _frequency * _flashTime);
		return Color.Lerp(_startColor, _endColor, pulse);
	}

	private void SetGlowColor(Color color)
	{
		if (_renderer == null)
		{
			return;
		}
		Material[] materials = _renderer.materials;
		if (materials == null)
		{
			return;
		}
		for (int i = 0; i < materials.Length; i++)
		{
			if (materials[i] != null)
			{
				materials[i].SetColor(GLOW_COLOR_PROPERTY, color);
			}
		}
	}
}
