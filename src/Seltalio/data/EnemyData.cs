/*
 * Central static rules for enemies: display names, levels, damage, max life, experience and
 * nemesis tiers. Tuning numbers come from two Resources assets that are loaded on first use and
 * then cached: EnemyDataConfig and EnemyDifficultyBalanceSheetData. Each stat method first gets a
 * base value from a per-type or per-nemesis-tier curve in EnemyScaling. Non-nemesis enemies then
 * multiply that base by one plus a sum of additive modifiers (tribe, corrupted, named and level
 * difference). Name methods choose string keys from tribe and type and pass a count so the text
 * can be pluralised.
 */
using System;
using JetBrains.Annotations;
using Seltalio.Common;
using Seltalio.Common.Extensions;
using Seltalio.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = System.Object;
using Random = Seltalio.Common.Utility.KRandom;
using Strings = Seltalio.data.strings.Strings;
using StringKeys = Seltalio.data.strings.StringKeys;
using StringDB = Seltalio.data.strings.StringDB;

namespace Seltalio.data
{
    public static class EnemyData
    {
        #region //// Variables

        public const bool DEBUG_USE_DEBUG_ENEMY = false;
        public const EnemyType DEBUG_ENEMY = EnemyType.Blocker;

        #endregion

        #region //// Properties

        /// <summary>
        /// Holds the loaded EnemyDataConfig once the first access to dataSource has loaded it.
        /// Every stat and tier lookup below reads through that property.
        /// </summary>
        private static EnemyDataConfig _dataSource;
        public static EnemyDataConfig dataSource
        {
            get
            {
                // Unity's null check also treats a destroyed asset as null. A failed load leaves
                // the field null, so the load is retried on the next access.
                if (_dataSource == null)
                {
                    _dataSource = Resources.Load<EnemyDataConfig>(Resource.GetResourcePath("EnemyData", Resource.Type.Data));
                }
                return _dataSource;
            }
        }

        private static EnemyDifficultyBalanceSheetData _difficultyBalanceSheetData;

        #endregion

        #region //// Public methods

        [UsedImplicitly]
        public static EnemyDifficultyBalanceSheetData difficultyBalanceSheetData
        {
            get
            {
                // Loaded lazily in the same way as dataSource. GetEnemyLevel depends on this asset
                // having a levelRanges list.
                if (_difficultyBalanceSheetData == null)
                {
                    _difficultyBalanceSheetData = Resources.Load<EnemyDifficultyBalanceSheetData>(Resource.GetResourcePath("EnemyDifficultyBalanceSheetData", Resource.Type.Data));
                }
                return _difficultyBalanceSheetData;
            }
        }

        [UsedImplicitly]
        public static void SaveDataSource()
        {
        }

        /// <summary>
        /// Returns 1 when no level range matches the location's region. Otherwise it shifts the
        /// region's offsets by the current world level and draws a level with Random.RangeTriangle,
        /// using min, max and mean.
        /// </summary>
        public static int GetEnemyLevel(Location location, EnemyType type = EnemyType.Any, bool isRelicBoss = false)
        {
            var level = 1;
            var range = difficultyBalanceSheetData.levelRanges.Find(range => range.regionId == location.regionId);
            if (range != null)
            {
                int worldLevel = GameController.world.level;

                // Example: world level 10 with offsets -2, 3 and 1 gives min 8, max 13 and mean
                // 11.
                int min = worldLevel + range.min;
                int max = worldLevel + range.max;
                int mean = worldLevel + range.mean;
                level = Random.RangeTriangle(min, max, mean);

                // Negative offsets at low world levels can give a draw of zero or below, so the
                // draw is raised to 1.
                if (level <= 0)
                {
                    level = 1;
                }

                // Shard keepers and relic bosses always take the top of the range, 13 in the
                // example above. This override runs after the clamp, so it replaces the clamped
                // draw.
                if (type == EnemyType.ShardKeeper || isRelicBoss)
                {
                    level = max;
                }
            }

            return level;
        }

