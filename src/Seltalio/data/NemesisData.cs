/*
 * Tracks one shared nemesis GameObject in the same way the NPC helper does: a stored zone,
 * position and rotation, plus LoadNpc, which shows the nemesis in that zone and destroys it in any
 * other zone. Finding it without the cache takes a fixed chain: an object named "Nemesis", then
 * the current zone's spawn points for a live enemy flagged isNemesis, then clones named after the
 * corrupted states. NemesisExists runs this chain and caches the result but never creates
 * anything, while GetNemesis can instantiate the prefab as a last step. Each assignment to
 * nemesisPosition raises onNemesisMove, and HideNPC raises it too.
 */
using Seltalio.Common.Extensions;
using UnityEngine;

namespace Seltalio.data
{
    public static class NemesisData
    {
        #region VARIABLES

        private const string PATH = "Prefabs/Nemesis";
        /// <summary>
        /// Shared cache written by every lookup and creator below, and cleared when LoadNpc
        /// destroys the object.
        /// </summary>
        public static GameObject nemesis = null;
        /// <summary>
        /// LoadNpc shows the nemesis only when its argument equals this zone.
        /// </summary>
        public static Zone.ZoneId nemesisZoneId = Zone.ZoneId.InnerSanctum;
        private static Vector3 _nemesisPosition = new Vector3(-19.83f, 0.1f, 17.4f);
        public static Quaternion nemesisRotation = new Quaternion(0, 0.8647497f, 0, 0.5022032f);

        #endregion

        #region MESSAGES
        /// <summary>
        /// Raised by the nemesisPosition setter and by HideNPC.
        /// </summary>
        public static event System.Action onNemesisMove;
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Each assignment raises onNemesisMove, even when the value is unchanged.
        /// </summary>
        public static Vector3 nemesisPosition
        {
            get
            {
                return _nemesisPosition;
            }
            set
            {
                _nemesisPosition = value;
                onNemesisMove.SafeInvoke();
            }
        }

        #endregion
        #region FUNCTIONS
        /// <summary>
        /// Same show-or-destroy rule as the NPC version, keyed on nemesisZoneId; no player spawn
        /// point is computed.
        /// </summary>
        public static void LoadNpc(Zone.ZoneId id)
        {
            if (id == nemesisZoneId)
            {
                if (nemesis == null)
                {
                    nemesis = Object.Instantiate(Resources.Load(PATH)) as GameObject;
                }
                nemesis.SetActive(true);

                nemesis.transform.position = nemesisPosition;
                nemesis.transform.rotation = nemesisRotation;
            }
            else
            {
                if (nemesis != null)
                {
                    Object.Destroy(nemesis);
                    // Destroy is deferred, so the reference is cleared now so that lookups don't
                    // return the dying object.
                    nemesis = null;
                }
            }
        }

        public static void SetNemesisPosition(Zone.ZoneId zoneId, Vector3 position, Quaternion rotation)
        {
            // The zone is stored before LoadNpc so the zone comparison matches and the nemesis is
            // shown at the new pose.
            nemesisZoneId = zoneId;
            nemesisPosition = position;
            nemesisRotation = rotation;

            LoadNpc(zoneId);
        }

        /// <summary>
        /// Has a side effect: a successful lookup is stored in nemesis, so a later GetNemesis
        /// returns the same object without searching again.
        /// </summary>
        public static bool NemesisExists()
        {
            if (nemesis == null)
            {
                nemesis = GameObject.Find("Nemesis");
            }

            if (nemesis == null)
            {
                // this is to handle in the case of if Nemesis is not in the current zone cached.
                // so find Nemesis gameObject from the zone
                ZoneSystem.Spawn.EnemySpawnPoint nemesisSpawnPoint = null;
                // Guarded against a zone without a spawn manager; GetNemesis makes the same lookup
                // with the same guard.
                if (GameController.world.currentZone.enemySpawnManager != null)
                {
                    var spawnPoints = GameController.world.currentZone.enemySpawnManager.GetSpawnPoints();
                    // Takes the first spawn point whose enemy is flagged isNemesis and still has a
                    // GameObject.
                    for (int i = 0; i < spawnPoints.Count; i++)
                    {
                        if (spawnPoints[i].enemy != null && spawnPoints[i].enemy.enemyGo != null && spawnPoints[i].enemy.isNemesis)
                        {
                            nemesisSpawnPoint = spawnPoints[i];
                            break;
                        }
                    }
                }

                if (nemesisSpawnPoint != null)
                {
                    nemesis = nemesisSpawnPoint.enemy.enemyGo;
                }

                if (nemesis == null)
                {
                    // The clone names are tried from state 0 up to state 3 and the first one found
                    // wins; GetNemesis tries them in reverse order.
                    nemesis = GameObject.Find("NemesisCorruptedState0(Clone)");
                }

                if (nemesis == null)
                {
                    nemesis = GameObject.Find("NemesisCorruptedState1(Clone)");
                }

                if (nemesis == null)
                {
                    nemesis = GameObject.Find("NemesisCorruptedState2(Clone)");
                }

                if (nemesis == null)
                {
                    nemesis = GameObject.Find("NemesisCorruptedState3(Clone)");
                }
            }
            // True when any step found an object; this method never instantiates.
            return nemesis != null;
        }

