/*
 * Gives a title only for hero GainLevel objectives, built in code from the event args amount, so
 * an amount of 10 yields "Reach level 10"; any other action gets a placeholder.
 */
using System;

[Serializable]
public class HeroObjectiveMainQuestPresentation : MainQuestObjectivePresentation
{
    #region MainQuestObjectivePresentation
    protected override string GetComputedTitle()
    {
        if (((HeroQuestEventArgs)questObjective.questEventArgs[0])
                .heroQuestEventAction == HeroQuestEventArgs.HeroQuestEventAction.GainLevel)
        {
            return "Reach level " + ((HeroQuestEventArgs)questObjective.questEventArgs[0]).amount;
        }

        return "[String not defined]";
    }
    #endregion
}
