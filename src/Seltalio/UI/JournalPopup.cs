/*
 * Runs the journal popup, which shows three entries (the relic/main quest, missions and the daily
 * challenge), each drawn as locked, unlocked or, the first time a highlighted feature is seen,
 * with a one-off flash animation. Opening loads the paper background module and subscribes to
 * breadcrumb updates. Closing unsubscribes. BringToFront redraws every entry from the quest
 * manager and the feature unlock system. Separately, Update rewrites the daily countdown label at
 * most once per real-time second, whatever the entry's other state is. The click handlers count a
 * statistic, open the matching detail popup and, for two of the entries, mark the feature as used.
 */
using System;
using Seltalio.UI;
using Seltalio.data;
using Seltalio.data.strings;
using Seltalio.Controllers;
using Seltalio.Common.Timer;
using JetBrains.Annotations;
using UnityEngine;
using StatisticsDataPoints = Seltalio.data.StatisticsDataPoints;

namespace Seltalio.UI
{
    public class JournalPopup : UIPopupI
    {
		/// <summary>
		/// Timing for AnimateFirstTime: the highlight fades in over 0.25 s after a 0.2 s delay, so
		/// it is fully lit at about 0.45 s.
		/// </summary>
		private const float FLASH_DELAY = 0.2f;
		private const float FLASH_DURATION = 0.25f;
		private const float FADE_DURATION = 1f;

		private PaperBackgroundModule _bg;

		#region Relic Quest

		[Header("Relic Quest")]
		[SerializeField]
		private UISprite _relicQuestSprite;
		[SerializeField]
		private UIWidget _relicQuestTextSection;
		[SerializeField]
		private UIWidget _relicQuestIconHighlight;
		[SerializeField]
		private GameObject _relicQuestBreadCrumb;

		[SerializeField]
		private UILabel _relicQuestName;
		[SerializeField]
		private UILabel _relicQuestObjective;
		[SerializeField]
		private UISprite _relicObjectiveRewardIcon;
		[SerializeField]
		private UISprite _relicLaurelsIcon;

		[SerializeField]
		private UILabel _actEndedLabel; 
		[SerializeField]
		private UILabel _questLockedLabel;

		[SerializeField]
		private UIWidget _chapterCapSection;
		[SerializeField]
		private UILabel _chapterCapTitle;
		[SerializeField]
		private UILabel _chapterCapText;

		/// <summary>
		/// Set once the relic entry has flashed and never reset by Close, so each popup instance
		/// plays the flash at most once even if it is reopened while still highlighted.
		/// </summary>
		private bool _flashedRelicQuest;

		#endregion

		#region Daily Challenge

		[Header("Daily")]
		[SerializeField]
		private UISprite _dailySprite;
		[SerializeField]
		private UIWidget _dailyTextSection;
		[SerializeField]
		private GameObject _dailyLockedTextSection;
		[SerializeField]
		private UIWidget _dailyIconHighlight;
		[SerializeField]
		private GameObject _dailyButton;
		[SerializeField]
		private GameObject _dailyQuestBreadCrumb;

		[SerializeField]
		private UILabel _dailyObjective;
		[SerializeField]
		private UILabel _dailyTimer;

		private bool _flashedDailyQuest;

		#endregion

		#region Missions

		[Header("Missions")]
		[SerializeField]
		private UISprite _missionsSprite;
		[SerializeField]
		private UIWidget _missionsTextSection;
		[SerializeField]
		private GameObject _missionsLockedTextSection;
		[SerializeField]
		private UIWidget _missionsIconHighlight;
		[SerializeField]
		private GameObject _missionsButton;
		[SerializeField]
		private GameObject _missionsBreadCrumb;

		[SerializeField]
		private UILabel _missionsActive;
		[SerializeField]
		private UILabel _missionsClaimable;

		private bool _flashedMission;

		#endregion

