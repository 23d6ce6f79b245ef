
using Seltalio.data;

using System;

//Let's test the new system.  See how it goes.
[Serializable]
public class WaypointQuestEventArgs : QuestEventArgs 
{
	public enum WayPointQuestEventAction {Locate, Activate}
	public WayPointQuestEventAction wayPointQuestEventAction;
	/// <summary>
	/// The default keeps wayPoint non-null for parameterless instances, which the comparison relies
	/// on.
	/// </summary>
	public WayPoint wayPoint = new WayPoint();

	public WaypointQuestEventArgs()
	{
	}

	public WaypointQuestEventArgs(WayPoint wayPoint,WayPointQuestEventAction wayPointQuestEventAction)
	{
		this.wayPoint = wayPoint;
		this.wayPointQuestEventAction = wayPointQuestEventAction;
	}

	public override Location questEventLocation
	{
		get
		{
			// A null wayPoint yields a null location rather than throwing.
			return this.wayPoint == null ? null : this.wayPoint.location;
		}
	}

	public override string eventAction
	{
		get
		{
			return wayPointQuestEventAction.ToString();
		}
	}

	protected override int CompareToValues (QuestEventArgs other)
	{
		int returnVal = base.CompareToValues(other);
		//Play a bet on the idea that if I'm NULL
		//the base failed to compare as equal as well.
		//Thus if I'm here then assume the other isn't NULL
		//or other failure conditions.
		if(returnVal == 0 && other is WaypointQuestEventArgs)
		{
			WaypointQuestEventArgs otherComparer = (WaypointQuestEventArgs)other;
			
			
			// Equals is called on this.wayPoint, so it must be non-null.
			bool compareSuccess = this.wayPoint.Equals(otherComparer.wayPoint);
			bool actionSuccess = this.wayPointQuestEventAction == otherComparer.wayPointQuestEventAction;

			if(compareSuccess && actionSuccess)
			{
				returnVal = 0;
			}
			else
			{
				returnVal = -1;
			}
		}
		
		return returnVal;
	}
}
