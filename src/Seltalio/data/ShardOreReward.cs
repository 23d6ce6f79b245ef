/*
 * Wraps a ShardOre as a single reward whose shard is rolled on first read and then cached. The
 * cache is not serialized, so a deserialized reward rolls a new shard on its next read.
 */
using System;
using Seltalio.data.strings;

namespace Seltalio.data
{
	[Serializable]
	public class ShardOreReward : Reward
	{
		ShardOre _package;
        [NonSerialized]
		Shard _shard;

		public ShardOreReward(ShardOre package)
		{
			_package = package;
			rewardType = RewardType.ShardOre;
			amount = 1;
		}

		public Shard shard
		{
			get { return _shard ?? (_shard = _package.GenerateShard()); }
		}

		public ShardOre.Type packageType
		{
			get { return _package.type; }
		}

		public override string displayName
		{
			get { return StringDB.Translate(_package.localizationKey); }
		}

		public override bool isCelebrated
		{
            // Shards are always a big deal
			get { return true; }
		}

		public override bool isShownInQuickLoot
		{
			get { return false; }
		}

		public override bool EqualsRewardType(Reward other)
		{
			ShardOreReward reward = other as ShardOreReward;
			// Compares the ore by reference, so rewards from the same ShardOre instance match
			// whatever shard each one rolled.
			return reward != null && _package == reward._package;
		}
	}
}
