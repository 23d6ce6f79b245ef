/*
 * Shows a region title with a subtitle and icon, keeps it up for TIME_BEFORE_FADEOUT seconds, then
 * fades it with an alpha tween and finishes. While it is shown, the panel is enabled only in
 * Explore state, and a reminder objective in the payload clears the subtitle and icon as soon as
 * it completes. Show subscribes to game state changes, and AnimationFinished unsubscribes before
 * calling Finish(false).
 */
using System.Collections;
using Seltalio;
using Seltalio.Common.Extensions;
using Seltalio.data;
using UnityEngine;

namespace Seltalio.UI
{
	public class RegionChangeNotification : UINotification<RegionChangeNotification.Payload>
	{
		public float TIME_BEFORE_FADEOUT = 2f;
		private const float SUBTITLE_ICON_OFFSET = 17f;

		[SerializeField]
		private UILabel _mainTitle;
		
		[SerializeField]
		private UILabel _subTittle;

		[SerializeField]
		private UISprite _subtitleIcon;

		[SerializeField]
		private UIPanel _panel;

		[SerializeField]
		private TweenAlpha _tweenAlpha;

		private QuestObjectiveAbs _reminderObjective;

		private float _timeLeft;

		public struct Payload
		{
			public readonly string mainTitle;
			public readonly string subTitle;
			public readonly SpriteID spriteId;
			public readonly QuestObjectiveAbs reminderObjective;

			public Payload(string mainTitle, string subTitle, SpriteID spriteId, QuestObjectiveAbs reminderObjective)
			{
				this.mainTitle = mainTitle;
				this.spriteId = spriteId;
				this.subTitle = subTitle;
				this.reminderObjective = reminderObjective;
			}

			public override string ToString ()
			{
				return "RegionChangePayload: {0} - {1}".Populate(mainTitle, subTitle);
			}
		}

		public override void InitData(Payload payload)
		{
			_timeLeft = TIME_BEFORE_FADEOUT;
			if (_mainTitle != null)
			{
				_mainTitle.text = !string.IsNullOrEmpty(payload.mainTitle) ? payload.mainTitle : string.Empty;
				// Forcing the label update makes its width current before the icon is placed
				// against it below.
				_mainTitle.Update();
				_mainTitle.UpdateAnchors();
			}

			_reminderObjective = payload.reminderObjective;

			if (_subTittle != null)
			{
				_subTittle.text = !string.IsNullOrEmpty(payload.subTitle) ? payload.subTitle : string.Empty;
				_subTittle.Update();
				_subTittle.UpdateAnchors();
			}

			if (_subtitleIcon != null)
			{
				Sprites.SelectSprite(_subtitleIcon, payload.spriteId);
				_subtitleIcon.MakePixelPerfect();
				
				var iconTransform = _subtitleIcon.transform.localPosition;
				if (_subTittle != null)
				{
					// Places the icon left of the centred subtitle: with a subtitle width of 200
					// and an icon width of 30, x = -(100 + 15 + 17) = -132.
					iconTransform.x = -(_subTittle.width * 0.5f + _subtitleIcon.width * 0.5f + SUBTITLE_ICON_OFFSET);
					_subtitleIcon.transform.localPosition = iconTransform;
				}
			}

			_panel.alpha = 1f;
			_timeLeft = TIME_BEFORE_FADEOUT;
		}

		#region NotificationHandling

		public override void Show()
		{
			base.Show();
			gameObject.SetLayerRecursively(27);
			SetVisibleFromGameState(GameController.gameStateManager.currentState);
			GameController.gameStateManager.onEnterState += SetVisibleFromGameState;
			// Rewinds the alpha tween so a reused notification starts fully visible.
			_tweenAlpha.ResetToBeginning();
			StartCoroutine(Wait());
		}

		private IEnumerator Wait()
		{
			// Counts down on RealTime.deltaTime, and keeps counting while the panel is disabled
			// outside Explore.
			while (_timeLeft > 0f)
			{
				_timeLeft -= RealTime.deltaTime;

				// The objective reference is cleared after the first successful completion check,
				// so the subtitle is blanked only once.
				if (_reminderObjective != null && _reminderObjective.complete)
				{
					_subTittle.text = string.Empty;
					Sprites.SelectSprite(_subtitleIcon, SpriteID.None);
					_reminderObjective = null;
				}

				yield return null;
			}

			AnimateOut();
		}

		private void AnimateOut()
		{
#pragma warning disable 612
			// The one-shot callback fires when the fade tween ends.
			EventDelegate.Add(_tweenAlpha.onFinished, AnimationFinished, true);
#pragma warning restore 612
			_tweenAlpha.PlayForward();
		}

		private void AnimationFinished()
		{
			GameController.gameStateManager.onEnterState -= SetVisibleFromGameState;
			Finish(false);
		}

		#endregion

		private void SetVisibleFromGameState(GameState gameState)
		{
			switch (gameState)
			{
			case GameState.Explore:
				_panel.enabled = true;
				break;
			default:
				_panel.enabled = false;
				break;
			}
		}
	}
}
