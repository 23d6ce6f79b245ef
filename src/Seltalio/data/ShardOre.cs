/*
 * Defines one kind of shard ore: its resource costs, the level range of the shard it rolls and its
 * recharge length. GenerateShard passes the range to Shard.CreateRandomAllowedKind. The recharge
 * end time is kept in the player profile's data store under a key chosen by type, so ores of the
 * same type share one timer.
 */
using System;
using Seltalio.Common.Extensions;

namespace Seltalio.data
{
	[Serializable]
	public class ShardOre
	{
		public Type type = Type.Small;
		public string localizationKey = string.Empty;
		public int titaniteCost = 10;
		public int dragonscaleCost = 10;
		public int blackironCost = 10;
		public int minLevelShard = 1;
		public int maxLevelShard = 10;
		public float rechargeSeconds = 1800f;

		public enum Type
		{
			Small = 0,
			Medium = 1,
		}

		/// <summary>
		/// Small uses its own key, and the other type, Medium, uses the superior key.
		/// </summary>
		private DataKey ChooseDataKey()
		{
			if (type == Type.Small)
			{
				return DataKey.ShardOreEndUTC;
			}
			return DataKey.SuperiorShardOreEndUTC;
		}

		/// <summary>
		/// Generates a random unlocked shard with a level between minLevelShard and maxLevelShard,
		/// biased towards minLevelShard.
		/// </summary>
		public Shard GenerateShard()
		{
			return Shard.CreateRandomAllowedKind(minLevelShard, maxLevelShard);
        }

        private DateTime rechargetEndUTC
        {
	        get { return Hero.playerProfile.dataStore.GetValue<DateTime>(ChooseDataKey()); }
	        set { Hero.playerProfile.dataStore.SetValue(ChooseDataKey(), value); }
        }
        
        public void StartRechargeTimer()
		{
			// With the default 1800 seconds the end time is 30 minutes from now, and IsRecharging
			// stays true until that moment passes.
			rechargetEndUTC = DateTime.UtcNow + TimeSpan.FromSeconds(rechargeSeconds);
		}

		public bool IsRecharging()
		{
			return GetTimeToRecharge().TotalSeconds > 0;
		}

		public TimeSpan GetTimeToRecharge()
		{
			return rechargetEndUTC - DateTime.UtcNow;
		}
	}
}
