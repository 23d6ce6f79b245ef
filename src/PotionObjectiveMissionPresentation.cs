/*
 * Builds a potion objective title from the first event-args entry. Using and brewing potions get
 * localized titles filled with eventFireCount, and any other action shows a placeholder followed
 * by the action name.
 */
using System;
using Seltalio.Common.Extensions;
using Seltalio.data.strings;
using Object = UnityEngine.Object;

[Serializable]
public class PotionObjectiveMissionPresentation : MissionQuestObjectivePresentation
{
	protected override string GetComputedTitle()
	{
		// An empty event-args list makes this indexing throw.
		PotionQuestEventArgs potionQuestEventArgs = (PotionQuestEventArgs)questObjective.questEventArgs[0];
		switch (potionQuestEventArgs.potionQuestEventAction)
		{
			case PotionQuestEventArgs.PotionQuestEventAction.Use:
				return Strings.QuestObjective.PotionObjective_Use.Populate(potionQuestEventArgs.eventFireCount);
			case PotionQuestEventArgs.PotionQuestEventAction.Brew:
				return Strings.QuestObjective.PotionObjective_Brew.Populate(potionQuestEventArgs.eventFireCount);
			default:
				return "[Potion objective] " + ((PotionQuestEventArgs)questObjective.questEventArgs[0]).potionQuestEventAction;
		}
	}
}
