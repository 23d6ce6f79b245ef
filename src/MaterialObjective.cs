/*
 * Counts material collected or spent. The first working event args serve as the configuration, and
 * each matching event's amount is added until the configured amount is reached; other actions use
 * the base equality match. IsObjectiveAvailable needs both the material type and the configured
 * source to be unlocked.
 */
using System;
using Seltalio.data;

[Serializable]
public class MaterialObjective : QuestObjective<MaterialQuestEventArgs>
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

	/// <summary>
	/// Collect and Spend report the configured amount as the total and the summed amounts as
	/// progress, for example 60 of 100.
	/// </summary>
	public override int GetProgress(out int total)
	{
		MaterialQuestEventArgs configQuestEvent = (MaterialQuestEventArgs) _questEventArgs[0];
		if (configQuestEvent.materialQuestEventAction == MaterialQuestEventArgs.MaterialQuestEventAction.Collect || configQuestEvent.materialQuestEventAction == MaterialQuestEventArgs.MaterialQuestEventAction.Spend)
		{
			total = configQuestEvent.amount;
			return currentTargetCount;
		}
		return base.GetProgress(out total);
	}

	protected override void OnQuestEventFired(QuestEventArgs questEventArg)
	{
		MaterialQuestEventArgs configQuestEvent = (MaterialQuestEventArgs) _workingEventArgs[0];
		// Collect needs the action and source to match exactly, and purchased materials never
		// count even when the config names Purchased as the source.
		if (configQuestEvent.materialQuestEventAction == MaterialQuestEventArgs.MaterialQuestEventAction.Collect)
		{
			MaterialQuestEventArgs materialQuestEventArgs = questEventArg as MaterialQuestEventArgs;
			if (materialQuestEventArgs != null && materialQuestEventArgs.materialQuestEventAction == configQuestEvent.materialQuestEventAction && materialQuestEventArgs.materialQuestEventActionSource == configQuestEvent.materialQuestEventActionSource)
			{
				if (materialQuestEventArgs.materialQuestEventActionSource == MaterialQuestEventArgs.MaterialQuestEventActionSource.Purchased)
				{
					// mission progress does not support purchased materials.
					return;
				}
				if (materialQuestEventArgs.materialType == configQuestEvent.materialType)
				{
					HandleSucessfulMatch(materialQuestEventArgs, configQuestEvent);
				}
			}
		}
		else if (configQuestEvent.materialQuestEventAction == MaterialQuestEventArgs.MaterialQuestEventAction.Spend)
		{
			MaterialQuestEventArgs materialQuestEventArgs = questEventArg as MaterialQuestEventArgs;
			if (materialQuestEventArgs != null && materialQuestEventArgs.materialQuestEventAction == configQuestEvent.materialQuestEventAction)
			{
				// Spend accepts any source when the config source is Any, and otherwise only the
				// same source.
				if (materialQuestEventArgs.materialQuestEventActionSource == configQuestEvent.materialQuestEventActionSource || configQuestEvent.materialQuestEventActionSource == MaterialQuestEventArgs.MaterialQuestEventActionSource.Any)
				{
					if (materialQuestEventArgs.materialType == configQuestEvent.materialType)
					{
						HandleSucessfulMatch(materialQuestEventArgs, configQuestEvent);
					}
				}
			}
		} else
		{
			// Actions other than Collect and Spend fall back to one count per equal event.
			base.OnQuestEventFired(questEventArg);
		}
	}

	/// <summary>
	/// Adds the event amount to the running count. With amount 100, collecting 40 and then 70 gives
	/// 110, so the second event completes it. Unlike the base path, nothing is shown or announced
	/// for matches that do not complete.
	/// </summary>
	private void HandleSucessfulMatch(MaterialQuestEventArgs materialQuestEventArgs, MaterialQuestEventArgs configQuestEventArgs)
	{
		currentTargetCount += materialQuestEventArgs.amount;

		if (currentTargetCount >= configQuestEventArgs.amount)
		{
			if (showNotification)
			{
				ShowNotification();
			}
			MarkCompleted(true);
		}
	}

	public override bool IsObjectiveAvailable()
	{
		// The type and source flags both start false, so a null config, the Experience type, or
		// any type or source not listed leaves the objective unavailable.
		bool isGameFeatureAvailable = false;

		MaterialQuestEventArgs configQuestEvent = (MaterialQuestEventArgs) _questEventArgs[0];
		bool materialTypeOk = false;
		bool sourceOk = false;
		
		// Check if the material has already been introduced
		if (configQuestEvent != null)
		{
			switch (configQuestEvent.materialType)
			{
				case MaterialReward.MaterialType.Titanite:
					if (FeatureUnlockSystem.IsGameFeatureUnlocked("3d8a8641-a690-4df7-9ae6-7001c24da99e")) // Titanite
					{
						materialTypeOk = true;
					}
					break;
				case MaterialReward.MaterialType.BlackIron:
					if (FeatureUnlockSystem.IsGameFeatureUnlocked("e62bd555-e04a-4c75-aa10-15d72acedb65")) // Black Iron
					{
						materialTypeOk = true;
					}
					break;
				case MaterialReward.MaterialType.DragonScale:
					if (FeatureUnlockSystem.IsGameFeatureUnlocked("18322eac-2e50-4e27-a1a8-a92090bafb4f")) // Dragon Scales
					{
						materialTypeOk = true;
					}
					break;
				case MaterialReward.MaterialType.HardCurrency:
					if (FeatureUnlockSystem.IsGameFeatureUnlocked("36cceeb7-b199-44d8-88a2-369d71ae8118")) // Hard Currency
					{
						materialTypeOk = true;
					}
					break;
				case MaterialReward.MaterialType.Experience:
					break;
			}

			switch (configQuestEvent.materialQuestEventActionSource)
			{
				case MaterialQuestEventArgs.MaterialQuestEventActionSource.Any:
					sourceOk = true;
					break;
				case MaterialQuestEventArgs.MaterialQuestEventActionSource.ShardEvolving:
					// Shard evolving needs at least one of the three listed shard unlocks and the
					// shards unlock as well.
					if (FeatureUnlockSystem.IsGameFeatureUnlocked("dc2c3f71-9b30-4010-8745-ea2066666f78") // Titanite Shard
					 || FeatureUnlockSystem.IsGameFeatureUnlocked("596be992-4206-415d-96ac-d2132099da9b") // Onyx Shard
					 || FeatureUnlockSystem.IsGameFeatureUnlocked("a9e892b4-2411-44ec-a8ae-c7fa803891db")) // Rune Shard
					{
						if (FeatureUnlockSystem.IsGameFeatureUnlocked("9a27b00e-e07e-485e-9441-6d7653fd3abd")) // Shards
						{
							sourceOk = true;
						}
					}
					break;
				case MaterialQuestEventArgs.MaterialQuestEventActionSource.PotionBrewing:
					sourceOk = FeatureUnlockSystem.IsGameFeatureUnlocked("e384c990-b7b5-44da-b1c6-ee00bec8892a"); // Potion Brewing
					break;
				case MaterialQuestEventArgs.MaterialQuestEventActionSource.Purchased:
					sourceOk = FeatureUnlockSystem.IsGameFeatureUnlocked("defd701a-ef4e-4f1e-acac-b360cfeeaaa9"); // Major Deeds
					break;
			}

			// For example, Titanite unlocked with source Any is available, while Titanite with a
			// locked PotionBrewing source is not.
			isGameFeatureAvailable = sourceOk && materialTypeOk;
		}


		return base.IsObjectiveAvailable() && isGameFeatureAvailable;
	}
}
