using System;

using Seltalio.UI;
using Seltalio.Common.Extensions;
using Seltalio.Controllers;
using Seltalio.data;
using Seltalio.data.strings;
using UnityEngine;


#if UNITY_WP8
using System.Windows;
#endif

namespace Seltalio.data
{
    public sealed class ArmorItem : GearItem
    {
        public ArmorItem()
        {
            _gearCap = LevelCapData.dataSource.armor;
            LoadModel(level);
        }

        public override GearType gearType                   { get { return GearType.Armor; } }

        public float    defense                             { get { return GearData.CalculateArmorDefense(level); } }
        public float    upgradeDefense                      { get { return GearData.CalculateArmorDefense(level + 1); } }
        public float    reductionFactor                     { get { return GearData.CalculateArmorReductionFactor(level); } }

        public override GearDataObject.GearStatInfo statInfo{ get { return GearData.dataSource.armorInfo; } }

        protected override DateTime upgradeEndUTC{
            get { return Hero.playerProfile.dataStore.GetValue<DateTime>(DataKey.ArmorUpgradeEndUTC); }
            set { Hero.playerProfile.dataStore.SetValue<DateTime>(DataKey.ArmorUpgradeEndUTC, value); }
        }

        public override string localizedLevel               { get { return strings.Strings.GEAR_UPGRADE_ARMOR_LEVEL.Populate(level); } }
        public override int    level                        { get { return Hero.playerProfile.dataStore.GetValue<int>(DataKey.ArmorLevel); } }

        public override string GetLocalizedStatValue(bool includeStatName = false)
        {
            return MakeLocalizedString(defense, includeStatName);
        }

        public override string GetLocalizedUpgradeStatValue(bool includeStatName = false)
        {
            return MakeLocalizedString(upgradeDefense, includeStatName);
        }

        private string MakeLocalizedString(float def, bool includeStatName)
        {
            float value = def.Round();

            return includeStatName ? Strings.UI.Stat_Value.Populate(Strings.Stat_Armor_Name, value) : value.ToString();
        }

        protected override void ForgeCompleted()
        {
            base.ForgeCompleted();

            ExploreScreen.LockGameEventTypeBreadcrumb( GameEventType.ArmorForgingCompleted );
            GameEventManager.FireGameEvent( GameEventType.ArmorForgingCompleted );
                
        }

        public override bool LevelUp()
        {
            bool leveledUp = false;

            if (GearData.IsValidLevel(gearType, level + 1))
            {
                Hero.playerProfile.dataStore.SetValue<int>(DataKey.ArmorLevel, level + 1);
                ++Hero.statManager[Stat.A];
                ++Hero.statManager[Stat.S];

                upgradeState = GearUpgradeState.Waiting;
                leveledUp = true;
                LoadModel(level);
                FireLevelUpEvent();
            }

            return leveledUp;
        }

        public override void SetLevel_debug(int lvl)
        {
            if (GearData.IsValidLevel(gearType, lvl))
            {
                Hero.playerProfile.dataStore.SetValue<int>(DataKey.ArmorLevel, lvl);
                upgradeState = GearUpgradeState.Waiting;
                LoadModel(level);

                FireLevelUpEvent();
            }
        }

        protected override string GetGearPrefabPath(int gearLevel)
        {
            return GearData.GetArmorPrefabPath(gearLevel, false);
        }

        protected override void ShowUpgradesAvailableNotification()
        {
            base.ShowUpgradesAvailableNotification();

            string title = Strings.UI.GearUpgradeAvailableNotification_Armor;
            string subtitle = Strings.UI.GearUpgradeAvailableNotification_Subtitle; 
            NotificationManager.Category category = NotificationManager.Category.ArmorForging;
            ContentType contentType = ContentType.Armor;
            SpriteID iconSpriteId = SpriteID.HighResAtlas_sidebar_icon_armor;
    
            if (!string.IsNullOrEmpty(title))
            {
                Seltalio.Common.Timer.Timer.ExecuteWithDelay(5f, delegate()
                {
                    UIController.instance.CreateGearNotification(new[] { category }, 
                        () => UIController.instance.ShowPlayerScreen(contentType),
                        title.ToTitleCase(), subtitle, iconSpriteId);
                });
            }
        }
    }
}
