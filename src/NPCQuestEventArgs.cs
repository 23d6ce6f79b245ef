using Seltalio.data;

using System;

[Serializable]
public class NPCQuestEventArgs : QuestEventArgs 
{
	public Location location;
	public enum NPCQuestEventAction {Talk}
	public NPCQuestEventAction npcQuestEventAction;

	/// <summary>
	/// The location is stored here but not returned by questEventLocation. It is only used in the
	/// comparison.
	/// </summary>
	public NPCQuestEventArgs(Location location, NPCQuestEventAction npcQuestEventAction)
	{
		this.npcQuestEventAction = npcQuestEventAction;
		this.location = location;
	}

	public override string eventAction
	{
		get
		{
			return npcQuestEventAction.ToString();
		}
	}

	protected override int CompareToValues (QuestEventArgs other)
	{
		int returnVal = base.CompareToValues(other);
		//Play a bet on the idea that if I'm NULL
		//the base failed to compare as equal as well.
		//Thus if I'm here then assume the other isn't NULL
		//or other failure conditions.
		if(returnVal == 0 && other is NPCQuestEventArgs)
		{
			NPCQuestEventArgs otherComparer = (NPCQuestEventArgs)other;
			
			
			bool compareSuccess = this.npcQuestEventAction == otherComparer.npcQuestEventAction;
			// Equals is called on this.location, so it must be non-null.
			bool locationSuccess = this.location.Equals(otherComparer.location);

			if(compareSuccess && locationSuccess)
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
