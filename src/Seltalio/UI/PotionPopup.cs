/*
 * Drives the potion menu popup. Open builds the background, the material bar and three bottle and
 * three button modules, and subscribes to ad-cache and brew-finished events, which Close
 * unsubscribes. ButtonClicked receives each button's state and potion and routes it to brewing,
 * hurrying (free, by rewarded video or by gold), unlocking or drinking. Refresh places the three
 * slots and buttons by how many potions are locked, then re-evaluates the tutorial highlights. The
 * _showingTutorialMessage flag is shared with RemoveTutorialMessage so that only a message this
 * popup pushed is popped. BringToFront and SendToBack show and hide the modules, the brew loop
 * sound and potion-brewing notifications.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Seltalio.data;
using Seltalio.data.strings;
using Seltalio.Common.Ads;
using Seltalio.Common.Timer;
using Seltalio.Controllers;
using UnityEngine;
using UnityEngine.Serialization;
using Timer = Seltalio.Common.Timer.Timer;
using StatisticsDataPoints = Seltalio.data.StatisticsDataPoints;

namespace Seltalio.UI
{
	public class PotionPopup : UIPopupI
	{
		/// <summary>
		/// Seconds before the step-three tutorial message pushed in HandleFinishBrew is removed
		/// automatically.
		/// </summary>
		private const float TUTORIAL_AUTO_DISMISS_DURATION = 3f;

		/// <summary>
		/// Created once in LoadRequiredModules; the material bar is placed under
		/// _bg.materialBarAnchor, so _bg must exist before it.
		/// </summary>
		private PaperBackgroundModule _bg;
		private MaterialBarModule _materialBarModule;

		//This list is populated from inspector and holds the Slot GameObject references.
		[SerializeField]
		private GameObject[] _potionSlotsList;

		/// <summary>
		/// True while a tutorial message pushed by this popup is on the tutorial stack;
		/// RemoveTutorialMessage pops only when it is set, so every push here must also set it.
		/// </summary>
		private bool _showingTutorialMessage;

		#pragma warning disable 0414

		/// <summary>
		/// Slot positions used whenever the locked count is not exactly two; Refresh reads indices
		/// 0 to 2, so the list needs three entries.
		/// </summary>
		[UsedImplicitly]
		[SerializeField]
		[FormerlySerializedAs("_threeBottlePositions2")]
		private List<Vector3> _threeBottlePositions = new List<Vector3>(3);

		/// <summary>
		/// Only each target's localPosition is read, and it is copied onto the button with the same
		/// index in Refresh.
		/// </summary>
		[SerializeField]
		private Transform[] _threeButtonTargets = new Transform[3];

		/// <summary>
		/// Slot positions used when exactly two potions are locked; Refresh still reads three
		/// entries in that layout, so three are needed.
		/// </summary>
		[UsedImplicitly]
		[SerializeField]
		private List<Vector3> _twoBottlePositions = new List<Vector3>(3);

		/// <summary>
		/// Refresh reads three entries from this array in the two-locked layout, so the serialized
		/// array must hold at least three targets.
		/// </summary>
		[SerializeField]
		private Transform[] _twoButtonTargets = new Transform[2];

		#pragma warning restore 0414

		/// <summary>
		/// Both lists are built on the first Open, one module per slot index 0 to 2, and kept on
		/// later opens; BringToFront, SendToBack and Refresh assume they exist.
		/// </summary>
		private List<PotionBottleModule> _potionBottleModules;
		private List<PotionButtonModule> _potionButtons;

		public override void BringToFront()
		{
			base.BringToFront();
			// Potion-brewing notifications are muted while this menu is on top; SendToBack enables
			// them again.
			UIController.instance.DisableNotificationCategory(NotificationManager.Category.PotionBrewing);
			// Pending brew-finished breadcrumb events are consumed as soon as the menu comes to
			// the front.
			Hero.breadcrumbManager.ConsumeAllEvents(GameEventType.PotionBrewFinished);
			_materialBarModule.Show();

			for (int i = 0; i < 3; i++)
			{
				PotionBottleModule bottle = _potionBottleModules[i];
				bottle.Show();

				PotionButtonModule btn = _potionButtons[i];
				btn.Show();
			}

			// The loop sound is restarted only while something brews; SendToBack stops it
			// unconditionally.
			if (Hero.potionManager.IsBrewing()) {
				UIAudio.PlayLoop("UI_BrewPotionLoop");
			}

			Refresh();
		}

		/// <summary>
		/// Registered in Open for any cached ad, but the buttons are refreshed only once the hurry
		/// video location reports an ad available.
		/// </summary>
		private void OnAdCached(string locationId, AdType adType)
		{
			if (AdManager.AdAvailable(AdLocations.potionHurryVideo))
			{
				RefreshPotionButtonModules();
			}
		}

		/// <summary>
		/// Acts on the state the button reported, not on a fresh read of the potion.
		/// </summary>
		private void ButtonClicked(PotionButtonModule.ButtonState state, Potion p)
		{
			PotionButtonModule.ButtonState btnState = state;
			switch (btnState)
			{
				case PotionButtonModule.ButtonState.Brew:

					// DoBrew checks affordability again; when the brew can't be paid, this popup's
					// tutorial message is removed before the titanite-needed popup opens with the
					// brew cost.
					if (p.CanAffordBrew())
					{
						DoBrew(p);
					}
					else
					{
						RemoveTutorialMessage();
						UIController.instance.CreateTitaniteNeededPopup(p.GetBrewCost());
					}
					break;

				case PotionButtonModule.ButtonState.Hurry:

					// The first case that applies wins: a zero hurry cost hurries at once, then an
					// available video ad, then a gold confirmation if affordable, else the shop. A
					// cost of 0 never shows an ad, even if one is cached.
					if (p.GetHurryCost() == 0)
					{
						DoHurry(p);
					}
					else if (AdManager.AdAvailable(AdLocations.potionHurryVideo))
					{
						// After the ad the potion is hurried without charging or analytics, and
						// the buttons are refreshed.
						AdManager.Show(AdLocations.potionHurryVideo, () =>
						{
							DoVideoHurry(p);
							RefreshPotionButtonModules();
						});
					}
					else
					{
						if (p.CanAffordHurry())
						{
							// On acceptance DoHurry checks affordability again and logs an error
							// instead of charging if it no longer holds.
							UIController.instance.CreateGoldConfirmationPopup(new GoldConfirmationPopup.GoldConfirmationPayload {
								goldAmount = p.GetHurryCost()
							}, popup =>
							{
								if (popup.result == UIPopupI.Result.Accepted)
								{
									DoHurry(p);
								}
							});
						}
						else
						{
							RemoveTutorialMessage();
							UIController.instance.CreateShopPopup(DataKey.HardCurrency);
						}
					}
					break;

				case PotionButtonModule.ButtonState.Unlock:

					// On acceptance each bottle holding this potion (matched by reference) first
					// has its lock repositioned, and after 0.4 seconds the lock explodes with
					// p.UnlockPotion handed to ExplodeLock.
					UIController.instance.CreateUnlockPotionPopup(p, popup =>
					{
						if (popup.result == UIPopupI.Result.Accepted)
						{
							foreach (PotionBottleModule bottle in _potionBottleModules)
							{
								if (bottle.potion == p)
								{
									bottle.AdjustLockPlacement();
								}
							}

							Timer.ExecuteWithDelay(0.4f, () =>
							{
								foreach (PotionBottleModule bottle in _potionBottleModules)
								{
									if (bottle.potion == p)
									{
										bottle.ExplodeLock(p.UnlockPotion);
										UIAudio.Play("UI_ReleasePotionLock");
									}
								}
							});
						}
					});

					break;

				case PotionButtonModule.ButtonState.Drink:

					// Nothing happens when the potion can't be consumed.
					if (p.CanConsume())
					{
						p.Consume();
						SurveyManager.instance.ShowSurvey(SurveyManager.SurveyId.ExplorePotion);
						UIAudio.Play("UI_DrinkPotionButton");
						RefreshPotionButtonModules();
					}
					break;
			}
		}

		public override void Close()
		{
			// Passing exiting skips the tutorial branch, so all buttons are unhighlighted and this
			// popup's message is removed before every tutorial message is cleared.
			RefreshHighlights(true);

			// Mirrors the subscription made in each Open, so reopening does not stack handlers.
			Hero.potionManager.potions.ForEach(p => { p.onPotionBrewFinished -= HandleFinishBrew; });
			UIController.instance.ClearTutorialMessage();
			AdManager.RemoveOnCachedAdListener(OnAdCached);
			base.Close();
		}

		private void DoBrew(Potion p)
		{
			if (p.CanAffordBrew())
			{
				int cost = p.GetBrewCost();
				// The action source is set before the titanite is deducted, so it is already in
				// place when the inventory value changes.
				Hero.inventory.lastMaterialQuestEventActionSource = MaterialQuestEventArgs.MaterialQuestEventActionSource.PotionBrewing;
				Hero.inventory.titanite -= cost;
				UIAudio.Play("UI_MaterialValueChanged");
				UIAudio.Play("UI_BrewPotionStart");
				UIAudio.PlayLoop("UI_BrewPotionLoop");

				p.Brew();
				// Records the brew cost read after Brew as titanite spent, with zero hard
				// currency.
				TrackBrewSpeedUp(p.GetBrewCost(), 0, "Brew");

				RefreshHighlights();
			}
			else
			{
				Log.Error("Cannot brew Potion!");
			}
		}
		private void DoHurry(Potion p)
		{
			if (p.CanAffordHurry())
			{
				// Charges the hurry cost, hurries, then records the cost read after Hurry as hard
				// currency spent.
				Hero.inventory.hardCurrency -= p.GetHurryCost();
				p.Hurry();
				TrackBrewSpeedUp(0, p.GetHurryCost(), "SpeedUp");
				UIAudio.Play("UI_GoldValueChanged");
				UIAudio.Play("UI_BrewPotionHurry");
			}
			else
			{
				Log.Error("Cannot hurry Potion!");
			}
		}
		/// <summary>
		/// Rewarded-video path: hurries with no cost, no affordability check and no analytics
		/// event.
		/// </summary>
		private void DoVideoHurry(Potion p)
		{
			p.Hurry();
			UIAudio.Play("UI_BrewPotionHurry");
		}

		/// <summary>
		/// Runs for every potion's brew-finished event while the popup is open; the loop sound
		/// stops only when no potion is still brewing.
		/// </summary>
		private void HandleFinishBrew()
		{
			Refresh();

			if (!Hero.potionManager.IsBrewing())
			{
				UIAudio.Stop("UI_BrewPotionLoop");
			}

			UIAudio.Play("UI_PotionBrewFinished");

			// While the feature driving the potion-unlock tutorial is still highlighted, it is
			// marked used and the step-three message replaces any earlier one, then is removed
			// after TUTORIAL_AUTO_DISMISS_DURATION.
			if (FeatureUnlockSystem.IsGameFeatureHighlighted("e384c990-b7b5-44da-b1c6-ee00bec8892a"))
			{
				FeatureUnlockSystem.UseFeature("e384c990-b7b5-44da-b1c6-ee00bec8892a");

				RemoveTutorialMessage();
				UIController.instance.PushMenuTutorialMessage(Strings.Tutorial.PotionUnlock_step3_obj,
					Strings.Tutorial.PotionUnlock_step3_help, true);
				_showingTutorialMessage = true;
				Timer.ExecuteWithDelay(TUTORIAL_AUTO_DISMISS_DURATION,
					() =>
					{
						// Skipped when the popup is no longer active; Close and SendToBack clear
						// tutorial messages themselves.
						if (gameObject.activeInHierarchy)
						{
							RemoveTutorialMessage();
						}
					});
			}
		}

		/// <summary>
		/// Also runs from the inspector context menu; each module is created only when missing, so
		/// repeated calls reuse existing ones.
		/// </summary>
		[ContextMenu("Load Required Modules")]
		private void LoadRequiredModules()
		{
			if (_bg == null)
			{
				_bg = ModuleFactory.CreateModule<PaperBackgroundModule>(gameObject);
				_bg.SetBackground(PaperBackgroundModule.BackgroundType.Highlighted);
				_bg.SetCloseButtonCallback(Close);
			}

			if (_materialBarModule == null)
			{
				_materialBarModule = ModuleFactory.CreateModule<MaterialBarModule>(_bg.materialBarAnchor, "MaterialBarPopupModule");
			}
		}

		/// <summary>
		/// Order matters: modules must exist before Refresh reads the buttons, and Refresh runs
		/// before base.Open.
		/// </summary>
		public override void Open()
		{
			AdManager.AddOnCachedAdListener(OnAdCached);
			LoadRequiredModules();

			// Added on every Open and removed in Close.
			Hero.potionManager.potions.ForEach(p => { p.onPotionBrewFinished += HandleFinishBrew; });

			if (_potionBottleModules == null)
			{
				_potionBottleModules = new List<PotionBottleModule>(3);
				for (int i = 0; i < 3; i++)
				{
					// Each bottle is created inside its inspector slot, with its slot index.
					PotionBottleModule bottle = ModuleFactory.CreateModule<PotionBottleModule>(_potionSlotsList[i], i);
					_potionBottleModules.Add(bottle);
				}
			}

			if (_potionButtons == null)
			{
				_potionButtons = new List<PotionButtonModule>(3);
				for (int i = 0; i < 3; i++)
				{
					PotionButtonModule btn = ModuleFactory.CreateModule<PotionButtonModule>(gameObject, i);
					_potionButtons.Add(btn);
					// The click handler is subscribed only when the button is created, so
					// reopening adds no duplicates.
					btn.onButtonClicked += ButtonClicked;
				}
			}

			Refresh();
			base.Open();
		}

		private void Refresh()
		{
			// Exactly 2 locked selects the two-bottle layout; any other count, such as 0, 1 or 3,
			// selects the three-bottle one. All three slots move in either case.
			int numberOfLockedPotions = Hero.potionManager.GetNumberOfLockedPotions();

			if (numberOfLockedPotions == 2)
			{
				for (int i = 0; i < 3; i++)
				{
					_potionSlotsList[i].transform.localPosition = _twoBottlePositions[i];
					_potionButtons[i].transform.localPosition = _twoButtonTargets[i].localPosition;
				}
			}
			else
			{
				for (int i = 0; i < 3; i++)
				{
					_potionSlotsList[i].transform.localPosition = _threeBottlePositions[i];
					_potionButtons[i].transform.localPosition = _threeButtonTargets[i].localPosition;
				}
			}

			RefreshHighlights();
		}

		private void RefreshPotionButtonModules()
		{
			for (int i = 0; i < 3; i++)
			{
				_potionButtons[i].Refresh();
			}
		}

		private void RefreshHighlights(bool exiting = false)
		{
			bool guidingPotionTutorial = false;

			// Guidance applies only while that tutorial feature is highlighted, the popup is not
			// exiting, and the player has no full potion or something brews; a matching button
			// returns early, which skips the cleanup and intro below.
			if (FeatureUnlockSystem.IsGameFeatureHighlighted("e384c990-b7b5-44da-b1c6-ee00bec8892a") && !exiting)
			{
				// If player has no full potion at the moment, or has a brewing potion, that means he has unlocked a potion and is learning how to brew it / be done with it
				if (!Hero.potionManager.HasFullPotion() || Hero.potionManager.IsBrewing())
				{
					guidingPotionTutorial = true;
					// Marking the intro feature used here keeps the intro message at the end from
					// appearing during guidance.
					FeatureUnlockSystem.UseFeature("27249130-9770-4b37-831e-02992a8725c6");

					// A message this popup pushed earlier is popped first, so each step replaces
					// the previous one.
					if (_showingTutorialMessage) {
						UIController.instance.PopTutorialMessage();
					}

					_showingTutorialMessage = true;

					// Brewing wins over step one: the first brewing button gets the step-two
					// message, otherwise the first button that can't be consumed gets step one.
					if (Hero.potionManager.IsBrewing())
					{
						foreach (PotionButtonModule button in _potionButtons)
						{
							if (button.IsBrewing())
							{
								UIController.instance.PushMenuTutorialMessage(Strings.Tutorial.PotionUnlock_step2_obj, Strings.Tutorial.PotionUnlock_step2_help, true, TutorialMessageModule.Placement.Right, button.GetTutorialTarget());
								button.Highlight(true);
								return;
							}
						}
					}
					else if (!Hero.potionManager.HasFullPotion())
					{
						foreach (PotionButtonModule button in _potionButtons)
						{
							if (!button.CanConsume())
							{
								UIController.instance.PushMenuTutorialMessage(Strings.Tutorial.PotionUnlock_step1_obj, Strings.Tutorial.PotionUnlock_step1_help, true, TutorialMessageModule.Placement.Right, button.GetTutorialTarget());
								button.Highlight(true);
								return;
							}
						}
					}
				}
			}

			// Without guidance, every button is unhighlighted and this popup's tutorial message is
			// removed.
			if (!guidingPotionTutorial)
			{
				foreach (PotionButtonModule button in _potionButtons)
				{
					button.Highlight(false);
				}

				RemoveTutorialMessage();
			}

			// The intro message shows once, since the feature is marked used right after pushing
			// it.
			if (FeatureUnlockSystem.IsGameFeatureHighlighted("27249130-9770-4b37-831e-02992a8725c6"))
			{
				UIController.instance.PushMenuTutorialMessage(Strings.Tutorial.PotionMenuIntro_Title, Strings.Tutorial.PotionMenuIntro_Subtitle);
				FeatureUnlockSystem.UseFeature("27249130-9770-4b37-831e-02992a8725c6");
			}
		}

		/// <summary>
		/// Pops only a message this popup pushed, then clears the flag; a second call does nothing.
		/// </summary>
		private void RemoveTutorialMessage()
		{
			if (_showingTutorialMessage) {
				UIController.instance.PopTutorialMessage();
			}

			_showingTutorialMessage = false;
		}
		/// <summary>
		/// Stops the loop sound, hides the modules and re-enables notifications, reversing
		/// BringToFront, then clears all tutorial messages.
		/// </summary>
		public override void SendToBack()
		{
			UIAudio.Stop("UI_BrewPotionLoop");
			for (int i = 0; i < 3; i++)
			{
				PotionBottleModule bottle = _potionBottleModules[i];
				bottle.Hide();

				PotionButtonModule btn = _potionButtons[i];
				btn.Hide();
			}

			_materialBarModule.Hide();
			UIController.instance.EnableNotificationCategory(NotificationManager.Category.PotionBrewing);
			UIController.instance.ClearTutorialMessage();
			base.SendToBack();
		}

		/// <summary>
		/// Fills the shared CurrencySink statistics fields, then sends them as a CurrencySink event
		/// to the analytics tracker and the statistics store and clears the event data. Skeleton
		/// fields are written only when a guardian is being assembled.
		/// </summary>
		private void TrackBrewSpeedUp(int titanite,int hardCurrency,string spendType)
		{
			StatisticsDataPoints.Statistics.CurrencySink.stat_DragonScale_Spent = 0;
			StatisticsDataPoints.Statistics.CurrencySink.stat_BlackIron_Spent = 0;
			StatisticsDataPoints.Statistics.CurrencySink.stat_Titanite_Spent = titanite;
			StatisticsDataPoints.Statistics.CurrencySink.stat_HardCurrency_Spent = hardCurrency;
			GuardianData.Guardian guardian = GuardianData.datasource.GetGuardianBeingAssembled();
			if (guardian != null) {
				StatisticsDataPoints.Statistics.CurrencySink.stat_currentSkeleton = GuardianData.datasource.guardians.IndexOf(guardian);
				// One past the completed pieces, clamped to 0 to 7: 3 pieces gives 4, and 7 or
				// more gives 7.
				StatisticsDataPoints.Statistics.CurrencySink.stat_currentBodyPart = Mathf.Clamp(guardian.skeletonPieces.Count + 1, 0, 7);
				StatisticsDataPoints.Statistics.CurrencySink.stat_completeBodyParts = guardian.skeletonPieces.Count;
			}
			StatisticsDataPoints.Statistics.CurrencySink.stat_completeSkeletons = GuardianData.datasource.GetTotalAmountOfCompleteSkeletons();
			StatisticsDataPoints.Statistics.CurrencySink.stat_currentQuest = QuestData.GetCurrentChapterQuestProgress();
			StatisticsDataPoints.Statistics.CurrencySink.stat_gameClock = Hero.playerProfile.playedTime;
			StatisticsDataPoints.Statistics.CurrencySink.stat_playerID = Hero.playerProfile.statisticsPlayerId;
			StatisticsDataPoints.Statistics.CurrencySink.stat_gameProgress = QuestData.GetGameProgress();
			StatisticsDataPoints.Statistics.CurrencySink.stat_NameofSink = "Potions";
			StatisticsDataPoints.Statistics.CurrencySink.stat_SpendType = spendType;
			StatisticsDataPoints.Statistics.CurrencySink.stat_ItemType = "Potion";
			StatisticsDataPoints.Statistics.CurrencySink.stat_NewItemLevel = 0;
			// Properties are read only after every field is set, and cleared only after both the
			// track and the store calls.
			Dictionary<string, object> properties = StatisticsStorage.instance.GetPropertiesForEvent("CurrencySink");
			MixPanel.Track("CurrencySink",properties);
			StatisticsStorage.instance.StoreEvent("CurrencySink",properties);
			StatisticsStorage.instance.ClearEventData("CurrencySink");
		}
	}
}
