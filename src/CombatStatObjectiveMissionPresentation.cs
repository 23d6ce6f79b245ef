/*
 * Builds the display title for a combat-stat mission objective from the first event-args entry of
 * its quest objective. That entry is cast to CombatStatQuestEventArgs. Its action picks a family
 * of localized strings, and the actionType constant or the wrath and shard flags pick one string
 * within that family. Damage and wrath-XP titles are filled with amount, while block, wrath and
 * kill titles are filled with eventFireCount. Unmatched combinations return a bracketed
 * placeholder instead of throwing.
 */
using System;
using Seltalio.Common.Extensions;
using Seltalio.data;
using Seltalio.data.strings;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class CombatStatObjectiveMissionPresentation : MissionQuestObjectivePresentation
{
	protected override string GetComputedTitle()
	{
		// Only the first event-args entry is read, so an empty list or an entry of another type
		// makes this indexing or cast throw rather than fall back to a placeholder.
		CombatStatQuestEventArgs combatStatQuestEventArguments = (CombatStatQuestEventArgs)questObjective.questEventArgs[0];
		switch (combatStatQuestEventArguments.combatStatQuestEventAction)
		{
			case CombatStatQuestEventArgs.CombatStatQuestEventAction.Damage:
				// DAMAGE_NORMAL and DAMAGE_ANY share one title, so a generic damage target reads
				// the same as a normal-damage one.
				if (combatStatQuestEventArguments.actionType == CombatStatQuestEventArgs.DAMAGE_NORMAL || combatStatQuestEventArguments.actionType == CombatStatQuestEventArgs.DAMAGE_ANY)
				{
					return Strings.QuestObjective.CombatObjective_DealDamage.Populate(combatStatQuestEventArguments.amount);
				}

				if (combatStatQuestEventArguments.actionType == CombatStatQuestEventArgs.DAMAGE_CRITICAL)
				{
					return Strings.QuestObjective.CombatObjective_DealCriticalDamage.Populate(combatStatQuestEventArguments.amount);
				}

				if (combatStatQuestEventArguments.actionType == CombatStatQuestEventArgs.DAMAGE_BONUS_CHAOSSHARD)
				{
					return Strings.QuestObjective.CombatObjective_DealChaosDamage.Populate(combatStatQuestEventArguments.amount);
				}

				// Any other damage actionType stops here with a placeholder and never reaches the
				// generic fallback at the end of the method.
				return "[No string defined]";
			// Block titles count occurrences, so they are filled with eventFireCount rather than
			// amount.
			case CombatStatQuestEventArgs.CombatStatQuestEventAction.Block:
				if (combatStatQuestEventArguments.actionType == CombatStatQuestEventArgs.BLOCK_TYPE1)
				{
					return Strings.QuestObjective.CombatObjective_Parry.Populate(combatStatQuestEventArguments.eventFireCount);
				}

				if (combatStatQuestEventArguments.actionType == CombatStatQuestEventArgs.BLOCK_TYPE2)
				{
					return Strings.QuestObjective.CombatObjective_PerfectParry.Populate(combatStatQuestEventArguments.eventFireCount);
				}

				return "[No string defined]";
			case CombatStatQuestEventArgs.CombatStatQuestEventAction.Wrath:
				if (combatStatQuestEventArguments.actionType == CombatStatQuestEventArgs.WRATH_STATE1)
				{
					return Strings.QuestObjective.CombatStatObjective_TriggerWrath.Populate(combatStatQuestEventArguments.eventFireCount);
				}

				if (combatStatQuestEventArguments.actionType == CombatStatQuestEventArgs.WRATH_STATE2)
				{
					return Strings.QuestObjective.CombatStatObjective_WrathGood.Populate(combatStatQuestEventArguments.eventFireCount);
				}

				if (combatStatQuestEventArguments.actionType == CombatStatQuestEventArgs.WRATH_STATE3)
				{
					return Strings.QuestObjective.CombatStatObjective_WrathGreat.Populate(combatStatQuestEventArguments.eventFireCount);
				}

				if (combatStatQuestEventArguments.actionType == CombatStatQuestEventArgs.WRATH_STATE4)
				{
					return Strings.QuestObjective.CombatStatObjective_WrathGlorious.Populate(combatStatQuestEventArguments.eventFireCount);
				}

				if (combatStatQuestEventArguments.actionType == CombatStatQuestEventArgs.WRATH_STATE5)
				{
					return Strings.QuestObjective.CombatStatObjective_WrathGodlike.Populate(combatStatQuestEventArguments.eventFireCount);
				}

				// Unlike the other actions, an unmatched wrath state breaks out of the switch and
				// gets the generic combat-stat placeholder below.
				break;
			case CombatStatQuestEventArgs.CombatStatQuestEventAction.Kill:
				// Wrath mode is checked first, so a kill in wrath mode gets the wrath-kill title
				// even when shouldHaveShard is set.
				if (combatStatQuestEventArguments.inWrathMode)
				{
					return Strings.QuestObjective.CombatStatObjective_WrathKills.Populate(combatStatQuestEventArguments.eventFireCount);
				}
				else if (!combatStatQuestEventArguments.inWrathMode && combatStatQuestEventArguments.shouldHaveShard)
				{
					// This title takes two values: the kill count and the equipped shard kind.
					return Strings.QuestObjective.CombatStatObjective_DefeatDemonUsingShard.Populate(combatStatQuestEventArguments.eventFireCount, combatStatQuestEventArguments.equippedShardKind);
				}
				else
				{
					return "[No string defined]";
				}

			case CombatStatQuestEventArgs.CombatStatQuestEventAction.WrathXp:
				// Wrath XP is an accumulated quantity, so this title is filled with amount.
				return Strings.QuestObjective.CombatStatObjective_GetWrathXp.Populate(combatStatQuestEventArguments.amount);
		}

		// Reached for an unmatched wrath state or for an action value the switch does not list.
		return "[Combat stat objective]";
	}
}
