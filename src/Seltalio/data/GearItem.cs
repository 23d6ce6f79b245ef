/*
 * Base type for one equipped gear piece, driving its timed upgrade and its displayed models. A
 * subclass supplies the level, the gear type, where the upgrade end time is stored and the prefab
 * path. ChargeAndUpgrade deducts materials and starts forging. A one-second timer then reports
 * progress until the stored end time passes, and forging ends in the Claim state. Upgrade state
 * lives in the player profile per gear type, so RestoreForging can resume after a reload.
 * LoadModel builds the UI, next-level and in-game models, and async material loads raise
 * onUpdateModel.
 */
using System;
using Seltalio.Common;
using Seltalio.Common.Extensions;
using Seltalio.Common.Timer;
using Seltalio.data;
using Seltalio.data.StatisticsDataPoints;
using UnityEngine;

namespace Seltalio.data
{
	public abstract class GearItem
	{
		public abstract string GetLocalizedStatValue(bool includeStatName = false);
		public abstract string GetLocalizedUpgradeStatValue(bool includeStatName = false);
		public abstract string localizedLevel { get; }
		public abstract GearDataObject.GearStatInfo statInfo { get; }

		/// <summary>
		/// Subclasses persist this; the begin time, remaining duration and progress are all derived
		/// from it.
		/// </summary>
		protected abstract DateTime upgradeEndUTC   { get; set; }

		public GameObject uiModel { get; private set; }
		public GameObject upgradeModel { get; private set; }
		public GameObject ingameModel { get; private set; }

		/// <summary>
		/// Subclasses must assign this before any cap check runs. Its caps line up by index with
		/// LevelCapData's player caps.
		/// </summary>
		protected GearCap _gearCap;
		private readonly Timer _timer;

		public string name { get { return GearData.GetGearName(gearType, level); } }
		/// <summary>
		/// At the last table level this logs an error and returns "Missing Name", since level + 1
		/// is invalid.
		/// </summary>
		public string upgradeName { get { return GearData.GetGearName(gearType, level + 1); } }
		public virtual int level { get { return -1; } }

		public virtual GearType gearType { get { return GearType.NotSet; } }
		public virtual Vector3 startRotation { get { return new Vector3(0, 0, 0); } }

		/// <summary>
		/// Reads and writes an array slot indexed by the gear type's enum value, so each gear type
		/// keeps its own state.
		/// </summary>
		public GearUpgradeState upgradeState 
		{ 
			get
			{
				return Hero.playerProfile.dataStore.GetArrayValue<GearUpgradeState>(
						DataKey.GearUpgradeState, 
						(int) gearType
					);
			}
			set
			{
				Hero.playerProfile.dataStore.SetArrayValue<GearUpgradeState>(
						DataKey.GearUpgradeState, 
						(int) gearType,
						value
					);
			}
		}
		public bool canUpgrade   { get { return GearData.IsValidLevel(gearType, level + 1); } }
		/// <summary>
		/// Gear is capped when, for some index i, its level equals gear cap i while the hero is
		/// below player cap i. Example: with gear caps [10,20], player caps [15,30], gear level 10
		/// and hero 12, it is capped. At hero 15 it is capped only if at max level.
		/// </summary>
		public bool isCapped     
		{
			get
			{
				for(int i = 0; i < _gearCap.caps.Count; i++) {

					var cap = _gearCap.caps[i];

					bool capReached = level == cap;
					bool hasNoHigherLevel = Hero.level < LevelCapData.dataSource.player.caps[i];

					if(capReached && hasNoHigherLevel ) {
						return true;
					}
				}

				return isMaxLevel;
			} 
		}

		public bool isMaxLevel   { get { return level == _gearCap.maxLevel; } }
		/// <summary>
		/// Returns the player cap paired with the gear cap the level sits on. If the level is on no
		/// cap, it returns the gear's maxLevel instead.
		/// </summary>
		public int nextCapUnlockLevel
		{
			get
			{
				for(int i = 0; i < _gearCap.caps.Count; i++) {
					if(level == _gearCap.caps[i]) {
						return LevelCapData.dataSource.player.caps[i];
					}
				}
				return _gearCap.maxLevel;
			}
		}

		public event Action<float> onUpgradeTimerTick;
		public event Action didStartUpgrade;
		public event Action onForgingFinished;

		public event Action didUpgrade;
		public event Action onUpdateModel;

