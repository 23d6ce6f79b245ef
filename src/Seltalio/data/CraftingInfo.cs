/*
 * Serializable cost curve that turns a level into an integer amount.
 */
using System;
using Seltalio.Common.Extensions;
using UnityEngine;

namespace Seltalio.data
{
    [Serializable]
    public class CraftingInfo
    {
        public float start    = 0f;
        public float increase = 0f;
        public float exponent = 0f;
        public int   roundTo  = 0;
        public int   costStart = 0;

        public CraftingInfo()
        { }

        /// <summary>
        /// Returns 0 while level is at or below costStart. Otherwise it computes start plus ((level
        /// - costStart) * increase) raised to exponent, then rounds with MRoundToInt(roundTo).
        /// Example: start 10, increase 2, exponent 2, costStart 1 and level 4 give 10 + 6^2 = 46
        /// before rounding.
        /// </summary>
        public int Calculate(int level)
        {
            if (level - costStart <= 0) { return 0; }

            float value = start + (Mathf.Max(level - costStart, 0) * increase).Pow(exponent);

            return value.MRoundToInt(roundTo);
        }
    }
}
