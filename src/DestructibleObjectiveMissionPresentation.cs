/*
 * Builds titles and progress text for objectives about destructible objects such as urns, barrels,
 * crates, corpses and healers. The title is chosen by the destructible type of the first
 * event-args entry. For urns and barrels it also depends on whether the objective is chance-based.
 * A RelicKeyReward among the rewards switches urns, barrels and crates to a search-style title.
 * Progress text shows a fixed 0 of 1 for a chance-based objective with that reward and defers to
 * the base class otherwise.
 */
using System;
using Seltalio.data;
using Seltalio.data.strings;
using Object = UnityEngine.Object;

[Serializable]
public class DestructibleObjectiveMissionPresentation : MissionQuestObjectivePresentation
{
	protected override string GetComputedTitle()
	{
		// An empty event-args list skips the lookup and returns the placeholder at the end instead
		// of throwing.
		if ( questObjective.questEventArgs.Count > 0)
		{
			DestructibleQuestEventArgs destructibleQuestEventArgs = (DestructibleQuestEventArgs)questObjective.questEventArgs[0];
			Destructible.DestructibleType type = destructibleQuestEventArgs.destructible.type;

			switch ( type )
			{
				case (Destructible.DestructibleType.Urn):
					// A chance-based urn objective gets a title only when one of its rewards is
					// exactly a RelicKeyReward, because the GetType comparison does not match
					// subclasses.
					if ( questObjective.chanceBased )
					{
						if ( questObjective.rewards.Exists( ( reward =>  reward.GetType() == typeof( RelicKeyReward ) ) ) )
						{
							// Search titles pass targetCount once, while the destroy titles below
							// pass it twice.
							return Translate( StringKeys.QuestObjective.SearchObjective_Urn, destructibleQuestEventArgs.destructible.corruptionState, questObjective.targetCount );
						}

						return "[UNKNOWN TITLE]";
					}

					return Translate( StringKeys.QuestObjective.DestroyObjective_DestroyUrn, destructibleQuestEventArgs.destructible.corruptionState, questObjective.targetCount, questObjective.targetCount );
				case (Destructible.DestructibleType.Corpse):
					return Translate( StringKeys.QuestObjective.DestroyObjective_DestroyCorpse, 2, questObjective.targetCount, questObjective.targetCount );
				case (Destructible.DestructibleType.Barrel):
					if ( questObjective.chanceBased )
					{
						if ( questObjective.rewards.Exists( ( reward => reward.GetType() == typeof( RelicKeyReward ) ) ) )
						{
							return Translate( StringKeys.QuestObjective.SearchObjective_Barrel, destructibleQuestEventArgs.destructible.corruptionState, questObjective.targetCount );
						}

						return "[UNKNOWN TITLE]";
					}

					return Translate( StringKeys.QuestObjective.DestroyObjective_DestroyBarrel, destructibleQuestEventArgs.destructible.corruptionState, questObjective.targetCount, questObjective.targetCount );
				case (Destructible.DestructibleType.Crate):
					// Crates test for the relic-key reward without checking chanceBased, unlike
					// urns and barrels.
					if ( questObjective.rewards.Exists( ( reward => reward.GetType() == typeof( RelicKeyReward ) ) ) )
					{
						return Translate( StringKeys.QuestObjective.SearchObjective_Crate, 2, questObjective.targetCount );
					}

					return Translate( StringKeys.QuestObjective.DestroyObjective_DestroyCrate, destructibleQuestEventArgs.destructible.corruptionState, questObjective.targetCount, questObjective.targetCount );
				case (Destructible.DestructibleType.Healer):
					return Translate( StringKeys.QuestObjective.DestroyObjective_UseHealer, destructibleQuestEventArgs.destructible.corruptionState, questObjective.targetCount, questObjective.targetCount );
			}
			// Any destructible type not listed above throws rather than returning a placeholder.
			throw new ArgumentOutOfRangeException();
		}

		return "[UNKNOWN TITLE]";
	}

	public override string GetProgressText( ProgressTemplate template = ProgressTemplate.ProgressBar )
	{
		if ( questObjective.chanceBased )
		{
			string progressTemplate = GetProgressTemplate( template );

			// For a chance-based relic-key search the template is always filled with 0 and 1.
			// Chance-based objectives without that reward, and all other objectives, use the base
			// progress text.
			if ( questObjective.rewards.Exists( ( reward =>  reward.GetType() == typeof( RelicKeyReward ) ) ) )
			{
				return string.Format( progressTemplate, 0, 1 );
			}
		}

		return base.GetProgressText( template );
	}
}
