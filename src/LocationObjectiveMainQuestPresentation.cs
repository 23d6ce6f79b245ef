/*
 * Shows the portal sprite and a travel title that fills the zone display name of the objective's
 * location into LocationObjective_Travel with Populate, reading no event args.
 */
using System;
using Seltalio.Common.Extensions;
using Seltalio.UI;
using Seltalio.data;
using Seltalio.data.strings;

[Serializable]
public class LocationObjectiveMainQuestPresentation : MainQuestObjectivePresentation
{
    #region MainQuestObjectivePresentation
    public override SpriteID GetForegroundImage()
    {
        return SpriteID.MainQuest_portal;
    }

    protected override string GetComputedTitle()
    {
        return Strings.QuestObjective.LocationObjective_Travel.Populate(Zone.GetZoneDisplayName(questObjective.location.zoneId));
    }
    #endregion
}
