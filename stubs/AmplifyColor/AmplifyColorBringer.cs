// Stand-in for Amplify Color's camera effect as the game drives it (AmplifyColorBringer): it
// remembers the volume entered and, once blending is set, moves BlendAmount from 0 to 1 over the
// volume's EnterBlendTime on the frames. It holds its values and grades nothing.
using UnityEngine;

public class AmplifyColorBringer : MonoBehaviour
{
	private bool _blending;

	public AmplifyColorVolume currentVolume { get; private set; }

	public float BlendAmount { get; private set; }

	public void EnterVolume(AmplifyColorVolume volume)
	{
		currentVolume = volume;
		_blending = false;
	}

	public void SetBlending()
	{
		BlendAmount = 0f;
		_blending = currentVolume != null;
		if (_blending && currentVolume.EnterBlendTime <= 0f)
		{
			BlendAmount = 1f;
			_blending = false;
		}
	}

	private void Update()
	{
		if (!_blending)
		{
			return;
		}
		BlendAmount = System.Math.Min(1f, BlendAmount + Time.deltaTime / currentVolume.EnterBlendTime);
		_blending = BlendAmount < 1f;
	}
}
