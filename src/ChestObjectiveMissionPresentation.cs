/*
 * Builds the display title and progress text for a chest quest objective. The title is read from
 * the objective's first event argument, and progress falls back to the base presentation unless a
 * special case applies.
 */
using System;
using Seltalio.data.strings;

[Serializable]
public class ChestObjectiveMissionPresentation : MissionQuestObjectivePresentation
{
	protected override string GetComputedTitle()
	{
		if(this.questObjective.questEventArgs.Count > 0){
			Seltalio.data.ChestQuestEventArgs args = (Seltalio.data.ChestQuestEventArgs)this.questObjective.questEventArgs[0];
			string count = string.Empty;
			// The prefix grows piece by piece: a targetCount of 3 with a non-Any quality gives "3
			// " plus the quality name and a space, while a count of 1 with Any quality leaves it
			// empty.
			if(this.questObjective.targetCount > 1)
			{
				count += this.questObjective.targetCount + " ";
			}
			if(args.chest.quality != Seltalio.data.ChestQuality.Any)
			{
				count += args.chest.quality.ToString() + " ";
			}
			
			switch(args.chestQuestEventAction)
			{
			case Seltalio.data.ChestQuestEventArgs.ChestQuestEventAction.Open : 
				return Translate(Seltalio.data.strings.StringKeys.QuestObjective.ChestObjective_OpenChest, args.chest.corruptionState, this.questObjective.targetCount, count);
			case Seltalio.data.ChestQuestEventArgs.ChestQuestEventAction.Locate : 
				return "[NOT SET]";
			default:
				// Any action besides Open and Locate throws.
				throw new ArgumentOutOfRangeException ();
			}
		} else {
			return "[UNKNOWN TITLE]";
		}
	}
	
	public override string GetProgressText(ObjectivePresentation.ProgressTemplate template = ObjectivePresentation.ProgressTemplate.ProgressBar)
	{
		if (this.questObjective.chanceBased)
		{
			//check for a relic key reward
			if (this.questObjective.rewards.Exists(reward => reward.GetType() == typeof(Seltalio.data.RelicKeyReward)))
			{
				string progressTemplate = GetProgressTemplate(template);
				// A chance-based objective that has a RelicKeyReward always shows a fixed 0 of 1,
				// not its tracked progress.
				return string.Format(progressTemplate, 0, 1);
			}
		}
		return base.GetProgressText(template);
	}
}
