/*
 * Describes a reward of one shard of a fixed kind and level without creating a Shard object.
 * Equality and the display name depend only on those two fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seltalio.Common.Utility;
using UnityEngine;

namespace Seltalio.data
{
	[Serializable]
	public class ShardReward : Reward
	{
		public Shard.Kind shardKind;
		public int shardLevel;

		public ShardReward(Shard.Kind kind, int level)
		{
			rewardType = RewardType.Shard;
			amount = 1;
			shardKind = kind;
			shardLevel = level;
		}

		public override string displayName
		{
			get { return ShardData.GetLongName(shardKind); }
		}

		public override bool isCelebrated
		{
			get { return true; }
		}

		public override bool isShownInQuickLoot
		{
			get { return false; }
		}

		public override bool EqualsRewardType(Reward other)
		{
			ShardReward reward = other as ShardReward;
			if (reward != null)
			{
				return (shardKind == reward.shardKind && shardLevel == reward.shardLevel);
			}

			return false;
		}

	    /// <summary>
	    /// Create a shard with a random kind that is also unlocked
	    /// </summary>
	    public static ShardReward CreateRandomAllowedKinds(int level = 0)
	    {
	        List<Shard.Kind> allowedKinds = Shard.GetAllowedShardKinds();
	        // UnityEngine.Random.Range with int arguments excludes the upper bound, so any allowed
	        // kind can be picked. GetAllowedShardKinds never removes Life, so the list is not
	        // empty.
	        Shard.Kind randomKind =  allowedKinds[UnityEngine.Random.Range(0, allowedKinds.Count)];
	        // A level below 1, including the default 0, is replaced by a random level from
	        // KRandom.Range with bounds 1 and maxLevel + 1.
	        if (level < 1)
	        {
	            level = KRandom.Range(1, LevelCapData.dataSource.shards.maxLevel + 1);
	        }
	        return new ShardReward(randomKind, level);
	    }
	}
}