		/// <summary>
		/// These derive from the duration for level + 1, so they describe the running forge only
		/// while level has not yet been raised.
		/// </summary>
		private DateTime _upgradeBeginUTC            { get { return upgradeEndUTC - TimeSpan.FromSeconds(_upgradeSecondsTotal); } }
		public TimeSpan remainingUpgradeDuration     { get { return upgradeEndUTC - DateTime.UtcNow; } }
		private int     _upgradeSecondsTotal         { get { return GearData.GetSecondsToUpgradeTotal(gearType, level + 1); } }
		/// <summary>
		/// Example: with a total of 600 s and 150 s elapsed, this gives 25. Clamping keeps a past
		/// end time at 100 and a future begin time at 0.
		/// </summary>
		public float    progressPercentage           { get { return Mathf.Clamp((float) (System.DateTime.UtcNow - _upgradeBeginUTC).TotalSeconds * 100 / _upgradeSecondsTotal, 0, 100); } }

		public abstract bool LevelUp();
		public abstract void SetLevel_debug(int lvl);

		public virtual int dragonScaleToNextLevel { get { return GearData.GetDragonScaleCost(gearType, level + 1); } }
		public virtual int titaniteToNextLevel { get { return GearData.GetTitaniteCost(gearType, level + 1); } }
		public virtual int blackIronToNextLevel { get { return GearData.GetBlackIronCost(gearType, level + 1); } }
		/// <summary>
		/// Affordable only when every one of the three materials covers its cost for the next
		/// level.
		/// </summary>
		public bool canAffordUpgrade
		{
			get
			{
				bool blackIronIsInsufficient = Hero.inventory.blackIron < blackIronToNextLevel;
				bool dragonScaleIsInsufficient = Hero.inventory.dragonScales < dragonScaleToNextLevel;
				bool titaniteIsInsufficient = Hero.inventory.titanite < titaniteToNextLevel;

				return !blackIronIsInsufficient && !dragonScaleIsInsufficient && !titaniteIsInsufficient;
			}
		}

		/// <summary>
		/// Outside forging this prices the full duration; while forging it prices the remaining
		/// time. Example: 3600 s gives 61 minutes, which is 13 chunks and 65 gold.
		/// </summary>
		public virtual int speedUpCost
		{
			get
			{
				int cost = GearData.GetGearFinishUpgradeCost(TimeSpan.FromSeconds(_upgradeSecondsTotal));

				if(upgradeState == GearUpgradeState.Forging) {
					cost = GearData.GetGearFinishUpgradeCost(remainingUpgradeDuration);
				}

				return cost;
			}
		}

		public bool canAffordSpeedUp { get { return Hero.inventory.hardCurrency >= speedUpCost; } }

		/// <summary>
		/// The timer fires every second. The hero level-up hook lets each gear piece check for
		/// newly unlocked upgrades.
		/// </summary>
		protected GearItem()
		{
			_timer = new Timer { interval = 1f };
			_timer.intervalElapsed += TimerTickIntervalElapsed;
			Hero.OnLevelUp += CheckIfNewUpgradesAreAvailable;
		}

		/// <summary>
		/// resume keeps the stored end time. If that time has already passed, StartUpgrade
		/// completes the forge at once.
		/// </summary>
		public void RestoreForging()
		{
			if(upgradeState == GearUpgradeState.Forging) {
				StartUpgrade(resume: true);
			}
		}

		/// <summary>
		/// Notifies only when the hero level equals some player cap and the gear level equals some
		/// gear cap; the two matches need not share an index.
		/// </summary>
		public void CheckIfNewUpgradesAreAvailable()
		{
			const bool CAP_UNLOCKED = true;
			const bool NEW_UPGRADE_AVAILABLE = true;

			bool newCapReached = false;
			bool newUpgradeAvailable = false;

			foreach(int cap in LevelCapData.dataSource.player.caps) {
				if(Hero.level == cap) {
					newCapReached = CAP_UNLOCKED;
					break;
				}
			}

			foreach(int cap in _gearCap.caps) {
				if(level == cap) {
					newUpgradeAvailable = NEW_UPGRADE_AVAILABLE;
					break;
				}
			}

			if(newCapReached) {

				if(newUpgradeAvailable) {
					// Send Notification new Gear Cap and Upgrade
					ShowUpgradesAvailableNotification();
				} 
			}
		}

		protected virtual void ShowUpgradesAvailableNotification() { }

		public virtual void Unload()
		{
			_timer.Stop();

			if(ingameModel) { 
				ingameModel.Destroy(); 
			}
			
			if(uiModel) { 
				uiModel.Destroy(); 
			}
			
			if(upgradeModel) { 
				upgradeModel.Destroy(); 
			}
		}

		#region Private & Protected Methods

