/*
 * Plays a gear claim effect. The shockwave and sound start at once, then a glow grows over one
 * second of unscaled time. After that the glow stops, the residue plays and effectFinished is
 * raised. Ticking _fireEffect in the inspector runs Claim on the next Update.
 */
using System;
using System.Collections;

using Seltalio.Common.Extensions;
using Seltalio.data;
using Seltalio.UI;

using UnityEngine;

/// <summary>
/// Gear claim effect. 
/// </summary>
public class GearClaimEffect : MonoBehaviour
{
	private const float CLAIM_DURATION = 1f;


	[SerializeField] private ParticleSystem _growingGlow;
	[SerializeField] private ParticleSystem _shockWave;
	[SerializeField] private ParticleSystem _residue;

	[SerializeField] private bool _fireEffect = false;

	public event System.Action effectFinished;

	private void Update()
	{
		if (_fireEffect)
		{
			_fireEffect = false;
			Claim();
		}
	}

	public void Claim()
	{
		StartCoroutine (ClaimEffect());
		UIAudio.Play ("UI_CraftingCompleteExplosion");
	}


	private IEnumerator ClaimEffect()
	{
		_shockWave.Play();
		yield return StartCoroutine(GrowGlow());
		_growingGlow.Stop();
		_residue.Play();
		effectFinished.SafeInvoke();
	}

	private IEnumerator GrowGlow()
	{
		_growingGlow.startSize = 0.1f;
		_growingGlow.Play();
		float startSize = 0.1f;
		float endSize = 1.5f;
		float currentDur = 0f;
		while (currentDur < CLAIM_DURATION)
		{
			currentDur += Time.unscaledDeltaTime;
			// The size goes from 0.1 to 1.5 across CLAIM_DURATION; after 0.5 s it is 0.8. Unscaled
			// time keeps it growing when timeScale is 0.
			_growingGlow.startSize = Mathf.Lerp(startSize, endSize, currentDur / CLAIM_DURATION);
			yield return null;
		}
	}
}
