/*
 * Holds shard tuning as a Unity ScriptableObject asset and answers static lookups about shards.
 * The dataSource property loads the asset from Resources on first use and caches it, and every
 * static method that needs tuning reads through it. Per-kind lookups map a Shard.Kind to its
 * ShardInfo, localized strings, icon, colors and equipment socket type; kinds outside the six real
 * ones log an error and get a fallback. The xp methods turn xpA, xpB and xpC into the xp a level
 * needs and the xp a fed shard gives, and they convert between a level and the running xp total
 * across levels.
 */
using Seltalio.Common.Extensions;
using Seltalio.data.strings;
using Seltalio.UI;
using UnityEngine;
using UnityEngine.Serialization;

namespace Seltalio.data
{
	public class ShardData : ScriptableObject
	{
		/// <summary>
		/// One entry per real shard kind; SelectInfo picks among these six, and a kind's effect
		/// values and colors come from its entry.
		/// </summary>
		public ShardInfo lifeInfo;
        public ShardInfo mightInfo;
		public ShardInfo staminaInfo;
        public ShardInfo rageInfo;
        public ShardInfo wisdomInfo;
        public ShardInfo chaosInfo;

        /// <summary>
        /// Header only groups fields in the Unity inspector; FormerlySerializedAs lets assets saved
        /// under the field name smallPackage still fill shardOre, and likewise mediumPackage for
        /// superiorShardOre.
        /// </summary>
        [Header("Shard Ores (Not Synced)"), FormerlySerializedAs("smallPackage")]
		public ShardOre shardOre;
		[FormerlySerializedAs("mediumPackage")]
		public ShardOre superiorShardOre;

        [Header("Effect Modifiers")] 
        public float potionDuration = 5.0f;
        public float wrathTier1Factor = 1.0f;
        public float wrathTier2Factor = 1.0f;
        public float wrathTier3Factor = 1.0f;
        public float wrathTier4Factor = 1.0f;

        /// <summary>
        /// totalXp = xpA * x ^ xpB basically a shard needs a certain amount of xp to fill its xp bar up to overflow and level up to the next level 
        /// </summary>
        public float xpA;
    /// <summary>
    /// the values a level needs to consume to reach the next follow a power factor, this variable is the power
    /// </summary>
    public float xpB;
        /// <summary>
        /// totalXP after being run through the power function is then multiplied linearly by xpC - creating a sort of linear + power function for xp
        /// </summary>
        public float xpC;
		
		/// <summary>
		/// Cache for the loaded asset, shared by all static lookups.
		/// </summary>
		static ShardData _dataSource;

        public static ShardData dataSource
        {
            get
            {
                // Unity's overloaded null check also treats a destroyed asset as null, so the
                // asset is loaded again in that case; if Resources.Load finds nothing, the field
                // stays null and the load is retried on the next access.
                if (_dataSource == null)
                {
                    _dataSource = Resources.Load<ShardData>(Resource.GetResourcePath("ShardData",
                                                                                     Resource.Type.Data));
                }
                return _dataSource;
            }
        }
        
        /// <summary>
        /// Level bounds used by GetTierForLevel; each is the first level of the next tier.
        /// </summary>
        private const int TIER_THRESHOLD_LEVEL1 = 10;
        private const int TIER_THRESHOLD_LEVEL2 = 20;
        private const int TIER_THRESHOLD_LEVEL3 = 30;
        private const int TIER_THRESHOLD_LEVEL4 = 40;

        public void Save()
        {
        }

        /// <summary>
        /// None, Any or an undefined value reaches the default branch and gets a fresh ShardInfo
        /// with zero start, increase and exponent and magenta colors, so callers still receive an
        /// object.
        /// </summary>
        public static ShardInfo SelectInfo(Shard.Kind kind)
        {
            switch (kind)
            {
	            case Shard.Kind.Chaos:
	                return dataSource.chaosInfo;
                case Shard.Kind.Life:
                    return dataSource.lifeInfo;
                case Shard.Kind.Might:
                	return dataSource.mightInfo;
                case Shard.Kind.Rage:
                    return dataSource.rageInfo;
                case Shard.Kind.Stamina:
                    return dataSource.staminaInfo;
                case Shard.Kind.Wisdom:
                    return dataSource.wisdomInfo;
                default:
                    Log.Error("Unknown sprite for {0} shard".Populate(kind));
                    return new ShardInfo();
            }
        }

        /// <summary>
        /// Same formula as GetRawEffectValue, passed through the Round extension; Shard builds its
        /// effect display text from the raw value instead.
        /// </summary>
        public static float GetEffectValue(Shard.Kind kind, int level)
        {
            float value = GetRawEffectValue(kind, level);

            return value.Round();
        }

