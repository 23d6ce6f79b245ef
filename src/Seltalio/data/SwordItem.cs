/*
 * Represents the hero's sword as a gear item whose level and upgrade end time live in the player
 * profile's data store, not in the object. Attack ranges for the current and next level are
 * computed from GearData on first use and cached until InvalidateAttackStat clears them. That
 * happens after each level change and when the balance sheet reimports sword stats. Leveling up
 * writes the new level, updates counters, resets the upgrade state, then refreshes the cached
 * stats, the model and the event, because each of those reads the stored level.
 */
using System;
using Seltalio.Common.Extensions;
using Seltalio.Common.Timer;
using Seltalio.Controllers;
using Seltalio.data.strings;
using Seltalio.UI;
using UnityEngine;

namespace Seltalio.data
{
	public sealed class SwordItem : GearItem
	{
		#region Members

		/// <summary>
		/// Cached attack for the current level; null means it is recomputed on the next read.
		/// </summary>
		private AttackStat _attack;
		private AttackStat _upgradeAttack;

		#endregion

		#region Properties
		public override GearType gearType { get { return GearType.Sword; } }
		/// <summary>
		/// The first read after the cache is cleared calls CalculateSwordAttack and stores the
		/// result.
		/// </summary>
		public AttackStat attack { get { return _attack ?? (_attack = GearData.CalculateSwordAttack(level)); } }
		/// <summary>
		/// Uses level + 1 to preview what an upgrade would give.
		/// </summary>
		public AttackStat upgradeAttack { get { return _upgradeAttack ?? (_upgradeAttack = GearData.CalculateSwordAttack(level + 1)); } }
		public override GearDataObject.GearStatInfo statInfo { get { return GearData.dataSource.swordInfo; } }

		/// <summary>
		/// Kept in the profile data store under the sword's own key instead of in a field.
		/// </summary>
		protected override DateTime upgradeEndUTC
		{
			get { return Hero.playerProfile.dataStore.GetValue<DateTime>(DataKey.SwordUpgradeEndUTC); }
			set { Hero.playerProfile.dataStore.SetValue<DateTime>(DataKey.SwordUpgradeEndUTC, value); }
		}

		public override string localizedLevel
		{
			get { return Strings.GEAR_UPGRADE_SWORD_LEVEL.Populate(level); }
		}

		/// <summary>
		/// Read from the data store on every access; LevelUp and SetLevel_debug are where this
		/// class writes it.
		/// </summary>
		public override int level
		{
			get { return Hero.playerProfile.dataStore.GetValue<int>(DataKey.SwordLevel); }
		}

		public override Vector3 startRotation
		{
			get { return new Vector3(0, 90, -90); }
		}

		/// <summary>
		/// At level 1 the next upgrade costs no black iron; the same level-1 rule zeroes the dragon
		/// scale, titanite and speed-up costs below.
		/// </summary>
		public override int blackIronToNextLevel
		{
			get { return level != 1 ? base.blackIronToNextLevel : 0; }
		}

		public override int dragonScaleToNextLevel
		{
			get { return level != 1 ? base.dragonScaleToNextLevel : 0; }
		}

		public override int titaniteToNextLevel
		{
			get { return level != 1 ? base.titaniteToNextLevel : 0; }
		}

		public override int speedUpCost
		{
			get { return level != 1 ? base.speedUpCost : 0; }
		}

		#endregion

		#region Constructor

		/// <summary>
		/// The sword's cap list is assigned before the model loads for the stored level.
		/// </summary>
		public SwordItem()
		{
			_gearCap = LevelCapData.dataSource.sword;
			LoadModel(level);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Needed after any change to level or to the GearData sword stats; otherwise attack and
		/// upgradeAttack keep returning values for the old state.
		/// </summary>
		public void InvalidateAttackStat()
		{
			_attack = null;
			_upgradeAttack = null;
		}

		public override string GetLocalizedStatValue(bool includeStatName = false)
		{
			return MakeLocalizedString(attack, includeStatName);
		}

		public override string GetLocalizedUpgradeStatValue(bool includeStatName = false)
		{
			return MakeLocalizedString(upgradeAttack, includeStatName);
		}
		#endregion
		#region Private Methods
		/// <summary>
		/// Formats the stat as "min - max", so min 12 and max 18 give "12 - 18", optionally wrapped
		/// with the sword stat name.
		/// </summary>
		private string MakeLocalizedString(AttackStat stat, bool includeStatName)
		{
			var valueString = stat.min.RoundToInt() + " - " + stat.max.RoundToInt();
			return includeStatName ? Strings.UI.Stat_Value.Populate(Strings.Stat_Sword_Name, valueString) : valueString;
		}
		#endregion
		/// <summary>
		/// Locks the forging breadcrumb before firing the completion event.
		/// </summary>
		protected override void ForgeCompleted()
		{
			base.ForgeCompleted();

			ExploreScreen.LockGameEventTypeBreadcrumb(GameEventType.SwordForgingCompleted);
			GameEventManager.FireGameEvent(GameEventType.SwordForgingCompleted);
		}

		/// <summary>
		/// Returns false and changes nothing when level + 1 is not a valid sword level. Otherwise
		/// the new level is stored first, because the recomputed attack and LoadModel both read
		/// level from the data store.
		/// </summary>
		public override bool LevelUp()
		{
			var didLevelUp = false;

			if (GearData.IsValidLevel(gearType, level + 1))
			{
				Hero.playerProfile.dataStore.SetValue(DataKey.SwordLevel, level + 1);
				Hero.statManager[Stat.SwordLevel]++;
				Hero.statManager[Stat.MaxLevelReached]++;
				upgradeState = GearUpgradeState.Waiting;
				didLevelUp = true;

				InvalidateAttackStat();
				LoadModel(level);
				FireLevelUpEvent();
			}

			return didLevelUp;
		}
		#region Debug

		protected override string GetGearPrefabPath(int gearLevel)
		{
			return GearData.GetSwordPrefabPath(gearLevel);
		}

		/// <summary>
		/// Like LevelUp, but jumps to any valid level and leaves the stat counters untouched.
		/// </summary>
		public override void SetLevel_debug(int lvl)
		{
			if (GearData.IsValidLevel(gearType, lvl))
			{
				Hero.playerProfile.dataStore.SetValue(DataKey.SwordLevel, lvl);
				upgradeState = GearUpgradeState.Waiting;

				InvalidateAttackStat();
				LoadModel(level);
				FireLevelUpEvent();
			}
		}
		#endregion
		#region Notification & In-App Review
		/// <summary>
		/// An empty title skips the notification. Otherwise the notification is created after a
		/// 5-second delay, and its action shows the player screen for sword content.
		/// </summary>
		protected override void ShowUpgradesAvailableNotification()
		{
			base.ShowUpgradesAvailableNotification();

			string title = Strings.UI.GearUpgradeAvailableNotification_Sword;
			string subtitle = Strings.UI.GearUpgradeAvailableNotification_Subtitle;
			NotificationManager.Category cat = NotificationManager.Category.SwordForging;
			ContentType ctype = ContentType.Sword;
			SpriteID spriteId = SpriteID.HighResAtlas_sidebar_icon_sword;

			if(!string.IsNullOrEmpty(title))
			{
				Timer.ExecuteWithDelay(5f, delegate () 
				{ 
					UIController.instance.CreateGearNotification(new[] { cat }, () => UIController.instance.ShowPlayerScreen(ctype), title.ToTitleCase(), subtitle, spriteId, GameEventType.None); 
				});
			}
		}

		#endregion
	}
}