        /// <summary>
        /// For EnemyType.None or Any, the type name alone is returned. For a specific tribe this is
        /// the plain tribe name, and for Tribe.Any or None it is the generic demon name.
        /// </summary>
        [UsedImplicitly]
        public static string GetEnemyFullName(Tribe tribe, EnemyType type, int amount = 1)
        {
            if (type == EnemyType.None || type == EnemyType.Any)
            {
                return GetEnemyTypeName(tribe, type, amount);
            }

            // With a concrete type, Tribe.Any returns only the generic demon name, pluralised by
            // amount.
            if (tribe == Tribe.Any || type == EnemyType.Any)
            {
                return GetEnemyTribeName(tribe, amount);
            }

            // Fills the Demon_FullName template. The tribe name is always singular here, and only
            // the type name gets the amount.
            return Strings.Demon.Demon_FullName.Populate(GetEnemyTribeName(tribe), GetEnemyTypeName(tribe, type, amount));
        }

        /// <summary>
        /// Unlike GetEnemyFullName, the tribe name here is pluralised by amount and the type slot
        /// of the template is left empty.
        /// </summary>
        [UsedImplicitly]
        public static string GetQuestName(Tribe tribe, EnemyType type, int amount = 1)
        {
            if (type == EnemyType.None || type == EnemyType.Any)
            {
                return GetEnemyTypeName(tribe, type, amount);
            }

            return Strings.Demon.Demon_FullName.Populate(GetEnemyTribeName(tribe, amount), string.Empty);
        }

        public static string GetEnemyName(Enemy enemy)
        {
            return GetEnemyName(enemy.uniqueID, enemy.tribe, enemy.type);
        }

        /// <summary>
        /// All eight nemesis identifiers share one fixed name, whatever the tribe and type. Any
        /// other identifier falls back to the tribe and type name with an amount of 1.
        /// </summary>
        public static string GetEnemyName(UniqueEnemyIdentifier uniqueId, Tribe tribe = Tribe.Any, EnemyType type = EnemyType.Any)
        {
            switch (uniqueId)
            {
                case UniqueEnemyIdentifier.NemesisNonCorruptedTutorial:
                case UniqueEnemyIdentifier.NemesisNonCorrupted:
                case UniqueEnemyIdentifier.NemesisCorruptedState0:
                case UniqueEnemyIdentifier.NemesisCorruptedState1:
                case UniqueEnemyIdentifier.NemesisCorruptedState2:
                case UniqueEnemyIdentifier.NemesisCorruptedState3:
                case UniqueEnemyIdentifier.NemesisCorruptedState05:
                case UniqueEnemyIdentifier.NemesisCorruptedState15:
                    return Strings.NemesisName;
                default:
                    return GetEnemyFullName(tribe, type);
            }
        }

