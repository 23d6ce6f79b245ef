/*
 * Shows the daily quest: objective text, location, a five-step reward track and a live countdown.
 * Open subscribes to quest state changes and starts a 0.5 s repeating timer, and Close must undo
 * both. RefreshDailyQuest redraws everything for a given state and ends by updating the timer
 * text. On the first visit while the feature is highlighted, a tutorial message is shown after 0.5
 * s and cleared after 8 s.
 */
using System;
using DG.Tweening;
using JetBrains.Annotations;
using Seltalio.Common.Extensions;
using Seltalio.Common.Timer;
using Seltalio.Controllers;
using Seltalio.data;
using Seltalio.data.strings;
using UnityEngine;
using UnityEngine.Serialization;

namespace Seltalio.UI
{
	public class DailyQuestPopup : UIPopupI
	{
		[FormerlySerializedAs("dailyQuestPanel")]
		[SerializeField]
		private	DailyQuestPanelReferences	_dailyQuestPanel = null;

		[SerializeField]
		private	HorizontalLayout			_timerLayout = null;

		[SerializeField]
		private UIPanel						_timerPanel = null;
		
		private const float ACTIVE_ALPHA = 1f;
		private const float INACTIVE_ALPHA = 0.5f;

		/// <summary>
		/// Identifier passed to the FeatureUnlockSystem highlight and use calls.
		/// </summary>
		private const string DAILY_QUEST_FEATURE_ID = "22bcfff7-6110-4a69-9fa3-205ba2a8aaa4";
		
		private PaperBackgroundModule	_bg;

		public override void Open()
		{
			base.Open();
			LoadRequiredModules();
			SetupDailyQuest();
			// Called here as well so the timer text is already set before the first 0.5 s interval
			// elapses.
			UpdateDailyQuestRemainingTime();

			// Opening the popup clears pending DailyDemonReady breadcrumb events.
			Hero.breadcrumbManager.ConsumeAllEvents(GameEventType.DailyDemonReady);

			if(FeatureUnlockSystem.IsGameFeatureHighlighted(DAILY_QUEST_FEATURE_ID))
			{
				//slight delay to align with open and so tutorial popup isnt blocked.
				const float delay = 0.5f;
				Timer.ExecuteWithDelay(delay, () =>
				{
					UIController.instance.PushMenuTutorialMessage(Strings.Tutorial.DailyChallengeTutorialTitle,
							Strings.Tutorial.DailyChallengeTutorialSubtitle, true);

					// Marking the feature as used here means later opens no longer show the
					// tutorial.
					FeatureUnlockSystem.UseFeature(DAILY_QUEST_FEATURE_ID, true);
				});
				Timer.ExecuteWithDelay(8f, () =>
				{
					UIController.instance.ClearTutorialMessage(false);
				});
			}
		}

		public override void Close()
		{
			// The null check and reset let Close run more than once without stopping an old timer
			// twice.
			if(_dailyQuestPanel.countdownTimer != null)
			{
				_dailyQuestPanel.countdownTimer.Stop();
				_dailyQuestPanel.countdownTimer = null;
			}

			// Balances the subscription made in SetupDailyQuest; without it, a closed popup would
			// keep receiving state changes.
			Hero.questManager.OnDailyQuestStateChange -= RefreshDailyQuest;

			UIController.instance.ClearTutorialMessage(true);

			base.Close();
		}

		private void SetupDailyQuest()
		{
			Hero.questManager.OnDailyQuestStateChange += RefreshDailyQuest;

			// Fires every half second so the remaining-time label stays current while the popup is
			// open.
			_dailyQuestPanel.countdownTimer = new Timer(.5f, false);
			_dailyQuestPanel.countdownTimer.intervalElapsed += UpdateDailyQuestRemainingTime;
			_dailyQuestPanel.countdownTimer.Start();
			RefreshDailyQuest(Hero.questManager.dailyQuestState);
		}

		[ContextMenu("Load Required Modules")]
		private void LoadRequiredModules()
		{
			if(_bg != null) return;

			_bg = ModuleFactory.CreateModule<PaperBackgroundModule>(gameObject);
			_bg.SetBackground(PaperBackgroundModule.BackgroundType.Highlighted);
			_bg.SetCloseButtonCallback(Close);
		}

