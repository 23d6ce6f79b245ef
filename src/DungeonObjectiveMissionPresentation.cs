/*
 * Presents a clear-the-dungeon objective. The title combines the corruption state from the first
 * event-args entry with the dungeon size from the objective's location, which must be a
 * DungeonLocation. Progress text shows live kill counts only while the player is inside the
 * matching dungeon.
 */
using System;
using Seltalio.data;
using Seltalio.data.strings;
using Object = UnityEngine.Object;

[Serializable]
public class DungeonObjectiveMissionPresentation : MissionQuestObjectivePresentation
{
	protected override string GetComputedTitle()
	{
		return Translate( StringKeys.QuestObjective.DungeonObjective_ClearDungeon, ( ( DungeonQuestEventArgs )questObjective.questEventArgs[0] ).corruptionState, questObjective.targetCount, DungeonData.GetDisplayNameForDungeonSize( ( ( DungeonLocation )questObjective.location ).dungeonSize ), questObjective.targetCount );
	}

	public override string GetProgressText( ProgressTemplate template = ProgressTemplate.ProgressBar )
	{
		string progressTemplate = GetProgressTemplate( template );

		string progressValue;
		// This switch runs before the dungeon check, so an unlisted template throws even when the
		// player is inside the target dungeon.
		switch ( template )
		{
			case ( ProgressTemplate.ProgressBar ):
				// Outside the target dungeon the progress bar shows a fixed 0/1 and the title
				// variant shows nothing.
				progressValue = "0/1";
				break;
			case ( ProgressTemplate.Title ):
				progressValue = string.Empty;
				break;
			default:
				throw new ArgumentOutOfRangeException( "template" );
		}

		// Inside the target dungeon the template is filled with the kills so far and the dungeon's
		// total enemy count, for example 7 and 20.
		return !IsInsideTargetDungeon() ? progressValue : string.Format( progressTemplate, GameController.world.currentZone.currentDungeon.currentNumberOfEnemiesKilled, GameController.world.currentZone.currentDungeon.totalEnemyCount );
	}

	private bool IsInsideTargetDungeon()
	{
		// The null check comes first, so MatchesDungeonQuestEventArgs is never called when the
		// current zone has no dungeon.
		return GameController.world.currentZone.currentDungeon != null && GameController.world.currentZone.currentDungeon.MatchesDungeonQuestEventArgs( ( DungeonQuestEventArgs )questObjective.questEventArgs[0] );
	}
}