		/// <summary>
		/// Completion is decided by wall-clock end time rather than tick counts, so missed ticks do
		/// not delay completion.
		/// </summary>
		private void TimerTickIntervalElapsed()
		{
			if(remainingUpgradeDuration <= TimeSpan.Zero) {
				_timer.Stop();
				ForgeCompleted();
			} else {
				onUpgradeTimerTick.SafeInvoke(progressPercentage);
			}
		}

		#endregion

		#region Update Interface

		/// <summary>
		/// Costs are read again after deduction; they still match because level does not change
		/// until LevelUp. The spend is tracked before forging starts.
		/// </summary>
		public bool ChargeAndUpgrade()
		{
			if(!canAffordUpgrade) {
				return false;
			}

			Hero.inventory.blackIron    -= blackIronToNextLevel;
			Hero.inventory.dragonScales -= dragonScaleToNextLevel;
			Hero.inventory.titanite     -= titaniteToNextLevel;

			TrackUpgradeSpeedUp(dragonScaleToNextLevel, blackIronToNextLevel, titaniteToNextLevel, 0, "Upgrade");

			StartUpgrade();
			
			return true;
		}

		/// <summary>
		/// Fills the static CurrencySink fields, then fetches the event properties, sends them to
		/// MixPanel, stores them and clears the event data, in that order. The body part number is
		/// the assembled count plus one, capped at 7.
		/// </summary>
		private void TrackUpgradeSpeedUp(int dragonScale, int blackIron, int titanite, int hardCurrency, string spendType)
		{
			Statistics.CurrencySink.stat_DragonScale_Spent = dragonScale;
			Statistics.CurrencySink.stat_BlackIron_Spent = blackIron;
			Statistics.CurrencySink.stat_Titanite_Spent = titanite;
			Statistics.CurrencySink.stat_HardCurrency_Spent = hardCurrency;

			var guardianBeingAssembled = GuardianData.datasource.GetGuardianBeingAssembled();
			if(guardianBeingAssembled != null) {
				Statistics.CurrencySink.stat_currentSkeleton = GuardianData.datasource.guardians.IndexOf(guardianBeingAssembled);
				Statistics.CurrencySink.stat_currentBodyPart = Mathf.Clamp(guardianBeingAssembled.skeletonPieces.Count + 1, 0, 7);
				Statistics.CurrencySink.stat_completeBodyParts = guardianBeingAssembled.skeletonPieces.Count;
			}

			Statistics.CurrencySink.stat_completeSkeletons = GuardianData.datasource.GetTotalAmountOfCompleteSkeletons();
			Statistics.CurrencySink.stat_currentQuest = QuestData.GetCurrentChapterQuestProgress();
			Statistics.CurrencySink.stat_gameClock = Hero.playerProfile.playedTime;
			Statistics.CurrencySink.stat_playerID = Hero.playerProfile.statisticsPlayerId;
			Statistics.CurrencySink.stat_gameProgress = QuestData.GetGameProgress();

			Statistics.CurrencySink.stat_NameofSink = "Gear";
			Statistics.CurrencySink.stat_SpendType = spendType;
			Statistics.CurrencySink.stat_ItemType = gearType.ToString();
			Statistics.CurrencySink.stat_NewItemLevel = level + 1;

			var eventProperties = StatisticsStorage.instance.GetPropertiesForEvent("CurrencySink");
			MixPanel.Track("CurrencySink", eventProperties);
			StatisticsStorage.instance.StoreEvent("CurrencySink", eventProperties);
			StatisticsStorage.instance.ClearEventData("CurrencySink");
		}

		/// <summary>
		/// Charges hard currency and completes the forge immediately instead of waiting for the
		/// timer.
		/// </summary>
		public bool ChargeAndSpeedUp()
		{

			if(canAffordSpeedUp) {

				Hero.inventory.hardCurrency -= speedUpCost;
				TrackUpgradeSpeedUp(0, 0, 0, speedUpCost, "SpeedUp");
				SpeedUpUpgrade();
				return true;
			}
			return false;
		}

		/// <summary>
		/// The state is set to Forging before didStartUpgrade fires, so listeners see it. A zero or
		/// negative remaining time completes synchronously without starting the timer.
		/// </summary>
		public void StartUpgrade(bool resume = false)
		{
			if(!resume) {
				upgradeEndUTC = DateTime.UtcNow + TimeSpan.FromSeconds(_upgradeSecondsTotal);
			}

			upgradeState = GearUpgradeState.Forging;
			didStartUpgrade.SafeInvoke();

			if(remainingUpgradeDuration > TimeSpan.Zero) {
				_timer.Start();
			} else {
				ForgeCompleted();
			}
		}

		public void SpeedUpUpgrade()
		{
			_timer.Stop();
			ForgeCompleted();
		}

