/*
 * Drives a loot flash with per-frame coroutines rather than tweens. Initiate stores the target
 * values. FadeDownToStartLoot ramps the background alpha and then starts a four-second rise of the
 * intensity overlay, raising onLootStartCelebration. Finish fades the background out and then
 * raises onFadedOut. PrepareForNext shrinks and fades the intensity overlay and then resets it to
 * alpha 0 and unit scale. Every ramp computes its step as elapsed time divided by duration,
 * clamped to 0 to 1.
 */
namespace Seltalio.UI
{
	using System;
	using System.Collections;
	using System.Runtime.CompilerServices;

	using UnityEngine;

	public class FlashEffectController : MonoBehaviour
	{
		[SerializeField] private UISprite background;
		[SerializeField] private TweenScale backgroundIntensityScale;
		[SerializeField] private TweenAlpha backgroundIntensityAlpha;

		public event Action onLootStartCelebration;
		public event Action onFadedOut;

		/// <summary>
		/// This is the background alpha the loot fade reaches and that Finish fades down from.
		/// Initiate sets it.
		/// </summary>
		private float _desiredBackgroundAlpha;
		/// <summary>
		/// This is the peak intensity alpha on a 0 to 255 scale. StartCelebrationReady divides it
		/// by 255, so 128 gives about 0.5.
		/// </summary>
		private float _backgroundIntensityMaxAlphaValue;
		private Vector2 INTENSITY_BACKGROUND_BIG_CELEBRATION_SCALE = new Vector2(2f, 1f);
		private Vector2 INTENSITY_BACKGROUND_SMALL_CELEBRATION_SCALE = new Vector2(1f, 1f);

		public void Initiate(float backgroundMaxAlpha, float intensityBackgroundEnd)
		{
			_desiredBackgroundAlpha = backgroundMaxAlpha;
			_backgroundIntensityMaxAlphaValue = intensityBackgroundEnd;
		}

		private IEnumerator FadeDownToLootStart(float duration)
		{
			float target = _desiredBackgroundAlpha;

			// Mathf.Epsilon is the smallest positive float, so this branch runs unless the alpha
			// already equals the target exactly.
			if (Math.Abs(background.alpha - _desiredBackgroundAlpha) > Mathf.Epsilon)
			{
				float currentTime = 0f;
				while(currentTime < duration)
				{
					currentTime += Time.deltaTime;
					float lerpFactor = Mathf.Clamp01(currentTime / duration);
					// The ramp starts at 0, not at the current alpha, so a partly visible
					// background jumps to 0 first. For example, a target of 0.6 over 2 s gives 0.3
					// after 1 s. With a duration of 0 the loop is skipped and the target is set at
					// once.
					background.alpha = Mathf.Lerp( 0f, target, lerpFactor);
					yield return null;
				}
				background.alpha = target;
				StartCoroutine(StartCelebrationReady());
			}else
			{
				// When the alpha is already at the target, there is a short pause and then the
				// celebration starts anyway.
				yield return new WaitForSeconds(0.1f);
				StartCoroutine(StartCelebrationReady());
			}
		}

		private IEnumerator StartCelebrationReady()
		{
			if(!backgroundIntensityAlpha.gameObject.activeSelf)
			{
				backgroundIntensityAlpha.gameObject.SetActive(true);
			}

			// The flag makes onLootStartCelebration fire once, on the first frame of the ramp,
			// rather than when the ramp ends.
			bool calledEvent = false;

			float currentTime = 0f;
			const float FULL_ALPHA_DURATION = 4f;
			while(currentTime < FULL_ALPHA_DURATION)
			{
				currentTime += Time.deltaTime;
				float lerpFactor = Mathf.Clamp01(currentTime / FULL_ALPHA_DURATION);
				backgroundIntensityAlpha.value = Mathf.Lerp( 0f, _backgroundIntensityMaxAlphaValue / 255 , lerpFactor);
				if(!calledEvent)
				{
					var handler = onLootStartCelebration;
					if (handler != null) handler();
					calledEvent = true;
				}
				yield return null;
			}
		}

