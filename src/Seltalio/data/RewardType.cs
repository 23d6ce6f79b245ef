namespace Seltalio.data
{
	/// <summary>
	/// What a reward hands out; LootManager credits each kind in its own way.
	/// </summary>
	public enum RewardType
	{
		None,
		HardCurrency,
		Titanite,
		BlackIron,
		DragonScale,
		Experience,
		Health,
		Shard,
		ShardOre,
		PotionBottle,
		Relic,
		RelicKey,
		Feature,
		XpBoost
	}
}
