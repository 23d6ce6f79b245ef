/*
 * Builds the title and progress for a clear-dungeon objective from the DungeonQuestEventArgs in
 * its first event args entry and the objective's location, which is cast to DungeonLocation for
 * the dungeon size name. Progress shows live kill counts from the current dungeon of
 * GameController.world only while that dungeon matches the objective's event args. Elsewhere the
 * progress bar shows an outside-dungeon text naming the dungeon size, and the title template shows
 * nothing.
 */
using System;
using Seltalio.Common.Extensions;
using Seltalio.data.strings;

[Serializable]
public class DungeonObjectiveMainQuestPresentation : MainQuestObjectivePresentation
{
    #region MainQuestObjectivePresentation
    public override Seltalio.UI.SpriteID GetForegroundImage()
    {
        return Seltalio.UI.SpriteID.MainQuest_fightDemons;
    }

    protected override string GetComputedTitle()
    {
        // targetCount is passed as the count and again after the size name; this throws if
        // questEventArgs is empty or the location is not a DungeonLocation.
        return Translate(StringKeys.QuestObjective.DungeonObjective_ClearDungeon,
                         ((DungeonQuestEventArgs)questObjective.questEventArgs[0]).corruptionState,
                         questObjective.targetCount,
            Seltalio.data.DungeonData.GetDisplayNameForDungeonSize(((DungeonLocation)questObjective.location).dungeonSize),
                         questObjective.targetCount);
    }

    public override string GetProgressText(ProgressTemplate template = ProgressTemplate.ProgressBar)
    {
        string progressTemplate = GetProgressTemplate(template);
        string progress;
        // This switch sets the fallback used outside the target dungeon; an unknown template
        // throws here, before the dungeon check.
        switch (template)
        {
            case ProgressTemplate.ProgressBar:
                progress = Seltalio.data.strings.Strings.QuestObjective.DungeonObjective_ProgressBar_OutsideDungeon
                                .Populate(Seltalio.data.DungeonData.GetDisplayNameForDungeonSize(
                                    ((DungeonLocation)questObjective.location).dungeonSize));
                break;
            case ProgressTemplate.Title:
                progress = string.Empty;
                break;
            default:
                throw new ArgumentOutOfRangeException("template");
        }

        // Inside the target dungeon the fallback is replaced by kills over total, so 7 of 20
        // enemies gives "7/20" for ProgressBar and "(7/20)" for Title.
        if (IsInsideTargetDungeon())
        {            
            progress = string.Format(progressTemplate, 
                                     Seltalio.data.GameController.world.currentZone.currentDungeon.currentNumberOfEnemiesKilled,
                                     Seltalio.data.GameController.world.currentZone.currentDungeon.totalEnemyCount);
        }

        return progress;
    }
    #endregion

    private bool IsInsideTargetDungeon()
    {
        // The null check comes first so MatchesDungeonQuestEventArgs is never called when no
        // dungeon is loaded.
        return Seltalio.data.GameController.world.currentZone.currentDungeon != null &&
               Seltalio.data.GameController.world.currentZone.currentDungeon.MatchesDungeonQuestEventArgs(
                   (DungeonQuestEventArgs)questObjective.questEventArgs[0]);
    }
}
