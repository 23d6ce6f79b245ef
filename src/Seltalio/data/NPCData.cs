/*
 * Keeps one shared NPC GameObject, built from the prefab under PATH, and places it according to
 * stored zone, position and rotation fields. LoadNpc runs per zone: in the stored zone it creates
 * or reactivates the NPC and puts it at the stored pose, and in any other zone it destroys it. The
 * other methods either find or create the same cached instance, or move it and update the stored
 * pose. Each assignment to npcPosition raises onNpcMove, and HideNPC raises it too.
 */
using Seltalio.Common.Extensions;
using UnityEngine;

namespace Seltalio.data
{
    public static class NPCData
    {
        #region VARIABLES

        /// <summary>
        /// Resources path of the NPC prefab; every creation branch in this class loads it.
        /// </summary>
        private const string PATH = "Prefabs/Npc";
        /// <summary>
        /// Cached instance used by all methods; null after LoadNpc destroys it, which makes the
        /// next caller find or create a new one.
        /// </summary>
        public static GameObject npc = null;
        /// <summary>
        /// Filled by animationComponent; once the NPC is destroyed, Unity's overloaded null check
        /// reports this as null, so the getter fetches it again.
        /// </summary>
        private static Animation _animationComponent;

        // Zone Id that NPC should be loaded in.
        public static Zone.ZoneId npcZoneId = Zone.ZoneId.InnerSanctum;

        /// <summary>
        /// Pose that LoadNpc applies; the setters below overwrite it.
        /// </summary>
        private static Vector3 _npcPosition = new Vector3(92.19f, 0f, -12.25f);

        public static Quaternion npcRotation = new Quaternion(0, 0.8647497f, 0, 0.5022032f);

        #endregion

        #region MESSAGES
        /// <summary>
        /// Occurs when NPC object position changes or the NPC is hidden.
        /// </summary>
        public static event System.Action onNpcMove;
        #endregion

        #region PROPERTIES
        public static Vector3 npcPosition
        {
            get
            {
                return _npcPosition;
            }
            set
            {
                _npcPosition = value;
                onNpcMove.SafeInvoke();
            }
        }

        /// <summary>
        /// Set only in LoadNpc: 1.5 units along the NPC's forward and 0.5 up, e.g. an NPC at the
        /// origin facing +Z gives (0, 0.5, 1.5).
        /// </summary>
        public static Vector3 npcPlayerSpawnPosition { get; private set; }

        /// <summary>
        /// Retrieve Animation component from the NPC game-object.
        /// Creates new NPC if necessary.
        /// </summary>
        private static Animation animationComponent
        {
            // May create the NPC through GetNpc; GetComponentInChildren also checks the root
            // object.
            get
            {
                if (_animationComponent == null)
                {
                    var npc = GetNpc();
                    _animationComponent = npc.GetComponentInChildren<Animation>();
                }
                return _animationComponent;
            }
        }

        #endregion
        #region FUNCTIONS
        public static void LoadNpc(Zone.ZoneId id)
        {
            if (id == npcZoneId)
            {
                if (npc == null)
                {
                    npc = Object.Instantiate(Resources.Load(PATH)) as GameObject;
                    // Named so that GameObject.Find("NPC") in GetNpc can locate it later.
                    npc.name = "NPC";
                }
                npc.SetActive(true);

                npc.transform.position = npcPosition;
                npc.transform.rotation = npcRotation;
                npcPlayerSpawnPosition = npc.transform.position + npc.transform.forward * 1.5f + Vector3.up * 0.5f;

            }
            else
            {
                if (npc != null)
                {
                    Object.Destroy(npc);
                    // Destroy is deferred, so the reference is cleared at once to keep later calls
                    // from reusing a dying object.
                    npc = null;
                }
            }
        }

        public static void SetNpcPosition(Zone.ZoneId zoneId, Vector3 position, Quaternion rotation)
        {
            // The zone is stored first so the check in LoadNpc matches and the NPC is shown; the
            // position assignment raises onNpcMove before the object moves.
            npcZoneId = zoneId;
            npcPosition = position;
            npcRotation = rotation;

            LoadNpc(zoneId);
        }