		private void RefreshDailyQuest(DailyQuestManager.State state)
		{
			switch(state)
			{
			case DailyQuestManager.State.Ready:
				StringDB.SetText(_dailyQuestPanel.objective, Strings.UI.DailyObjective, Hero.questManager.GetDailyDemonName());
				break;
			case DailyQuestManager.State.Cooldown:
				StringDB.SetText(_dailyQuestPanel.objective, Strings.UI.DailyObjective_Inactive);
				break;
			case DailyQuestManager.State.Expired:
				StringDB.SetText(_dailyQuestPanel.objective, Strings.UI.DailyObjective_Expired);
				break;
			default:
				StringDB.SetText(_dailyQuestPanel.objective, Strings.UI.DailyObjective_Unavailable);
				break;
			}

			// Location, current-quest view and portrait are shown only in Ready; the waiting view
			// shows in every other state.
			bool readyState = (state == DailyQuestManager.State.Ready);

			_dailyQuestPanel.location.enabled = readyState;
			StringDB.SetText(_dailyQuestPanel.location, Hero.questManager.dailyLocation);

			_dailyQuestPanel.current.SetActive(readyState);
			_dailyQuestPanel.waiting.SetActive(!readyState);
			_dailyQuestPanel.portraitIcon.gameObject.SetActive(readyState);

			var rewards = Hero.questManager.GetDailyQuestRewardsDictionary();
			int dailyQuestRewardTier = Hero.questManager.GetDailyQuestRewardTier();
			bool completed = Hero.questManager.dailyQuestState != DailyQuestManager.State.Ready;
			
			// Tier of the highlighted slot: one back when completed, clamped to 0-4. With tier 2
			// not completed, slots 0 and 1 get checks and slot 2 the frame; with tier 2 completed,
			// slots 0 and 1 get checks and slot 1 the frame; with tier 0 completed, -1 clamps to 0
			// and slot 0 gets a check.
			int rewardCheckTier = Mathf.Clamp(completed ? dailyQuestRewardTier - 1 : dailyQuestRewardTier, 0, 4);
			// The loop length comes from rewardFrames, so rewardChecks, rewardImages, dailyLabels
			// and rewardCheckFlash must hold at least as many entries.
			for(int i = 0; i < _dailyQuestPanel.rewardFrames.Length; i++)
			{
				_dailyQuestPanel.rewardChecks[i].SetActive(rewardCheckTier > i || (rewardCheckTier == i && completed));
				_dailyQuestPanel.rewardFrames[i].SetActive(rewardCheckTier == i);
				_dailyQuestPanel.rewardImages[i].alpha = (rewardCheckTier == i) ? ACTIVE_ALPHA : INACTIVE_ALPHA;
				_dailyQuestPanel.dailyLabels[i].alpha = (rewardCheckTier == i) ? ACTIVE_ALPHA : INACTIVE_ALPHA;
				// Flash sprites start hidden, and only AnimateCheckmark brings one in.
				_dailyQuestPanel.rewardCheckFlash[i].GetComponent<UISprite>().alpha = 0f;
			}

			int todaysRewardTier = Mathf.Clamp(dailyQuestRewardTier, 0, 4);
			_dailyQuestPanel.todaysRewardImage.spriteName = _dailyQuestPanel.rewardImages[todaysRewardTier].spriteName;
			_dailyQuestPanel.tomorrowsRewardImage.spriteName = _dailyQuestPanel.rewardImages[todaysRewardTier].spriteName;

			// The last tier shows a name instead of an amount and hides the currency icons; lower
			// tiers read the amount from the first reward of that tier.
			bool day5RewardTier = todaysRewardTier >= 4; // 5th day DQ reward
			if(day5RewardTier)
			{
				_dailyQuestPanel.todaysRewardAmount.text = Strings.UI.DailyDay5RewardName;
				_dailyQuestPanel.tomorrowsRewardName.text = Strings.UI.DailyDay5RewardName;
			}
			else
			{
				_dailyQuestPanel.todaysRewardAmount.text = rewards[todaysRewardTier][0].amount.ToString();
				_dailyQuestPanel.tomorrowsRewardName.text = rewards[todaysRewardTier][0].amount.ToString();
			}
			_dailyQuestPanel.todaysRewardIconGo.SetActive(!day5RewardTier);
			_dailyQuestPanel.tomorrowsRewardIconGo.SetActive(!day5RewardTier);

			_dailyQuestPanel.todaysCurrencyLayout.Align();
			_dailyQuestPanel.tomorrowsCurrencyLayout.Align();

			// The flag is cleared before the animation plays so it runs only once per request set
			// elsewhere.
			if(UIController.instance.dailyDemonToAnimate)
			{
				UIController.instance.dailyDemonToAnimate = false;
				
				var check = _dailyQuestPanel.rewardChecks[rewardCheckTier].GetComponent<UISprite>();
				var flash = _dailyQuestPanel.rewardCheckFlash[rewardCheckTier].GetComponent<UISprite>();
				AnimateCheckmark(check, flash);
			}

			UpdateDailyQuestRemainingTime();
		}

