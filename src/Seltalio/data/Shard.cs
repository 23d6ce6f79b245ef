#define DEBUG_LEVEL_1

using System;
using System.Collections.Generic;
using System.Linq;
using Seltalio.Common.Extensions;
using Seltalio.Common.Utility;
using Seltalio.data.strings;
using Seltalio.UI;
using UnityEngine;
using Random = System.Random;
using UnityEngine.Serialization;

namespace Seltalio.data
{
    /// <summary>
    /// Serializable so kind, level and current xp persist; the socket, highlight and equipped flags
    /// are NonSerialized and reset to defaults on load.
    /// </summary>
    [Serializable]
    public class Shard : IComparable
    {
        /// <summary>
        /// When in the evolve selector, if equippedInSocket equals true then 
        /// it cannot be highlighted or put into the other evolve sockets
        /// </summary>
        [NonSerialized]
        private bool _equippedInSocket;

        /// <summary> 
        /// The kind of shard 
        /// </summary>
        [SerializeField]
        private Kind _kind;

        /// <summary> The socket that this shard is going into during an evolution to be consumed</summary>
        [NonSerialized]
        private EvolveSocket _evolveSocket = EvolveSocket.None;

        /// <summary> 
        /// If true, this shard will appear with a highlight under it during an evolution
        /// </summary>
        [NonSerialized]
        private bool _highlightedInSelector;

        [SerializeField]
        private int _level;

        /// <summary> 
        /// The current amount of xp this shard has towards the total xp needed to level
        /// </summary>
        [SerializeField]
        private int _currentXp;

        /// <summary>
        /// An empty Shard object
        /// </summary>
        public static Shard defaultShard = new Shard(Kind.Any,1);

        public enum Kind
        {
            None = 0,
            Life = 1,
            Might = 2,
            Stamina = 3,
            Rage = 4,
            Wisdom = 5,
            Chaos = 6,
            Any = 7
        }

        public enum ShardSocketType
        {
            None = 0,
            Heroic = 1,
            Potion = 2,
            Wrath = 3,
        }

        public enum EvolveSocket
        {
            None = 0,
            Master = 1,
            Feed1 = 2,
            Feed2 = 3,
            Feed3 = 4,
        }
        
        /// <summary>
        /// Called when any of its properties are changed
        /// </summary>
        [field: NonSerialized]
        public event Action stateChanged;
        [field: NonSerialized]
        public event Action<Shard> onEvolved;
        
        /// <summary>
        /// Evolve selector order: shards already equipped in a socket come first, then the same
        /// socket-type, kind, level and xp order as CompareTo.
        /// </summary>
        public class ShardEvolverComparer : IComparer<Shard>
        {
            public ShardEvolverComparer()
            {
                
            }

            public int Compare(Shard x, Shard y)
            {
                // A null on either side returns 1 even when both are null or only x is null, so
                // the order is not symmetric for nulls.
                if (x == null || y == null)
                {
                    return 1;
                }
                              

int comparison = 0;

if (x.equippedInSocket && !y.equippedInSocket)
{
comparison = -1;
}

if (!x.equippedInSocket && y.equippedInSocket)
{
comparison = 1;
}

if(comparison != 0)
                {
return comparison; 
}

// Socket type and kind compare by their enum values, so reordering either enum changes the list
// order.
int slotComparison = x.relevantSocketType.CompareTo(y.relevantSocketType);
if (slotComparison != 0)
{
return slotComparison; 
}

int kindComparison = x.kind.CompareTo(y.kind);
if (kindComparison != 0)
{
return kindComparison;
}
                int levelComparison;
                int xLevel = x.level;
                    levelComparison = xLevel.CompareTo(y.level);
                if (levelComparison != 0)
                    //level comparison is reversed, this means that higher level shards will be at the beginning of the list 
                    return -1 * levelComparison;

                // Equal levels fall back to current xp, also highest first.
                return -1 * x.currentXp.CompareTo(y.currentXp);
            }
        }
        
