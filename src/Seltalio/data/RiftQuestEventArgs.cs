namespace Seltalio.data
{
	using ZoneSystem.Spawn;

	using System;


	[Serializable]
	public class RiftQuestEventArgs : QuestEventArgs
	{
		public RiftQuestEventArgs()
		{
		}

		public enum RiftQuestEventAction {Close, Clear}
		public RiftQuestEventAction riftQuestEventAction;

		/// <summary>
		/// The default keeps rift non-null for parameterless instances. The getter below and the
		/// comparison both dereference it.
		/// </summary>
		public Rift rift = new Rift();

		public RiftQuestEventArgs(Rift rift, RiftQuestEventAction riftQuestEventAction)
		{
			this.rift = rift;
			this.riftQuestEventAction = riftQuestEventAction;
		}

		public override Location questEventLocation
		{
			get
			{
				return this.rift.location;
			}
		}
		
		public override string eventAction
		{
			get
			{
				return riftQuestEventAction.ToString();
			}
		}

		public override bool isCorrupted
		{
			get
			{
				return this.rift != null && this.rift.isCorrupted;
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
			if(returnVal == 0 && other is RiftQuestEventArgs)
			{
				RiftQuestEventArgs otherComparer = (RiftQuestEventArgs)other;
				
				
				// Both the rift and the action must match.
				bool compareSuccess = this.rift.Equals(otherComparer.rift);
				bool actionSuccess = this.riftQuestEventAction == otherComparer.riftQuestEventAction;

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
	
		protected override void DespawnTarget (SpawnPoint spawnPoint)
		{
			base.DespawnTarget (spawnPoint);
			if(this.questEventLocation is DungeonLocation)
			{
				return;
			}
			// Only corrupted rifts are reset.
			if(this.rift.isCorrupted)
			{
				RiftSpawnPoint riftSpawnPoint = spawnPoint as RiftSpawnPoint;
				if(riftSpawnPoint != null)
				{
					// Only rifts that are in use, still corrupted and unfinished lose their
					// corruption.
					if(riftSpawnPoint.inUse && riftSpawnPoint.rift.isCorrupted && !riftSpawnPoint.rift.finished)
					{
						riftSpawnPoint.rift.SetCorruption(false);
					}
				}
			}
		}
	}
}
