using Seltalio.data;

using System;
using System.Runtime.Serialization;

//Let's test the new system.  See how it goes.
[Serializable]
public class LocationQuestEventArgs : QuestEventArgs, IDeserializationCallback
{
	/// <summary>
	/// Neither useFromLocation nor fromLocation takes part in the comparison below.
	/// </summary>
	public bool useFromLocation;
	public enum LocationQuestEventAction {Travel, LeaveArea}
	public LocationQuestEventAction locationQuestEventAction;
	/// <summary>
	/// The default is anywhere. Whether anywhere matches other places depends on Location.Equals.
	/// </summary>
	public Location location = Location.anywhere;
	//This is used for the events which require the player to have been somewhere // SpecialTravel_general
	public Location fromLocation = Location.anywhere;

	public LocationQuestEventArgs(Location location, LocationQuestEventAction action)
	{
		this.location = location;
		this.locationQuestEventAction = action;
	}

	//This is what is called when the save file system requires a defaultless object of this type
	//when an old save file is loaded from the title screen, and we need t create an object to
	//read the saved data into.
	public LocationQuestEventArgs()
	{
	}

	public override Location questEventLocation
	{
		get
		{
			return location;
		}
	}
	
	public override string eventAction
	{
		get
		{
			return locationQuestEventAction.ToString();
		}
	}
	
	protected override int CompareToValues (QuestEventArgs other)
	{
		int returnVal = base.CompareToValues(other);
		//Play a bet on the idea that if I'm NULL
		//the base failed to compare as equal as well.
		//Thus if I'm here then assume the other isn't NULL
		//or other failure conditions.
		if(returnVal == 0 && other is LocationQuestEventArgs)
		{
			LocationQuestEventArgs otherComparer = (LocationQuestEventArgs)other;
			
			
			// This needs a non-null location on this side, which OnDeserialization guarantees
			// after a load.
			bool compareSuccess = this.location.Equals(otherComparer.location);
			bool actionSuccess = this.locationQuestEventAction == otherComparer.locationQuestEventAction;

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

	/// <summary>
	/// Fields missing from an old save come back null. They are replaced with a new Location, not
	/// with Location.anywhere.
	/// </summary>
	public void OnDeserialization (object sender)
	{
		if(location == null)
		{
			location = new Location();
		}
		if(fromLocation == null)
		{
			fromLocation = new Location();
		}
	}
}
