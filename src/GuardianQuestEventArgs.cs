using UnityEngine;

using Seltalio.data;

using System;

using Seltalio.Common.Extensions;

[Serializable]
public class GuardianQuestEventArgs : QuestEventArgs
{
	public enum GuardianQuestEventAction {Complete}

	public GuardianQuestEventAction guardianQuestEventAction;
	/// <summary>
	/// The id is compared with string Equals, so it must be non-null on this side.
	/// </summary>
	public string guardianId;

	public GuardianQuestEventArgs(GuardianQuestEventAction guardianQuestEventAction, string guardianId)
	{
		this.guardianQuestEventAction = guardianQuestEventAction;
		this.guardianId = guardianId;
	}

	//If I have been supplied an arg, I am something more refined
	//than the base object wildcard.
	protected override int CompareToValues (QuestEventArgs other)
	{
		int returnVal = base.CompareToValues(other);
		//Play a bet on the idea that if I'm NULL
		//the base failed to compare as equal as well.
		//Thus if I'm here then assume the other isn't NULL
		//or other failure conditions.
		if(returnVal == 0 && other is GuardianQuestEventArgs)
		{
			GuardianQuestEventArgs otherComparer = (GuardianQuestEventArgs)other;


			bool compareSuccess = this.guardianQuestEventAction == otherComparer.guardianQuestEventAction;
			// Both the action and the guardian id must match.
			bool locationSuccess = this.guardianId.Equals(otherComparer.guardianId);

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
