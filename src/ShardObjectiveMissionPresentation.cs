/*
 * Builds the title for a shard objective from the first event-args entry, branching on the evolve,
 * collect and buy actions. Shard kind Any selects generic titles and a specific kind selects typed
 * titles. Where both forms exist, eventFireCount picks the singular or plural form. Kind None and
 * other unmatched cases return placeholders.
 */
using System;
using Seltalio.Common.Extensions;
using Seltalio.data;
using Seltalio.data.strings;
using Object = UnityEngine.Object;

[Serializable]
public class ShardObjectiveMissionPresentation : MissionQuestObjectivePresentation
{
	protected override string GetComputedTitle()
	{
		ShardQuestEventArgs shardQuestEventArgs = (ShardQuestEventArgs)questObjective.questEventArgs[0];
		switch (shardQuestEventArgs.shardQuestEventAction)
		{
			case ShardQuestEventArgs.ShardQuestEventAction.Evolve:
				if (shardQuestEventArgs.shard.kind == Shard.Kind.Any)
				{
					// A count of exactly one uses the singular string, while 0 or 3 both take the
					// plural.
					if (shardQuestEventArgs.eventFireCount == 1)
					{
						return Strings.QuestObjective.ShardObjective_EvolveShard.Populate(shardQuestEventArgs.eventFireCount);
					}

					return Strings.QuestObjective.ShardObjective_EvolveShard_plural.Populate(shardQuestEventArgs.eventFireCount);
				}
				else if (shardQuestEventArgs.shard.kind != Shard.Kind.Any && shardQuestEventArgs.shard.kind != Shard.Kind.None && shardQuestEventArgs.eventFireCount == 1)
				{
					// The typed evolve title takes only the shard kind, not the count.
					return Strings.QuestObjective.ShardObjective_EvolveTypeShard.Populate(shardQuestEventArgs.shard.kind);
				}
				else
				{
					return "[No string defined]";
				}

			case ShardQuestEventArgs.ShardQuestEventAction.Collect:
				if (shardQuestEventArgs.shard.kind == Shard.Kind.Any)
				{
					return Strings.QuestObjective.ShardObjective_GetAmountShards.Populate(shardQuestEventArgs.eventFireCount);
				}
				else if (shardQuestEventArgs.shard.kind != Shard.Kind.Any && shardQuestEventArgs.shard.kind != Shard.Kind.None)
				{
					// Collecting a specific kind passes both the count and the kind.
					return Strings.QuestObjective.ShardObjective_GetAmountTypeShards.Populate(shardQuestEventArgs.eventFireCount, shardQuestEventArgs.shard.kind);
				}
				else
				{
					return "[Not string defined]";
				}

			case ShardQuestEventArgs.ShardQuestEventAction.Buy:
				if (shardQuestEventArgs.eventFireCount == 1)
				{
					// The singular buy title takes no values.
					return Strings.QuestObjective.ShardObjective_BuyShardOre.Populate();
				}

				return Strings.QuestObjective.ShardObjective_BuyShardOre_plural.Populate(shardQuestEventArgs.eventFireCount);
		}

		// Reached only for an action not listed above, and gives the kind and action names after a
		// placeholder prefix.
		return "[Shard objective]" + ((ShardQuestEventArgs)questObjective.questEventArgs[0]).shard.kind + "# " + ((ShardQuestEventArgs)questObjective.questEventArgs[0]).shardQuestEventAction;
	}
}