        /// <summary>
        /// Returns a fixed identifier string for each of the three named tribes. None, Any and any
        /// other value give an empty string.
        /// </summary>
        public static string GetSpawnFeatureForTribe(Tribe tribe)
        {
            switch (tribe)
            {
                case Tribe.Fury:
                    return "28c639cd-399f-42f5-8946-23a14337076e";
                case Tribe.Skulk:
                    return "2bd8f113-0c7e-4378-82ec-98e949db626b";
                case Tribe.Reaver:
                    return "999483b5-8af6-4030-91db-b6bd145e1043";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The early returns are checked in this order: partial parry (0), tutorial nemesis (0),
        /// debug low damage (1). The debug value of 1 skips the variance step.
        /// </summary>
        public static float CalculateDamage(Enemy enemy, CombatManager.Hit hit)
        {
            if (hit.type == CombatManager.Hit.Type.PartialParry)
            {
                return 0.0f;
            }

            if (enemy.uniqueID == UniqueEnemyIdentifier.NemesisNonCorruptedTutorial)
            {
                return 0.0f;
            }

            // Both flags must be set; superLowDamageEnemies alone does nothing.
            if (dataSource.debugEnemies && dataSource.superLowDamageEnemies)
            {
                return 1.0f;
            }

            var dmg = CalculateEnemyBaseDamage(enemy);

            // Nemesis damage uses only its tier curve and variance. Unlike max life and
            // experience, damage adds no tribe modifier.
            if (enemy.isNemesis == false)
            {
                var modifier = 1.0f;

                if (enemy.isCorrupted)
                {
                    modifier += dataSource.corruptedModifier.dmgModifier;
                }

                if (enemy.useCustomDisplayName)
                {
                    modifier += dataSource.namedModifier.dmgModifier;
                }

                // Example: corrupted 0.2, named 0.5 and level difference -0.1 give a modifier of
                // 1.6, so a base of 40 becomes 64 before variance.
                modifier += DifficultyData.GetDifficultyBasedOnLevelDifference(Hero.level, enemy.level).dmgModifier;

                dmg *= modifier;
            }

            // Variance is applied last, so all modifiers above and the 33 fallback from
            // CalculateEnemyBaseDamage are subject to it.
            return dmg.Variance(dataSource.damageVariance);
        }

        /// <summary>
        /// Uses the same additive scheme as CalculateDamage, with a tribe modifier added. Nemesis
        /// life is the raw tier curve value.
        /// </summary>
        public static float CalculateMaxLife(Enemy enemy)
        {
            var hp = CalculateEnemyBaseLife(enemy);

            if (enemy.isNemesis == false)
            {
                var modifier = 1.0f;
                // Tribe.None and Tribe.Any match no case, so they add nothing.
                switch (enemy.tribe)
                {
                    case Tribe.Fury:
                        modifier += dataSource.furyModifier.hpModifier;
                        break;
                    case Tribe.Skulk:
                        modifier += dataSource.skulkModifier.hpModifier;
                        break;
                    case Tribe.Reaver:
                        modifier += dataSource.reaverModifier.hpModifier;
                        break;
                }
                if (enemy.isCorrupted)
                {
                    modifier += dataSource.corruptedModifier.hpModifier;
                }
                if (enemy.useCustomDisplayName)
                {
                    modifier += dataSource.namedModifier.hpModifier;
                }

                var difficultyModifier = DifficultyData.GetDifficultyBasedOnLevelDifference(Hero.level, enemy.level);
                modifier += difficultyModifier.hpModifier;

                hp *= modifier;
            }

            return hp;
        }

        /// <summary>
        /// Base experience is scaled by a modifier that starts at 1.0.
        /// </summary>
        public static float CalculateExperience(Enemy enemy)
        {
            var xp = CalculateEnemyBaseXp(enemy);
            var modifier = 1.0f;

            // Modifiers here depend on the unique identifier, not on isNemesis. Any enemy with a
            // unique identifier set, including non-nemesis ones, keeps a modifier of 1.0 before
            // the doubling below.
            if (enemy.uniqueID == UniqueEnemyIdentifier.NotSet)
            {
                switch (enemy.tribe)
                {
                    case Tribe.Fury:
                        modifier += dataSource.furyModifier.xpModifier;
                        break;
                    case Tribe.Skulk:
                        modifier += dataSource.skulkModifier.xpModifier;
                        break;
                    case Tribe.Reaver:
                        modifier += dataSource.reaverModifier.xpModifier;
                        break;
                }
                if (enemy.isCorrupted)
                {
                    modifier += dataSource.corruptedModifier.xpModifier;
                }
                if (enemy.useCustomDisplayName)
                {
                    modifier += dataSource.namedModifier.xpModifier;
                }

                DifficultyData.DifficultyLevel difficultyModifier = DifficultyData.GetDifficultyBasedOnLevelDifference(Hero.level, enemy.level);

                modifier += difficultyModifier.xpModifier;
            }

            // When this game feature is unlocked, the whole summed modifier is doubled. Example:
            // 1.3 becomes 2.6, and a unique enemy goes from 1.0 to 2.0.
            if (FeatureUnlockSystem.IsGameFeatureUnlocked("9a4b3a81-2f75-47cd-a81f-08e4f43f8fbc"))
            {
                modifier *= 2.0f;
            }

            return xp * modifier;
        }

        /// <summary>
        /// Maps nemesis states to tier indexes 0 to 3, so nemesisTiers needs at least four entries.
        /// States 1.5, 2 and 3 all share tier 3. Any identifier not listed here, such as NotSet,
        /// throws.
        /// </summary>
        public static EnemyDataConfig.NemesisInfo GetNemesisInfo(UniqueEnemyIdentifier nemesisState)
        {
            switch (nemesisState)
            {
                case UniqueEnemyIdentifier.NemesisNonCorruptedTutorial:
                case UniqueEnemyIdentifier.NemesisNonCorrupted:
                case UniqueEnemyIdentifier.NemesisCorruptedState0:
                    return dataSource.nemesisTiers[0];

                case UniqueEnemyIdentifier.NemesisCorruptedState05:
                    return dataSource.nemesisTiers[1];

                case UniqueEnemyIdentifier.NemesisCorruptedState1:
                    return dataSource.nemesisTiers[2];

                case UniqueEnemyIdentifier.NemesisCorruptedState15:
                    return dataSource.nemesisTiers[3];

                case UniqueEnemyIdentifier.NemesisCorruptedState2:
                    return dataSource.nemesisTiers[3];

                case UniqueEnemyIdentifier.NemesisCorruptedState3:
                    return dataSource.nemesisTiers[3];

                default:
                    throw new ArgumentOutOfRangeException("nemesisState");
            }
        }

        #endregion

        #region //// Private methods

        /// <summary>
        /// Nemesis enemies read their tier from GetNemesisInfo, so an enemy flagged as nemesis with
        /// a non-nemesis identifier throws there.
        /// </summary>
        private static float CalculateEnemyBaseDamage(Enemy enemy)
        {
            EnemyDataConfig.EnemyInfo info;
            if (enemy.isNemesis)
            {
                info = GetNemesisInfo(enemy.uniqueID);
            }
            else
            {
                switch (enemy.type)
                {
                    case EnemyType.Blocker:
                        info = dataSource.blockerInfo;
                        break;
                    case EnemyType.ShardKeeper:
                        info = dataSource.keeperInfo;
                        break;
                    case EnemyType.Wanderer:
                        info = dataSource.wandererInfo;
                        break;
                    default:
                        // Types without a curve (None, Primordial, DungeonBoss, Any) log an error
                        // and fall back to 33.
                        Log.Error("Cannot calculate damage for " + enemy.type);
                        return 33;
                }
            }

            return EnemyScaling(info.dmgStart, info.dmgIncrease, info.dmgExponent, enemy.level);
        }

        /// <summary>
        /// Uses the same base selection as damage: nemesis tier or type curve, with 33 as the
        /// fallback.
        /// </summary>
        private static float CalculateEnemyBaseLife(Enemy enemy)
        {
            // The debug value 20 is only the base. CalculateMaxLife still applies modifiers to it
            // for non-nemesis enemies.
            if (dataSource.debugEnemies && dataSource.superLowLifeEnemies)
            {
                return 20.0f;
            }
            EnemyDataConfig.EnemyInfo info;
            if (enemy.isNemesis)
            {
                info = GetNemesisInfo(enemy.uniqueID);
            }
            else
            {
                switch (enemy.type)
                {
                    case EnemyType.Blocker:
                        info = dataSource.blockerInfo;
                        break;
                    case EnemyType.ShardKeeper:
                        info = dataSource.keeperInfo;
                        break;
                    case EnemyType.Wanderer:
                        info = dataSource.wandererInfo;
                        break;
                    default:
                        Log.Error("Cannot calculate max health for " + enemy.type);
                        return 33;
                }
            }
            return EnemyScaling(info.hpStart, info.hpIncrease, info.hpExponent, enemy.level);
        }

        private static float CalculateEnemyBaseXp(Enemy enemy)
        {
            // Enemies in the listed test scenes give no experience, and the config is never read.
            if (SceneManager.GetActiveScene().name.IsAny("DungeonLiveTestNewAngel", "CombatEffectsTestScene", "EnemyTweakScene", "CombatTestScene", "CombatWandererTestScene"))
            {
                return 0;
            }
            EnemyDataConfig.EnemyInfo info;
            if (enemy.isNemesis)
            {
                info = GetNemesisInfo(enemy.uniqueID);
            }
            else
            {
                switch (enemy.type)
                {
                    case EnemyType.Blocker:
                        info = dataSource.blockerInfo;
                        break;
                    case EnemyType.ShardKeeper:
                        info = dataSource.keeperInfo;
                        break;
                    case EnemyType.Wanderer:
                        info = dataSource.wandererInfo;
                        break;
                    default:
                        Log.Error("Cannot calculate max health for " + enemy.type);
                        // This fallback is 20 rather than the 33 used for damage and life.
                        return 20;
                }
            }
            return EnemyScaling(info.xpStart, info.xpIncrease, info.xpExponent, enemy.level);
        }

        /// <summary>
        /// Example: start 50, increase 2, exponent 1.5 and level 8 give (2×8) = 16, and 16 raised
        /// to 1.5 is 64, for a total of 114. Level is multiplied before the exponent, so growth is
        /// polynomial in level.
        /// </summary>
        private static float EnemyScaling(float start, float increase, float exponent, float level)
        {
            return start + (increase * level).Pow(exponent);
        }

        /// <summary>
        /// None and Any both map to the generic demon key. Values outside the enum throw.
        /// </summary>
        private static string GetEnemyTribeName(Tribe tribe, int amount = 1)
        {
            switch (tribe)
            {
                case Tribe.Fury:
                    return StringDB.Translate(StringKeys.Demon.Fury, amount);
                case Tribe.Skulk:
                    return StringDB.Translate(StringKeys.Demon.Skulk, amount);
                case Tribe.Reaver:
                    return StringDB.Translate(StringKeys.Demon.Reaver, amount);
                case Tribe.None:
                case Tribe.Any:
                    return StringDB.Translate(StringKeys.Demon.GenericDemon, amount);
                default:
                    throw new ArgumentOutOfRangeException("tribe");
            }
        }

        /// <summary>
        /// Under Tribe.None, only Primordial gets its own name. Tribe.Any always gives the generic
        /// name, whatever the type.
        /// </summary>
        private static string GetEnemyTypeName(Tribe tribe, EnemyType type, int amount = 1)
        {
            switch (tribe)
            {
                case Tribe.None:
                    switch (type)
                    {
                        case EnemyType.Primordial:
                            return StringDB.Translate(StringKeys.Demon.Primordial, amount);
                        default:
                            return StringDB.Translate(StringKeys.Demon.GenericDemon, amount);
                    }
                case Tribe.Any:
                    return StringDB.Translate(StringKeys.Demon.GenericDemon, amount);
                case Tribe.Fury:
                    switch (type)
                    {
                        case EnemyType.None:
                        case EnemyType.Any:
                            return StringDB.Translate(StringKeys.Demon.Fury, amount);
                        case EnemyType.ShardKeeper:
                            return StringDB.Translate(StringKeys.Demon.FuryShardKeeper, amount);
                        case EnemyType.Blocker:
                            return StringDB.Translate(StringKeys.Demon.FuryBlocker, amount);
                        case EnemyType.Wanderer:
                            return StringDB.Translate(StringKeys.Demon.FuryWanderer, amount);
                        case EnemyType.Primordial:
                            return StringDB.Translate(StringKeys.Demon.Primordial, amount);
                    }
                    // Types with no case under a named tribe, such as DungeonBoss, leave the
                    // switch and return an empty string.
                    break;

                case Tribe.Skulk:
                    switch (type)
                    {
                        case EnemyType.None:
                        case EnemyType.Any:
                            return StringDB.Translate(StringKeys.Demon.Skulk, amount);
                        case EnemyType.ShardKeeper:
                            return StringDB.Translate(StringKeys.Demon.SkulkShardKeeper, amount);
                        case EnemyType.Blocker:
                            return StringDB.Translate(StringKeys.Demon.SkulkBlocker, amount);
                        case EnemyType.Wanderer:
                            return StringDB.Translate(StringKeys.Demon.SkulkWanderer, amount);
                        case EnemyType.Primordial:
                            return StringDB.Translate(StringKeys.Demon.Primordial, amount);
                    }
                    break;

                case Tribe.Reaver:
                    switch (type)
                    {
                        case EnemyType.None:
                        case EnemyType.Any:
                            return StringDB.Translate(StringKeys.Demon.Reaver, amount);
                        case EnemyType.ShardKeeper:
                            return StringDB.Translate(StringKeys.Demon.ReaverShardKeeper, amount);
                        case EnemyType.Blocker:
                            return StringDB.Translate(StringKeys.Demon.ReaverBlocker, amount);
                        case EnemyType.Wanderer:
                            return StringDB.Translate(StringKeys.Demon.ReaverWanderer, amount);
                        case EnemyType.Primordial:
                            return StringDB.Translate(StringKeys.Demon.Primordial, amount);
                    }
                    break;
            }
            return string.Empty;
        }

        #endregion

        #region //// Inner types

        public enum Difficulty
        {
            None,
            Easy,
            Normal,
            Hard,
            Epic,
            Any
        }

        /// <summary>
        /// Numbers are explicit and not in state order: State05 (22) and State15 (23) come after
        /// State3 (21).
        /// </summary>
        public enum UniqueEnemyIdentifier
        {
            Any = 0,
            NotSet = 1,
            NemesisNonCorruptedTutorial = 16,
            NemesisNonCorrupted = 17,
            NemesisCorruptedState0 = 18,
            NemesisCorruptedState1 = 19,
            NemesisCorruptedState2 = 20,
            NemesisCorruptedState3 = 21,
            NemesisCorruptedState05 = 22,
            NemesisCorruptedState15 = 23,
            WandererFuryOriginal = 30,
            WandererFuryOriginalV2 = 31
        }

        public enum EnemyType
        {
            None,
            ShardKeeper,
            Blocker,
            Wanderer,
            Primordial,
            DungeonBoss,
            Any
        }

        public enum Tribe
        {
            None,
            Fury,
            Skulk,
            Reaver,
            Any
        }

        /// <summary>
        /// The private constructor means only code inside this class can create instances.
        /// </summary>
        public sealed class CorruptionState : Seltalio.Common.Enums.CorruptionState
        {
            private CorruptionState()
            {
            }
        }

        #endregion
    }

    /// <summary>
    /// Tuning asset read through EnemyData.dataSource.
    /// </summary>
    public class EnemyDataConfig : ScriptableObject
    {
        #region //// Variables

        /// <summary>
        /// Passed to the Variance extension as the last step of CalculateDamage.
        /// </summary>
        public float damageVariance;

        /// <summary>
        /// These flags only take effect together with debugEnemies; see CalculateDamage and
        /// CalculateEnemyBaseLife.
        /// </summary>
        [Header("Debug")]
        public bool debugEnemies;
        public bool superLowLifeEnemies;
        public bool superLowDamageEnemies;

        /// <summary>
        /// Non-nemesis enemies pick one of these three curves by EnemyType.
        /// </summary>
        [Header("Synced balance data")]
        public EnemyInfo wandererInfo;
        public EnemyInfo blockerInfo;
        public EnemyInfo keeperInfo;

        /// <summary>
        /// Indexed 0 to 3 by GetNemesisInfo.
        /// </summary>
        public NemesisInfo[] nemesisTiers;

        /// <summary>
        /// Each value is an additive fraction on top of 1.0. For example, 0.25 adds a quarter of
        /// the base value.
        /// </summary>
        public EnemyModifier reaverModifier;
        public EnemyModifier furyModifier;
        public EnemyModifier skulkModifier;
        public EnemyModifier namedModifier;
        public EnemyModifier corruptedModifier;

        #endregion

        #region //// Inner types

        /// <summary>
        /// Each stat uses start + (increase × level) raised to exponent in EnemyScaling.
        /// </summary>
        [Serializable]
        public class EnemyInfo
        {
            public float hpStart;
            public float hpExponent;
            public float hpIncrease;

            public float dmgStart;
            public float dmgExponent;
            public float dmgIncrease;

            public float xpStart;
            public float xpExponent;
            public float xpIncrease;
        }

        [Serializable]
        public class NemesisInfo : EnemyInfo
        {
            public float shieldPercentHealth;
            public float shieldHealPerSecPercentHealth;
            public float armDamageModifier;
            public float fireballDamageModifier;
        }

        [Serializable]
        public class EnemyModifier
        {
            public float hpModifier;
            public float dmgModifier;
            public float xpModifier;
        }

        #endregion
    }
}
