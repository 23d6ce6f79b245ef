using Seltalio.data;

using System;

[Serializable]
public class MaterialQuestEventArgs : QuestEventArgs
{
	public enum MaterialQuestEventAction { Collect,        Spend }
	public enum MaterialQuestEventActionSource {Any, ShardEvolving, PotionBrewing, Purchased }

	public MaterialQuestEventAction materialQuestEventAction;
	public MaterialQuestEventActionSource materialQuestEventActionSource;
	public MaterialReward.MaterialType materialType;
	public int                         amount;


	public MaterialQuestEventArgs()
	{
	}

	public MaterialQuestEventArgs(MaterialReward.MaterialType materialType, int amount, MaterialQuestEventAction materialQuestEventAction, MaterialQuestEventActionSource materialQuestEventActionSource = MaterialQuestEventActionSource.Any)
	{
		this.materialType = materialType;
		this.amount = amount;
		this.materialQuestEventAction = materialQuestEventAction;
		this.materialQuestEventActionSource = materialQuestEventActionSource;
	}

	public override string eventAction
	{
		get
		{
			return materialQuestEventAction.ToString();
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
		if(returnVal == 0 && other is MaterialQuestEventArgs)
		{
			MaterialQuestEventArgs otherComparer = (MaterialQuestEventArgs)other;
			
			
			// Material type Any on either side matches every type.
			bool materialTypeSuccess = this.materialType == otherComparer.materialType || this.materialType == MaterialReward.MaterialType.Any || otherComparer.materialType == MaterialReward.MaterialType.Any;
			// This amount must be at least the other's. For example, 10 against 5 matches, but 3
			// against 5 fails.
			bool amountSuccess = this.amount >= otherComparer.amount;
			bool actionSuccess = this.materialQuestEventAction == otherComparer.materialQuestEventAction;
			// Source Any acts as a wildcard only on this side.
			bool sourceSuccess = this.materialQuestEventActionSource == otherComparer.materialQuestEventActionSource || this.materialQuestEventActionSource == MaterialQuestEventActionSource.Any;
			
			if(materialTypeSuccess && amountSuccess && actionSuccess && sourceSuccess)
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
