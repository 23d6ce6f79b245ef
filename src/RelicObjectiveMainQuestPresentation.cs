/*
 * Presents relic objectives with the tower background and no foreground sprite, and names the
 * relic in the title by the skeletonId and piece from the first RelicQuestEventArgs entry. Its
 * location text is only the zone display name, without any region text.
 */
using System;
using Seltalio.Common.Extensions;
using Seltalio.UI;
using Seltalio.data;
using Seltalio.data.strings;

[Serializable]
public class RelicObjectiveMainQuestPresentation : MainQuestObjectivePresentation
{
    #region MainQuestObjectivePresentation
    public override string targetLocation
    {
        get { return Zone.GetZoneDisplayName(questObjective.location.zoneId); }
    }

    protected override string GetComputedTitle()
    {
        // With no event args there is no relic to name, so the placeholder title is returned.
        if (questObjective.questEventArgs.Count > 0)
        {
            return Strings.QuestObjective.RelicObjective_Title.Populate(
                Relic.GetDisplayName(((RelicQuestEventArgs)questObjective.questEventArgs[0]).relic.skeletonId,
                    ((RelicQuestEventArgs)questObjective.questEventArgs[0]).relic.piece));
        }

        return "[UNKNOWN TITLE]";
    }

    public override SpriteID GetBackgroundImage()
    {
        return SpriteID.MainQuest_tower_background;
    }

    public override SpriteID GetForegroundImage()
    {
        return SpriteID.None;
    }
    #endregion
}