		/// <summary>
		/// The null guard makes repeated opens reuse one background module. The context menu
		/// attribute lets it also be run from the inspector.
		/// </summary>
		[ContextMenu("Load Required Modules")]
		private void LoadRequiredModules()
		{
            if (_bg != null)
            {
                return;
            }

			_bg = ModuleFactory.CreateModule<PaperBackgroundModule>(gameObject, string.Empty);
			_bg.SetBackground(PaperBackgroundModule.BackgroundType.Highlighted);
			_bg.SetCloseButtonCallback(Close);
		}

		public override void Open()
		{
			// Runs before base.Open so the background and its close callback exist before the
			// popup is shown.
			LoadRequiredModules();

			base.Open();

			// Each Open adds a handler and each Close removes one, so Open and Close must stay
			// paired or breadcrumbs would refresh twice per event.
			Hero.breadcrumbManager.onBreadcrumbUpdate += RefreshBreadcrumbs;
		}

		public override void BringToFront()
		{
			base.BringToFront();

			// Entry contents are rebuilt here, on every return to the front, so they reflect
			// progress made in popups opened from this one.
			RefreshAll();
		}

		public override void Close()
		{
			Hero.breadcrumbManager.onBreadcrumbUpdate -= RefreshBreadcrumbs;

			base.Close();
		}

		private void RefreshAll()
		{
			// Any is passed only to satisfy the handler's signature.
			RefreshBreadcrumbs(GameEventType.Any);
			RefreshRelicQuest();
			RefreshMission();
			RefreshDailyQuest();
		}

		/// <summary>
		/// Re-reads all three event counts on every call, whichever event triggered it, and shows a
		/// dot for each type whose count is above zero.
		/// </summary>
		private void RefreshBreadcrumbs(GameEventType gameEventType = GameEventType.None)
		{
			_relicQuestBreadCrumb.SetActive(Hero.breadcrumbManager.GetEventCount(GameEventType.MainQuestProgress) > 0);
			_dailyQuestBreadCrumb.SetActive(Hero.breadcrumbManager.GetEventCount(GameEventType.DailyDemonReady) > 0);
			_missionsBreadCrumb.SetActive(Hero.breadcrumbManager.GetEventCount(GameEventType.MissionComplete) > 0);
		}

		private void RefreshRelicQuest()
		{
			var isUnlocked = FeatureUnlockSystem.IsGameFeatureUnlocked("291d6d42-e6ff-4e8c-b2eb-d22ac0b336d7");
			var isActEnded = FeatureUnlockSystem.IsGameFeatureUnlocked("ccbf3736-59b2-432c-88da-bf5477834094");

			_questLockedLabel.gameObject.SetActive(!isUnlocked);
			_actEndedLabel.gameObject.SetActive(isActEnded);
			_relicLaurelsIcon.gameObject.SetActive(isActEnded);

			// Both sections are hidden first so each branch below turns on only what its state
			// needs.
			_chapterCapSection.gameObject.SetActive(false);
			_relicQuestTextSection.gameObject.SetActive(false);

			if (isUnlocked)
			{
				// When the act has ended, the act-ended label and laurels (enabled above) replace
				// the quest text and the method stops early.
				if (isActEnded)
				{
					Sprites.SelectSprite(_relicQuestSprite, SpriteID.HighResAtlas_mainquest_questgiver_frame);
					return;
				}
				else
				{
					_relicQuestTextSection.gameObject.SetActive(true);

					var mainQuest = Hero.questManager.mainQuest;
						
					// The chapter is shown one higher, so chapter 0 reads as 1.
					StringDB.SetText(_relicQuestName, Strings.UI.JournalPopup_MainQuestTitle, mainQuest.chapter + 1, mainQuest.questNumber, mainQuest.title);
					StringDB.SetText(_relicQuestObjective, mainQuest.currentObjective.objectivePresentation.GetTitle() + " " + mainQuest.currentObjective.objectivePresentation.GetProgressText(ObjectivePresentation.ProgressTemplate.Title));
						
					// Assumes the objective's presentation is a MainQuestObjectivePresentation;
					// any other type throws InvalidCastException here.
					Sprites.SelectSprite(_relicObjectiveRewardIcon, ((MainQuestObjectivePresentation)mainQuest.currentObjective.objectivePresentation).GetIcon());
					_relicObjectiveRewardIcon.MakePixelPerfect();
					// MakePixelPerfect resets the icon to its native size, and this scales it to
					// 57% of that.
					_relicObjectiveRewardIcon.transform.localScale = new Vector3(57f/100f,57f/100f,57f/100f);

					Sprites.SelectSprite(_relicQuestSprite, SpriteID.HighResAtlas_mainquest_questgiver_frame);
					_relicQuestIconHighlight.alpha = 0;
					_relicQuestTextSection.alpha = 1;

					// The flash needs both the feature to be highlighted and this instance not to
					// have flashed yet. It starts on the lock frame, and AnimateFirstTime swaps in
					// the normal frame.
					if (FeatureUnlockSystem.IsGameFeatureHighlighted("291d6d42-e6ff-4e8c-b2eb-d22ac0b336d7") && !_flashedRelicQuest)
					{
						_flashedRelicQuest = true;
						Sprites.SelectSprite(_relicQuestSprite, SpriteID.HighResAtlas_journal_lock_feature);
						AnimateFirstTime(_relicQuestIconHighlight.gameObject, _relicQuestSprite, _relicQuestTextSection);
					}
				}
			}
			else
			{
				_relicQuestTextSection.gameObject.SetActive(false);

				Sprites.SelectSprite(_relicQuestSprite, SpriteID.HighResAtlas_journal_lock_feature);
				_relicQuestIconHighlight.alpha = 0;
			}
		}

