using UnityEngine;

/// <summary>
/// Shows or hides the parts of a masked texture that each colour channel of its mask covers, by
/// giving the widget's material a channel mask (one weight per channel, 0 hidden to 1 shown).
/// Fades run over fadeDuration seconds of real time.
/// </summary>
public class ChannelMaskController : MonoBehaviour
{
	private const string CHANNEL_MASK_PROPERTY = "_ChannelMask";

	public enum Channel
	{
		Red = 0,
		Green = 1,
		Blue = 2,
		Alpha = 3
	}

	[SerializeField] private float _fadeDuration = 1f;

	private Vector4 _mask = Vector4.zero;
	private Vector4 _target = Vector4.zero;

	public void SetChannel(Channel channel, bool visible)
	{
		_mask[(int)channel] = visible ? 1f : 0f;
		_target[(int)channel] = _mask[(int)channel];
		ApplyMask();
	}

	/// <summary>
	/// Fades the channel in (or out) from where it is now.
	/// </summary>
	public void FadeChannel(Channel channel, bool fadeIn)
	{
		_target[(int)channel] = fadeIn ? 1f : 0f;
		if (_fadeDuration <= 0f)
		{
			_mask[(int)channel] = _target[(int)channel];
			ApplyMask();
		}
	}

	/// <summary>
	/// Shows this channel alone.
	/// </summary>
	public void SoloChannel(Channel channel)
	{
		_mask = Vector4.zero;
		_mask[(int)channel] = 1f;
		_target = _mask;
		ApplyMask();
	}

	private void Update()
	{
		if (_mask == _target)
		{
			return;
		}
		float step = _fadeDuration > 0f ? Time.unscaledDeltaTime / _fadeDuration : 1f;
		for (int i = 0; i < 4; i++)
		{
			_mask[i] = Mathf.MoveTowards(_mask[i], _target[i], step);
		}
		ApplyMask();
	}

	private void ApplyMask()
	{
		UIWidget widget = GetComponent<UIWidget>();
		Material material = widget != null ? widget.material : null;
		if (material != null)
		{
			material.SetVector(CHANNEL_MASK_PROPERTY, _mask);
		}
	}
}
