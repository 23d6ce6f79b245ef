using Seltalio.Common.Extensions;
using Seltalio.Common.Timer;
using Seltalio.data;
using static Seltalio.data.Zone;
using Seltalio.Controllers;
using UnityEngine;

namespace ZoneSystem.Spawn
{
	public class DailyEnemySpawnManager : EnemySpawnManager
	{
		private bool _dailyStateChangeSuppressed;
		private bool _inCombat;
		private bool _spawning;
		private bool _retryPending;
		private bool _retryOwed;

		public DailyEnemySpawnManager(string areaName, ZoneId zoneId) : base(areaName, zoneId, false)
		{
			foreach (EnemySpawnPoint spawnPoint in spawnPoints)
			{
				if (spawnPoint.isDailySpawnPoint)
				{
					spawnPoint.onDespawn += HandleDailyDespawn;
				}
			}

			// Every 10 seconds it asks the quest manager to make the daily target available again.
			spawnTimer = new Timer(10f);
			spawnTimer.intervalElapsed += TriggerSpawn;
		}

		/// <summary>
		// Forces despawn of all available daily enemy spawn points for this instance
		// causing a respawn and representing the daily enemy alive again, discarding
		// changes.
		/// </summary>
		private void CleanDailyEnemies()
		{
			// A copy: a despawn may refill the zone, which shuffles this list.
			foreach (EnemySpawnPoint spawnPoint in spawnPoints.ToArray())
			{
				if (spawnPoint.isDailySpawnPoint)
				{
					spawnPoint.Despawn();
				}
			}
		}
		/// <summary>
		// Checks if the following QuestManager has an alive daily enemy spawnpoint
		// in this instance of the manager
		/// </summary>
		/// <returns><c>true</c>, if daily enemy was haved, <c>false</c> otherwise.</returns>
		private bool HaveDailyEnemy()
		{
			foreach (EnemySpawnPoint spawnPoint in spawnPoints)
			{
				if (spawnPoint.isDailySpawnPoint)
				{
					// Checks only the first daily spawn point found.
					return spawnPoint.enemy != null;
				}
			}

			return false;
		}
		/// <summary>
		// Handles the despawn event of the daily enemy, discarding any state changes
		// while in battle
		/// </summary>
		/// <param name="spawnpoint">Spawnpoint.</param>
		private void HandleDailyDespawn(SpawnPoint spawnpoint)
		{
			// A state change postponed during combat is applied once the daily enemy despawns,
			// using the current state.
			if (_dailyStateChangeSuppressed)
			{
				_dailyStateChangeSuppressed = false;
				ReceiveDailyQuestStateChange(Hero.questManager.dailyQuestState);
			}
		}

		/// <summary>
		// Event Handler for the combat end
		/// </summary>
		private void ReceiveCombatEnd()
		{
			_inCombat = false;
		}

		/// <summary>
		/// Event handler for the combat start
		/// </summary>
		private void ReceiveCombatStart()
		{
			_inCombat = true;
		}

		/// <summary>
		// Event handler for the Quest Manager daily state changes
		/// </summary>
		/// <param name="state">State.</param>
		private void ReceiveDailyQuestStateChange(DailyQuestManager.State state)
		{
			// Changes during combat are postponed so the fought enemy is not despawned mid-battle.
			if (_inCombat) {
				_dailyStateChangeSuppressed = true;
			} else {
				switch (state) {
					case DailyQuestManager.State.Ready:
						CleanDailyEnemies ();
						Hero.questManager.MakeDailyTargetAvailable ();
						break;
					case DailyQuestManager.State.NoQuest:
					case DailyQuestManager.State.Expired:
						CleanDailyEnemies ();
						break;
					case DailyQuestManager.State.Cooldown:
						// The daily quest is started in this case, so 
						// ignore it not relying on the spawning code
						break;
				}
			}

			// While Ready with no live daily enemy, this retries every 10 seconds until one
			// exists.
			if (state == DailyQuestManager.State.Ready && !HaveDailyEnemy ())
			{
				ScheduleDailyRetry ();
			}
		}

		private void ScheduleDailyRetry()
		{
			if (!_spawning || _retryPending)
				return;
			_retryPending = true;
			Timer.ExecuteWithDelay (10f, () => {
				_retryPending = false;
				if (!_spawning) {
					_retryOwed = true;
					return;
				}
				ReceiveDailyQuestStateChange (Hero.questManager.dailyQuestState);
			});
		}

		public override void StartSpawning()
		{
			// Clears leftovers before subscribing; StopSpawning removes the same handlers to avoid
			// duplicate subscriptions.
			RemoveAllSpawns();
			_spawning = true;
			if (_retryOwed)
			{
				_retryOwed = false;
				ScheduleDailyRetry();
			}
			CombatManager.onCombatStart += ReceiveCombatStart;
			CombatManager.onWinCombat += ReceiveCombatEnd;
			CombatManager.onLoseCombat += ReceiveCombatEnd;
			Hero.questManager.OnDailyQuestStateChange += ReceiveDailyQuestStateChange;

			base.StartSpawning();
		}

		public override void StopSpawning()
		{
			base.StopSpawning();
			_spawning = false;
			CombatManager.onCombatStart -= ReceiveCombatStart;
			CombatManager.onWinCombat -= ReceiveCombatEnd;
			CombatManager.onLoseCombat -= ReceiveCombatEnd;
			Hero.questManager.OnDailyQuestStateChange -= ReceiveDailyQuestStateChange;
		}

		private void TriggerSpawn()
		{
			Hero.questManager.MakeDailyTargetAvailable();
		}
	}
}
