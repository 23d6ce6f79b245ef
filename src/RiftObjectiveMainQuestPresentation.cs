/*
 * Presents rift objectives from the RiftQuestEventArgs in the first event args entry, giving
 * closing a rift and clearing a dungeon's rifts different titles. For Clear objectives, progress
 * counts cleaned rifts against the rift spawn points of the current dungeon, but only when that
 * dungeon matches the rift's zone, region and spawn point. Outside any dungeon, Clear progress is
 * blank.
 */
using System;
using Seltalio.data;
using Seltalio.data.strings;

[Serializable]
public class RiftObjectiveMainQuestPresentation : MainQuestObjectivePresentation
{
    #region MainQuestObjectivePresentation
    protected override string GetComputedTitle()
    {
        RiftQuestEventArgs args = ((RiftQuestEventArgs)questObjective.questEventArgs[0]);
        switch (args.riftQuestEventAction)
        {
            case RiftQuestEventArgs.RiftQuestEventAction.Close:
            {
                // Close passes targetCount once as the count, with no extra format arguments.
                return Translate(StringKeys.QuestObjective.RiftObjective_DestroyRift,
                                 args.rift.corruptionState,
                                 questObjective.targetCount);
            }
            case RiftQuestEventArgs.RiftQuestEventAction.Clear:
            {                
                DungeonLocation dungeonLocation = args.rift.location as DungeonLocation;

                // A Clear rift whose location is not a DungeonLocation has no title string.
                if (dungeonLocation != null)
                {
                    // targetCount is both the count and the first format argument, followed by the
                    // dungeon display name for the location's size.
                    return Translate(StringKeys.QuestObjective.RiftObjective_RiftDungeon,
                                     args.rift.corruptionState,
                                     questObjective.targetCount,
                                     questObjective.targetCount,
                        DungeonData.GetDisplayNameForTribe(EnemyData.Tribe.None, dungeonLocation.dungeonSize, 1));
                }
                return "[Not defined]";
            }
        }

        // Reached for actions other than Close and Clear.
        return "[Rift objective]";
    }

    public override string GetProgressText(ProgressTemplate template = ProgressTemplate.ProgressBar)
    {
        RiftQuestEventArgs args = ((RiftQuestEventArgs)questObjective.questEventArgs[0]);
        
        if (args.riftQuestEventAction == RiftQuestEventArgs.RiftQuestEventAction.Clear)
        {
            // Clear objectives inside a different dungeon, and all Close objectives, fall through
            // to the inherited text at the end.
            if (GameController.world.currentZone.currentDungeon != null)
            {
                // Make sure that the rift belong to the dungeon we are currently inside.
                if (GameController.world.currentZone.currentDungeon.zoneId == args.rift.location.zoneId &&
                    GameController.world.currentZone.currentDungeon.regionId == args.rift.location.regionId &&
                    GameController.world.currentZone.currentDungeon.dungeonId == args.rift.location.spawnPointId)
                {
                    // The total is the number of rift spawn points in the current dungeon, and
                    // cleanedRifts is read after casting the objective to RiftObjective, so 2
                    // cleaned of 5 gives "2/5" or "(2/5)".
                    int total = GameController.world.currentZone.currentDungeon.riftSpawnManager.GetSpawnPoints().Count;
                
                    string progressTemplate = GetProgressTemplate(template);
                    return string.Format(progressTemplate, ((RiftObjective)questObjective).cleanedRifts, total);
                }
            }
            else
            {
                // Outside any dungeon both known templates give an empty string, and an unknown
                // one throws.
                switch (template)
                {
                    case ProgressTemplate.ProgressBar:
                        return string.Empty;
                    case ProgressTemplate.Title:
                        return string.Empty;
                    default:
                        throw new ArgumentOutOfRangeException("template");
                }
            }
        }
        
        return base.GetProgressText(template);
    }
    #endregion
}