        /// <summary>
        /// Uses the cache, then an active scene object named "NPC", then a new instance; it neither
        /// activates nor moves the NPC.
        /// </summary>
        public static GameObject GetNpc()
        {
            if (npc == null)
            {
                npc = GameObject.Find("NPC");

                //Prevent quest startup NPCs from being used as dialog NPCs!
                if (npc != null && npc.CompareTag("CinematicObject"))
                    npc = null;
            }

            if (npc == null)
            {
                npc = Object.Instantiate(Resources.Load(PATH)) as GameObject;
                npc.name = "NPC";
            }

            return npc;
        }

        /// <summary>
        /// Always activates and moves the NPC and stores the pose; the prefab must carry an
        /// NpcController for the arrow call.
        /// </summary>
        public static GameObject GetNpcNow(Vector3 position, Quaternion rotation, bool showArrow = false)
        {
            if (npc == null)
            {
                npc = Object.Instantiate(Resources.Load(PATH)) as GameObject;
                npc.name = "NPC";
            }
            npc.SetActive(true);
            npcPosition = position;
            npcRotation = rotation;
            npc.transform.position = position;
            npc.transform.rotation = rotation;

            npc.GetComponent<NpcController>().ShowArrow(showArrow);

            return npc;
        }

        /// <summary>
        /// An existing NPC is returned unchanged and the arguments are ignored; only a newly
        /// created one gets the pose and arrow.
        /// </summary>
        public static GameObject GetNpcWithoutPosOveride(Vector3 position, Quaternion rotation, bool showArrow = false)
        {
            if (npc != null)
            {
                return npc;
            }
            npc = Object.Instantiate(Resources.Load(PATH)) as GameObject;
            npc.name = "NPC";
            npc.SetActive(true);
            npcPosition = position;
            npcRotation = rotation;
            npc.transform.position = position;
            npc.transform.rotation = rotation;

            npc.GetComponent<NpcController>().ShowArrow(showArrow);

            return npc;
        }

        public static void SetNpcRelativeToPlayer(Vector3 offset)
        {
            // The offset is in the player's local space: MultiplyVector applies rotation and scale
            // but not translation, so (0,0,2) puts the NPC two units in front of the player, and
            // the rotation faces it back toward the player.
            offset = Hero.ingameModel.transform.localToWorldMatrix.MultiplyVector(offset);
            Vector3 playerPos = Hero.ingameModel.transform.position;
            Vector3 npcPos = playerPos + offset;
            Quaternion rot = Quaternion.LookRotation(playerPos - npcPos, Vector3.up);

            npcPosition = npcPos;
            npcRotation = rot;

            if (npc == null)
            {
                npc = Object.Instantiate(Resources.Load(PATH)) as GameObject;
            }
            npc.SetActive(true);
            npc.transform.position = npcPos;
            npc.transform.rotation = rot;
        }

        /// <summary>
        /// Without lockAtPlayer, both the transform rotation and npcRotation keep their previous
        /// values.
        /// </summary>
        public static void SetNpcPosition(Vector3 position, bool lockAtPlayer = true)
        {
            Vector3 playerPos = Hero.ingameModel.transform.position;

            npcPosition = position;

            if (npc == null)
            {
                npc = Object.Instantiate(Resources.Load(PATH)) as GameObject;
            }
            npc.SetActive(true);
            npc.transform.position = position;
            if (lockAtPlayer)
            {
                Quaternion rot = Quaternion.LookRotation(playerPos - position, Vector3.up);
                npcRotation = rot;
                npc.transform.rotation = rot;
            }
        }

        /// <summary>
        /// Deactivates but keeps the reference so later calls reuse the instance; the event fires
        /// even when no NPC exists.
        /// </summary>
        public static void HideNPC()
        {
            if (npc)
                npc.SetActive(false);

            onNpcMove.SafeInvoke();
        }

        /// <summary>
        /// Checks only the cache, not the scene; a destroyed object counts as absent.
        /// </summary>
        public static bool NpcExist()
        {
            return npc != null;
        }

        public static void SetNpcState(NpcController.State state)
        {
            // Creates the NPC if needed before setting its state.
            var npc = GetNpc();
            var npcController = npc.GetComponent<NpcController>();
            npcController.SetState(state);
        }
        #endregion

    }
}
