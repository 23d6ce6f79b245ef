/*
 * Drives dungeon objectives from the first configured event args, which give their location and
 * tribe. MakeObjectiveTargetsAvailable opens dungeon entrances in the current zone. For ClearArea
 * objectives while the hero is in the matching dungeon, notifications and progress come from that
 * dungeon's kill counters instead of the base count.
 */
using System;
using Seltalio.data;

[Serializable]
public class DungeonObjective : QuestObjective<DungeonQuestEventArgs>
{
	public override Location location
	{
		get { return ((DungeonQuestEventArgs) _questEventArgs[0]).location; }
	}

	public override EnemyData.Tribe tribe
	{
		get { return ((DungeonQuestEventArgs) _questEventArgs[0]).tribe; }
	}

	public override bool queuedLoot
	{
		get { return true; }
	}

	public override void MakeObjectiveTargetsAvailable()
	{
		if (!active)
		{
			return;
		}

		// Only the current zone is handled, and nothing happens if it has no dungeon spawn
		// manager.
		if (GameController.world.currentZone.dungeonSpawnManager != null)
		{
			// With random targets, one entrance is opened from the first config with no spawn
			// point. Otherwise one entrance is opened per remaining working args, at its
			// location's spawn point.
			if (hasRandomTargets)
			{
				DungeonQuestEventArgs dungeonQuestEventArgs = (DungeonQuestEventArgs)_questEventArgs[0];
				GameController.world.currentZone.dungeonSpawnManager.OpenEntranceForObjective(dungeonQuestEventArgs.location, dungeonQuestEventArgs.tribe, dungeonQuestEventArgs.corruptionState, dungeonQuestEventArgs);
			}
			else
			{
				foreach (QuestEventArgs questEventArgs in _workingEventArgs)
				{
					DungeonQuestEventArgs dungeonQuestEventArgs = (DungeonQuestEventArgs) questEventArgs;
					GameController.world.currentZone.dungeonSpawnManager.OpenEntranceForObjective(dungeonQuestEventArgs.location, dungeonQuestEventArgs.tribe, dungeonQuestEventArgs.corruptionState, dungeonQuestEventArgs, dungeonQuestEventArgs.location.spawnPointId);
				}
			}
		}
	}

	private bool IsInsideTargetDungeon()
	{
		return GameController.world.currentZone.currentDungeon != null && GameController.world.currentZone.currentDungeon.MatchesDungeonQuestEventArgs((DungeonQuestEventArgs)_questEventArgs[0]);
	}

	public override void ShowNotification()
	{
		if (((DungeonQuestEventArgs)_questEventArgs[0]).dungeonQuestEventAction == DungeonQuestEventArgs.DungeonQuestEventAction.ClearArea && IsInsideTargetDungeon())
		{
			int total = GameController.world.currentZone.currentDungeon.totalEnemyCount;
			int progress = GameController.world.currentZone.currentDungeon.currentNumberOfEnemiesKilled;

			// Shown only for dungeons with more than one enemy and only before the last kill: 2 of
			// 5 shows, while 5 of 5 or a single-enemy dungeon shows nothing.
			if (total > 1 && progress < total)
				UIController.instance.CreateObjectiveNotification(objectivePresentation.GetProgressNotificationText(), GetNotificationCategories(), objectivePresentation.GetSpriteForQuestType());
		}
		else
			base.ShowNotification();
	}
	
	public override int GetProgress(out int total)
	{
		if (((DungeonQuestEventArgs)_questEventArgs[0]).dungeonQuestEventAction == DungeonQuestEventArgs.DungeonQuestEventAction.ClearArea && IsInsideTargetDungeon())
		{
			// The dungeon counters are used only while the hero is inside; otherwise progress
			// comes from base.
			if (Hero.isInsideDungeon)
			{
				total = GameController.world.currentZone.currentDungeon.totalEnemyCount;
				return GameController.world.currentZone.currentDungeon.currentNumberOfEnemiesKilled;
			}
			else
			{
				return base.GetProgress(out total);
			}
		}
		return base.GetProgress(out total);
	}
}
