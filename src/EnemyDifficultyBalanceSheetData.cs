/*
 * Asset that stores per-region enemy level offsets (min, max, mean), which EnemyData.GetEnemyLevel
 * adds to the world level before it draws a random enemy level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemyDifficultyBalanceSheetData : ScriptableObject
{
    #region //// Variables

    public List<LevelRange> levelRanges = new List<LevelRange>();

    #endregion

    #region //// Public methods

    public void Save()
    {
    }

    public void Save(List<KeyValuePair<Seltalio.data.Zone.RegionId, int[]>> data)
    {
    }

    #endregion

    [Serializable]
    public class LevelRange
    {
        #region //// Variables

        /// <summary>
        /// GetEnemyLevel finds entries with List.Find on this field, so if two entries share a
        /// region, only the first one is used.
        /// </summary>
        public Seltalio.data.Zone.RegionId regionId;
        public int min;
        public int max;
        public int mean;

        #endregion
    }
}
