/*
 * Builds the title for a material objective from the first event-args entry. It branches first on
 * material type and then on whether the material is collected or spent. Spending Titanite is
 * further split by where it was spent. Titles are filled with the required amount. Material types
 * without a title return a placeholder, and unmatched Titanite combinations fall through to a
 * debug-style text that names the type and amount.
 */
using System;
using Seltalio.Common.Extensions;
using Seltalio.data.strings;
using Object = UnityEngine.Object;

[Serializable]
public class MaterialObjectiveMissionPresentation : MissionQuestObjectivePresentation
{
	protected override string GetComputedTitle()
	{
		MaterialQuestEventArgs eventArgs = (MaterialQuestEventArgs)questObjective.questEventArgs[0];
		switch (eventArgs.materialType)
		{
			case Seltalio.data.MaterialReward.MaterialType.Titanite:
				switch (eventArgs.materialQuestEventAction)
				{
					case MaterialQuestEventArgs.MaterialQuestEventAction.Collect:
						return Strings.QuestObjective.LootObjective_CollectTitanite.Populate(eventArgs.amount);
					case MaterialQuestEventArgs.MaterialQuestEventAction.Spend:
						// Only Titanite distinguishes the spend source. An unlisted source breaks
						// out and reaches the fallback at the end of the method.
						switch (eventArgs.materialQuestEventActionSource)
						{
							case MaterialQuestEventArgs.MaterialQuestEventActionSource.Any:
								return Strings.QuestObjective.LootObjective_SpendTitanite.Populate(eventArgs.amount);
							case MaterialQuestEventArgs.MaterialQuestEventActionSource.ShardEvolving:
								return Strings.QuestObjective.LootObjective_SpendTitaniteShardEvolving.Populate(eventArgs.amount);
							case MaterialQuestEventArgs.MaterialQuestEventActionSource.PotionBrewing:
								return Strings.QuestObjective.LootObjective_SpendTitanitePotion.Populate(eventArgs.amount);
						}
						break;
				}
				break;
			case Seltalio.data.MaterialReward.MaterialType.BlackIron:
				switch (eventArgs.materialQuestEventAction)
				{
					case MaterialQuestEventArgs.MaterialQuestEventAction.Collect:
						return Strings.QuestObjective.LootObjective_CollectBlackIron.Populate(eventArgs.amount);
					case MaterialQuestEventArgs.MaterialQuestEventAction.Spend:
						return Strings.QuestObjective.LootObjective_SpendBlackIron.Populate(eventArgs.amount);
					// Black Iron and Dragon Scale throw on an unlisted action, unlike Titanite,
					// which falls through to the fallback.
					default:
						throw new ArgumentOutOfRangeException();
				}
			case Seltalio.data.MaterialReward.MaterialType.DragonScale:
				switch (eventArgs.materialQuestEventAction)
				{
					case MaterialQuestEventArgs.MaterialQuestEventAction.Collect:
						return Strings.QuestObjective.LootObjective_DragonScale.Populate(eventArgs.amount);
					case MaterialQuestEventArgs.MaterialQuestEventAction.Spend:
						return Strings.QuestObjective.LootObjective_SpendDragonScale.Populate(eventArgs.amount);
					default:
						throw new ArgumentOutOfRangeException();
				}
			// These material types have no title and return a fixed placeholder.
			case Seltalio.data.MaterialReward.MaterialType.HardCurrency:
				return "[No string defined]";
			case Seltalio.data.MaterialReward.MaterialType.Experience:
				return "[No string defined]";
			case Seltalio.data.MaterialReward.MaterialType.Any:
				return "[No string defined]";
		}


		// Re-reads the first event-args entry. For example, Titanite with amount 50 and an
		// unlisted action gives "[Material reward] Titanite# amount:50".
		return "[Material reward] " + ((MaterialQuestEventArgs)questObjective.questEventArgs[0]).materialType + "# amount:" + ((MaterialQuestEventArgs)questObjective.questEventArgs[0]).amount;
	}
}
