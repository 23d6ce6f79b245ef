
using Seltalio.data;

using System;

[Serializable]
public class HeroQuestEventArgs : QuestEventArgs 
{
	public enum HeroQuestEventAction {LevelUp, ReachLevel, GainLevel}

	/// <summary>
	/// Only LevelUp compares amount, and exactly; ReachLevel and GainLevel match on the action alone.
	/// </summary>
	public HeroQuestEventAction heroQuestEventAction;
	public int  amount;
	public HeroQuestEventArgs()
	{
	}
	public HeroQuestEventArgs(HeroQuestEventAction heroQuestEventAction, int amount)
	{
		this.heroQuestEventAction = heroQuestEventAction;
		this.amount = amount;
	}

	public override string eventAction
	{
		get
		{
			return heroQuestEventAction.ToString();
		}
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
		if(returnVal == 0 && other is HeroQuestEventArgs)
		{
			HeroQuestEventArgs otherComparer = (HeroQuestEventArgs)other;
			
			
			bool compareSuccess = this.heroQuestEventAction == otherComparer.heroQuestEventAction;
			bool amountSuccess = true;
			
			if(compareSuccess && heroQuestEventAction == HeroQuestEventAction.LevelUp)
			{
				// The level must match exactly. For example, 5 against 5 matches, but 5 against 6
				// fails.
				amountSuccess = this.amount == otherComparer.amount;
			}


			if(compareSuccess && amountSuccess)
			{
				returnVal = 0;
			}
			else
			{
				// A mismatch here returns 1, where the other event types return -1.
				returnVal = 1;
			}
		}
		
		return returnVal;
	}
}
