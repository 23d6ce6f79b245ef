/*
 * Slides an icon-and-title banner down, keeps it for a timed interval, and slides it back up
 * before finishing; a click on the background skips straight to the slide-out. When title,
 * subtitle and second subtitle are all given and the subtitle label exists, the banner first shows
 * the title and then crossfades to the two subtitles before the timer starts. The timer built in
 * Awake triggers AnimateOut, which reverses the same position tween so that AnimatedOut can call
 * Finish(false).
 */
using System.Collections;
using Seltalio;
using Seltalio.Common.Extensions;
using Seltalio.Common.Timer;
using Seltalio.data;
using UnityEngine;

namespace Seltalio.UI
{
	public class IconTextNotification : UINotification<IconTextNotification.Payload>
	{
		public const float TITLE_TIME_ON_SCREEN = 1f;
		public const float SLIDE_DURATION = 0.5f;
		private const float FADE_DURATION = 0.2f;

		[SerializeField, Range(0.0f, 10f)]
		private float TIME_ON_SCREEN = 2f;

		[SerializeField]
		private UILabel _mainTitle;

		[SerializeField]
		private UILabel _subTitle;

		[SerializeField]
		private VerticalLayout _verticalLayout;

		[SerializeField]
		private GameObject backgroundSprite;

		[SerializeField]
		private TweenPosition _positionTween;

		[SerializeField]
		private UISprite _uiSprite;

		private Timer _timer;
		private Payload _payload;

		private bool _twoPhase;
		private string _audioKey;

		public struct Payload
		{
			public string title;
			public string subTitle;
			public string subTitle2;
			public SpriteID iconSprite;
			public string audioKey;
			public System.Action onFullyShown;

			public override string ToString()
			{
				return "IconTextPayload: {0} - {1} - {2}".Populate(title, subTitle, subTitle2);
			}
		}

		private void Awake()
		{
			UIEventListener.Get(backgroundSprite).onClick += ReceiveClick;

			// TIME_ON_SCREEN is read once here, so changes made after Awake do not alter the
			// timer.
			_timer = new Timer(TIME_ON_SCREEN, true);
			_timer.intervalElapsed += AnimateOut;
		}

		public override void InitData(Payload payload)
		{
			_payload = payload;
			_twoPhase = _subTitle != null && !string.IsNullOrEmpty(payload.title) && !string.IsNullOrEmpty(payload.subTitle) && !string.IsNullOrEmpty(payload.subTitle2);
			if (_mainTitle != null)
			{
				_mainTitle.text = payload.title ?? string.Empty;
				_mainTitle.alpha = 1f;
			}
			if (_subTitle != null)
			{
				_subTitle.text = payload.subTitle ?? string.Empty;
				_subTitle.alpha = 1f;
			}

			if (_mainTitle != null)
			{
				// In single-phase mode the subtitle label shows only when a subtitle is given. In
				// two-phase mode it stays hidden until the crossfade.
				LayoutLabels(!_twoPhase && !string.IsNullOrEmpty(payload.subTitle));
			}

			if (_uiSprite != null)
			{
				Sprites.SelectSprite(_uiSprite, payload.iconSprite);
				_uiSprite.MakePixelPerfect();
			}

			_audioKey = payload.audioKey;

			onNotificationFullyRevealed = payload.onFullyShown;
		}
	    
		private void LayoutLabels(bool withSubtitle)
		{
			if (_subTitle)
			{
				_subTitle.gameObject.SetActive(withSubtitle);
			}
			if (_verticalLayout)
			{
				_verticalLayout.Align(false);
			}
		}

		public override void Show()
		{
			base.Show();
			UIAudio.Play("UI_NotificationDropdown");
			if (_positionTween)
			{
				// Clears callbacks left on the previous tween, such as a one-shot AnimatedOut,
				// before the new slide is set up.
				_positionTween.onFinished.Clear();
			}
			var tween = TweenPosition.Begin(gameObject, SLIDE_DURATION, new Vector3(0f, -110f, 0f));
			tween.from = Vector3.zero;
			tween.to = new Vector3(0f, -110f, 0f);
			_positionTween = tween;
#pragma warning disable 612
			EventDelegate.Add(tween.onFinished, AnimatedIn, true);
#pragma warning restore 612
			if (!string.IsNullOrEmpty(_audioKey))
			{
				UIAudio.Play(_audioKey);
			}
		}

		public override void Finish(bool keepActivated)
		{
			// Stopping the timer keeps a later tick from starting a slide-out on a notification
			// that has already finished.
			_timer.Stop();
			base.Finish(keepActivated);
		}

		private void AnimatedIn()
		{
			// A coroutine cannot start on an inactive object, so an inactive banner finishes at
			// once instead of waiting forever.
			if (gameObject.activeInHierarchy)
			{
				if (_twoPhase)
				{
					StartCoroutine(CrossfadeToSubtitles());
				}
				else
				{
					_timer.Start();
				}
				onNotificationFullyRevealed.SafeInvoke();
			}
			else
			{
				Finish(false);
			}
		}

		private void AnimatedOut()
		{
			Finish(false);
		}

		private void AnimateOut()
		{
			EventDelegate.Add(_positionTween.onFinished, AnimatedOut, true);
			_positionTween.Play(false);
		}

		private IEnumerator CrossfadeToSubtitles()
		{
			// Two-phase timing with defaults runs 0.5 s slide, 1 s title, 0.2 s fade out, 0.2 s
			// fade in, then 2 s on the timer before the slide-out.
			yield return new WaitForSeconds(TITLE_TIME_ON_SCREEN);
			for (float t = 0f; t < FADE_DURATION; t += Time.deltaTime)
			{
				_mainTitle.alpha = Mathf.Lerp(1f, 0f, t / FADE_DURATION);

				yield return null;
			}

			_mainTitle.alpha = 0f;

			LayoutLabels(true);

			// The first subtitle moves into the main label and the second into the subtitle label.
			_mainTitle.text = _payload.subTitle;
			_subTitle.text = _payload.subTitle2;

			for (float t = 0f; t < FADE_DURATION; t += Time.deltaTime)
			{
				_mainTitle.alpha = Mathf.Lerp(0f, 1f, t / FADE_DURATION);
				_subTitle.alpha = _mainTitle.alpha;

				yield return null;			
			}

			_mainTitle.alpha = 1f;
			_subTitle.alpha = 1f;

			_timer.Start();
		}

		private void ReceiveClick(GameObject background)
		{
			onClickNotification.SafeInvoke();
			_timer.Stop();
			AnimateOut();
		}
	}
}
