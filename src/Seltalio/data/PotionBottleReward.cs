/*
 * Describes a one-bottle potion reward that is celebrated under the potion title and kept out of
 * quick loot; any other PotionBottleReward counts as the same reward type, whatever its amount.
 */
using System;
using Seltalio.Common.Extensions;
using Seltalio.UI;
using Seltalio.data;
using Seltalio.data.strings;

namespace Seltalio.data
{
  [Serializable]
  public class PotionBottleReward : Reward
  {
    public PotionBottleReward()
    {
      rewardType = RewardType.PotionBottle;
      amount = 1;
    }

    public override string displayName
    {
      get { return Strings.UI.Celebration_Title_Potion; }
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
      return other is PotionBottleReward;
    }
  }
}
