/*
 * Destructible objective located at the first configured destructible. When active, its targets
 * are offered in every zone to the spawn manager that fits the destructible type: corpses,
 * healers, or the general destructible manager. Chance-based objectives with a relic key reward
 * report 0 of 1 and show no notifications.
 */
using System;
using System.Linq;
using Seltalio.data;
using Seltalio.Common.Extensions;

namespace Seltalio.data
{
	[Serializable]
	public class DestructibleObjective : QuestObjective<DestructibleQuestEventArgs>
	{
		public override Location location
		{
			get { return ((DestructibleQuestEventArgs) _questEventArgs[0]).destructible.location; }
		}

		public override bool queuedLoot
		{
			get { return true; }
		}

		public override void MakeObjectiveTargetsAvailable()
		{
			if (!active)
			{
				return;
			}
			
			DestructibleQuestEventArgs configQuestEvent = (DestructibleQuestEventArgs) _workingEventArgs[0];
			foreach (Zone zone in GameController.world.zones.Values)
			{
				// A zone missing any of the three managers is logged and skipped entirely, even
				// when the manager it needs exists.
				if (zone.destructibleSpawnManager == null || zone.corpseSpawnManager == null || zone.healerSpawnManager == null)
				{
					Log.Error("Zone: " + zone + " has a broken destructible, corpse or healer spawnmanager.");
					continue;
				}

				// The type of the first working args picks the manager, so every target is routed
				// as that type.
				switch (configQuestEvent.destructible.type)
				{
					case Destructible.DestructibleType.Corpse:
						// With random targets, the first config is sent with the current and
						// target counts; otherwise all remaining working args are sent.
						if (hasRandomTargets)
						{
							zone.corpseSpawnManager.MakeSpawnsAvailable(configQuestEvent, currentTargetCount, targetCount);
						}
						else
						{
							zone.corpseSpawnManager.MakeSpawnsAvailable(_workingEventArgs.Cast<DestructibleQuestEventArgs>().ToList());
						}
						break;
					case Destructible.DestructibleType.Healer:
						if (hasRandomTargets)
						{
							zone.healerSpawnManager.MakeSpawnsAvailable(configQuestEvent, currentTargetCount, targetCount);
						}
						else
						{
							zone.healerSpawnManager.MakeSpawnsAvailable(_workingEventArgs.Cast<DestructibleQuestEventArgs>().ToList());
						}
						break;
					default:
						if (hasRandomTargets)
						{
							zone.destructibleSpawnManager.MakeSpawnsAvailable(configQuestEvent, currentTargetCount, targetCount);
						}
						else
						{
							zone.destructibleSpawnManager.MakeSpawnsAvailable(_workingEventArgs.Cast<DestructibleQuestEventArgs>().ToList());
						}
						break;
				}
			}
		}

		public override int GetProgress(out int total)
		{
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
	}
}
