/*
 * Plays a flare animation as two chains of NGUI tweens, where each step registers the next as a
 * one-shot onFinished callback. StartUpgradeClaim grows the flare, fades the background in and
 * then to half, and finally shrinks the flare while the background fades out. End regrows the
 * flare, flashes the background, and shrinks the flare in two stages before hiding it. The
 * flareIsGoingDown, flareFullForModel and flareReadyForModel actions fire at fixed points along
 * these chains. _durationValue, which StartUpgradeClaim stores, sets every step's length.
 */
namespace Seltalio.UI
{
	using System;

	using UnityEngine;

	public class FlareLightUpEffect : MonoBehaviour
	{
		private const float MAX_BACKGROUND_ALPHA_VALUE 	= 1f;
		private const float MIDDLE_BACKGROUND_ALPHA_VALUE = 0.5f;
		private const float LOWEST_BACKGROUND_ALPHA_VALUE 	= 0f;

		[SerializeField] private TweenScale flareScale;
		[SerializeField] private TweenAlpha backGroundAlpha;

		private float _durationValue;
		public  Action flareIsGoingDown;
		public  Action flareReadyForModel;
		public  Action flareFullForModel;

		/// <summary>
		/// Each read builds a new Vector3, and Z stays 1 so only X and Y are scaled.
		/// </summary>
		private Vector3   INITIAL_FLARE_SCALE { get { return new Vector3(0.1f, 0.1f, 1); } }
		private Vector3   MIDDLE_FLARE_SCALE { get { return new Vector3(2.5f, 2.5f, 1); } }
		private Vector3   MAX_FLARE_SCALE     { get { return new Vector3(4, 4, 1);    } }
		private Vector3   SMALL_FLARE_SCALE   { get { return new Vector3(0.01f, 0.01f, 1); } }

		public void StartUpgradeClaim(float duration)
		{
			flareScale.gameObject.SetActive(true);

			flareScale.from = INITIAL_FLARE_SCALE;
			flareScale.to = MAX_FLARE_SCALE;
			flareScale.ResetToBeginning();
			flareScale.duration = duration / 2;
			// Registered as one-shot, so NGUI removes ScaleUpFinished after it fires and later
			// steps can reuse the same onFinished list without calling it again.
			EventDelegate.Add(flareScale.onFinished, ScaleUpFinished, true);
			flareScale.PlayForward();

			_durationValue = duration;
		}

		private void ScaleUpFinished()
		{
			backGroundAlpha.from = LOWEST_BACKGROUND_ALPHA_VALUE;
			backGroundAlpha.to = 1;
			backGroundAlpha.ResetToBeginning();
			// With duration 2, the flare grows for 1 s, then the background fades in for 0.5 s and
			// drops to half over a further 0.5 s.
			backGroundAlpha.duration = _durationValue / 4f;
			EventDelegate.Add(backGroundAlpha.onFinished, PrepareScaleDown, true);
			backGroundAlpha.PlayForward();
		}

		private void PrepareScaleDown()
		{
			// The next time the alpha tween finishes, it moves on to StartScaleDown only.
			EventDelegate.Add(backGroundAlpha.onFinished, StartScaleDown, true);
			backGroundAlpha.from = MAX_BACKGROUND_ALPHA_VALUE;
			backGroundAlpha.to = MIDDLE_BACKGROUND_ALPHA_VALUE;
			backGroundAlpha.ResetToBeginning();
			backGroundAlpha.duration = _durationValue / 4f;
			backGroundAlpha.PlayForward();
		}

		private void StartScaleDown()
		{
			var handler = flareIsGoingDown;
			if (handler != null) handler();

			backGroundAlpha.from = MIDDLE_BACKGROUND_ALPHA_VALUE;
			backGroundAlpha.to = LOWEST_BACKGROUND_ALPHA_VALUE;
			backGroundAlpha.ResetToBeginning();
			// No duration is set here, so this fade from half to zero keeps the quarter duration
			// from the previous step.
			backGroundAlpha.PlayForward();

			flareScale.duration = _durationValue / 2;
			flareScale.from = MAX_FLARE_SCALE;
			flareScale.to = SMALL_FLARE_SCALE;
			flareScale.ResetToBeginning();
			flareScale.PlayForward();
		}

		/// <summary>
		/// Reads the _durationValue stored by StartUpgradeClaim, so that call has to come first.
		/// The flare regrows from almost nothing to full size over half the duration.
		/// </summary>
		public void End()
		{
			flareScale.duration = _durationValue / 2;
			flareScale.from = SMALL_FLARE_SCALE;
			flareScale.to = MAX_FLARE_SCALE;
			flareScale.ResetToBeginning();
			flareScale.PlayForward();
			EventDelegate.Add(flareScale.onFinished, StartFadeUp, true);
		}

		private void StartFadeUp()
		{
			backGroundAlpha.from = LOWEST_BACKGROUND_ALPHA_VALUE;
			backGroundAlpha.to = MAX_BACKGROUND_ALPHA_VALUE;
			backGroundAlpha.ResetToBeginning();
			backGroundAlpha.duration = _durationValue / 4;
			EventDelegate.Add(backGroundAlpha.onFinished, FadeDownToItem, true);
			backGroundAlpha.PlayForward();
		}

		private void FadeDownToItem()
		{
			// flareFullForModel fires as the background reaches full alpha. After that the
			// background fades out while the flare shrinks to middle size.
			var handler = flareFullForModel;
			if (handler != null) handler();

			backGroundAlpha.from = MAX_BACKGROUND_ALPHA_VALUE;
			backGroundAlpha.to = LOWEST_BACKGROUND_ALPHA_VALUE;
			backGroundAlpha.ResetToBeginning();
			backGroundAlpha.duration = _durationValue / 4f;
			backGroundAlpha.PlayForward();

			flareScale.from = MAX_FLARE_SCALE;
			flareScale.to = MIDDLE_FLARE_SCALE;
			flareScale.duration = _durationValue / 4;
			flareScale.ResetToBeginning();
			EventDelegate.Add(flareScale.onFinished, DisableFlare, true);
			flareScale.PlayForward();
		}

		private void DisableFlare()
		{
			var handler = flareReadyForModel;
			if (handler != null) handler();

			flareScale.from = MIDDLE_FLARE_SCALE;
			flareScale.to = SMALL_FLARE_SCALE;
			// The duration stays at the quarter set in FadeDownToItem.
			flareScale.ResetToBeginning();
			EventDelegate.Add(flareScale.onFinished, Deactivate, true);
			flareScale.PlayForward();
		}

		private void Deactivate()
		{
			// Puts the tween's endpoints back to the initial grow-up pair before the flare object
			// is hidden.
			flareScale.from = INITIAL_FLARE_SCALE;
			flareScale.to = MAX_FLARE_SCALE;
			flareScale.gameObject.SetActive(false);
		}

		public void SpeedUp(float duration)
		{
			// Changes only the current tween durations. Later steps that set their duration from
			// _durationValue return to the normal pace, while steps that leave duration alone keep
			// this value.
			backGroundAlpha.duration = duration;
			flareScale.duration = duration;
		}
	}
}