        /// <summary>
        /// Runs the same lookup chain as NemesisExists; with instantiateIfNull false it returns
        /// null when nothing is found.
        /// </summary>
        public static GameObject GetNemesis(bool instantiateIfNull = true)
        {
            //search quest NPC first, we want to mix NPC clones in inner sanctum.
            if (nemesis == null)
            {
                nemesis = GameObject.Find("Nemesis");
            }

            if (nemesis == null)
            {
                // this is to handle in the case of if Nemesis is not in the current zone cached.
                // so find Nemesis gameObject from the zone
                var spawnManager = GameController.world.currentZone.enemySpawnManager;
                // A zone without a spawn manager leaves spawnPoints null, and the loop condition
                // then skips the search.
                var spawnPoints = spawnManager != null ? spawnManager.GetSpawnPoints() : null;
                ZoneSystem.Spawn.EnemySpawnPoint nemesisSpawnPoint = null;
                for (int i = 0; spawnPoints != null && i < spawnPoints.Count; i++)
                {
                    if (spawnPoints[i].enemy != null && spawnPoints[i].enemy.enemyGo != null && spawnPoints[i].enemy.isNemesis)
                    {
                        nemesisSpawnPoint = spawnPoints[i];
                        break;
                    }
                }

                if (nemesisSpawnPoint != null)
                {
                    nemesis = nemesisSpawnPoint.enemy.enemyGo;
                }

                if (nemesis == null)
                {
                    // Here the highest corrupted state is tried first, so if several clones exist
                    // this method and NemesisExists can pick different ones, but only when the
                    // cache is empty.
                    nemesis = GameObject.Find("NemesisCorruptedState3(Clone)");
                }

                if (nemesis == null)
                {
                    nemesis = GameObject.Find("NemesisCorruptedState2(Clone)");
                }

                if (nemesis == null)
                {
                    nemesis = GameObject.Find("NemesisCorruptedState1(Clone)");
                }

                if (nemesis == null)
                {
                    nemesis = GameObject.Find("NemesisCorruptedState0(Clone)");
                }
            }

            if (instantiateIfNull && nemesis == null)
            {
                // A new instance is named "Nemesis" so that GameObject.Find("Nemesis") locates it
                // later.
                nemesis = Object.Instantiate(Resources.Load(PATH)) as GameObject;

                // The as-cast yields null when the result isn't a GameObject, so the rename is
                // guarded.
                if (nemesis != null)
                {
                    nemesis.name = "Nemesis";
                }
            }

            return nemesis;
        }

        /// <summary>
        /// Always activates and moves the nemesis and stores the pose, which raises onNemesisMove;
        /// it needs an NpcController on the object.
        /// </summary>
        public static GameObject GetNemesisNow(Vector3 position, Quaternion rotation, bool showArrow = false)
        {
            if (nemesis == null)
            {
                nemesis = Object.Instantiate(Resources.Load(PATH)) as GameObject;
            }
            nemesis.SetActive(true);
            nemesisPosition = position;
            nemesisRotation = rotation;
            nemesis.transform.position = position;
            nemesis.transform.rotation = rotation;

            nemesis.GetComponent<NpcController>().ShowArrow(showArrow);

            return nemesis;
        }

        public static void SetNemesisRelativeToPlayer(Vector3 offset)
        {
            // The offset is turned from the player's local space into world space without
            // translation, and the rotation faces the nemesis back toward the player.
            offset = Hero.ingameModel.transform.localToWorldMatrix.MultiplyVector(offset);
            Vector3 playerPos = Hero.ingameModel.transform.position;
            Vector3 npcPos = playerPos + offset;
            Quaternion rot = Quaternion.LookRotation(playerPos - npcPos, Vector3.up);

            nemesisPosition = npcPos;
            nemesisRotation = rot;

            if (nemesis == null)
            {
                nemesis = Object.Instantiate(Resources.Load(PATH)) as GameObject;
            }
            nemesis.SetActive(true);
            nemesis.transform.position = npcPos;
            nemesis.transform.rotation = rot;
        }

        /// <summary>
        /// Deactivates but keeps the reference so later calls reactivate the same object; the event
        /// fires even when there is none.
        /// </summary>
        public static void HideNPC()
        {
            if (nemesis)
                nemesis.SetActive(false);

            onNemesisMove.SafeInvoke();
        }

        #endregion
    }
}
