using Seltalio.data;

using System;

//Let's test the new system.  See how it goes.
[Serializable]
public class ShardQuestEventArgs : QuestEventArgs 
{
	public Shard shard;
	public enum ShardQuestEventAction {Evolve, Collect, Buy}
	public ShardQuestEventAction shardQuestEventAction;

	public ShardQuestEventArgs()
	{
	}

	public ShardQuestEventArgs(Shard shard, ShardQuestEventAction shardQuestEventAction)
	{
		this.shard = shard;
		this.shardQuestEventAction = shardQuestEventAction;
	}

	public override string eventAction
	{
		get
		{
			return shardQuestEventAction.ToString();
		}
	}

	protected override int CompareToValues (QuestEventArgs other)
	{
		int returnVal = base.CompareToValues(other);
		//Play a bet on the idea that if I'm NULL
		//the base failed to compare as equal as well.
		//Thus if I'm here then assume the other isn't NULL
		//or other failure conditions.
		if(returnVal == 0 && other is ShardQuestEventArgs)
		{
			ShardQuestEventArgs otherComparer = (ShardQuestEventArgs)other;
			
			
			// Both shards must be non-null, because their kinds are read directly.
			bool compareSuccess = this.shard.kind == otherComparer.shard.kind;
			
			// Kind Any on this side matches every kind.
			if(this.shard.kind == Shard.Kind.Any)
			{
				compareSuccess = true;
			}
			
			bool actionSuccess = this.shardQuestEventAction == otherComparer.shardQuestEventAction;
			// When the other event is a Buy and the actions match, the shard kind is ignored.
			if(otherComparer.shardQuestEventAction == ShardQuestEventAction.Buy)
			{
				if(actionSuccess)
				{
					compareSuccess = true;
				}
			}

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
