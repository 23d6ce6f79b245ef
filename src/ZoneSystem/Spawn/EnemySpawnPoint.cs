/*
 * Serializable spawn point for a single enemy, holding the data stored with the area's spawn asset
 * plus the enemy currently spawned there. Spawn builds the enemy through EnemyFactory; when the
 * point was free, CompleteSpawning marks it in use, adds it to the owning manager's totalSpawns
 * and draws it if its area is showing, and Despawn undoes both. The manager link is not
 * serialized, so SetEnemySpawnManager must run before spawning, despawning or reading difficulty.
 */
using System.Collections.Generic;
using System.Linq;
using Seltalio.data;
using static Seltalio.data.Zone;
using Seltalio.Common.Extensions;
using UnityEngine;
using ZoneSystem.Spawn;

namespace ZoneSystem.Spawn
{
	[System.Serializable]
	public class EnemySpawnPoint : SpawnPoint
	{
		/// <summary>
		/// This list containts all enemy types possible to spawn at this point.
		/// If this point should spawn a guardian-enemy, this list should contain "None".
		/// The enemy manager selects guardians by this flag.
		/// </summary>
		public List<EnemyData.EnemyType> potentialTypes = new List<EnemyData.EnemyType>{ EnemyData.EnemyType.Blocker };
		public PatrolPointSettings patrolSettings;

		/// <summary> Overrides regionless aggro circle, which usually ignores height changes </summary>
		public bool aggroCircleIgnoreH;

		/// <summary> Determines which zone the portal should take the player to, for GateKeepers </summary>
		public ZoneId portalDestination = ZoneId.Anywhere;

		[System.NonSerialized]
		EnemySpawnManager _enemySpawnManager;
		public Enemy enemy;
		public bool isDailySpawnPoint;
		public bool isGateKeeper;

		[System.NonSerialized]
		[HideInInspector]
		public PatrolPointAI patrolPointAi;

		/// <summary>
		/// Primordial points are always Epic. Otherwise, in a zone, the tribe's difficulty wins
		/// unless it is None, then a region-less point is Easy, then the region's difficulty
		/// applies; every other case falls back to Easy.
		/// </summary>
		public EnemyData.Difficulty difficulty {
			get {
				if (potentialTypes.Contains (EnemyData.EnemyType.Primordial))
				{
					return EnemyData.Difficulty.Epic;
				}
				if (GameController.world != null) {
					var zone = _enemySpawnManager.area as Zone;
					if (zone != null) {
						var tribeDifficulty = zone.GetDifficultyForTribe (tribe);
						if (tribeDifficulty != EnemyData.Difficulty.None)
							return tribeDifficulty;
						if (location.regionId == RegionId.Anywhere)
							return EnemyData.Difficulty.Easy;
						else {
							var region = zone.GetRegionByID (location.regionId);
							if (region != null)
								return region.difficulty;
						}
					}
				}
				return EnemyData.Difficulty.Easy;
			}
		}

		public void SetEnemySpawnManager (EnemySpawnManager esm)
		{
			_enemySpawnManager = esm;
		}

		public void Spawn(EnemyData.EnemyType typeoverride = EnemyData.EnemyType.Any)
		{
			// An in-use point keeps its current enemy, but onSpawn still fires.
			if (!inUse) {
				enemy = EnemyFactory.CreateEnemy(this, typeoverride);

				CompleteSpawning();

				SpawnLog.AddEntry("Spawned a " + (enemy.isCorrupted ? "corrupted " : string.Empty) + enemy.displayName);
			}

			if (onSpawn != null) {
				onSpawn (this);
			}
		}

		public void Spawn(Enemy config)
		{
			if (!inUse) {
				enemy = EnemyFactory.CreateEnemy(this, config);

				CompleteSpawning ();
			}

			if (onSpawn != null) {
				onSpawn (this);
			}
		}

		void CompleteSpawning ()
		{
			// A killed enemy despawns its own point, which frees it and lowers the manager's
			// count.
			enemy.onKilled += Despawn;

			CheckForDaily ();

			_enemySpawnManager.totalSpawns++;

			inUse = true;

			var zone = _enemySpawnManager.area as Zone;
			if (zone != null && zone.isActive) 
			{
				CreateVisual ();
			}

			// Visuals are also made when this manager belongs to the current dungeon.
			var dungeon = GameController.world.currentZone.currentDungeon;
			if (dungeon != null && dungeon.enemySpawnManager == _enemySpawnManager)
			{
				CreateVisual();
			}
		}

		public override void Despawn ()
		{
			// Only an in-use point decrements totalSpawns, so repeated Despawn calls leave the
			// count unchanged.
			if (inUse) {
				if (enemy != null) {
					enemy.DestroyVisual ();
					enemy = null;
				}

				inUse = false;

				_enemySpawnManager.totalSpawns--;
			}

			base.Despawn ();
		}

		public override void CreateVisual()
		{
			enemy.CreateVisual ();
		}

		public override void DestroyVisual()
		{
			enemy.DestroyVisual ();
		}

		public int GenerateEnemyLevel(EnemyData.EnemyType type = EnemyData.EnemyType.Any, bool isRelicBoss = false)
		{
			return EnemyData.GetEnemyLevel(location, type, isRelicBoss);
		}

		void CheckForDaily ()
		{
			// Daily points take the type and tribe of the active daily quest, overwriting what the
			// factory chose.
			if (isDailySpawnPoint && Hero.questManager.HasDailyQuest ()) 
			{
				enemy.isDaily = isDailySpawnPoint;
				enemy.type = Hero.questManager.dailyDemonType;
				enemy.tribe = Hero.questManager.dailyDemonTribe;
			}
		}
	}
}