        /// <summary>
        /// Return every unlocked shardKind in the game, except Any and None
        /// </summary>
        public static List<Kind> GetAllowedShardKinds()
        {
            // Builds the list from the enum so a new Kind is offered automatically unless it is
            // removed here.
            var allShardKinds = Enum.GetValues(typeof(Kind)).Cast<Kind>().ToList();
            allShardKinds.Remove(Kind.Any);
            allShardKinds.Remove(Kind.None);

            if (FeatureUnlockSystem.IsGameFeatureUnlocked("572955b7-4136-42dd-9f36-28afc2add228") == false)
            {
                allShardKinds.Remove(Kind.Might);
            }

            if (FeatureUnlockSystem.IsGameFeatureUnlocked("f8275916-c796-4b0d-92a2-f762bea414a3") == false)
            {
                allShardKinds.Remove(Kind.Rage);
            }

            if (FeatureUnlockSystem.IsGameFeatureUnlocked("1281dfc7-fa47-4db2-b9e5-f899b8cae0ec") == false)
            {
                allShardKinds.Remove(Kind.Stamina);
            }

            // Chaos and Wisdom are withheld together unless both of these features are unlocked,
            // and each also needs its own feature below.
            if (FeatureUnlockSystem.IsGameFeatureUnlocked("a9e892b4-2411-44ec-a8ae-c7fa803891db") == false ||
                FeatureUnlockSystem.IsGameFeatureUnlocked("9c369787-49dc-4ea9-91e8-625a5cab71fd") == false)
            {
                allShardKinds.Remove(Kind.Chaos);
                allShardKinds.Remove(Kind.Wisdom);
            }
            
            if( FeatureUnlockSystem.IsGameFeatureUnlocked("d162bf90-9268-472d-8b27-054f6685da26") == false)
            {
                allShardKinds.Remove(Kind.Wisdom);
            }

            if (FeatureUnlockSystem.IsGameFeatureUnlocked("27362cd5-4638-4715-b4ec-adc25b81011e") == false)
            {
                allShardKinds.Remove(Kind.Chaos);
            }
            // Can be empty if every kind is locked; callers pick a random element from it.
            return allShardKinds;
        }

        /// <summary>
        /// Create a shard with a random kind that is also unlocked
        /// </summary>
        private static Shard CreateRandomAllowedKind(int level = 0)
        {
            List<Kind> allowedKinds = GetAllowedShardKinds();
            Kind randomKind = allowedKinds.GetRandomElement();
            // Any level below 1, including the default 0, means a random level from 1 to the max
            // level inclusive; Range's upper bound is exclusive, hence the +1.
            if (level < 1)
            {
                level = KRandom.Range(1, LevelCapData.dataSource.shards.maxLevel + 1);
            }
            return new Shard(randomKind, level);
        }

        /// <summary>
        /// Create a shard with a random kind that is also unlocked, triangle weighting towards the lower level
        /// </summary>
        public static Shard CreateRandomAllowedKind(int minLevel, int maxLevel)
        {
            // Upper bound is exclusive, so +1 makes maxLevel reachable; the third argument puts
            // the peak of the weighting at minLevel.
            int level = KRandom.RangeTriangle(minLevel, maxLevel + 1, minLevel);
            return CreateRandomAllowedKind(level);
        }


        /// <summary>
        /// creates an exact copy of sourceShard
        /// </summary>
        public Shard(Shard sourceShard)
        {
            // The copy leaves equippedInSocket false and does not carry over event subscribers.
            highlightedInSelector = sourceShard.highlightedInSelector;
            kind = sourceShard.kind;
            level = sourceShard.level;
            currentXp = sourceShard.currentXp;
            evolveSocket = sourceShard.evolveSocket;
            
        }
        public Shard(Kind shardKind, int shardLevel, int shardXp = 0)
        {
            highlightedInSelector = false;
            kind = shardKind;
            // Level is assigned before xp because the currentXp setter checks xp against the total
            // for the current level.
            level = shardLevel;
            currentXp = shardXp;
            
        }

        /// <summary>
        /// Add xp to the current xp, level up if current xp is more than totalxp
        /// </summary>
        public void Empower(params Shard[] contributingShards)
        {
            // Only logs; the merge still goes ahead with the inconsistent xp.
            if (currentXp >= totalXp)
            {
                Log.Error("This shard at level {0} has {1} current xp but the total xp for its level is {2}"
                              .Populate(level, currentXp, totalXp));
            }

            int combinedContributionXp = 0;
            foreach (Shard contributer in contributingShards)
            {
                // Contribution depends only on each feeder's level, not on xp it had built up.
                combinedContributionXp += contributer.contributionXp;
            }
            
            //level up the shard until the xp from all shards has been consumed
            while (!IsMaxLevel() && combinedContributionXp >= remainingXpToNextLevel)
            {
                combinedContributionXp -= remainingXpToNextLevel;
                // Xp is cleared before level rises so the setter validates zero against the new
                // level.
                currentXp = 0;
                level += 1;
            }
            currentXp += combinedContributionXp;
                        
            // A shard at or above the cap keeps no partial xp.
            if (IsMaxLevel())
            {
                currentXp = 0;
            }



            // onEvolved is raised before stateChanged, so evolve listeners run first.
            onEvolved.SafeInvoke(this);
            stateChanged.SafeInvoke();
        }