		private void UpdateDailyQuestRemainingTime()
		{
			DailyQuestManager.State state = Hero.questManager.dailyQuestState;
			StringDB.SetText(_dailyQuestPanel.remainingTimePrefix, state == DailyQuestManager.State.Ready ? Strings.UI.DailyRemainingTimePrefix 
					: Strings.UI.DailyRemainingTimePrefix_inactive);

			// Hidden first and shown again only when a positive remaining time is shown in Ready
			// or Cooldown.
			_timerPanel.gameObject.SetActive(false);

			switch(state)
			{
			case DailyQuestManager.State.Ready:
			case DailyQuestManager.State.Cooldown:
				TimeSpan remainingTime = Hero.questManager.GetRemainingDailyQuestTime();

				// A non-positive time in Ready or Cooldown shows the connecting text instead of a
				// countdown.
				if(remainingTime <= TimeSpan.Zero)
				{
					_dailyQuestPanel.remainingTime.text = string.Empty;
					StringDB.SetText(_dailyQuestPanel.remainingTimePrefix, Strings.UI.DailyConnecting);
				}
				else
				{
					StringDB.SetText(_dailyQuestPanel.remainingTime, remainingTime.MakeTimeString());
					_timerPanel.gameObject.SetActive(true);
				}

				break;
			case DailyQuestManager.State.NoQuest:
				_dailyQuestPanel.remainingTime.text = string.Empty;
				StringDB.SetText(_dailyQuestPanel.remainingTimePrefix, Strings.UI.DailyNoConnection);
				break;
			case DailyQuestManager.State.Expired:
				_dailyQuestPanel.remainingTime.text = string.Empty;
				StringDB.SetText(_dailyQuestPanel.remainingTimePrefix, Strings.UI.DailyConnecting);
				break;
			}

			_timerLayout.Align();
		}
		
		[UsedImplicitly]
		public void TravelToSanctum()
		{
			// Closes this popup only when the travel popup ends as Accepted; dismissing travel
			// leaves the daily quest open.
			Action<UIPopupI> onTraveled = popup =>
			{
				if(popup.result == Result.Accepted)
				{
					Close();
				}
			};
			
			// Waypoints are looked up in the first region and only fall back to the second when
			// the first has none; with no waypoint at all, travel uses the zone-only overload.
			var wayPointList = WayPointData.FindWaypointsForRegion(Zone.ZoneId.OuterSanctum, Zone.RegionId.OuterSanctumTheFall);
			if(wayPointList.Count == 0)
			{
				wayPointList = WayPointData.FindWaypointsForRegion(Zone.ZoneId.OuterSanctum, Zone.RegionId.OuterSanctumTowerYard);
			}
			
			if(wayPointList.Count > 0)
			{
				var waypoint = wayPointList.GetRandomElement();
				UIController.instance.CreateZoneTravelPopup(Zone.ZoneId.OuterSanctum, waypoint.position,
						waypoint.rotation, Zone.RegionId.OuterSanctumTheFall, onTraveled);
			}
			else
			{
				UIController.instance.CreateZoneTravelPopup(Zone.ZoneId.OuterSanctum, onTraveled);
			}
		}

		public override string ToString()
		{
			return "[QuestPopup]";
		}

		private static void AnimateCheckmark(UISprite check, UISprite flashSprite)
		{
			Transform checkTransform = check.transform;

			// Over 0.5 s the check scales down from twice its size and fades in; the flash fades
			// in from 0.35 s to 0.55 s, then the appended fade-out runs to 0.75 s.
			Sequence seq = DOTween.Sequence();
			seq.Append(checkTransform.DOScale(Vector3.one * 2f, 0.5f)
								.From()
								.SetEase(Ease.InQuart));
			seq.Insert(0f, DOTween.To(x => check.alpha = x, 0f, 1f, 0.5f)
							  .SetEase(Ease.InSine));
			seq.Insert(0.35f, DOTween.To(a => flashSprite.alpha = a, 0f, 1f, 0.2f).SetEase(Ease.InQuart));
			seq.Append(DOTween.To(a => flashSprite.alpha = a, 1f, 0f, 0.2f).SetEase(Ease.OutSine));
			seq.Play();

			UIAudio.Play("UI_GreenCheckmark");
		}
	}
}
