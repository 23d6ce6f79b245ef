/*
 * A waypoint objective located at its waypoint. When active and in the waypoint's zone, it
 * activates the waypoint and clears its discovered flag, then runs the base logic. FakeComplete
 * also sets both waypoint flags to match the forced state.
 */
using System;
using Seltalio.data;

[Serializable]
public class WaypointObjective : QuestObjective<WaypointQuestEventArgs> {
    #region override methods
    public override Location location
    {
        get
        {
            return ((WaypointQuestEventArgs)_questEventArgs[0]).wayPoint.location;
        }
    }
    public override EnemyData.Tribe tribe
    {
        get
        {
            return EnemyData.Tribe.None;
        }
    }
    public override bool queuedLoot { get { return false; } }

    public override void MakeObjectiveTargetsAvailable()
    {
		if (active) {
            WaypointQuestEventArgs questArg = (WaypointQuestEventArgs)_questEventArgs[0];
            if (questArg.wayPointQuestEventAction == WaypointQuestEventArgs.WayPointQuestEventAction.Activate) {
                // The waypoint is looked up by name only, once the zone id matches; a name with no
                // waypoint is skipped.
                if (GameController.world.currentZone.zoneId == questArg.wayPoint.location.zoneId) {
                    WayPoint point = WayPointData.FindWaypointByName(questArg.wayPoint.name);
                    if (point != null) {
                        point.activated = true;
                        point.discovered = false;
                    } 
                }
            }
			base.MakeObjectiveTargetsAvailable ();
		}
	}

	public override void FakeComplete (bool isComplete)
    {
		base.FakeComplete (isComplete);

		WaypointQuestEventArgs questArg = (WaypointQuestEventArgs)_questEventArgs [0];
        // This lookup uses zone and name, and the result is used without a null check, so a
        // missing waypoint throws after the objective has already been marked.
        WayPoint point = WayPointData.FindWaypointByName(questArg.wayPoint.location.zoneId, questArg.wayPoint.name);
		point.activated = isComplete;
		point.discovered = isComplete;
	}
    #endregion
}
