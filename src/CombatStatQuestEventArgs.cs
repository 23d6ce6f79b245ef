using Seltalio.data;
using Seltalio.Controllers;
using UnityEngine;
using ZoneSystem;

using System;

/// <summary>
/// Combat statistic event. CompareTo returns 0 when this event and the other agree on action,
/// actionType and the extra tests below, and -1 when they don't.
/// </summary>
[Serializable]
public class CombatStatQuestEventArgs : QuestEventArgs
{
	/// <summary>
	/// Values carried in actionType for Wrath events. They are compared by plain equality, so each
	/// must stay distinct.
	/// </summary>
	public const int WRATH_STATE1 = 0; // not in wrath
	public const int WRATH_STATE2 = 1; // in wrath, but no charges
	public const int WRATH_STATE3 = 2; // 10 charges
	public const int WRATH_STATE4 = 3; // 11-20 charges
	public const int WRATH_STATE5 = 4; // 21-30 charges

	/// <summary>
	/// Values carried in actionType for Block events. 0 is also WRATH_STATE1 and DAMAGE_NORMAL, so
	/// what actionType means depends on combatStatQuestEventAction.
	/// </summary>
	public const int BLOCK_TYPE1 = 0; //Parry
	public const int BLOCK_TYPE2 = 1; //Block

	/// <summary>
	/// Damage kinds for actionType. The comparison tests actionType with exact equality, so
	/// DAMAGE_ANY only matches another DAMAGE_ANY.
	/// </summary>
	public const int DAMAGE_NORMAL = 0;
	public const int DAMAGE_CRITICAL = 1;
	public const int DAMAGE_BONUS_CHAOSSHARD = 2;
	public const int DAMAGE_ANY = 3;

	public enum CombatStatQuestEventAction {Damage,  Block, Wrath, Kill, WrathXp}
	public int actionType;
	public float amount;
	public bool inWrathMode;
	/// <summary>
	/// Both Any and None skip the shard test below, so the shard requirement only applies to a real
	/// shard kind.
	/// </summary>
	public Seltalio.data.Shard.Kind equippedShardKind = Seltalio.data.Shard.Kind.Any;
	public bool shouldHaveShard;
	public CombatStatQuestEventAction combatStatQuestEventAction;

	public CombatStatQuestEventArgs()
	{}

	/// <summary>
	/// amount defaults to 0. With 0 on both sides the Damage amount test passes.
	/// </summary>
	public CombatStatQuestEventArgs(CombatStatQuestEventAction combatStatQuestEventAction, int actionType = DAMAGE_NORMAL, float amount = 0)
	{
		this.combatStatQuestEventAction = combatStatQuestEventAction;
		this.amount = amount;
		this.actionType = actionType;
	}

	public override string eventAction
	{
		get
		{
			return combatStatQuestEventAction.ToString();
		}
	}

	//If I have been supplied an arg, I am something more refined
	//than the base object wildcard.
	protected override int CompareToValues (QuestEventArgs other)
	{
		// The base returns 1 for a null other. The block below is then skipped, so null never
		// matches.
		int returnVal = base.CompareToValues(other);
		//Play a bet on the idea that if I'm NULL
		//the base failed to compare as equal as well.
		//Thus if I'm here then assume the other isn't NULL
		//or other failure conditions.
		if(returnVal == 0 && other is CombatStatQuestEventArgs)
		{
			CombatStatQuestEventArgs otherComparer = (CombatStatQuestEventArgs)other;

			bool compareSuccess = this.combatStatQuestEventAction == otherComparer.combatStatQuestEventAction;
			bool actionTypeSuccess = actionType == otherComparer.actionType;
			bool amountSuccess = true;

			bool shardSuccess = true;

			// Amount only counts for Damage. For example, this 25 against other 20 matches, but 15
			// against 20 fails.
			if(compareSuccess && combatStatQuestEventAction == CombatStatQuestEventAction.Damage)
			{
				amountSuccess = this.amount >= otherComparer.amount;
			}


			// shouldHaveShard and equippedShardKind are read from this instance only. The other
			// event's values are ignored.
			if(shouldHaveShard)
			{
				ShardManager shardManager = Hero.shardManager;

				//Explicitly check against Any as I use it as a wildcard (Seltalio.data.Shard.Kind.None => used by proper Shards, and represents the lack of a shard.
				//Also, we check the shard manager because the tutorial quests re-order the pieces to a completely different slot based on dependability.
				if(equippedShardKind != Seltalio.data.Shard.Kind.Any && equippedShardKind != Seltalio.data.Shard.Kind.None && shardManager != null)
				{
					//Hunting for the first shard equipped that satisfies the condition..
					//Although since I expect this event to only fire while playing
					//I do not expect there to be more than one shard equipped, 
					Shard heroicShard = shardManager.heroic;
					Shard potionShard = shardManager.potion;
					Shard wrathShard = shardManager.wrath;

					bool foundHeroic = false;
					bool foundPotion = false;
					bool foundWrath = false;


					if(heroicShard != null && heroicShard.kind == equippedShardKind)
					{
						foundHeroic = true;
					}
					
					if(potionShard != null && potionShard.kind == equippedShardKind)
					{
						foundPotion = true;
					}
					
					if(wrathShard != null && wrathShard.kind == equippedShardKind)
					{
						foundWrath = true;
					}
					
					// The kind may sit in any of the three slots (heroic, potion or wrath).
					shardSuccess = foundHeroic || foundPotion || foundWrath;

					//Safe guard against the fact shard.kind correcsponds directly with shardmanager's 3 possible shards.
					if(equippedShardKind == Seltalio.data.Shard.Kind.Any  && (heroicShard != null || potionShard != null || wrathShard != null))
					{
						shardSuccess = true;
					}
				}
			}

			bool wrathSuccess = true;

			// For a Kill in wrath mode, actionType is ignored. The result then depends on the live
			// wrath state when the comparison runs, not on stored values.
			if(compareSuccess && combatStatQuestEventAction == CombatStatQuestEventAction.Kill)
			{
				if(this.inWrathMode)
				{
					actionTypeSuccess = true;
					wrathSuccess = CombatManager.IsWrathActive();
				}
			}

			// Every test must pass. Any failure gives -1, never 1.
			if(compareSuccess && actionTypeSuccess && amountSuccess && wrathSuccess && shardSuccess)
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
