/*
 * Holds references to a buy-flips button's background sprite, label and cost label.
 */
using Seltalio.data;
using Seltalio.data.strings;

using UnityEngine;

namespace Seltalio.UI
{
    public class BuyFlipsButtonHolder : MonoBehaviour
    {
        public UISprite backgroundSprite;
        public UILabel buyFlipLabel;
        public UILabel buyFlipCostLabel;
    }
}
