using System.Collections.Generic;
using Seltalio.UI;
using UnityEngine;

namespace Seltalio.data
{
	/// <summary>
	/// Gold rewards imported from the balance sheet: per chapter for relics, per level tier for
	/// level-ups, and the fixed amounts of the earner (social and video) items.
	/// </summary>
	public class RewardData : ScriptableObject
	{
		/// <summary>
		/// One entry per chapter, in chapter order.
		/// </summary>
		public List<RelicInfo> skeletons = new List<RelicInfo>();

		/// <summary>
		/// Ordered by rising levelThreshold.
		/// </summary>
		public List<LevelTierInfo> levelTiers = new List<LevelTierInfo>();

		public int facebookSeltalio;
		public int facebookCC;
		public int twitterSeltalio;
		public int twitterCC;
		public int youtubeSeltalio;
		public int dailyVideo;

		private static RewardData _dataSource;

		public static RewardData dataSource
		{
			get
			{
				if (!_dataSource)
				{
					_dataSource = Resources.Load<RewardData>(Resource.GetResourcePath(Resource.REWARD_DATA, Resource.Type.Data));
				}
				return _dataSource;
			}
		}

		/// <summary>
		/// Gold for returning a relic in the zero-based chapter; chapters past the table use its
		/// last entry. 0 when the table is empty.
		/// </summary>
		public int GetRelicGoldReward(int chapter, bool isSkull)
		{
			if (skeletons.Count == 0)
			{
				return 0;
			}

			RelicInfo info = skeletons[Mathf.Clamp(chapter, 0, skeletons.Count - 1)];
			return isSkull ? info.skullValue : info.relicValue;
		}

		/// <summary>
		/// Gold for reaching the level: the first tier whose threshold the level does not exceed,
		/// or the last tier above every threshold. 0 when the table is empty.
		/// </summary>
		public int GetLevelupGoldReward(int level)
		{
			if (levelTiers.Count == 0)
			{
				return 0;
			}

			foreach (LevelTierInfo tier in levelTiers)
			{
				if (level <= tier.levelThreshold)
				{
					return tier.goldReward;
				}
			}
			return levelTiers[levelTiers.Count - 1].goldReward;
		}

		public void Save()
		{
		}
	}
}
