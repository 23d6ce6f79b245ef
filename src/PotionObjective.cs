/*
 * Potion objective with no location or tribe, available only when the unlock for its action is
 * granted.
 */
using System;
using Seltalio.data;

[Serializable]
public class PotionObjective : QuestObjective<PotionQuestEventArgs>
{
	public override Location location
	{
		get { return Location.anywhere; }
	}

	public override bool isLocationDependent
	{
		get { return false; }
	}

	public override EnemyData.Tribe tribe { get { return EnemyData.Tribe.None; } }

	public override bool queuedLoot
	{
		get { return false; }
	}

	public override bool IsObjectiveAvailable()
	{
		// Starts false, so a null config or an action other than Use and Brew leaves the objective
		// unavailable; the result is also combined with the base check.
		bool isGameFeatureAvailable = false;

		PotionQuestEventArgs configQuestEvent = (PotionQuestEventArgs) _questEventArgs[0];

		if (configQuestEvent != null)
		{
			switch (configQuestEvent.potionQuestEventAction)
			{
				case PotionQuestEventArgs.PotionQuestEventAction.Use:
					isGameFeatureAvailable = FeatureUnlockSystem.IsGameFeatureUnlocked("69627af5-24af-4fcc-ac20-0cd8fe937aa4"); // Potions
					break;
				case PotionQuestEventArgs.PotionQuestEventAction.Brew:
					isGameFeatureAvailable = FeatureUnlockSystem.IsGameFeatureUnlocked("e384c990-b7b5-44da-b1c6-ee00bec8892a"); // Potion Brewing
					break;	
			}
		}

		return base.IsObjectiveAvailable() && isGameFeatureAvailable;
	}
}
