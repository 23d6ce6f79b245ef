/*
 * Shows the waypoint sprite and a find-waypoint title that names the waypoint by the zone and name
 * in the first WaypointQuestEventArgs entry, filled in with Populate. An empty questEventArgs list
 * makes the index throw, and progress is inherited.
 */
using System;
using Seltalio.Common.Extensions;
using Seltalio.UI;
using Seltalio.data;
using Seltalio.data.strings;

[Serializable]
public class WaypointObjectiveMainQuestPresentation : MainQuestObjectivePresentation
{
    #region MainQuestObjectivePresentation
    public override SpriteID GetForegroundImage()
    {
        return SpriteID.MainQuest_waypoints;
    }

    protected override string GetComputedTitle()
    {
        WaypointQuestEventArgs args = ((WaypointQuestEventArgs)questObjective.questEventArgs[0]);
        
        return Strings.QuestObjective.WaypointObjective_FindWaypoint.Populate(WayPointData.GetDisplayName(args.questEventLocation.zoneId, 
                                                             args.wayPoint.name));
    }
    #endregion
}
