using UnityEngine;

using Seltalio.data;

using System;
using System.Linq;
using System.Runtime.Serialization;

using Seltalio.Common.Extensions;

[Serializable]
public class DungeonQuestEventArgs : QuestEventArgs
{
	public DungeonLocation location;
	public enum DungeonQuestEventAction {Clear, ClearArea}
	public DungeonQuestEventAction dungeonQuestEventAction;

	/// <summary>
	/// OptionalField lets saves written without this field still load.
	/// </summary>
	[OptionalField]
	public int corruptionState;

	/// <summary>
	/// This field is not saved. After a load no entrance is held, and DespawnTargets does nothing
	/// until SetTargetEntrance is called again.
	/// </summary>
	[NonSerialized]
	private DungeonEntrance _targetEntrance;


	#region TUTORIAL_HACK
	[OptionalField] // We've previously serialized this class before this property was here. Save file updater wasn't updated.
	//So we'll make the field optional.
	public EnemyData.Tribe tribe = EnemyData.Tribe.Any;
	#endregion

	public DungeonQuestEventArgs(DungeonLocation location, EnemyData.Tribe dungeonTribe, DungeonQuestEventAction dungeonQuestEventAction, int corruptionState)
	{
		this.location = location;
		tribe = dungeonTribe;
		this.dungeonQuestEventAction = dungeonQuestEventAction;
		this.corruptionState = corruptionState;
	}

	//This is what is called when the save file system requires a defaultless object of this type
	//when an old save file is loaded from the title screen, and we need t create an object to
	//read the saved data into.  This creates an instance and then transfers all the saved parameters
	//which didn't exist when the file was saved, and now do in newer versions.
	//Obviously this will need another update when the tribe variable is no longer needed.
	public DungeonQuestEventArgs()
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
			return dungeonQuestEventAction.ToString();
		}
	}

	/// <summary>
	/// Only state 1 counts as corrupted.
	/// </summary>
	public override bool isCorrupted
	{
		get
		{
			return corruptionState == InGameEntity.CORRUPTED;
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
		if(returnVal == 0 && other is DungeonQuestEventArgs)
		{
			DungeonQuestEventArgs otherComparer = (DungeonQuestEventArgs)other;
			
			
			bool compareSuccess = this.location.Equals(otherComparer.location);
			bool actionSuccess = this.dungeonQuestEventAction == otherComparer.dungeonQuestEventAction;
			// A corruptionState of 0 on this side accepts any state; any other value must match
			// exactly.
			bool corruptSuccess = this.corruptionState == otherComparer.corruptionState || corruptionState == 0;
			#region TUTORIAL_HACK
			/*
			 * WORST HACK. 
			 * Demon Dungeons & Wraith Dungeaons do not contain Mino tribe enemies.
			 * there for it is safe to equate to any.
			 * 
			 * 
			*/
			bool tribeSuccess = this.tribe == otherComparer.tribe || this.tribe == EnemyData.Tribe.Any;
			#endregion
			if(compareSuccess && actionSuccess && corruptSuccess && tribeSuccess)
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

	public void SetTargetEntrance(DungeonEntrance entrance)
	{
		_targetEntrance = entrance;
	}

	/// <summary>
	/// Base is not called, so registered spawn points are not despawned here. Only the entrance is
	/// released, once, and then cleared.
	/// </summary>
	public override void DespawnTargets()
	{
		if(_targetEntrance != null)
		{
			_targetEntrance.ReleaseFromObjective(this);
			_targetEntrance = null;
		}
	}
}
