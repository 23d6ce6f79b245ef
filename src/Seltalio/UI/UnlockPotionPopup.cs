/*
 * Lets the player spend hard currency to unlock the potion passed as the payload. Open wires the
 * unlock button and creates the background, material bar and potion bottle modules once, before
 * base.Open runs. BringToFront refreshes the cost label and shows the bottle. An affordable unlock
 * click fills and sends a CurrencySink analytics event and plays a sound. PrepareLockExplosion
 * then deducts the cost, breaks the lock, enables the next disabled potion and closes as accepted;
 * an unaffordable click opens the hard-currency shop instead.
 */
using System.Collections.Generic;
using Seltalio.data;
using Seltalio.data.strings;
using UnityEngine;
using StatisticsDataPoints = Seltalio.data.StatisticsDataPoints;

namespace Seltalio.UI
{
	public class UnlockPotionPopup : UIPopup<Potion>
	{
		[SerializeField]
		private GameObject _potionAnchor;
		
		[SerializeField]
		private GameObject _unlockButton;
		
		[SerializeField]
		private UILabel _unlockCostLabel;
		
		private Potion _currentPotion;
		
		private LeatherBackgroundModule _bg;
		private PotionBottleModule _potionBottleModule;
		private MaterialBarModule _materialBar;
		
		protected override void SetupData(Potion payload)
		{
			// Only the potion is stored here; the cost label is filled later in BringToFront.
			_currentPotion = payload;
		}
		
		public override void Open()
		{
			// Assigning with = replaces any earlier handler, so repeated opens do not stack click
			// callbacks.
			UIEventListener.Get(_unlockButton).onClick = OnClick;
			
			LoadRequiredModules();

			base.Open();
		}

		[ContextMenu("Load Required Modules")]
		private void LoadRequiredModules()
		{
			if(_bg == null)
			{
				_bg = ModuleFactory.CreateModule<LeatherBackgroundModule>(gameObject);
				// The close button calls Close directly, so no result is set through
				// CloseWithResult on that path.
				_bg.SetCloseButtonCallback(Close);
			}
			
			if(_materialBar == null)
			{
				_materialBar = ModuleFactory.CreateModule<MaterialBarModule>(_bg.materialBarAnchor, "MaterialBarPopupModule");
			}
			
			// Unity's implicit bool conversion treats a destroyed module as missing, so the bottle
			// module is also recreated in that case.
			if(!_potionBottleModule)
			{
				_potionBottleModule = ModuleFactory.CreateModule<PotionBottleModule>(_potionAnchor, -1);
			}
		}
		
		private void OnClick(GameObject go)
		{
			// Clicks on any other object are ignored.
			if(go == _unlockButton)
			{
				if(_currentPotion.CanAffordUnlock())
				{
					StatisticsDataPoints.Statistics.CurrencySink.stat_DragonScale_Spent = 0;
					StatisticsDataPoints.Statistics.CurrencySink.stat_BlackIron_Spent = 0;
					StatisticsDataPoints.Statistics.CurrencySink.stat_Titanite_Spent = 0;
					// The cost is read here for the stats and read again in PrepareLockExplosion
					// for the deduction.
					StatisticsDataPoints.Statistics.CurrencySink.stat_HardCurrency_Spent = _currentPotion.GetUnlockCost();
					
					Seltalio.data.GuardianData.Guardian sGuardian = Seltalio.data.GuardianData.datasource.GetGuardianBeingAssembled();

					if (sGuardian != null) {
						StatisticsDataPoints.Statistics.CurrencySink.stat_currentSkeleton = Seltalio.data.GuardianData.datasource.guardians.IndexOf (sGuardian);
						// The next body part is the piece count plus 1, capped at 7; for example,
						// 2 pieces gives 3.
						StatisticsDataPoints.Statistics.CurrencySink.stat_currentBodyPart = Mathf.Clamp(sGuardian.skeletonPieces.Count + 1, 0, 7);
						StatisticsDataPoints.Statistics.CurrencySink.stat_completeBodyParts = sGuardian.skeletonPieces.Count;
					}
					StatisticsDataPoints.Statistics.CurrencySink.stat_completeSkeletons = Seltalio.data.GuardianData.datasource.GetTotalAmountOfCompleteSkeletons();
					StatisticsDataPoints.Statistics.CurrencySink.stat_currentQuest = Seltalio.data.QuestData.GetCurrentChapterQuestProgress();
					StatisticsDataPoints.Statistics.CurrencySink.stat_gameClock = Hero.playerProfile.playedTime;
					StatisticsDataPoints.Statistics.CurrencySink.stat_playerID = Hero.playerProfile.statisticsPlayerId;
					StatisticsDataPoints.Statistics.CurrencySink.stat_gameProgress = Seltalio.data.QuestData.GetGameProgress ();
					StatisticsDataPoints.Statistics.CurrencySink.stat_NameofSink = "Potions";
					StatisticsDataPoints.Statistics.CurrencySink.stat_SpendType = "Unlock";
					StatisticsDataPoints.Statistics.CurrencySink.stat_ItemType = "Potion";
					StatisticsDataPoints.Statistics.CurrencySink.stat_NewItemLevel = 0; //Only need this for items
					
					Dictionary<string, object> eventData = StatisticsStorage.instance.GetPropertiesForEvent ("CurrencySink"); 
					MixPanel.Track ("CurrencySink", eventData); 
					StatisticsStorage.instance.StoreEvent ("CurrencySink", eventData);
					StatisticsStorage.instance.ClearEventData("CurrencySink");
					
					UIAudio.Play("UI_GoldValueChanged");
					
					// The currency is deducted only in this call, after the analytics event has
					// been sent.
					PrepareLockExplosion();
				}
				else
				{
					UIController.instance.CreateShopPopup(DataKey.HardCurrency);
				}
			}
		}
		
		private void PrepareLockExplosion() 
		{
			int cost = _currentPotion.GetUnlockCost();
			Hero.inventory.hardCurrency -= cost;
			
			_currentPotion.BreakLock();
			
			// Find returns the first Disabled potion in list order, or null, so at most one potion
			// is enabled per unlock.
			Potion nextPotion = Hero.potionManager.potions.Find((p) => p.state == Potion.PotionState.Disabled);
			if(nextPotion != null)
			{
				nextPotion.EnablePotion();
			}
			
			CloseWithResult(Result.Accepted);
		}
		
		public override void BringToFront()
		{
			base.BringToFront();
			// The cost label is refreshed each time the popup comes to the front, so it reflects
			// the potion's current unlock cost.
			_unlockCostLabel.text = _currentPotion.GetUnlockCost().ToString();
			
			_potionBottleModule.Show();
		}
	}

}