		/// <summary>
		/// Only moves to Claim. Raising the level is left to LevelUp after claiming.
		/// </summary>
		protected virtual void ForgeCompleted()
		{
			upgradeState = GearUpgradeState.Claim;
			onForgingFinished.SafeInvoke();
		}

		protected void FireLevelUpEvent()
		{
			didUpgrade.SafeInvoke();
		}

		public void LevelUp_debug()
		{
			LevelUp();
		}

		public virtual void LevelDown_debug()
		{
			SetLevel_debug(level - 1);
		}

		public void StartClaiming()
		{
			upgradeState = GearUpgradeState.Claiming;
		}

		public void ReleaseUIModel()
		{
			ReleaseModel(uiModel);
		}

		public void ReleaseUpgradeModel()
		{
			ReleaseModel(upgradeModel);
		}

		/// <summary>
		/// Only deactivates the object, keeping it for reuse; Unload and LoadModel destroy models.
		/// </summary>
		private void ReleaseModel(GameObject go)
		{
			go.SetActive(false);
		}

		#endregion

		#region Data

		/// <summary>
		/// modelLevel is 1-based, while GearAssets receives the zero-based gearLevel. Each model is
		/// destroyed and rebuilt. The next-level model falls back to the current level at the top
		/// of the table. Armor gets no in-game model.
		/// </summary>
		protected void LoadModel(int modelLevel)
		{
			int gearLevel = modelLevel - 1;

			if(uiModel != null) {
				uiModel.Destroy();
			}

			var pathToResourse = GetGearPrefabPath(modelLevel);
			GameObject prefab = Resources.Load<GameObject>(pathToResourse);
			uiModel = NGUITools.AddChild(UIController.instance.ui3DPool, prefab);
			Seltalio.UI.GearAssets.LoadAsyncMaterial(gearLevel, gearType, Seltalio.UI.GearAssets.Placement.UI, UpdateUIModelCallBack);
			uiModel.name = "UICurrent" + gearType + modelLevel;


			if(upgradeModel != null) {
				upgradeModel.Destroy();
			}

			var nextLevel = GearData.IsValidLevel(gearType, modelLevel + 1) ? modelLevel + 1 : modelLevel;
			pathToResourse = GetGearPrefabPath(nextLevel);
			prefab = Resources.Load<GameObject>(pathToResourse);
			upgradeModel = NGUITools.AddChild(UIController.instance.ui3DPool, prefab);
			upgradeModel.name = "UINext" + gearType + nextLevel;
			Seltalio.UI.GearAssets.LoadAsyncMaterial(gearLevel + 1, gearType, Seltalio.UI.GearAssets.Placement.UI, UpdateUpgradeModelCallBack, FireOnUpdateModel);

			if(gearType != GearType.Armor) {

				if(ingameModel != null) {
					ingameModel.Destroy();
				}

				pathToResourse = GetGearPrefabPath(modelLevel);

				prefab = Resources.Load<GameObject>(pathToResourse);
				ingameModel = NGUITools.AddChild(UIController.instance.ui3DPool, prefab);
				ingameModel.name = "Ingame" + gearType + modelLevel;
				ingameModel.GetComponent<Renderer>().useLightProbes = true;
				Seltalio.UI.GearAssets.LoadAsyncMaterial(gearLevel, gearType, Seltalio.UI.GearAssets.Placement.Ingame, UpdateCallBackIngame);
			}
		}

		/// <summary>
		/// Applies the loaded material when a GearController is present, then raises onUpdateModel
		/// whether or not one was found.
		/// </summary>
		private void UpdateUIModelCallBack(object item)
		{
			var material = item as Material;
			var gearController = uiModel.GetComponent<GearController>();

			if(gearController != null) {
				gearController.SetMaterial(material);
			}

			FireOnUpdateModel();
		}

		private void UpdateUpgradeModelCallBack(UnityEngine.Object item)
		{
			var material = item as Material;
			var gearController = upgradeModel.GetComponent<GearController>();

			if(gearController != null) {
				gearController.SetMaterial(material);
			}

			FireOnUpdateModel();
		}

		private void UpdateCallBackIngame(object item)
		{
			var material = item as Material;
			var gearController = ingameModel.GetComponent<GearController>();

			if(gearController != null) {
				gearController.SetMaterial(material);
			}

			FireOnUpdateModel();
		}

		protected void FireOnUpdateModel()
		{
			onUpdateModel.SafeInvoke();
		}

		#endregion


		/// <summary>
		/// The base returns an empty path; subclasses return their type's path through GearData.
		/// </summary>
		protected virtual string GetGearPrefabPath(int gearLevel)
		{
			return String.Empty;
		}
	}
}