		private void RefreshMission()
		{
			if (FeatureUnlockSystem.IsGameFeatureUnlocked("3a99a9c2-7048-4e56-b4cf-7558417b01db"))
			{
				// The slots can be null and null slots count as neither state. For example, easy
				// complete, hard in progress and epic null give active 1 and claimable 1.
				var missionArray = new Mission[]
				{
					Hero.questManager.missionManager.easyMission,
					Hero.questManager.missionManager.hardMission,
					Hero.questManager.missionManager.epicMission
				};

				int countActive = 0;
				int countClaimable = 0;

				foreach (var mission in missionArray)
				{
					if (mission != null)
					{
						if (mission.isComplete)
						{
							countClaimable++;
						}
						else
						{
							countActive++;
						}
					}
				};

				StringDB.SetText(_missionsActive,
					StringDB.Translate(StringKeys.UI.JournalPopup_MissionsActive, countActive, countActive));

				// With no complete mission, a fixed text replaces the count.
				if (countClaimable > 0)
				{
					StringDB.SetText(_missionsClaimable,
						StringDB.Translate(StringKeys.UI.JournalPopup_MissionsClaimable, countClaimable, countClaimable));
				}
				else
				{
					StringDB.SetText(_missionsClaimable,
						Strings.UI.JournalPopup_NoClaimableMissions);
				}

				_missionsButton.SetActive(true);

				Sprites.SelectSprite(_missionsSprite, SpriteID.HighResAtlas_mainquest_questgiver_frame);
				_missionsIconHighlight.alpha = 0;
				_missionsTextSection.alpha = 1;
				_missionsTextSection.gameObject.SetActive(true);
				_missionsLockedTextSection.SetActive(false);

				// Same one-off flash rule as the relic entry, tracked by its own flag.
				if (FeatureUnlockSystem.IsGameFeatureHighlighted("3a99a9c2-7048-4e56-b4cf-7558417b01db") && !_flashedMission)
				{
					_flashedMission = true;
					Sprites.SelectSprite(_missionsSprite, SpriteID.HighResAtlas_journal_lock_feature);
					AnimateFirstTime(_missionsIconHighlight.gameObject, _missionsSprite, _missionsTextSection);
				}
			}
			else
			{
				_missionsTextSection.gameObject.SetActive(false);
				_missionsLockedTextSection.SetActive(true);

				Sprites.SelectSprite(_missionsSprite, SpriteID.HighResAtlas_journal_lock_feature);
				_missionsIconHighlight.alpha = 0;
			}
		}

