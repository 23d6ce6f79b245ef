/*
 * Enables or disables the listed components whenever the image-effects setting changes, polling it
 * each frame. The tracked state starts true, so nothing is touched until the setting first reads
 * false.
 */
using UnityEngine;

public class ImageEffectToggle : MonoBehaviour
{
	public MonoBehaviour[] components;
	private bool _active = true;


	//----------------------------------------------------------------------------
	private void Update()
	{
		bool active = FrameBufferWrite.UsePostFx();
		if ( active != _active )
		{
			_active = active;
			SetComponentsActive();
		}
	}


	//----------------------------------------------------------------------------
	private void SetComponentsActive()
	{
		for ( int i = 0; i < components.Length; i++ )
		{
			if ( components[i] != null )
			{
				components[i].enabled = _active;
			}
		}
	}
}
