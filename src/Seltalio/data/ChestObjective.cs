/*
 * Chest objective located at the first configured chest and available only with the chest unlock.
 * When active, it offers its targets to every zone's chest spawn manager.
 */
using System;
using System.Linq;
using Seltalio.data;
using Seltalio.Common.Extensions;

namespace Seltalio.data
{
	[Serializable]
	public class ChestObjective : QuestObjective<ChestQuestEventArgs>
	{
		public override int GetProgress(out int total)
		{
			// A chance-based objective with a relic key reward reports 0 of 1, because a roll
			// decides completion rather than a count; chance-based objectives also show no
			// notifications.
			if (chanceBased)
			{
				if (rewards.Exists(reward => reward.GetType() == typeof(RelicKeyReward)))
				{
					total = 1;
					return 0;
				}
			}

			return base.GetProgress(out total);
		}

		public override void ShowNotification() { if (!chanceBased) base.ShowNotification(); }

		public override Location location
		{
			get { return ((ChestQuestEventArgs) _questEventArgs[0]).chest.location; }
		}

		public override bool queuedLoot
		{
			get { return true; }
		}

		public override bool IsObjectiveAvailable()
		{
			return base.IsObjectiveAvailable() && FeatureUnlockSystem.IsGameFeatureUnlocked("58dd7670-6a59-408f-96ee-36fb28ced65e"); // Chests
		}

		public override void MakeObjectiveTargetsAvailable()
		{
			if (!active)
			{
				return;
			}
			
			foreach (Zone zone in GameController.world.zones.Values)
			{
				// With random targets, the first config is passed with the current and target
				// counts; otherwise each zone gets the remaining working args as a list.
				if (hasRandomTargets)
				{
					zone.chestSpawnManager.MakeSpawnsAvailable((ChestQuestEventArgs) _questEventArgs[0], currentTargetCount, targetCount);
					continue;
				}

				zone.chestSpawnManager.MakeSpawnsAvailable(_workingEventArgs.Cast<ChestQuestEventArgs>().ToList());
			}
		}
	}
}
