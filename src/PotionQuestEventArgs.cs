
using Seltalio.data;

using System;

//Let's test the new system.  See how it goes.
[Serializable]
public class PotionQuestEventArgs : QuestEventArgs
{
	public enum PotionQuestEventAction {Use, Brew}
	/// <summary>
	/// The default is Brew, and the constructor always overrides it.
	/// </summary>
	public PotionQuestEventAction potionQuestEventAction = PotionQuestEventAction.Brew;

	public PotionQuestEventArgs(PotionQuestEventAction potionQuestEventAction)
	{
		this.potionQuestEventAction = potionQuestEventAction;
	}

	public override string eventAction
	{
		get
		{
			return potionQuestEventAction.ToString();
		}
	}
	protected override int CompareToValues (QuestEventArgs other)
	{
		int returnVal = base.CompareToValues(other);
		//Play a bet on the idea that if I'm NULL
		//the base failed to compare as equal as well.
		//Thus if I'm here then assume the other isn't NULL
		//or other failure conditions.
		if(returnVal == 0 && other is PotionQuestEventArgs)
		{
			PotionQuestEventArgs otherComparer = (PotionQuestEventArgs)other;
			
			// Only the action is compared; which potion was used or brewed plays no part.
			bool compareSuccess = this.potionQuestEventAction == otherComparer.potionQuestEventAction;

			if(compareSuccess)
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
