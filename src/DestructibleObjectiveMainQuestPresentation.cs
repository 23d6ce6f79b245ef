/*
 * Chooses the sprite, translated title and progress text for main quest objectives about
 * destructible objects, keyed on the type of the destructible in the first event args entry. Urns,
 * barrels and crates become search objectives when a RelicKeyReward is among the rewards, and then
 * use a search key. Corpses, healers and the remaining urn, barrel and crate cases map to destroy
 * or use texts, with corruptionState selecting the corrupted string variant. For chance-based
 * objectives with a relic key reward, progress is pinned to 0/1.
 */
using System;
using Seltalio.data;
using Seltalio.UI;
using Seltalio.data.strings;

[Serializable]
public class DestructibleObjectiveMainQuestPresentation : MainQuestObjectivePresentation
{
    #region MainQuestObjectivePresentation
    public override SpriteID GetForegroundImage()
    {
        // Unlike GetComputedTitle, this reads questEventArgs[0] without a count check, so an empty
        // list throws ArgumentOutOfRangeException.
        Destructible.DestructibleType type =
            ((DestructibleQuestEventArgs)questObjective.questEventArgs[0]).destructible.type;
        
        switch (type)
        {
            case Destructible.DestructibleType.Urn:
                return SpriteID.MainQuest_breakUrn;
            case Destructible.DestructibleType.Barrel:
                return SpriteID.MainQuest_breakBarrel;
            case Destructible.DestructibleType.Crate:
                return SpriteID.MainQuest_breakCrate;
            case Destructible.DestructibleType.Corpse:
                return SpriteID.MainQuest_freeSoul;
        }
            
        // Healer, Any and any other type have no dedicated sprite and get None.
        return SpriteID.None;
    }

    protected override string GetComputedTitle()
    {
        if (questObjective.questEventArgs.Count > 0)
        {
            DestructibleQuestEventArgs args = (DestructibleQuestEventArgs)questObjective.questEventArgs[0];
            // The cast assumes DestructibleQuestEventArgs; the cases below cast the same entry
            // again rather than using args.
            switch (args.destructible.type)
            {
                case Destructible.DestructibleType.Urn:
                {
                    // For urns, chanceBased decides between search and destroy; a chance-based urn
                    // without a relic key reward gets the placeholder title.
                    if (questObjective.chanceBased)
                    {
                        if (questObjective.rewards.Exists(reward => reward.GetType() == typeof(RelicKeyReward)))
                        {
                            return Translate(StringKeys.QuestObjective.SearchObjective_Urn,
                                ((DestructibleQuestEventArgs)
                                 questObjective.questEventArgs[0]).destructible.corruptionState,
                                             questObjective.targetCount);
                        }
                        
                        return "[UNKNOWN TITLE]";
                    }
                    
                    // targetCount fills both the plural count and the first format argument, so a
                    // target of 5 picks the plural form and shows 5.
                    return Translate(StringKeys.QuestObjective.DestroyObjective_DestroyUrn,
                        ((DestructibleQuestEventArgs)
                         questObjective.questEventArgs[0]).destructible.corruptionState,
                                     questObjective.targetCount,
                                     questObjective.targetCount);
                }
                case Destructible.DestructibleType.Corpse:
                {
                    // Corpses have no chance-based or relic-key variant.
                    return Translate(StringKeys.QuestObjective.DestroyObjective_DestroyCorpse,
                        ((DestructibleQuestEventArgs)
                         questObjective.questEventArgs[0]).destructible.corruptionState,
                                     questObjective.targetCount,
                                     questObjective.targetCount);
                }
                case Destructible.DestructibleType.Barrel:
                {
                    // Barrels follow the same rule as urns, including the placeholder for a
                    // chance-based barrel without a relic key reward.
                    if (questObjective.chanceBased)
                    {
                        if (questObjective.rewards.Exists(reward => reward.GetType() == typeof(RelicKeyReward)))
                        {
                            return Translate(StringKeys.QuestObjective.SearchObjective_Barrel,
                                ((DestructibleQuestEventArgs)
                                 questObjective.questEventArgs[0]).destructible.corruptionState,
                                             questObjective.targetCount);
                        }
                        
                        return "[UNKNOWN TITLE]";
                    }
                    
                    return Translate(StringKeys.QuestObjective.DestroyObjective_DestroyBarrel,
                        ((DestructibleQuestEventArgs)
                         questObjective.questEventArgs[0]).destructible.corruptionState,
                                     questObjective.targetCount,
                                     questObjective.targetCount);
                }
                case Destructible.DestructibleType.Crate:
                {
                    // Crates check only for a RelicKeyReward, not chanceBased, so a crate
                    // objective that is not chance based but has a relic key still gets the search
                    // title.
                    if (questObjective.rewards.Exists(reward => reward.GetType() == typeof(RelicKeyReward)))
                    {
                        // Translate appends the corrupted suffix only for a value of 1, so the
                        // literal 2 always selects the plain key.
                        return Translate(StringKeys.QuestObjective.SearchObjective_Crate,
                                         2,
                                         questObjective.targetCount);
                    }
                    
                    return Translate(StringKeys.QuestObjective.DestroyObjective_DestroyCrate,
                        ((DestructibleQuestEventArgs)
                         questObjective.questEventArgs[0]).destructible.corruptionState,
                                     questObjective.targetCount,
                                     questObjective.targetCount);
                }
                case Destructible.DestructibleType.Healer:
                {
                        return Translate(StringKeys.QuestObjective.DestroyObjective_UseHealer,
                            ((DestructibleQuestEventArgs)
                             questObjective.questEventArgs[0]).destructible.corruptionState,
                                         questObjective.targetCount,
                                         questObjective.targetCount);
                }
                case Destructible.DestructibleType.Any:
                {
                    // Built in code without translation; targetCount 3 gives "Destroy 3
                    // destructibles".
                    return "Destroy " + questObjective.targetCount + " destructibles";
                }
                default:
                    // Any type not listed above throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        // Reached only when there are no event args.
        return "[UNKNOWN TITLE]";
    }

    public override string GetProgressText(ProgressTemplate template = ProgressTemplate.ProgressBar)
    {
        if (questObjective.chanceBased)
        {
            if (questObjective.rewards.Exists(reward => reward.GetType() == typeof(RelicKeyReward)))
            {
                // The Title template yields an empty string, so the notification is just the
                // title.
                if (template == ProgressTemplate.Title)
                {
                    return string.Empty;
                }
                
                string progressTemplate = GetProgressTemplate(template);
                // Progress is not read; the ProgressBar template always yields "0/1".
                return string.Format(progressTemplate, 0, 1);
            }
        }
        
        // Objectives that are not chance based, or have no relic key reward, use the inherited
        // current/target text.
        return base.GetProgressText(template);
    }
    #endregion
}
