/*
 * Animates a repeating halo pulse. After an optional delay, each cycle grows the scale object from
 * zero to scaleTo while the sprite fades from full to clear, and then starts the next cycle. End
 * stops the loop and shrinks the halo to zero. It also fades the sprite out in a third of the
 * given time and then hides the sprite.
 */
namespace Seltalio.UI
{
	using System;
	using System.Collections;
	using System.Runtime.CompilerServices;

	using UnityEngine;

	using Random = UnityEngine.Random;

	public class HaloController : MonoBehaviour
	{
		[SerializeField] private GameObject scaleObject;
		[SerializeField] private UISprite alphaObject;

		public void Initialize(float duration, float delay, float scaleFrom, float scaleTo)
		{
			StartCoroutine(Initialization(duration, delay, scaleFrom, scaleTo));
		}

		private IEnumerator Initialization(float duration, float delay, float scaleFrom, float scaleTo)
		{
			// A zero delay starts the pulse in the same frame instead of going through
			// WaitForSeconds.
			if(delay == 0)
			{
				StartCoroutine(Initiate(duration, scaleFrom, scaleTo));
			}else
			{
				yield return new WaitForSeconds(delay);
				StartCoroutine(Initiate(duration, scaleFrom, scaleTo));
			}
			yield return null;
		}

		private IEnumerator Initiate(float duration, float scaleFrom, float scaleTo)
		{
			StartCoroutine(AlphaDownHalo(duration));

			// Growth always starts at zero scale and ends at scaleTo, so scaleTo 2 over 1 s gives
			// 1 halfway through.
			Vector3 scalingFrom = new Vector3(0, 0, 1);
			Vector3 scalingTo = new Vector3(scaleTo, scaleTo, 1);

			float currentTime = 0f;
			while(currentTime < duration)
			{
				currentTime += Time.deltaTime;
				float lerpFactor = Mathf.Clamp01(currentTime / duration);
				scaleObject.transform.localScale = Vector3.Lerp( scalingFrom, scalingTo,  lerpFactor);
				yield return null;
			}
			// Restarting itself makes the pulse loop forever, with a new alpha fade each cycle,
			// until End stops all coroutines.
			StartCoroutine(Initiate(duration, scaleFrom, scaleTo));
		}

		private IEnumerator AlphaDownHalo(float duration)
		{
			if(!alphaObject.gameObject.activeSelf)
			{
				alphaObject.gameObject.SetActive(true);
			}

			float alphaFrom = 1f;
			const float ALPHA_TO = 0f;

			float currentTime = 0f;
			while(currentTime < duration)
			{
				currentTime += Time.deltaTime;
				float lerpFactor = Mathf.Clamp01(currentTime / duration);
				alphaObject.alpha = Mathf.Lerp( alphaFrom, ALPHA_TO , lerpFactor);
				yield return null;
			}
		}

		public void End(float duration)
		{
			// Stopping everything first ends the pulse loop so it cannot overwrite the closing
			// animations.
			StopAllCoroutines();
			StartCoroutine(EndHaloAlpha(duration));
			StartCoroutine(EndHaloScale(duration));
		}

		private IEnumerator EndHaloAlpha(float duration)
		{
			if(!alphaObject.gameObject.activeSelf)
			{
				alphaObject.gameObject.SetActive(true);
			}

			float alphaFrom = alphaObject.alpha;
			const float ALPHA_TO = 0f;

			float currentTime = 0f;
			// The alpha fade uses a third of the time. End(3) hides the sprite after about 1 s,
			// while the scale keeps shrinking to zero over the full 3 s.
			while(currentTime < duration/3)
			{
				currentTime += Time.deltaTime;
				float lerpFactor = Mathf.Clamp01(currentTime / (duration/3));
				alphaObject.alpha = Mathf.Lerp( alphaFrom, ALPHA_TO , lerpFactor);
				yield return null;
			}
			OnEnd();
		}

		private IEnumerator EndHaloScale(float duration)
		{
			Vector3 scalingFrom = scaleObject.transform.localScale;
			Vector3 scalingTo = Vector3.zero;

			float currentTime = 0f;
			while(currentTime < duration)
			{
				currentTime += Time.deltaTime;
				float lerpFactor = Mathf.Clamp01(currentTime / duration);
				scaleObject.transform.localScale = Vector3.Lerp( scalingFrom, scalingTo, lerpFactor);
				yield return null;
			}
		}

		private void OnEnd()
		{
			alphaObject.transform.gameObject.SetActive(false);
		}
	}
}
