/*
 * Pause overlay for combat. Open pauses the game while still rendering and shows the paused view.
 * Resume runs a 3-2-1 countdown and a 0.2 s fade, then unpauses and closes. _countingDown stops a
 * second countdown from starting, and a change in application focus resets everything to the
 * paused view.
 */
using JetBrains.Annotations;
using Seltalio.data;
using UnityEngine;

namespace Seltalio.UI
{
	public class CombatPopup : UIPopupI
	{
		[SerializeField]
		private GameObject	_gamePaused	= null;

		[SerializeField]
		private UILabel		_countdown	= null;

		[SerializeField]
		private GameObject	_tapToResume = null;

		private UIPanel		_panel;

		private bool		_countingDown;

		private const float	FADE_DURATION = 0.2f;

		public override void Open()
		{
			base.Open();

			GameInterface.SetPauseWithRender(true);

			_panel = GetComponent<UIPanel>();
			Reset();
		}

		/// <summary>
		/// Restores alpha to 1 because an interrupted fade can leave the panel partly or fully
		/// transparent.
		/// </summary>
		private void Reset()
		{
			StopAllCoroutines();
			_panel.alpha = 1f;
			_countingDown = false;
			_gamePaused.SetActive(true);
			_tapToResume.SetActive(true);
			_countdown.gameObject.SetActive(false);
		}

		public void Resume()
		{
			if(!_countingDown)
			{
				StartCoroutine(AnimateCountdown());
			}
		}

		[UsedImplicitly]
		private void OnApplicationFocus(bool focus)
		{
			// Runs on both focus loss and gain, cancelling any countdown so the game stays paused
			// until the player taps again.
			Reset();
		}

		private System.Collections.IEnumerator AnimateCountdown()
		{
			_countingDown = true;

			_gamePaused.SetActive(false);
			_tapToResume.SetActive(false);
			_countdown.gameObject.SetActive(true);

			// Shows 3, 2, 1 for one second each, so unpausing comes about 3.2 seconds after
			// Resume.
			for(int i = 3; i >= 1; i--)
			{
				_countdown.text = i.ToString();
				yield return new WaitForSeconds(1f);
			}

			TweenAlpha fade = TweenAlpha.Begin(gameObject, FADE_DURATION, 0f);
			fade.method = UITweener.Method.EaseIn;

			yield return new WaitForSeconds(FADE_DURATION);

			_countingDown = false;

			GameInterface.SetPauseWithRender(false);
			Close();
		}
	}
}
