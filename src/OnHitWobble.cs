/*
 * Wobbles a renderer on hit by easing a shake value up for about 0.6 timer seconds, then back down
 * three times faster, writing it into the w component of the material's _Wind vector.
 */
using UnityEngine;

public class OnHitWobble : MonoBehaviour {
	float _CurrentShake;
	float _Timer;
	bool Growing;
	bool Shrinking;
	public int Health = 3;

	void Start () {
	}

	// Update is called once per frame
	void Update () {

		if(Growing)
		{
			if(_Timer>0.6f)
			{
				Shrinking = true;
				Growing = false;
			}

			_Timer += TimeHandler.GetInstance().DeltaTime;
			_CurrentShake = Mathf.Lerp(_CurrentShake, 0.2f, Time.deltaTime * 11);
		}

		if(Shrinking)
		{
			if(_Timer<0f)
			{
				Shrinking = false;
				Growing = false;
				_CurrentShake = 0;
			}

			_Timer -= TimeHandler.GetInstance().DeltaTime*3;
			_CurrentShake = Mathf.Lerp(_CurrentShake, 0, Time.deltaTime * 8);
		}

		GetComponent<Renderer>().material.SetVector("_Wind", new Vector4(0,0,0, _CurrentShake));
	}

	/// <summary>
	/// A hit while already wobbling restarts mid-swing at timer and shake 0.3; every call costs one
	/// Health.
	/// </summary>
	public void StartShake()
	{
		if(!Growing && !Shrinking)
		{
			Growing = true;
		}
		else
		{
			_CurrentShake = 0.3f;
			_Timer = 0.3f;
			Growing = true;
			Shrinking = false;
		}
		Health--;
	}

	public bool AllowedToHit()
	{
		if(!Growing && !Shrinking)
		{
			return true;
		}

		return false;
	}
}