        /// <summary>
        /// Removes shard from all attachment points i.e. wrath, heroic, potion and the evolution selector/destination
        /// </summary>
        public void RemoveFromAll()
        {
            // Writes the backing fields so stateChanged fires once at the end instead of once per
            // flag.
            _evolveSocket = EvolveSocket.None;
            _equippedInSocket = false;
            highlightedInSelector = false;
            stateChanged.SafeInvoke();
        }

        public override string ToString()
        {
            return
                "{0} shard at level {1} with {2} xp isEquippedInSlot:{3} in evolve socket {4}"
                    .Populate(kind, level, currentXp,
                              equippedInSocket, evolveSocket);
        }

        /// <summary>
        /// Get the short stat name string for the relevant kind
        /// </summary>
        public string GetStatEffectShortName()
        {
            // None and Any have no stat and fall through to an empty string.
            switch (kind)
            {
                case Kind.None:
                    break;
                case Kind.Life:
                    return Strings.Shard_effect_shortname_life;
                case Kind.Stamina:
                    return Strings.Shard_effect_shortname_stamina;
                case Kind.Might:
                    return Strings.Shard_effect_shortname_might;
                case Kind.Rage:
                    return Strings.Shard_effect_shortname_rage;
                case Kind.Chaos:
                    return Strings.Shard_effect_shortname_chaos;
                case Kind.Wisdom:
                    return Strings.Shard_effect_shortname_wisdom;
                case Kind.Any:
                    break;
            }
            return string.Empty;
        }

        public string longName
        {
            get
            {
                return ShardData.GetLongName(kind);
            }
        }

        public string shortName
        {
            get
            {
                return ShardData.GetShortName(kind);
            }
        }

        public string longDescription
        {
            get
            {
                return ShardData.GetLongDescription(kind);
            }
        }

        public string shortDescription
        {
            get
            {
                return ShardData.GetShortDescription(kind);
            }
        }

        public string effectValueDisplay
        {
            get
            {
                return GetEffectValueDisplay(level);
            }
        }

        /// <summary>
        /// Get the icon for this kind of shard
        /// </summary>
        public SpriteID icon
        {
            get
            {
                return ShardData.GetIcon(kind);
            }
        }

        /// <summary>
        /// Get the color for this kind of shard
        /// </summary>
        public Color lightColor
        {
            get
            {
                return ShardData.GetPrimaryColor(kind);
            }
        }

        /// <summary>
        /// Get the tier for the current level
        /// </summary>
        public int tier
        {
            get
            {
                return ShardData.GetTierForLevel(level);
            }
        }

        /// <summary>
        /// Get whether this shard is equipped in an equipment socket
        /// </summary>
        public bool equippedInSocket
        {
            get { return _equippedInSocket; }
            // Every set raises stateChanged, even when the value does not change.
            set
            {
                _equippedInSocket = value;
                stateChanged.SafeInvoke();
            }
        }

        /// <summary>
        /// Get whether this shard is addded to an evolve socket (i.e. Is a feeder shard)
        /// </summary>
        public bool equippedInEvolveSocket
        {
            get
            {
                return this.evolveSocket != Shard.EvolveSocket.None;
            }
        }

        /// <summary>
        /// Get or set the kind of shard
        /// </summary>
        public Kind kind
        {
            get { return _kind; }
            // Changing kind raises no stateChanged, unlike the socket and highlight setters.
            set
            {
                _kind = value;
            }
        }

        /// <summary>
        /// Get the relevant socket for this shards kind
        /// </summary>
        public ShardSocketType relevantSocketType
        {
            get
            {
                return ShardData.GetRelevantSocket(kind);
            }
        }

        /// <summary>
        /// Get or set the socket this shard is currently in (note: this function does not put the shard into the actual socket, its purely for storage)
        /// </summary>
        public EvolveSocket evolveSocket
        {
            get { return _evolveSocket; }
            set
            {
                _evolveSocket = value;
                stateChanged.SafeInvoke();
            }
        }

        /// <summary>
        /// Whether this shard should have the highlight/white box behind it (this functionality only exists in the evolution selector)
        /// </summary>
        public bool highlightedInSelector
        {
            get { return _highlightedInSelector; }
            set
            {
                _highlightedInSelector = value;
                stateChanged.SafeInvoke();
            }
        }

        /// <summary>
        /// Gets the max shard level from LevelCapData
        /// </summary>
        public static int MaxLevel()
        {
            return LevelCapData.dataSource.shards.maxLevel;
        }
        
        /// <summary>
        /// Whether this shard is max level (for evolution purposes)
        /// </summary>
        public bool IsMaxLevel()
        {
            // Uses >= so a shard levelled past the cap still counts as max level.
            return _level >= LevelCapData.dataSource.shards.maxLevel;
        }
        
