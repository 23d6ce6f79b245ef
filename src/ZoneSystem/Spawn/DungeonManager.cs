/*
 * Provides a lazily found or created singleton with helpers that write dungeon point-of-interest
 * settings and toggle or read a dungeon's portal state. DungeonPOI holds those settings as public
 * fields. Enabled state is not stored on the POI. It is read from and written to the first
 * PortalToggleScript found among the POI's children.
 */
using Seltalio.data;
using UnityEngine;
using ZoneSystem.Portal;

namespace ZoneSystem.Spawn {
    public class DungeonManager:MonoBehaviour {
        // Singleton implementation
        private static DungeonManager _instance;
        /// <summary>
        /// Returns the cached instance if Unity still considers it alive. Otherwise it searches the
        /// scene, and if none is found it adds the component to a new GameObject, then caches the
        /// result.
        /// </summary>
        public static DungeonManager instance {
            get {
                DungeonManager manager = _instance;
                if(manager == null) {
                    manager = ((FindObjectOfType(typeof(DungeonManager)) as DungeonManager) ?? new GameObject().AddComponent<DungeonManager>());
                    _instance = manager;
                }
                return manager;
            }
        }

        void SetDungeonFile(DungeonPOI dPOI,string dungeonFileName) {
            dPOI.DungeonFile = dungeonFileName;
        }

        void SetDungeonSpecialName(DungeonPOI dPOI,string dungeonName) {
            dPOI.DungeonName = dungeonName;
        }

        void SetDungeonType(DungeonPOI dPOI,DungeonPOI.POIType type) {
            dPOI.DungeonType = type;
        }

        void SetDungeonCustomData(DungeonPOI dPOI,string customData) {
            dPOI.DungeonCustomData = customData;
        }

        /// <summary>
        /// A POI without a PortalToggleScript child is left unchanged.
        /// </summary>
        void SetDungeonEnabled(DungeonPOI dPOI,bool enable) {
            PortalToggleScript portalToggle = dPOI.gameObject.GetComponentInChildren<PortalToggleScript>();
            if(portalToggle != null) {
                portalToggle.PortalIsOn = enable; 
            }
        }

        bool IsDungeonEnabled(DungeonPOI dPOI) {
            PortalToggleScript portalToggle = dPOI.gameObject.GetComponentInChildren<PortalToggleScript>();
            // A POI without a toggle counts as disabled.
            return portalToggle != null && portalToggle.PortalIsOn;
        }
    }

    public class DungeonPOI:MonoBehaviour {
        public enum POIType {
            SmallDungeon = 0,
            MediumDungeon,
            BigDungeon,
            QuestDungeon,
        }

        public POIType DungeonType = POIType.SmallDungeon;
        public string DungeonFile = string.Empty;
        public string DungeonName = string.Empty;
        public string DungeonCustomData = string.Empty;
        /// <summary>
        /// Both level bounds default to 1.
        /// </summary>
        public int DungeonMinLevel = 1;
        public int DungeonMaxLevel = 1;
    }
}
