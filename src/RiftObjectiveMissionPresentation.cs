/*
 * Presents rift objectives. The title is localized only for closing rifts. For clearing rifts, the
 * progress text counts cleaned rifts against the rift spawn points of the current dungeon when
 * that dungeon matches the rift's location.
 */
using System;
using Seltalio.data;
using Seltalio.data.strings;
using Object = UnityEngine.Object;

[Serializable]
public class RiftObjectiveMissionPresentation : MissionQuestObjectivePresentation
{
	protected override string GetComputedTitle()
	{
		RiftQuestEventArgs riftQuestEventArgs = (RiftQuestEventArgs)questObjective.questEventArgs[0];
		if (riftQuestEventArgs.riftQuestEventAction == RiftQuestEventArgs.RiftQuestEventAction.Close)
		{
			return Translate( StringKeys.QuestObjective.RiftObjective_DestroyRift_mission, riftQuestEventArgs.rift.corruptionState, questObjective.targetCount, questObjective.targetCount );
		}

		return "[Rift objective]";
	}

	public override string GetProgressText( ProgressTemplate template = ProgressTemplate.ProgressBar )
	{
		RiftQuestEventArgs riftQuestEventArgs = (RiftQuestEventArgs)questObjective.questEventArgs[0];

		if ( riftQuestEventArgs.riftQuestEventAction == RiftQuestEventArgs.RiftQuestEventAction.Clear )
		{
			if (GameController.world.currentZone.currentDungeon != null )
			{
				// The rift location's spawnPointId is compared with the dungeon's dungeonId, along
				// with zone and region, to decide whether the player is in the rift's dungeon.
				if ( GameController.world.currentZone.currentDungeon.zoneId == riftQuestEventArgs.rift.location.zoneId && GameController.world.currentZone.currentDungeon.regionId == riftQuestEventArgs.rift.location.regionId && GameController.world.currentZone.currentDungeon.dungeonId == riftQuestEventArgs.rift.location.spawnPointId )
				{
					// The total is the number of rift spawn points in that dungeon. For example, 2
					// cleaned rifts out of 5 spawn points fills the template with 2 and 5.
					int totalRiftCount = GameController.world.currentZone.currentDungeon.riftSpawnManager.GetSpawnPoints().Count;
					string progressTemplate = GetProgressTemplate( template );
					// cleanedRifts is read by casting questObjective to RiftObjective, so this
					// path requires that type.
					return string.Format( progressTemplate, ( ( RiftObjective )this.questObjective ).cleanedRifts, totalRiftCount );
				}
			}
			else
			{
				// With no current dungeon, a clear objective shows empty progress for every
				// template.
				string returnValue = string.Empty;
				if ( template == ProgressTemplate.ProgressBar )
				{
					returnValue = string.Empty;
				}
				return returnValue;
			}
		}
		
		// Reached for non-clear actions and when the player is in a different dungeon.
		return base.GetProgressText( template );
	}
}