        /// <summary>
        /// The level of this shard
        /// </summary>
        public int level
        {
            get
            {
                return _level;
            }
            private set
            {
                _level = value;
            }
        }

        /// <summary>
        /// Gets the stat value of this shard using its kind and level
        /// </summary>
        public float effectValue
        {
            get
            {
                return GetEffectValue(level);
            }
        }

        public float rawEffectValue
        {
            get
            {
                return GetRawEffectValue(level);
            }
        }

        private float GetEffectValue(int shardLevel)
        {
            return ShardData.GetEffectValue(kind, shardLevel);
        }

        private float GetRawEffectValue(int shardLevel)
        {
            return ShardData.GetRawEffectValue(kind, shardLevel);
        }

        /// <summary>
        /// Rage values are shown as a percentage, so e.g. a raw 0.125 displays as 13.
        /// </summary>
        public string GetEffectValueDisplay(int shardLevel)
        {
            float value = GetRawEffectValue(shardLevel);

            if (kind == Kind.Rage)
            {
                value = value * 100;
            }

            // Display rounds the raw value to a whole number, whereas effectValue uses Round on
            // the float.
            return value.RoundToInt().ToString();
        }

        /// <summary>
        /// Gets the string description of this shard's effect based on its kind and level
        /// </summary>
        public string effectDescription
        {
            get
            {
                switch (kind)
                {
                    case Kind.Life:
                        return "+{0} {1}".Populate(effectValueDisplay, Strings.Shard_effect_shortname_life);
                   case Kind.Might:
                        return "+{0} {1}".Populate(effectValueDisplay, Strings.Shard_effect_shortname_might);
                    case Kind.Stamina:
                        return "+{0} {1}".Populate(effectValueDisplay, Strings.Shard_effect_shortname_stamina);
                    case Kind.Wisdom:
                        return "+{0} {1}".Populate(effectValueDisplay, Strings.Shard_effect_shortname_wisdom);
                    case Kind.Rage:
                        // Rage is the only kind shown with a percent sign, matching the x100 in
                        // GetEffectValueDisplay.
                        return "+{0} % {1}".Populate(effectValueDisplay, Strings.Shard_effect_shortname_rage);
                    case Kind.Chaos:
                        return "+{0} {1}".Populate(effectValueDisplay, Strings.Shard_effect_shortname_chaos);
                    // None and Any reach here and produce an empty description.
                    default:
                        Log.Error("Unknown effect string for kind: " + kind);
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// The amount of xp this shard has gained towards its total xp
        /// </summary>
        public int currentXp
        {
            get
            {
                return _currentXp;
            }
            private set
            {
                _currentXp = value;
                // Only logs; the out-of-range value is still stored.
                if (currentXp >= totalXp)
                {
                    Log.Error("Created a level {0} shard with {1} current xp, but the total xp for this level is {2}"
                                  .Populate(level, currentXp, totalXp));
                }
            }
        }

        /// <summary>
        /// The total amount of xp this shard needs to go to the next level
        /// </summary>
        public int totalXp
        {
            get
            {
                return ShardData.GetTotalXpForLevel(level);
            }
        }

        /// <summary>
        /// The amount of xp left until this shard is a level higher
        /// </summary>
        public int remainingXpToNextLevel
        {
            get
            {
                return totalXp - currentXp;
            }
        }

        /// <summary>
        /// The amount of xp given by this shard when used as an evolve material (in an empty evolve socket)
        /// </summary>
        public int contributionXp
        {
            get
            {
                return ShardData.GetXpContributionForLevel(level);
            }
        }

        /// <summary>
        /// The total amount of xp for this shard = the curXP in this shard + the sum of the total XP for all previous levels
        /// </summary>
        public int combinedXp
        {
            get
            {
                // Example: a level 3 shard with 5 xp has the totals for levels 1 and 2 plus 5.
                return ShardData.GetCombinedXpForLevel(level) + currentXp;
            }
        }


        /// <summary>
        /// If obj is null, greater than 0
        /// Sorts by socket type and kind, then from highest level and xp to lowest
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }

            Shard shard = obj as Shard;

            if (shard == null)
            {
                throw new ArgumentException("Object is not a shard");
            }

            int socketComparison = this.relevantSocketType.CompareTo(shard.relevantSocketType);
            if (socketComparison != 0)
            {
                return socketComparison;
            }

            int kindComparison = this.kind.CompareTo(shard.kind);
            if (kindComparison != 0)
            {
                return kindComparison;
            }

            int levelComparison = this.level.CompareTo(shard.level);
            if (levelComparison != 0)
                //level comparison is reversed, this means that higher level shards will be at the beginning of the list 
                return -1 * levelComparison;

            return -1 * this._currentXp.CompareTo(shard._currentXp);
        }
    }
}