		public void SetBackgroundIntensityScale(bool isBigCelebration)
		{
			if(isBigCelebration)
			{
				// Only X and Y are replaced; the object's current Z scale is kept.
				backgroundIntensityAlpha.gameObject.transform.localScale = new Vector3(INTENSITY_BACKGROUND_BIG_CELEBRATION_SCALE.x, INTENSITY_BACKGROUND_BIG_CELEBRATION_SCALE.y, backgroundIntensityAlpha.gameObject.transform.localScale.z);
			}else
			{
				backgroundIntensityAlpha.gameObject.transform.localScale = new Vector3(INTENSITY_BACKGROUND_SMALL_CELEBRATION_SCALE.x, INTENSITY_BACKGROUND_SMALL_CELEBRATION_SCALE.y, backgroundIntensityAlpha.gameObject.transform.localScale.z);
			}
		}

		public void FadeDownToStartLoot(float scaleFrom, float scaleTo, Color backgroundColorFrom, Color backgroundColorTo, float colorChangeDuration)
		{
			// Only the duration is passed on. Initiate must have run first, because the fade
			// target and the intensity peak come from it.
			StartCoroutine(FadeDownToLootStart(colorChangeDuration));
		}

		private IEnumerator Finished(float duration)
		{
			//fade down from   _desiredBackgroundAlpha    to 0
			float from = _desiredBackgroundAlpha;
			const float to = 		 0;

			float currentTime = 0f;
			// If the duration is 0 or less, the loop is skipped: the background alpha is left as
			// it is and onFadedOut fires at once.
			while(currentTime < duration)
			{
				currentTime += Time.deltaTime;
				float lerpFactor = Mathf.Clamp01(currentTime / duration);
				background.alpha = Mathf.Lerp( from, to, lerpFactor);
				yield return null;
			}

			var handler = onFadedOut;
			if (handler != null) handler();
		}

		public void Finish(float flashEndDurationTime)
		{
			StartCoroutine(Finished(flashEndDurationTime));
		}

		private IEnumerator PreparationForNext(float duration)
		{
			float currentTime = 0f;
			// Shrinks from whatever scale the intensity object has now, while a parallel coroutine
			// fades the overlay alpha to zero over the same time.
			Vector3 fromVector = backgroundIntensityScale.transform.localScale;
			Vector3 toVector = Vector3.zero;
			StartCoroutine(AlphaIntensityBackgroundDown(duration));

			while(currentTime < duration)
			{
				currentTime += Time.deltaTime;
				float lerpFactor = Mathf.Clamp01(currentTime / duration);
				backgroundIntensityScale.transform.localScale = Vector3.Lerp( fromVector, toVector, lerpFactor);
				yield return null;
			}
			FinishedInitialising();
		}

		private IEnumerator AlphaIntensityBackgroundDown(float duration)
		{
			//from intensity alpha loot value to zero
			//to fade down to zero and have a strong effect at the background
			float from = backgroundIntensityAlpha.value;
			float target = 0;

			float currentTime = 0f;
			while(currentTime < duration)
			{
				currentTime += Time.deltaTime;
				float lerpFactor = Mathf.Clamp01(currentTime / duration);
				backgroundIntensityAlpha.value = Mathf.Lerp( from, target, lerpFactor);
				yield return null;
			}
		}

		public void PrepareForNext(float intensityEndDuration)
		{
			StartCoroutine(PreparationForNext(intensityEndDuration));
		}

		private void FinishedInitialising()
		{
			// Stops every coroutine on this component, including a Finish fade or celebration ramp
			// that is still running, and then forces alpha 0 and unit scale.
			StopAllCoroutines();
			backgroundIntensityAlpha.value = 0f;
			backgroundIntensityScale.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}
}