        /// <summary>
        /// increase scales the level before Pow applies exponent, and start is added afterwards, so
        /// start is not affected by exponent; with start 5, increase 2 and exponent 1, level 3
        /// gives 5 + 6 = 11.
        /// </summary>
        public static float GetRawEffectValue(Shard.Kind kind, int level)
        {
            ShardInfo info = SelectInfo(kind);

            return info.start + (level * info.increase).Pow(info.exponent);
        }

        /// <summary>
        /// Levels below 10 are tier 0, 10 to 19 tier 1, 20 to 29 tier 2 and 30 to 39 tier 3; level
        /// 40 and above stays in tier 3, the top one of the four-entry mesh and sprite tables.
        /// </summary>
        public static int GetTierForLevel(int level)
        {
            if (level < TIER_THRESHOLD_LEVEL1)
            {
                return 0;
            }
            if (level < TIER_THRESHOLD_LEVEL2)
            {
                return 1;
            }
            if (level < TIER_THRESHOLD_LEVEL3)
            {
                return 2;
            }
            if (level < TIER_THRESHOLD_LEVEL4)
            {
                return 3;
            }
            return 3;
        }

        /// <summary>
        /// The fallback text here and in the other string lookups is a fixed literal and does not
        /// go through Strings.
        /// </summary>
        public static string GetLongName(Shard.Kind kind)
        {
            switch (kind)
            {
                case Shard.Kind.Chaos:
                    return Strings.Shard_LongName_Chaos;
                case Shard.Kind.Life:
                    return Strings.Shard_LongName_Life;
                case Shard.Kind.Might:
                    return Strings.Shard_LongName_Might;
                case Shard.Kind.Rage:
                    return Strings.Shard_LongName_Rage;
                case Shard.Kind.Stamina:
                    return Strings.Shard_LongName_Stamina;
                case Shard.Kind.Wisdom:
                    return Strings.Shard_LongName_Wisdom;
                default:
                    Log.Error("Unknown long name for {0} shard".Populate(kind));
                    return "Unknown";
            }
        }

        public static string GetShortName(Shard.Kind kind)
        {
            switch (kind)
            {
	            case Shard.Kind.Chaos:
	                return Strings.Shard_ShortName_Chaos;
                case Shard.Kind.Life:
                    return Strings.Shard_ShortName_Life;
                case Shard.Kind.Might:
                    return Strings.Shard_ShortName_Might;
                case Shard.Kind.Rage:
                    return Strings.Shard_ShortName_Rage;
                case Shard.Kind.Stamina:
                    return Strings.Shard_ShortName_Stamina;
                case Shard.Kind.Wisdom:
                    return Strings.Shard_ShortName_Wisdom;
                default:
                    Log.Error("Unknown short name for {0} shard".Populate(kind));
                    return "Unknown";
            }
        }

        /// <summary>
        /// Kinds are paired per socket type. Shard's sorting compares this result first, so shard
        /// lists are grouped by socket in the enum order Heroic, Potion, Wrath.
        /// </summary>
        public static Shard.ShardSocketType GetRelevantSocket(Shard.Kind kind)
        {
            switch (kind)
            {
                case Shard.Kind.Life:
                case Shard.Kind.Might:
                    return Shard.ShardSocketType.Heroic;
                    
                case Shard.Kind.Stamina:
                case Shard.Kind.Rage:
                    return Shard.ShardSocketType.Potion;
                    
                case Shard.Kind.Wisdom:
                case Shard.Kind.Chaos:
                    return Shard.ShardSocketType.Wrath;
                default:
                    Log.Error("Unknown slot for shard kind: " + kind);
                    return Shard.ShardSocketType.None;
            }
        }

        public static string GetLongDescription(Shard.Kind kind)
        {
            switch (kind)
            {
                case Shard.Kind.Chaos:
                    return Strings.Shard_Description_Long_Chaos;
                case Shard.Kind.Life:
                    return Strings.Shard_Description_Long_Life;
                case Shard.Kind.Might:
                    return Strings.Shard_Description_Long_Might;
                case Shard.Kind.Rage:
                    return Strings.Shard_Description_Long_Rage;
                case Shard.Kind.Stamina:
                    return Strings.Shard_Description_Long_Stamina;
                case Shard.Kind.Wisdom:
                    return Strings.Shard_Description_Long_Wisdom;
                default:
                    Log.Error("Unknown description for {0} shard".Populate(kind));
                    return "No description";
            }
        }

