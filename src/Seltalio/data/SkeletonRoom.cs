/*
 * Holds and looks up the skeleton thrones of one room. On entry it collects the scene's
 * SkeletonThroneController objects whose regionId matches this room. It also adds those nested,
 * inactive ones included, under the incompleteRoom of matching ThroneRoomController objects. While
 * the main quest is on a RelicObjective, entry calls NPCData.GetNpcNow at the anchor of the throne
 * whose skeletonId matches the quest. GetRelicPieceGo reads only the cached list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Seltalio.data
{
    [System.Serializable]
    public class SkeletonRoom : Region
    {
        /// <summary>
        /// Replaced on each EnterArea; until the room is entered it stays empty, so GetRelicPieceGo
        /// returns null.
        /// </summary>
        public List<SkeletonThroneController> skeletonThroneControllers = new List<SkeletonThroneController>();
        public bool isNotDestroyed = false;
        /// <summary>
        /// Leaves tribe at None, difficulty at Easy and both trailing flags false.
        /// </summary>
        public SkeletonRoom(string areaName, Color color, Zone.RegionId regionId)
            : base(areaName, color, EnemyData.Tribe.None, EnemyData.Difficulty.Easy, regionId, false, false)
        {
        }

        public SkeletonRoom(string areaName, Color color, EnemyData.Tribe residentTribe,
            EnemyData.Difficulty regionDifficulty, Zone.RegionId regionId)
            : base(areaName, color, residentTribe, regionDifficulty, regionId, false, false)
        {
        }

        public override void EnterArea()
        {
            List<ThroneRoomController> throneRoomControllers =
                 GameObject.FindObjectsOfType<ThroneRoomController>().Where(controller => controller.regionId == regionId).ToList();
            skeletonThroneControllers = GameObject.FindObjectsOfType<SkeletonThroneController>().Where(controller => controller.regionId == regionId).ToList();
            for (int i = 0; i < throneRoomControllers.Count; i++)
            {
                // The true argument includes inactive children, which FindObjectsOfType above does
                // not return; the Contains filter skips thrones already collected.
                skeletonThroneControllers.AddRange(throneRoomControllers[i].incompleteRoom.GetComponentsInChildren<SkeletonThroneController>(true)
                    .Where(controller => !skeletonThroneControllers.Contains(controller)).ToArray());
            }
            foreach (SkeletonThroneController skeletonController in skeletonThroneControllers)
            {
                if (Seltalio.data.Hero.questManager.mainQuest != null && Seltalio.data.Hero.questManager.mainQuest.currentObjective is Seltalio.data.RelicObjective
                    && skeletonController.skeletonId.Equals(Seltalio.data.Hero.questManager.mainQuest.skletonId))
                {
                    // Quaternion.Euler(Vector3.zero) is the identity rotation; this runs for each
                    // throne whose skeletonId equals the quest's skletonId.
                    NPCData.GetNpcNow(skeletonController.npcAnchor.transform.position, Quaternion.Euler(Vector3.zero), false);
                }
            }
        }

        public GameObject GetRelicPieceGo(Relic relic)
        {
            foreach (SkeletonThroneController controller in skeletonThroneControllers)
            {
                // The first matching throne wins.
                if (controller.skeletonId.Equals(relic.skeletonId))
                {
                    return controller.skeletonController.GetRelicPieceGo(relic);
                }
            }
            return null;
        }
    }
}
