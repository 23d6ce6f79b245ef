/*
 * Carries the items a celebration popup shows in order, plus callbacks the popup runs after its
 * fade-in and before its fade-out. One constructor takes the items directly and the other builds
 * them from loot.
 */
using System;
using System.Collections.Generic;
using Seltalio.data;

namespace Seltalio.UI
{
    public class CelebrationPayload
    {
        public readonly List<CelebrationItem> items;
        public bool shownOverPopup;
        public Action afterFadeIn;
        public Action beforeFadeOut;


        public CelebrationPayload(bool overPopup, Action postFadeInAction, Action preFadeOutAction, params CelebrationItem[] payloadItems)
        {
            // Copies the params array into a new list, so calling with no items gives an empty
            // list.
            items = new List<CelebrationItem>(payloadItems);

            shownOverPopup = overPopup;
            afterFadeIn = postFadeInAction;
            beforeFadeOut = preFadeOutAction;
        }


        public CelebrationPayload(bool overPopup, Action postFadeInAction, Action preFadeOutAction, List<Loot> lootItems)
        {
            items = new List<CelebrationItem>();
            foreach (var loot in lootItems)
            {
                // Experience rewards become XP items whose summary carries the reward amount as
                // gainedXP. Every other reward becomes a Loot item, and the loot order is kept.
                if (loot.reward.rewardType == RewardType.Experience)
                {
                    items.Add(CelebrationItem.XP(new CombatSummary(true) { gainedXP = loot.reward.amount}));
                }
                else
                {
                    items.Add(CelebrationItem.Loot(loot));
                }
            }
            shownOverPopup = overPopup;
            afterFadeIn = postFadeInAction;
            beforeFadeOut = preFadeOutAction;
        }
    }
}
