/*
 * Exposes chest balance values from the ChestBalanceSheetData asset, which is loaded from
 * Resources on first access and cached in a static field.
 */
using Seltalio.data;
using UnityEngine;

namespace Seltalio.data
{
    public static class ChestData
    {
        
        private static ChestBalanceSheetData _dataSource;
        public static ChestBalanceSheetData dataSource
        {
            get
            {
                // Unity's bool check is also false for a destroyed object, so the asset is loaded
                // again in that case.
                if (!_dataSource)
                {
                    _dataSource = Resources.Load<ChestBalanceSheetData>("Data/ChestBalanceSheetData");
                }
                return _dataSource;
            }
        }

        public static float guardianSpawnChance { get { return dataSource.guardianSpawnChance; } }
        
    }
}
