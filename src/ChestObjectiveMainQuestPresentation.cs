/*
 * Picks the chest-opening sprite, a translated title and progress text for main quest objectives
 * about chests, reading the first event args entry as ChestQuestEventArgs. The title depends on
 * the chest action and on whether the objective is chance based and offers a RelicKeyReward. In
 * that relic-key case progress is shown as a fixed 0 of 1 instead of real counts.
 */
using System;
using Seltalio.UI;
using Seltalio.data;
using Seltalio.data.strings;

[Serializable]
public class ChestObjectiveMainQuestPresentation : MainQuestObjectivePresentation
{
    #region MainQuestObjectivePresentation
    public override SpriteID GetForegroundImage()
    {
        return SpriteID.MainQuest_openChest;
    }

    protected override string GetComputedTitle()
    {
        // With no event args there is no chest to read, so the placeholder title at the end is
        // returned.
        if (questObjective.questEventArgs.Count > 0)
        {
            // The cast assumes the first entry is ChestQuestEventArgs; any other type throws
            // InvalidCastException.
            switch (((ChestQuestEventArgs)questObjective.questEventArgs[0]).chestQuestEventAction)
            {
                case ChestQuestEventArgs.ChestQuestEventAction.Open:
                    if (questObjective.chanceBased)
                    {
                        // A chance-based objective that can drop a relic key gets the find-key
                        // text with targetCount passed once; otherwise control falls through to
                        // the open-chest text.
                        if (questObjective.rewards.Exists(reward => reward.GetType() == typeof(RelicKeyReward)))
                        {
                            return Translate(StringKeys.QuestObjective.ChestObjective_FindKey,
                                ((ChestQuestEventArgs)
                                 questObjective.questEventArgs[0]).chest.corruptionState,
                                             questObjective.targetCount);
                        }
                    }
                    
                    // targetCount fills both the plural count and the first format argument; a
                    // corruptionState of 1 makes Translate use the _corrupted variant of the key.
                    return Translate(StringKeys.QuestObjective.ChestObjective_OpenChest,
                        ((ChestQuestEventArgs)
                         questObjective.questEventArgs[0]).chest.corruptionState,
                                     questObjective.targetCount,
                                     questObjective.targetCount);
                case ChestQuestEventArgs.ChestQuestEventAction.Locate:
                    return "[NOT SET]";
                default:
                    // Any action besides Open and Locate throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        return "[UNKNOWN TITLE]";
    }

    public override string GetProgressText(ProgressTemplate template = ProgressTemplate.ProgressBar)
    {
        if (questObjective.chanceBased)
        {
            if (questObjective.rewards.Exists(reward => reward.GetType() == typeof(RelicKeyReward)))
            {
                if (template == ProgressTemplate.Title)
                {
                    // The Title template gets no progress suffix, so a notification shows only the
                    // title.
                    return string.Empty;
                }
                
                string progressTemplate = GetProgressTemplate(template);
                // Progress is never read here, so the ProgressBar template always gives "0/1" for
                // a relic key hunt.
                return string.Format(progressTemplate, 0, 1);
            }
        }
        
        // Every other objective uses the inherited current/target formatting.
        return base.GetProgressText(template);
    }
    #endregion
}
