/*
 * Enemy objectives take location and tribe from the first configured enemy. When active, they
 * offer spawn targets to every zone's enemy spawn manager: the first config with current and
 * target counts for random targets, and otherwise the remaining working args. Zones without a
 * manager are logged and skipped.
 */
using System;
using System.Linq;
using Seltalio.data;
using UnityEngine;

namespace Seltalio.data
{
	[Serializable]
	public class EnemyObjective : QuestObjective<EnemyQuestEventArgs>
	{
		public override Location location
		{
			get { return ((EnemyQuestEventArgs) _questEventArgs[0]).enemy.location; }
		}

		public override EnemyData.Tribe tribe
		{
			get { return ((EnemyQuestEventArgs) _questEventArgs[0]).enemy.tribe; }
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

			foreach (Zone zone in GameController.world.zones.Values)
			{
				if (zone.enemySpawnManager != null)
				{
					if (hasRandomTargets)
					{
						zone.enemySpawnManager.MakeSpawnsAvailable((EnemyQuestEventArgs) _questEventArgs[0], currentTargetCount, targetCount);
					}
					else
					{
						zone.enemySpawnManager.MakeSpawnsAvailable(_workingEventArgs.Cast<EnemyQuestEventArgs>().ToList());
					}
				} else
				{
					Debug.LogError("EnemySpawnManager for " + zone + " is null: could not spawn");
				}
			}
		}
	}
}
