/*
 * Offers a titanite purchase for hard currency when the player lacks titanite. SetupData takes the
 * needed amount as its payload and derives the package size and price from LootData. It then fills
 * the labels, realigns the layouts and builds the background, material bar and a bobbing 3D
 * titanite model, each only once. Buy calls BuyAndClose, which checks funds, deducts the price,
 * grants the titanite as purchased loot, sends and stores a CurrencySink analytics event, and
 * closes as accepted. When funds are short, Buy opens the hard-currency shop and leaves this popup
 * open; the close button dismisses it instead.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Seltalio.data;
using Seltalio.data.strings;
using UnityEngine;
using UnityEngine.Serialization;
using MaterialType = Seltalio.data.MaterialReward.MaterialType;
using StatisticsDataPoints = Seltalio.data.StatisticsDataPoints;

namespace Seltalio.UI
{
	public class TitaniteNeededPopup : UIPopup<int> 
	{
		/// <summary>
		/// SetupModel sets this as the model's uniform local scale, so a prefab at scale 1 ends up
		/// 485 times larger under its parent.
		/// </summary>
		private const float MODEL_SIZE = 485f;
		
		[SerializeField] private UILabel _titaniteAvailable;
		[SerializeField] private UILabel _titaniteNeeded;
		[SerializeField] private UILabel _titanitePurchaseAmount;
		[SerializeField] private UILabel _purchaseCost;
		[SerializeField][FormerlySerializedAs("_modelFrame")] private UIWidget _modelTarget;
		[SerializeField] private GameObject _titaniteLootPrefab;
		[SerializeField] private GameObject _modelParent;
		
		[SerializeField] private HorizontalLayout _titaniteLayout;
		[SerializeField] private HorizontalLayout _materialsLayout;
		[SerializeField] private HorizontalLayout _purchaseLayout;
		
		private LeatherBackgroundModule _bg;
		private MaterialBarModule _materialBar;

		/// <summary>
		/// These three values are computed once in SetupData and reused by BuyAndClose, so the
		/// price and amount shown are the ones charged and granted.
		/// </summary>
		private int _titaniteNeededAmount;
		private int _amountToPurchase;
		private int _goldCost;
		private Transform _model;
		
		protected override void SetupData(int payload)
		{
			_titaniteNeededAmount = payload;
			// The granted amount is the package total from LootData, which can differ from the
			// amount needed; the purchase label shows this total.
			_amountToPurchase = LootData.GetPackageTotalAmountToBuy(_titaniteNeededAmount, MaterialType.Titanite);
			_goldCost = LootData.CalculateRequiredHardCurrency(_titaniteNeededAmount, MaterialType.Titanite);
			
			_titaniteAvailable.text = Hero.inventory.titanite.ToString(System.Globalization.CultureInfo.InvariantCulture);
			_titaniteNeeded.text = _titaniteNeededAmount.ToString();
			_titanitePurchaseAmount.text = _amountToPurchase.ToString();
			_purchaseCost.text = _goldCost.ToString();
			
			// The layouts are realigned after their labels receive new text.
			_materialsLayout.Align(false);
			_titaniteLayout.Align(false);
			_purchaseLayout.Align(false);
			
			LoadRequiredModules();
		}

		[ContextMenu("Load Required Modules")]
		private void LoadRequiredModules()
		{
			// Each module is created only while its field is null, so repeated SetupData calls
			// reuse them. The background must exist first because the material bar is anchored to
			// its materialBarAnchor.
			if(_bg == null)
			{
				_bg = ModuleFactory.CreateModule<LeatherBackgroundModule>(gameObject);
				_bg.SetCloseButtonCallback(new System.Action(ClosePopup));
			}
			
			if(_materialBar == null)
			{
				_materialBar = ModuleFactory.CreateModule<MaterialBarModule>(_bg.materialBarAnchor, "MaterialBarPopupModule");
			}
			
			if(_model == null)
			{
				// The prefab instance is parented under _modelParent, placed and scaled, then
				// given a WaterBob that moves it along local Y by an amount of 30.
				_model = NGUITools.AddChild(_modelParent.gameObject, _titaniteLootPrefab).transform;
				SetupModel();
				WaterBob bob = _model.gameObject.AddComponent<WaterBob>();
				bob.directionAnimate = WaterBob.AnimateDirection.AnimatePositionY;
				bob.animateAmount = 30f;
			}
		}
		
		[ContextMenu("Re-align model")]
		private void SetupModel()
		{
			// Centres the model on the _modelTarget widget; the context menu lets the same
			// alignment be rerun from the editor.
			_model.PositionOnWidget(_modelTarget, null, null, UIWidget.Pivot.Center); // try to align consistently
			_model.localScale = Vector3.one * MODEL_SIZE;
		}
		
		public override void Open()
		{
			base.Open ();
			UIAudio.Play("UI_ResourcesNeeded");
		}
		
		public override void SendToBack()
		{
			// Coroutines are stopped before the popup goes to the back.
			base.StopAllCoroutines();
			base.SendToBack();
		}
		
		private void ClosePopup()
		{
			CloseWithResult(UIPopupI.Result.Dismissed);
		}
		
		[UsedImplicitly]
		public void Buy()
		{
			// A false result means hard currency was short, and nothing was spent.
			if (!BuyAndClose())
			{
				UIController.instance.CreateShopPopup(DataKey.HardCurrency);
			}
		}

		private bool BuyAndClose()
		{
			// An exact balance is enough: with a cost of 50 and 50 held, the purchase goes through
			// and leaves 0.
			if (Hero.inventory.hardCurrency >= _goldCost)
			{
				Hero.inventory.hardCurrency -= _goldCost;
				Hero.lootManager.Collect(new List<Loot>{new Loot(MaterialReward.Titanite(_amountToPurchase), Loot.Importance.Minor, Loot.Kind.Generic)}, MaterialQuestEventArgs.MaterialQuestEventActionSource.Purchased);
				
				// The CurrencySink stats are shared static fields, so the material-spent entries
				// are zeroed and only the hard currency spent is recorded.
				StatisticsDataPoints.Statistics.CurrencySink.stat_DragonScale_Spent = 0;
				StatisticsDataPoints.Statistics.CurrencySink.stat_BlackIron_Spent = 0;
				StatisticsDataPoints.Statistics.CurrencySink.stat_Titanite_Spent = 0;
				StatisticsDataPoints.Statistics.CurrencySink.stat_HardCurrency_Spent = _goldCost;
				
				Seltalio.data.GuardianData.Guardian sGuardian = Seltalio.data.GuardianData.datasource.GetGuardianBeingAssembled();

				// The skeleton stats are written only while a guardian is being assembled;
				// otherwise they keep whatever values they last held.
				if (sGuardian != null) {
					StatisticsDataPoints.Statistics.CurrencySink.stat_currentSkeleton = Seltalio.data.GuardianData.datasource.guardians.IndexOf(sGuardian);
					// The next body part is the piece count plus 1, capped at 7: 3 pieces gives 4,
					// and 7 pieces gives 8, which is clamped to 7.
					StatisticsDataPoints.Statistics.CurrencySink.stat_currentBodyPart = Mathf.Clamp(sGuardian.skeletonPieces.Count + 1, 0, 7);
					StatisticsDataPoints.Statistics.CurrencySink.stat_completeBodyParts = sGuardian.skeletonPieces.Count;
				}
				StatisticsDataPoints.Statistics.CurrencySink.stat_completeSkeletons = Seltalio.data.GuardianData.datasource.GetTotalAmountOfCompleteSkeletons();
				StatisticsDataPoints.Statistics.CurrencySink.stat_currentQuest = Seltalio.data.QuestData.GetCurrentChapterQuestProgress();
				StatisticsDataPoints.Statistics.CurrencySink.stat_gameClock = Hero.playerProfile.playedTime;
				StatisticsDataPoints.Statistics.CurrencySink.stat_playerID = Hero.playerProfile.statisticsPlayerId;
				StatisticsDataPoints.Statistics.CurrencySink.stat_gameProgress = Seltalio.data.QuestData.GetGameProgress ();
				StatisticsDataPoints.Statistics.CurrencySink.stat_NameofSink = "Currency Difference";
				StatisticsDataPoints.Statistics.CurrencySink.stat_SpendType = "Buy Materials";
				// For a 120-titanite package this produces "Dragonscale:0, Titanite:120,
				// Blackiron:0".
				StatisticsDataPoints.Statistics.CurrencySink.stat_ItemType = "Dragonscale:" + Mathf.Max (0, 0) + ", Titanite:" + Mathf.Max (0, _amountToPurchase) + ", Blackiron:" + Mathf.Max (0, 0);
				StatisticsDataPoints.Statistics.CurrencySink.stat_NewItemLevel = 0; //Only need this for items

				// The properties are gathered, tracked, stored and then cleared in that order, so
				// the next CurrencySink event starts from empty data.
				Dictionary<string, object> eventData = StatisticsStorage.instance.GetPropertiesForEvent ("CurrencySink"); 
				MixPanel.Track ("CurrencySink", eventData); 
				StatisticsStorage.instance.StoreEvent ("CurrencySink", eventData);
				StatisticsStorage.instance.ClearEventData("CurrencySink");
				
				// Returning true tells Buy not to open the shop.
				CloseWithResult(UIPopupI.Result.Accepted);
				return true;
			}
			
			return false;
		}

		public override string ToString()
		{
			return "[NeedMoreTitanitePopup]";
		}
	}

}