        public static string GetShortDescription(Shard.Kind kind)
        {
            switch (kind)
            {
                case Shard.Kind.Chaos:
                    return Strings.Shard_Description_Short_Chaos;
                case Shard.Kind.Life:
                    return Strings.Shard_Description_Short_Life;
                case Shard.Kind.Might:
                    return Strings.Shard_Description_Short_Might;
                case Shard.Kind.Rage:
                    return Strings.Shard_Description_Short_Rage;
                case Shard.Kind.Stamina:
                    return Strings.Shard_Description_Short_Stamina;
                case Shard.Kind.Wisdom:
                    return Strings.Shard_Description_Short_Wisdom;
                default:
                    Log.Error("Unknown description for {0} shard".Populate(kind));
                    return "No description";
            }
        }

        public static SpriteID GetIcon(Shard.Kind kind)
        {
            switch (kind)
            {
                case Shard.Kind.Chaos:
                    return SpriteID.HighResAtlas_icon_shard_chaos;
                case Shard.Kind.Life:
                    return SpriteID.HighResAtlas_icon_shard_life;
                case Shard.Kind.Might:
                    return SpriteID.HighResAtlas_icon_shard_might;
                case Shard.Kind.Rage:
                    return SpriteID.HighResAtlas_icon_shard_rage;
                case Shard.Kind.Stamina:
                    return SpriteID.HighResAtlas_icon_shard_stamina;
                case Shard.Kind.Wisdom:
                    return SpriteID.HighResAtlas_icon_shard_wisdom;
                default:
                    Log.Error("Unknown sprite for {0} shard".Populate(kind));
                    return SpriteID.None;
            }
        }

        /// <summary>
        /// Both colors come from the kind's ShardInfo, so kinds that fall to SelectInfo's default
        /// branch get magenta.
        /// </summary>
        public static Color GetPrimaryColor(Shard.Kind kind)
        {
            return SelectInfo(kind).color;
        }

        public static Color GetSecondaryColor(Shard.Kind kind)
        {
            return SelectInfo(kind).secondaryColor;
        }

        /// <summary>
        /// The xp a shard at this level must gather to reach the next level: the base amount scaled
        /// by xpC and rounded. With xpA 10, xpB 2 and xpC 1.5, level 1 needs 15, level 2 needs 60
        /// and level 3 needs 135.
        /// </summary>
        public static int GetTotalXpForLevel(int level)
        {
            return (GetXPForLevel(level) * dataSource.xpC).RoundToInt();
        }

        /// <summary>
        /// The xp a shard of this level gives when consumed in an evolution. It skips the xpC
        /// factor, so with xpC above 1 a feeder gives less than its own level requires: 90 against
        /// 135 at level 3 on the example curve.
        /// </summary>
        public static int GetXpContributionForLevel(int level)
        {
            return GetXPForLevel(level);
        }

        /// <summary>
        /// Rounded xpA * level^xpB, shared by the requirement and contribution formulas; level 3
        /// with xpA 10 and xpB 2 gives 90.
        /// </summary>
        private static int GetXPForLevel(int level)
        {
            return (dataSource.xpA * Mathf.Pow(level, dataSource.xpB)).RoundToInt();
        }

        /// <summary>
	    /// Gets shard level for combined xp. The xp left over that does not complete
	    /// a further level is stored in remainderXp.
	    /// </summary>
        public static int GetLevelForCombinedXp(int totalXp, out int remainderXp)
        {
            // Walks up from level 1, subtracting each level's full requirement while enough xp
            // remains. On the example curve, 100 xp pays 15 for level 1 and 60 for level 2, which
            // leaves 25; that is short of 135, so the result is level 3 with remainder 25. Zero or
            // negative input returns level 1 and hands the input back as the remainder.
            int level = 1;
            while (totalXp > 0)
            {
                int levelXp = GetTotalXpForLevel(level);
                if (totalXp >= levelXp)
                {
                    totalXp = totalXp - levelXp;
                    level += 1;
                }
                else
                    break;
            }
            remainderXp = totalXp;

            return level;
        }

        /// <summary>
        /// Overload that discards the remainder.
        /// </summary>
        public static int GetLevelForCombinedXp(int totalXp)
        {
            int remainderXp;
            return GetLevelForCombinedXp(totalXp, out remainderXp);
        }

        /// <summary>
        /// Sums the requirements of levels 1 through level - 1, the xp needed to bring a fresh
        /// level 1 shard to this level. Level 1 or lower gives 0. On the example curve level 3
        /// gives 15 + 60 = 75, and GetLevelForCombinedXp(75) returns level 3 with remainder 0.
        /// </summary>
        public static int GetCombinedXpForLevel(int level)
        {
            int combinedXp = 0;

            for (int i = 1; i < level; i++)
            {
                combinedXp += GetTotalXpForLevel(i);
            }
            return combinedXp;
        }
    }
}
