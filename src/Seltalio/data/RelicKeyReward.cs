using System;
using Seltalio.data.strings;

namespace Seltalio.data
{
	/// <summary>
	/// A key to the chest that holds the next relic; the keys of a chapter stretch are counted by
	/// the quest manager, so committing one changes no inventory.
	/// </summary>
	[Serializable]
	public class RelicKeyReward : Reward
	{
		public enum RelicKeyOrder
		{
			First,
			Second,
			Third
		}

		public RelicKeyOrder relicKeyOrder;

		public RelicKeyReward(RelicKeyOrder relicKeyOrder)
		{
			rewardType = RewardType.RelicKey;
			amount = 1;
			this.relicKeyOrder = relicKeyOrder;
		}

		public override string displayName
		{
			get
			{
				switch (relicKeyOrder)
				{
					case RelicKeyOrder.Second:
						return Strings.UI.Celebration_SubName_RelicKey_Second;
					case RelicKeyOrder.Third:
						return Strings.UI.Celebration_SubName_RelicKey_Third;
					default:
						return Strings.UI.Celebration_SubName_RelicKey_First;
				}
			}
		}

		public override bool isCelebrated
		{
			get { return true; }
		}

		public override bool isShownInQuickLoot
		{
			get { return false; }
		}
	}
}