		private void RefreshDailyQuest()
		{
			if (FeatureUnlockSystem.IsGameFeatureUnlocked("22bcfff7-6110-4a69-9fa3-205ba2a8aaa4"))
			{
				var dailyQuestState = Hero.questManager.dailyQuestState;

				// The objective text comes from the state. Ready names the demon, Cooldown and
				// Expired have their own texts, and any other state, such as NoQuest, shows the
				// no-connection text.
				switch (dailyQuestState)
				{
					case DailyQuestManager.State.Ready:
						StringDB.SetText(_dailyObjective,
							Strings.UI.DailyObjective, Hero.questManager.GetDailyDemonName());
						break;
					case DailyQuestManager.State.Cooldown:
						StringDB.SetText(_dailyObjective,
							Strings.UI.DailyObjective_Inactive);
						break;
					case DailyQuestManager.State.Expired:
						StringDB.SetText(_dailyObjective,
							Strings.UI.DailyObjective_Expired);
						break;
					default:
						StringDB.SetText(_dailyObjective,
							Strings.UI.DailyNoConnection);
						break;
				}

				_dailyButton.SetActive(true);

				Sprites.SelectSprite(_dailySprite, SpriteID.HighResAtlas_mainquest_questgiver_frame);
				_dailyIconHighlight.alpha = 0;
				_dailyTextSection.alpha = 1;
				_dailyTextSection.gameObject.SetActive(true);
				_dailyLockedTextSection.SetActive(false);

				if (FeatureUnlockSystem.IsGameFeatureHighlighted("22bcfff7-6110-4a69-9fa3-205ba2a8aaa4") && !_flashedDailyQuest)
				{
					_flashedDailyQuest = true;
					Sprites.SelectSprite(_dailySprite, SpriteID.HighResAtlas_journal_lock_feature);
					AnimateFirstTime(_dailyIconHighlight.gameObject, _dailySprite, _dailyTextSection);
				}
			}
			else
			{
				_dailyTextSection.gameObject.SetActive(false);
				_dailyLockedTextSection.SetActive(true);

				Sprites.SelectSprite(_dailySprite, SpriteID.HighResAtlas_journal_lock_feature);
				_dailyIconHighlight.alpha = 0;
			}
		}

		private const float REFRESH_INTERVAL = 1.0f;

		/// <summary>
		/// Starting at float.MinValue makes the first check pass, so the timer label is filled on
		/// the first Update.
		/// </summary>
		private float _lastTimeCecked = float.MinValue;

		/// <summary>
		/// Unity calls this by name every frame while the component is enabled.
		/// </summary>
		[UsedImplicitly]
		void Update()
		{
			RefreshDailyQuestTimer();
		}

		private void RefreshDailyQuestTimer()
		{
			float now = Time.realtimeSinceStartup;

			// Throttles to one rewrite per second of real time. For example, a check at 10.0 s
			// skips frames until 11.0 s.
			if (now < _lastTimeCecked + REFRESH_INTERVAL)
			{
				return;
			}

			_lastTimeCecked = now;

			var dailyQuestState = Hero.questManager.dailyQuestState;

			string timeLabel = string.Empty;
			string prefix = string.Empty;

			switch (dailyQuestState)
			{
				case DailyQuestManager.State.Ready:
				case DailyQuestManager.State.Cooldown:

					// Ready and Cooldown share the countdown and differ only in the prefix, which
					// gets a trailing space.
					prefix = (dailyQuestState == DailyQuestManager.State.Ready 
						? Strings.UI.DailyRemainingTimePrefix : Strings.UI.DailyRemainingTimePrefix_inactive) + " ";

					var remainingTime = Hero.questManager.GetRemainingDailyQuestTime();

					// A zero or negative remaining time is clamped to a zero display instead of
					// being formatted.
					if (remainingTime <= TimeSpan.Zero)
					{
						timeLabel = "00:00:00";
					}
					else
					{
						timeLabel = remainingTime.MakeTimeString();
					}

					break;
				case DailyQuestManager.State.NoQuest:
					timeLabel = 
						Strings.UI.DailyObjective_Unavailable;
					break;
				case DailyQuestManager.State.Expired:
					timeLabel = 
						Strings.UI.DailyConnecting;
					break;
			}

			// For a state none of the cases handle, both strings stay empty and the label is
			// cleared.
			Seltalio.data.strings.StringDB.SetText(_dailyTimer, prefix + timeLabel);
		}

