using System;
using Seltalio.data.strings;

namespace Seltalio.data
{
	/// <summary>
	/// The double XP shop item. The boost itself is the shop item's feature, unlocked when the item
	/// is granted, so committing this reward changes no inventory.
	/// </summary>
	[Serializable]
	public class XpBoostReward : Reward
	{
		public XpBoostReward()
		{
			rewardType = RewardType.XpBoost;
			amount = 1;
		}

		public override string displayName
		{
			get { return Strings.Shop.Shop_DoubleXP; }
		}

		public override bool isCelebrated
		{
			get { return false; }
		}

		public override bool isShownInQuickLoot
		{
			get { return false; }
		}
	}
}
