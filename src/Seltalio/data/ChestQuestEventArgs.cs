/*
 * Describes a quest event about a chest, either opening or locating it, so that quest matching and
 * target cleanup can work on chests. Location and corruption are read through the held chest.
 * CompareToValues adds chest and action equality to the base comparison. DespawnTarget strips the
 * visual cue from an unopened chest at a spawn point.
 */
using System;
using Seltalio.Common;
using ZoneSystem.Spawn;

namespace Seltalio.data
{
    [Serializable]
    public class ChestQuestEventArgs : QuestEventArgs
    {
        public ChestQuestEventArgs(Chest chest, ChestQuestEventAction chestQuestEventAction)
        {
            this.chest = chest;
            this.chestQuestEventAction = chestQuestEventAction;
        }

        /// <summary>
        /// Leaves chest null, so the location getter returns null, the setter does nothing and
        /// isCorrupted is false.
        /// </summary>
        public ChestQuestEventArgs() {}

        public Chest chest;
        public ChestQuestEventAction chestQuestEventAction;

        public enum ChestQuestEventAction
        {
            Open,
            Locate
        }

        public override Location questEventLocation
        {
            get { return chest != null ? chest.location : null; }
            set { if (chest != null) chest.location = value; }
        }

        public override string eventAction
        {
            get { return chestQuestEventAction.ToString(); }
        }

        public override bool isCorrupted
        {
            get { return chest != null && chest.isCorrupted; }
        }

        protected override int CompareToValues(QuestEventArgs other)
        {
            int val = base.CompareToValues(other);
            if (val == 0 && other is ChestQuestEventArgs)
            {
                ChestQuestEventArgs otherChestQuestEvent = (ChestQuestEventArgs)other;
                bool chestEqual = chest.Equals(otherChestQuestEvent.chest);
                bool equalMisc = chestQuestEventAction == otherChestQuestEvent.chestQuestEventAction;

                // Zero only when the base values, the chest and the action all match; the same
                // chest with Open against Locate gives -1.
                val = chestEqual && equalMisc != false ? 0 : -1;
            }
            return val;
        }

        protected override void DespawnTarget(SpawnPoint spawnPoint)
        {
            base.DespawnTarget(spawnPoint);
            ChestSpawnPoint chestSpawnPoint = spawnPoint as ChestSpawnPoint;
            if (chestSpawnPoint != null)
            {
                if (chestSpawnPoint.inUse && !chestSpawnPoint.chest.isOpened)
                {
                    chestSpawnPoint.chest.hasVisualCue = false;
                    if (chestSpawnPoint.chest.chestController)
                    {
                        chestSpawnPoint.chest.chestController.EnableVisualCue(false);
                    }
                    // Corruption is cleared only outside dungeons, and only when both this event's
                    // chest and the spawned chest are corrupted.
                    if (!(questEventLocation is DungeonLocation) && chest.corruptionState == InGameEntity.CORRUPTED && chestSpawnPoint.chest.corruptionState == InGameEntity.CORRUPTED)
                    {
                        chestSpawnPoint.chest.SetCorruption(false);
                    }
                }
            }
        }
    }
}