		/// <summary>
		/// Plays the first-time reveal: the text is hidden at once, then the highlight fades in,
		/// the frame switches back to normal, the highlight fades out and the text fades in over 1
		/// s with ease in-out, ending at about 1.7 s.
		/// </summary>
		private static void AnimateFirstTime(GameObject buttonHighlight, UISprite iconFrame, UIWidget textSection)
		{
			Sprites.SelectSprite(iconFrame, SpriteID.HighResAtlas_journal_lock_feature);

			textSection.alpha = 0;

			// Begin returns the tween, so the start value and delay are set on it after the call,
			// before it first runs.
			var highlightFadeIn = TweenAlpha.Begin(buttonHighlight, FLASH_DURATION, 1);

			highlightFadeIn.from = 0;
			highlightFadeIn.delay = FLASH_DELAY;

			highlightFadeIn.SetOnFinished(() =>
			{
				Sprites.SelectSprite(iconFrame, SpriteID.HighResAtlas_mainquest_questgiver_frame);

				// The fade-out is started a frame later, from this finished callback, so that it
				// does not begin within the fade-in's own completion on the same object.
				Common.Timer.Timer.ExecuteNextFrame(() =>
				{
					var highlightFadeOut = TweenAlpha.Begin(
						buttonHighlight,
						FLASH_DURATION, 0);
					highlightFadeOut.SetOnFinished(() =>
					{
						// The text fades from 0 to 1 over one second, starting only after the
						// highlight is fully faded out.
						var textFadeIn = TweenAlpha.Begin(textSection.gameObject, 1, 1);
						textFadeIn.from = 0;
						textFadeIn.method = UITweener.Method.EaseInOut;
					});
				});
			});
		}

		public void MainQuestClicked()
		{
			// Once the act has ended the entry shows no quest, so there is none to open.
			if (FeatureUnlockSystem.IsGameFeatureUnlocked("ccbf3736-59b2-432c-88da-bf5477834094"))
			{
				return;
			}
			// The counter is raised before the popup opens and before the feature is marked used
			// with the second argument true.
			StatisticsDataPoints.Statistics.RelicQuestEvent_Live.CountRelicQuestsOpen++;
            UIController.instance.CreateMainQuestPopup(null);
			FeatureUnlockSystem.UseFeature("291d6d42-e6ff-4e8c-b2eb-d22ac0b336d7", true);
		}

		public void MissionClicked()
		{
			StatisticsDataPoints.Statistics.RelicQuestEvent_Live.CountMissionsOpen++;
			// The easy, hard and epic slots map to the short, medium and long fields of the
			// bundle.
			UIController.instance.CreateMissionPopup(
				new MissionsBundle
				{
					shortMission = Hero.questManager.missionManager.easyMission,
					mediumMission = Hero.questManager.missionManager.hardMission,
					longMission = Hero.questManager.missionManager.epicMission
				}, null);
			FeatureUnlockSystem.UseFeature("3a99a9c2-7048-4e56-b4cf-7558417b01db", true);
		}

		public void DailyChallengeClicked()
		{
			// Only counts the open and shows the daily popup; the entry's state is left to the
			// refresh methods.
			StatisticsDataPoints.Statistics.RelicQuestEvent_Live.CountDailyOpen++;
			UIController.instance.CreateDailyQuestPopup(null);
		}
    }
}
