using System;

namespace Seltalio.data
{
	/// <summary>
	/// A relic piece given to the hero, who carries it until it is delivered to its guardian.
	/// </summary>
	[Serializable]
	public class RelicReward : Reward
	{
		public string relicSkeletonId;
		public Relic.Piece relicPiece;

		/// <summary>
		/// The celebration shows the relic inside a chest that is opened first.
		/// </summary>
		public bool isInChest;

		public RelicReward(string relicSkeletonId, Relic.Piece relicPiece)
		{
			rewardType = RewardType.Relic;
			amount = 1;
			this.relicSkeletonId = relicSkeletonId;
			this.relicPiece = relicPiece;
		}

		public override string displayName
		{
			get { return Relic.GetDisplayName(relicSkeletonId, relicPiece); }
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
			RelicReward reward = other as RelicReward;
			return reward != null && reward.relicSkeletonId == relicSkeletonId && reward.relicPiece == relicPiece;
		}
	}
}
