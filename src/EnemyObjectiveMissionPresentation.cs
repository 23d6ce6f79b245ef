/*
 * Builds the title for an enemy objective from the first event-args entry. Kill objectives split
 * on whether the enemy has a unique ID. Ordinary enemies get a name built from tribe and type,
 * while unique enemies get their own name, plus a dungeon name when their location is a
 * DungeonLocation. Parry and attack objectives reuse tutorial strings.
 */
using System;
using Seltalio.data;
using Seltalio.data.strings;

[Serializable]
public class EnemyObjectiveMissionPresentation : MissionQuestObjectivePresentation
{
	protected override string GetComputedTitle()
	{
		// With no event-args the method returns the unknown-title text.
		if ( questObjective.questEventArgs.Count > 0 )
		{
			EnemyQuestEventArgs enemyQuestEventArgs = ( EnemyQuestEventArgs )questObjective.questEventArgs[0];

			if ( enemyQuestEventArgs.enemyQuestEventAction == EnemyQuestEventArgs.EnemyQuestEventAction.Kill )
			{
				if ( enemyQuestEventArgs.enemy.uniqueID == EnemyData.UniqueEnemyIdentifier.NotSet )
				{
					// targetCount is passed to Translate as a value and is also passed to
					// GetEnemyFullName alongside tribe and type.
					return Translate( StringKeys.QuestObjective.DefeatObjective_DefeatDemon_mission, enemyQuestEventArgs.enemy.corruptionState, questObjective.targetCount, EnemyData.GetEnemyFullName( enemyQuestEventArgs.enemy.tribe, enemyQuestEventArgs.enemy.type, questObjective.targetCount ), questObjective.targetCount );
				}
				else
				{
					// The area type starts as Zone and only the location check changes it to
					// Dungeon, so the default branch covers every non-dungeon location.
					Zone.AreaType questTargetType = Zone.AreaType.Zone;
					if ( enemyQuestEventArgs.enemy.location is DungeonLocation )
					{
						questTargetType = Zone.AreaType.Dungeon;
					}

					switch ( questTargetType )
					{
						case Zone.AreaType.Dungeon:
							DungeonLocation questTargetLocation = enemyQuestEventArgs.enemy.location as DungeonLocation;
							// The size falls back to DungeonSize.None if the cast yields null.
							DungeonData.DungeonSize questDungeonType = DungeonData.DungeonSize.None;
							if ( questTargetLocation != null )
							{
								questDungeonType = questTargetLocation.dungeonSize;
							}

							// The unique name is looked up with Tribe.Any and EnemyType.Any, so
							// only the unique ID selects it. The dungeon name comes from the
							// enemy's tribe and the dungeon size.
							return Translate( StringKeys.QuestObjective.DefeatObjective_DefeatUniqueInDungeon, 2, questObjective.targetCount, EnemyData.GetEnemyName( enemyQuestEventArgs.enemy.uniqueID, EnemyData.Tribe.Any, EnemyData.EnemyType.Any ), DungeonData.GetDisplayNameForTribe( enemyQuestEventArgs.enemy.tribe, questDungeonType, 1 ) );
						default:
							return Translate( StringKeys.QuestObjective.DefeatObjective_DefeatUnique, 2, questObjective.targetCount, EnemyData.GetEnemyName( enemyQuestEventArgs.enemy.uniqueID, EnemyData.Tribe.Any, EnemyData.EnemyType.Any ) );
					}
				}
			}
			else if ( enemyQuestEventArgs.enemyQuestEventAction == EnemyQuestEventArgs.EnemyQuestEventAction.Parry )
			{
				return Translate( StringKeys.Tutorial.Block, enemyQuestEventArgs.enemy.corruptionState, questObjective.targetCount );
			}
			else if ( enemyQuestEventArgs.enemyQuestEventAction == EnemyQuestEventArgs.EnemyQuestEventAction.Attack )
			{
				return Translate( StringKeys.Tutorial.Attack, enemyQuestEventArgs.enemy.corruptionState, questObjective.targetCount );
			}
		}

		// Also reached for an action other than kill, parry or attack.
		return "UNKNOWN TITLE";
	}
}
