/*
 * Debug actions that add shards to the current hero and switch on fixed feature ids. AddShards
 * pushes a hard-coded set of Shard objects into Hero.shardManager. The three unlock methods pass
 * string ids to FeatureUnlockSystem, calling UnlockFeature on an id before UseFeature on that same
 * id, always with true as the second argument.
 */
using Seltalio.data;

[DebugModuleAttribute("Shards")]
public class ShardDebugScreen : UIDebugScreen
{
    /// <summary>
    /// Adds twelve shards, two for each of six kinds. Each kind gets one shard with 19 and one with
    /// 20 as the second constructor argument, and 0 as the third.
    /// </summary>
    public void AddShards()
    {
        Hero.shardManager.Add(new Shard(Shard.Kind.Might, 19, 0));
        Hero.shardManager.Add(new Shard(Shard.Kind.Might, 20, 0));
        Hero.shardManager.Add(new Shard(Shard.Kind.Life, 19, 0));
        Hero.shardManager.Add(new Shard(Shard.Kind.Life, 20, 0));
        Hero.shardManager.Add(new Shard(Shard.Kind.Rage, 19, 0));
        Hero.shardManager.Add(new Shard(Shard.Kind.Rage, 20, 0));
        Hero.shardManager.Add(new Shard(Shard.Kind.Stamina, 19, 0));
        Hero.shardManager.Add(new Shard(Shard.Kind.Stamina, 20, 0));
        Hero.shardManager.Add(new Shard(Shard.Kind.Wisdom, 19, 0));
        Hero.shardManager.Add(new Shard(Shard.Kind.Wisdom, 20, 0));
        Hero.shardManager.Add(new Shard(Shard.Kind.Chaos, 19, 0));
        Hero.shardManager.Add(new Shard(Shard.Kind.Chaos, 20, 0));
    }

    public void UnlockAllSlots()
    {
        // All ten ids are unlocked first, before any is used.
        FeatureUnlockSystem.UnlockFeature("421e832a-c622-4a22-ad26-5055bf920271", true);
        FeatureUnlockSystem.UnlockFeature("a9e892b4-2411-44ec-a8ae-c7fa803891db", true);
        FeatureUnlockSystem.UnlockFeature("dc2c3f71-9b30-4010-8745-ea2066666f78", true);
        FeatureUnlockSystem.UnlockFeature("596be992-4206-415d-96ac-d2132099da9b", true);
        FeatureUnlockSystem.UnlockFeature("27362cd5-4638-4715-b4ec-adc25b81011e", true);
        FeatureUnlockSystem.UnlockFeature("a1980405-4137-4fe6-8cfd-45dce117ce2e", true);
        FeatureUnlockSystem.UnlockFeature("572955b7-4136-42dd-9f36-28afc2add228", true);
        FeatureUnlockSystem.UnlockFeature("f8275916-c796-4b0d-92a2-f762bea414a3", true);
        FeatureUnlockSystem.UnlockFeature("d162bf90-9268-472d-8b27-054f6685da26", true);
        FeatureUnlockSystem.UnlockFeature("1281dfc7-fa47-4db2-b9e5-f899b8cae0ec", true);

        // Uses the same ten ids as the unlock list above, but the first unlocked id is used last.
        // When adding or removing an id, keep both lists in step.
        FeatureUnlockSystem.UseFeature("a9e892b4-2411-44ec-a8ae-c7fa803891db", true);
        FeatureUnlockSystem.UseFeature("dc2c3f71-9b30-4010-8745-ea2066666f78", true);
        FeatureUnlockSystem.UseFeature("596be992-4206-415d-96ac-d2132099da9b", true);
        FeatureUnlockSystem.UseFeature("27362cd5-4638-4715-b4ec-adc25b81011e", true);
        FeatureUnlockSystem.UseFeature("a1980405-4137-4fe6-8cfd-45dce117ce2e", true);
        FeatureUnlockSystem.UseFeature("572955b7-4136-42dd-9f36-28afc2add228", true);
        FeatureUnlockSystem.UseFeature("f8275916-c796-4b0d-92a2-f762bea414a3", true);
        FeatureUnlockSystem.UseFeature("d162bf90-9268-472d-8b27-054f6685da26", true);
        FeatureUnlockSystem.UseFeature("1281dfc7-fa47-4db2-b9e5-f899b8cae0ec", true);
        FeatureUnlockSystem.UseFeature("421e832a-c622-4a22-ad26-5055bf920271", true);
    }

    /// <summary>
    /// Unlocks and then uses a single id, the same two-step pattern as UnlockAllSlots.
    /// </summary>
    public void UnlockMinersMarket()
    {
        FeatureUnlockSystem.UnlockFeature("c3d98f34-4b41-471e-8547-e90415b07f0f", true);
        FeatureUnlockSystem.UseFeature("c3d98f34-4b41-471e-8547-e90415b07f0f", true);
    }

    /// <summary>
    /// Unlocks and then uses one id, in the same order as UnlockMinersMarket.
    /// </summary>
    public void UnlockShardEvolver()
    {
        FeatureUnlockSystem.UnlockFeature("9a27b00e-e07e-485e-9441-6d7653fd3abd", true);
        FeatureUnlockSystem.UseFeature("9a27b00e-e07e-485e-9441-6d7653fd3abd", true);
    }
}
