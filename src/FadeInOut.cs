/*
 * While the renderer is enabled, swings the alpha of a grey _TintColor between about 0.05 and 0.1
 * in steps of 0.005 per frame.
 */
using UnityEngine;

public class FadeInOut : MonoBehaviour
{
	
	private Color _Color;
	private float _Alpha = 0.1f;
	private float _Direction = 1;
	
	private float _NewAlpha;
	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
		if (gameObject.GetComponent<Renderer>().enabled)
		{
			Fader();
		}
	}
	
	private void Fader()
	{
		// The colour is built before this frame's step, so the material always gets the previous
		// alpha.
		_Color = new Color(0.5f, 0.5f, 0.5f, _Alpha);
		if (_Direction == 1)
		{
			_Alpha -= 0.005f;
			if (_Alpha <= 0.05f) 
			{
				_Direction = -1;
			}
		}
		
		// This check follows the first in the same frame, so the frame that flips the direction
		// also steps alpha back up.
		if (_Direction == -1)
		{
			_Alpha += 0.005f;
			if (_Alpha >= 0.1f) 
			{
				_Direction = 1;
			}
		}
		
		
		
		GetComponent<Renderer>().material.SetColor("_TintColor", _Color);
	}
}
