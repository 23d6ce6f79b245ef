/*
 * Slides a text message in with a position tween and starts a timer once it arrives. When the
 * timer elapses or ReceiveClick is called, it plays the tween backwards and finishes when the
 * message is back.
 */
using Seltalio.Common.Extensions;
using Seltalio.Common.Timer;
using UnityEngine;

namespace Seltalio.UI
{
	public class SimpleTextNotification : UINotification<string>
	{
		[SerializeField]
		private UILabel notificationText;

		[SerializeField]
		private TweenPosition _positionTween;

		private Timer _timer;

		[SerializeField, Range(0.0f, 10f)]
		private float TIME_ON_SCREEN = 2f;

		private void Awake()
		{
			_timer = new Timer(TIME_ON_SCREEN, true);
			_timer.intervalElapsed += AnimateOut;
		}

		public override void InitData(string payload)
		{
			notificationText.text = payload;
		}

		public override void Show()
		{
			base.Show();
			_positionTween.gameObject.SetActive(true);
#pragma warning disable 612
			// The one-shot AnimatedIn callback starts the on-screen timer only after the slide-in
			// ends.
			EventDelegate.Add(_positionTween.onFinished, AnimatedIn, true);
#pragma warning restore 612
			_positionTween.Play(true);
		}

		public override void Finish(bool keepActivated)
		{
			// Stopping the timer keeps a later tick from replaying the slide-out after the
			// notification has finished.
			_timer.Stop();
			base.Finish(keepActivated);
		}

		private void AnimatedIn()
		{
			_timer.Start();
		}

		private void AnimatedOut()
		{
			Finish(false);
		}

		private void AnimateOut()
		{
#pragma warning disable 612
			EventDelegate.Add(_positionTween.onFinished, AnimatedOut, true);
#pragma warning restore 612
			_positionTween.Play(false);
		}

		public void ReceiveClick()
		{
			onClickNotification.SafeInvoke();
			_timer.Stop();
			AnimateOut();
		}
	}
}
