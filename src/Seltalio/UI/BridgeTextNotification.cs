/*
 * Displays a text message that fades in, stays on screen, and fades out through one DOTween
 * sequence, which pauses while the game is outside Explore state. Show builds the sequence and
 * subscribes to game state changes. CleanUp deactivates the object and unsubscribes, either at the
 * end of the sequence or at once when Finish(false) is called.
 */
using DG.Tweening;
using Seltalio;
using Seltalio.Common.Extensions;
using Seltalio.data;
using UnityEngine;

namespace Seltalio.UI
{
	public class BridgeTextNotification : UINotification<string>
	{
		[SerializeField]
		private float shortTextOnScreenDuration = 3f;

		[SerializeField]
		private float longTextOnScreenDuration = 5f;

		[SerializeField]
		private int longTextMinCharCount = 40;

		[SerializeField]
		private float fadeInDuration = 0.5f;

		[SerializeField]
		private float fadeOutDuration = 1.5f;

		[SerializeField]
		private float finishEventDurationOffset = 0.5f;

		[SerializeField]
		private UILabel _message;

		private UIPanel _panel;

		private Sequence _sequence;

		private void Awake()
		{
			_panel = GetComponent<UIPanel>();
		}

		public override void InitData(string payload)
		{
			_message.text = payload;
		}

		public override void Show()
		{
			base.Show();
			gameObject.SetLayerRecursively(27);
			_panel.alpha = 0f;
			// Messages shorter than longTextMinCharCount use the short duration, so with the
			// defaults a 39-character text stays 3 s and a 40-character one stays 5 s.
			float onScreenDuration = (_message.text.Length < longTextMinCharCount) ? shortTextOnScreenDuration : longTextOnScreenDuration;
			// Killing any earlier sequence keeps a reused notification from running two fades on
			// the same panel.
			if (_sequence != null)
			{
				_sequence.Kill();
			}
			_sequence = DOTween.Sequence();
			_sequence.Append(DOTween.To(delegate(float alpha)
			{
				_panel.alpha = alpha;
			}, 0f, 1f, fadeInDuration));
			_sequence.AppendInterval(onScreenDuration);
			_sequence.Append(DOTween.To(delegate(float alpha)
			{
				_panel.alpha = alpha;
			}, 1f, 0f, fadeOutDuration));
			_sequence.AppendCallback(CleanUp);
			float duration = _sequence.Duration();
			// Finish(true) is raised finishEventDurationOffset before the end while the fade-out
			// goes on: with defaults the sequence lasts 0.5 + 3 + 1.5 = 5 s, so the call comes at
			// 4.5 s.
			_sequence.InsertCallback(duration - finishEventDurationOffset, delegate
			{
				Finish(true);
			});
			SetVisibleFromGameState(GameController.gameStateManager.currentState);
			GameController.gameStateManager.onEnterState += SetVisibleFromGameState;
		}

		private void CleanUp()
		{
			gameObject.SetActive(false);
			GameController.gameStateManager.onEnterState -= SetVisibleFromGameState;
		}

		public override void Finish(bool keepActivated)
		{
			if (!keepActivated)
			{
				_sequence.Kill();
				CleanUp();
			}
			base.Finish(keepActivated);
		}

		/// <summary>
		/// Outside Explore the sequence is paused as well as the panel disabled, so on-screen time
		/// only elapses in Explore.
		/// </summary>
		private void SetVisibleFromGameState(GameState gameState)
		{
			switch (gameState)
			{
			case GameState.Explore:
				_sequence.Play();
				_panel.enabled = true;
				break;
			default:
				_sequence.Pause();
				_panel.enabled = false;
				break;
			}
		}
	}
}
