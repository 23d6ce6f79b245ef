/*
 * A shard objective that can be done anywhere and does not depend on location. Availability
 * depends on the first quest event arg's action: Evolve and Collect need the feature unlock tied
 * to the shard's kind, checked in IsShardTypeUnlocked, while Buy needs a separate feature unlock.
 * Any other action makes the objective unavailable.
 */
using System;
using Seltalio.Common;
using Seltalio.Common.Extensions;
using Seltalio.Controllers;
using Seltalio.data;

[Serializable]
public class ShardObjective : QuestObjective<ShardQuestEventArgs>{
    #region override methods
    public override Location location
    {
        get
        {
            return Location.anywhere;
        }
    }
    public override bool isLocationDependent {
        get {
            return false;
        }
    }
    public override EnemyData.Tribe tribe
    {
        get
        {
            return EnemyData.Tribe.None;
        }
    }
    public override bool queuedLoot { get { return false; } }

    public override bool IsObjectiveAvailable()
    {
        var available = false;
        // The direct cast throws if the first arg is some other type, and the null check only
        // covers a null entry; an empty list throws when indexed.
        var shardQuestArg = (ShardQuestEventArgs)_questEventArgs[0];
        if (shardQuestArg != null) {
            // Actions not listed leave available false, so the objective is reported unavailable.
            switch (shardQuestArg.shardQuestEventAction) {
                case ShardQuestEventArgs.ShardQuestEventAction.Evolve:
                    available = IsShardTypeUnlocked(shardQuestArg.shard.kind);
                    break;
                case ShardQuestEventArgs.ShardQuestEventAction.Collect:
                    available = IsShardTypeUnlocked(shardQuestArg.shard.kind);
                    break;
                case ShardQuestEventArgs.ShardQuestEventAction.Buy:
                    available = FeatureUnlockSystem.IsGameFeatureUnlocked("c3d98f34-4b41-471e-8547-e90415b07f0f");
                    break;
            }
        }
        // Base availability and the action-specific check must both hold.
        return base.IsObjectiveAvailable() && available;
    }

    /// <summary>
    /// Maps each shard kind to one game-feature unlock id. Any is true when at least one of those
    /// six features is unlocked; kinds not listed are treated as locked.
    /// </summary>
    bool IsShardTypeUnlocked(Shard.Kind shardKind)
    {
        switch (shardKind)
        {
            case Shard.Kind.Life:
                return FeatureUnlockSystem.IsGameFeatureUnlocked("a1980405-4137-4fe6-8cfd-45dce117ce2e");
            case Shard.Kind.Might:
                return FeatureUnlockSystem.IsGameFeatureUnlocked("572955b7-4136-42dd-9f36-28afc2add228");
            case Shard.Kind.Stamina:
                return FeatureUnlockSystem.IsGameFeatureUnlocked("1281dfc7-fa47-4db2-b9e5-f899b8cae0ec");
            case Shard.Kind.Rage:
                return FeatureUnlockSystem.IsGameFeatureUnlocked("f8275916-c796-4b0d-92a2-f762bea414a3");
            case Shard.Kind.Wisdom:
                return FeatureUnlockSystem.IsGameFeatureUnlocked("d162bf90-9268-472d-8b27-054f6685da26");
            case Shard.Kind.Chaos:
                return FeatureUnlockSystem.IsGameFeatureUnlocked("27362cd5-4638-4715-b4ec-adc25b81011e");
            case Shard.Kind.Any:
                return FeatureUnlockSystem.IsGameFeatureUnlocked("a1980405-4137-4fe6-8cfd-45dce117ce2e") ||
                       FeatureUnlockSystem.IsGameFeatureUnlocked("572955b7-4136-42dd-9f36-28afc2add228") ||
                       FeatureUnlockSystem.IsGameFeatureUnlocked("1281dfc7-fa47-4db2-b9e5-f899b8cae0ec") ||
                       FeatureUnlockSystem.IsGameFeatureUnlocked("f8275916-c796-4b0d-92a2-f762bea414a3") ||
                       FeatureUnlockSystem.IsGameFeatureUnlocked("d162bf90-9268-472d-8b27-054f6685da26") ||
                       FeatureUnlockSystem.IsGameFeatureUnlocked("27362cd5-4638-4715-b4ec-adc25b81011e");
            default:
                return false;
        }
    }


    #endregion
}
