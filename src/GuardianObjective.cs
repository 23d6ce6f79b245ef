/*
 * Guardian objective with no location restriction and with loot that is not queued.
 */
using System;
using Seltalio.data;

[Serializable]
public class GuardianObjective : QuestObjective<GuardianQuestEventArgs>
{
	public override Location location
	{
		get { return Location.anywhere; }
	}

	public override bool queuedLoot
	{
		get { return false; }
	}
}
