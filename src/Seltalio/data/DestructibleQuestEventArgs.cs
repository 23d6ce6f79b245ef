using UnityEngine;

namespace Seltalio.data
{
	using ZoneSystem;
	using ZoneSystem.Spawn;

	using System;

	//Let's test the new system.  See how it goes.
	[Serializable]
	public class DestructibleQuestEventArgs : QuestEventArgs
	{
		/// <summary>
		/// This is the identity used for matching. It must be non-null on this side when compared.
		/// </summary>
		public Destructible destructible;

		//Well not really used now, but it may in the future handle multiple destructibles at once.  Want that??
		public enum DestructibleQuestEventAction {Break}

		public DestructibleQuestEventAction destructibleQuestEventAction;

		public DestructibleQuestEventArgs(Destructible destructible, DestructibleQuestEventAction destructibleQuestEventAction)
		{
			this.destructible = destructible;
			this.destructibleQuestEventAction = destructibleQuestEventAction;
		}

		/// <summary>
		/// The setter writes through to the destructible. With no destructible the value is
		/// dropped, and the base null check is not applied.
		/// </summary>
		public override Location questEventLocation
		{
			get
			{
				return this.destructible == null ? null : this.destructible.location;
			}
			set
			{

				if(this.destructible != null)
				{
					this.destructible.location = value;
				}

			}
		}
		
		public override string eventAction
		{
			get
			{
				return destructibleQuestEventAction.ToString();
			}
		}

		public override bool isCorrupted
		{
			get
			{
				return this.destructible != null && this.destructible.isCorrupted;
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
			if(returnVal == 0 && other is DestructibleQuestEventArgs)
			{
				DestructibleQuestEventArgs otherComparer = (DestructibleQuestEventArgs)other;
				
				
				// Equals is called on this.destructible, so a null here throws.
				bool compareSuccess = this.destructible.Equals(otherComparer.destructible);
				bool actionSuccess = this.destructibleQuestEventAction == otherComparer.destructibleQuestEventAction;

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
		/// The base call unhooks onDespawn first, so the spawn point stops reporting back even when
		/// this method returns early.
		/// </summary>
		protected override void DespawnTarget (SpawnPoint spawnPoint)
		{
			base.DespawnTarget (spawnPoint);
			// Targets inside dungeons are left as they are.
			if(this.questEventLocation is DungeonLocation)
			{
				return;
			}
			DestructibleSpawnPoint destructibleSpawnPoint = spawnPoint as DestructibleSpawnPoint;
			if(destructibleSpawnPoint != null)
			{
				if(destructibleSpawnPoint.inUse)
				{
					// Destroyed destructibles are left alone. Live ones lose their corruption and
					// visual cue, and the controller is only updated when it exists.
					if(!destructibleSpawnPoint.destructible.destroyed)
					{
						if(destructibleSpawnPoint.destructible.isCorrupted)
						{
							destructibleSpawnPoint.destructible.SetCorruption(false);
						}
						if(destructibleSpawnPoint.destructible.hasVisualCue)
						{
							destructibleSpawnPoint.destructible.hasVisualCue = false;
							if(destructibleSpawnPoint.destructible.destructibleController)
							{
								destructibleSpawnPoint.destructible.destructibleController.EnableVisualCue(false);
							}
						}
					}
				}
			}
		}
	}
}
