/*
 * Holds per-zone spawn settings in a ScriptableObject asset that is loaded once from Resources and
 * shared through the static dataSource property. Each zone has a ZoneSpawnInfo with one
 * TypeSpawnInfo per spawn category, and each TypeSpawnInfo holds a minimum, an interval and a
 * maximum. GetZoneInfo maps a zone id to the matching zone entry of the loaded asset.
 */
namespace Seltalio.data {
    using JetBrains.Annotations;
    using Seltalio.UI;
    using UnityEngine;

    /// <summary>
    /// *** SpawnData ***
    /// *
    /// * Description:
    /// *       Class that holds all the data  of total spawns that
    /// *          can happen in any given level.
    /// **/

    public class SpawnData : ScriptableObject {
        /// <summary>
        /// Cached asset instance shared by all callers; it stays null until dataSource is first
        /// read.
        /// </summary>
        private static SpawnData _dataSource;

        public static SpawnData dataSource {
            get {
                // If the load finds no asset, the field stays null, so every later read tries the
                // load again.
                if (_dataSource == null) {
                    _dataSource = Resources.Load<SpawnData>(Resource.GetResourcePath("SpawnData", Resource.Type.Data));
                }

                return _dataSource;
            }
        }

        public ZoneSpawnInfo innerSanctumInfo;
        public ZoneSpawnInfo sanctumInfo;
        public ZoneSpawnInfo mountainInfo;
        public ZoneSpawnInfo forestInfo;
        public ZoneSpawnInfo swampInfo;

        [System.Serializable]
        [UsedImplicitly]
        public class ZoneSpawnInfo {
            public TypeSpawnInfo destructibleInfo;
            public TypeSpawnInfo healersInfo;
            public TypeSpawnInfo chestsInfo;
            public TypeSpawnInfo corpsesInfo;
            public TypeSpawnInfo dungeonInfo;
            public TypeSpawnInfo enemiesInfo;
            public TypeSpawnInfo riftsInfo;
        }

        [System.Serializable]
        public class TypeSpawnInfo {
            /// <summary>
            /// Defaults for new entries: minimum 0, interval 10, maximum 1.
            /// </summary>
            public int   spawnMin      = 0;
            public float spawnInterval = 10f;
            public int   spawnMax      = 1;
        }

        /// <summary>
        /// Any zone id not listed here falls through to null, so callers must handle a null result.
        /// </summary>
        public static ZoneSpawnInfo GetZoneInfo(Zone.ZoneId zoneId) {
            switch (zoneId) {
                case Zone.ZoneId.Mountain1:
                    return dataSource.mountainInfo;

                case Zone.ZoneId.Swamp1:
                    return dataSource.swampInfo;

                case Zone.ZoneId.Forest1:
                    return dataSource.forestInfo;

                case Zone.ZoneId.InnerSanctum:
                    return dataSource.innerSanctumInfo;

                case Zone.ZoneId.OuterSanctum:
                    return dataSource.sanctumInfo;
            }

            return null;
        }

        public void Save() {
        }
    }
}
