/*
 * Helmet gear piece. Its level and upgrade end time are stored under helmet-specific keys in the
 * player profile. It displays critical values from GearData, raises game events when forging
 * completes, and on level up changes hero stats, reloads its models and notifies listeners.
 */
using System;
using Seltalio.Common.Extensions;
using Seltalio.Common.Timer;
using Seltalio.Controllers;
using Seltalio.data;
using Seltalio.data.strings;
using Seltalio.UI;
using UnityEngine;

namespace Seltalio.data
{
	public sealed class HelmetItem : GearItem
	{
		/// <summary>
		/// The base constructor runs first and sets up the timer and level-up hook. The cap data is
		/// then assigned before models are loaded for the stored level.
		/// </summary>
		public HelmetItem()
		{
			_gearCap = LevelCapData.dataSource.helmet;
			LoadModel(level);
		}

		public override GearType gearType { get { return GearType.Helmet; } }

		public float criticalDamage { get { return GearData.CalculateHelmetCritical(level); } }
		public float upgradeCriticalDamage { get { return GearData.CalculateHelmetCritical(level + 1); } }

		public override GearDataObject.GearStatInfo statInfo
		{
			get { return GearData.dataSource.helmetInfo; }
		}

		public override string GetLocalizedStatValue(bool includeStatName = false)
		{
			return MakeLocalizedString(criticalDamage, includeStatName);
		}

		public override string GetLocalizedUpgradeStatValue(bool includeStatName = false)
		{
			return MakeLocalizedString(upgradeCriticalDamage, includeStatName);
		}

		/// <summary>
		/// Multiplies by 100 and rounds, so a fraction such as 0.25 appears as a percentage. The
		/// stat name is added only on request.
		/// </summary>
		private string MakeLocalizedString(float critDamage, bool includeStatName)
		{
			string value = (critDamage * 100).Round() + " %";
			return includeStatName ? Strings.UI.Stat_Value.Populate(Strings.Stat_Helmet_Name, value) : value;
		}

		protected override DateTime upgradeEndUTC
		{
			get { return Hero.playerProfile.dataStore.GetValue<DateTime>(DataKey.HelmetUpgradeEndUTC); }
			set { Hero.playerProfile.dataStore.SetValue<DateTime>(DataKey.HelmetUpgradeEndUTC, value); }
		}

		public override string localizedLevel { get { return Strings.GEAR_UPGRADE_HELMET_LEVEL.Populate(level); } }

		public override int level { get { return Hero.playerProfile.dataStore.GetValue<int>(DataKey.HelmetLevel); } }

		public override Vector3 startRotation { get { return new Vector3(-90, 180, 0); } }

		protected override void ForgeCompleted()
		{
			base.ForgeCompleted();
			ExploreScreen.LockGameEventTypeBreadcrumb(GameEventType.HelmetForgingCompleted);
			GameEventManager.FireGameEvent(GameEventType.HelmetForgingCompleted);
		}

		/// <summary>
		/// After the write, level reads the new value, so LoadModel gets the raised level. Each
		/// level adds one to CritBonus and to RunSpeed. The event fires last, after the state and
		/// models are updated.
		/// </summary>
		public override bool LevelUp()
		{
			bool result = false;
			if(GearData.IsValidLevel(gearType, level + 1)) {
				Hero.playerProfile.dataStore.SetValue<int>(DataKey.HelmetLevel, level + 1);

				Hero.statManager[Stat.CritBonus]++;
				Hero.statManager[Stat.RunSpeed]++;
				upgradeState = GearUpgradeState.Waiting;
				result = true;

				LoadModel(level);
				FireLevelUpEvent();
			}

			return result;
		}

		/// <summary>
		/// Sets any valid level directly; unlike LevelUp it leaves hero stats unchanged.
		/// </summary>
		public override void SetLevel_debug(int lvl)
		{
			if(GearData.IsValidLevel(gearType, lvl)) {
				Hero.playerProfile.dataStore.SetValue<int>(DataKey.HelmetLevel, lvl);
				upgradeState = GearUpgradeState.Waiting;
				LoadModel(level);
				FireLevelUpEvent();
			}
		}

		protected override string GetGearPrefabPath(int gearLevel)
		{
			return GearData.GetHelmetPrefabPath(gearLevel);
		}

		/// <summary>
		/// Does nothing when the title string is null or empty. Otherwise, after a 5 second delay,
		/// it creates a helmet notification whose action opens the helmet player screen.
		/// </summary>
		protected override void ShowUpgradesAvailableNotification()
		{
			base.ShowUpgradesAvailableNotification();

			string title = Strings.UI.GearUpgradeAvailableNotification_Helmet;
			string subtitle = Strings.UI.GearUpgradeAvailableNotification_Subtitle;
			NotificationManager.Category category = NotificationManager.Category.HelmetForging;
			ContentType contentType = ContentType.Helmet;
			SpriteID iconSpriteId = SpriteID.HighResAtlas_sidebar_icon_helmet;

			if(!string.IsNullOrEmpty(title)) {
				Timer.ExecuteWithDelay(5f,
					() => UIController.instance.CreateGearNotification(new[] { category },
						() => UIController.instance.ShowPlayerScreen(contentType),
						title.ToTitleCase(),
						subtitle,
						iconSpriteId));
			}
		}
	}
}
