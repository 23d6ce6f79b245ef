/*
 * Holds a min and max value and draws a value between them through KRandom.Range on each Roll
 * call.
 */
using UnityEngine;
using System;
using Seltalio.Common.Extensions;
using Seltalio.Common.Utility;
using Seltalio.Controllers;
using Seltalio.UI;


namespace Seltalio.data
{
    public class AttackStat
    {
        public float min;
        public float max;

        public AttackStat()
        {
        }

        public float Roll()
        {
            return KRandom.Range(min, max);
        }
    }
}
