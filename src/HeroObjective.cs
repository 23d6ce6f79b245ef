/*
 * Hero objectives depend on location except ReachLevel, which can complete as soon as it
 * activates.
 */
using System;
using Seltalio.data;

[Serializable]
public class HeroObjective : QuestObjective<HeroQuestEventArgs>
{
	public override Location location
	{
		get { return Location.anywhere; }
	}

	public override bool isLocationDependent
	{
		get
		{
			if (((HeroQuestEventArgs) _questEventArgs[0]).heroQuestEventAction == HeroQuestEventArgs.HeroQuestEventAction.ReachLevel)
			{
				return false;
			}

			return true;
		}
	}

	public override EnemyData.Tribe tribe
	{
		get { return EnemyData.Tribe.None; }
	}

	public override bool queuedLoot
	{
		get { return true; }
	}

	public override void Activate()
	{
		HeroQuestEventArgs configQuestEvent = (HeroQuestEventArgs) _questEventArgs[0];
		if (configQuestEvent.heroQuestEventAction == HeroQuestEventArgs.HeroQuestEventAction.ReachLevel)
		{
			// If the hero already meets the level, say level 12 against amount 10, the objective
			// completes at once. base.Activate is then skipped, so the objective never subscribes
			// to quest events.
			if (Hero.level >= configQuestEvent.amount)
			{
				MarkCompleted(true);
			} else
			{
				base.Activate();
			}
		} else
		{
			base.Activate();
		}
	}
}
