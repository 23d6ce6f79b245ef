/*
 * Manages the enemy spawns of one open area or one dungeon. The constructor loads the area's spawn
 * data from Resources, links each point back to this manager, and builds a repeating timer from
 * the zone's spawn info. StartSpawning does a full CreateSpawn and starts that timer; each tick
 * calls TriggerSpawn for a single refill, and in open areas every despawn can refill through
 * HandleDespawn while the count is below the minimum. Quest code calls MakeSpawnsAvailable to
 * place specific target enemies, and EnemySpawnPoint keeps the shared totalSpawns counter in step
 * as points spawn and despawn. CreateVisuals and DestroyVisuals must be called in pairs, since
 * they subscribe and unsubscribe a quest-progress handler.
 */
using System.Collections.Generic;
using System.Linq;
using Seltalio.data;
using static Seltalio.data.Zone;
using Seltalio.Common.Extensions;
using Seltalio.Common.Timer;
using UnityEngine;
using ZoneSystem.Spawn;
using Action = System.Action;

namespace ZoneSystem.Spawn
{
	public class EnemySpawnManager : SpawnManagerGeneric<EnemySpawnPoint>
	{
		/// <summary>
		/// Area name, used in the spawn-data and combat-point resource paths and in the timer's
		/// name.
		/// </summary>
		string _areaName;

		/// <summary>
		/// Runtime copy of the loaded spawn asset. It stays null when loading fails, and
		/// StartSpawning, CreateSpawn and RemoveAllSpawns then skip their own work.
		/// </summary>
		EnemySpawnData _enemySpawnData;

		public bool zoneActive;

		public EnemySpawnManager (string areaName, ZoneId zoneId, bool isDungeon = false)
		{
			_zoneId = zoneId;
			_areaName = areaName;
			_isDungeon = isDungeon;

			// For area "Forest", an open area loads "LevelSpawnData/Forest/Forest_enemySpawns" and
			// a dungeon loads "LevelSpawnData/Dungeons/Forest_enemySpawns".
			string path = "LevelSpawnData/" + (!isDungeon ? areaName + "/" : "Dungeons/") + areaName + "_enemySpawns";

			Object enemySpawnDataAsset = Resources.Load (path);

			if (enemySpawnDataAsset != null) {
				// Works on an instantiated copy, so runtime values written to the points, such as
				// inUse and tribe, do not touch the loaded asset.
				_enemySpawnData = (EnemySpawnData)Object.Instantiate (enemySpawnDataAsset);
				// The base class's spawnPoints is set to the copy's own list, so lookups through
				// either field see the same points.
				spawnPoints = _enemySpawnData.spawnPoints;

				foreach (EnemySpawnPoint enemySpawnPoint in _enemySpawnData.spawnPoints) {
					// Every point starts free and linked to this manager; Spawn, Despawn and the
					// difficulty getter all dereference that link.
					enemySpawnPoint.inUse = false;
					enemySpawnPoint.SetEnemySpawnManager (this);

					if (!isDungeon) {
						// Only open areas refill on despawn, so dungeon points are never topped up
						// through HandleDespawn.
						enemySpawnPoint.onDespawn += HandleDespawn;
					}
				}

				SpawnData.ZoneSpawnInfo zoneSpawnInfo = SpawnData.GetZoneInfo (_zoneId);

				if (zoneSpawnInfo != null) {
					spawnInfo = zoneSpawnInfo.enemiesInfo;
				}

				// Without spawn info, or with an interval of zero or less, no timer is made and
				// spawning happens only through explicit calls.
				if (spawnInfo != null && spawnInfo.spawnInterval > 0.0f) {
					spawnTimer = new Timer (spawnInfo.spawnInterval, false);
		
					spawnTimer.SetName (_areaName + " enemyTimer");

					spawnTimer.intervalElapsed += TriggerSpawn;
				}
			} 
			else {
				Log.Error ("The enemy spawn data asset has not been loaded successfully ! :( \n Asset path: " + path);
			}
		}

		public override void ResetSimulation ()
		{
			// Stopping first despawns everything and resets totalSpawns, so the restart spawns a
			// full set from zero.
			StopSpawning ();
			StartSpawning ();
		}

		/// <summary>
		/// Before each timed refill, an enemy objective of the current main quest that lies outside
		/// a dungeon has its targets made available, and then one refill pass runs.
		/// </summary>
		void TriggerSpawn()
		{
			MainQuest currentMainQuest = Hero.questManager.mainQuest;
			if(currentMainQuest != null && currentMainQuest.currentObjective != null)
			{
				var objective = currentMainQuest.currentObjective;
				if(objective is EnemyObjective && !(objective.location is DungeonLocation))
				{
					objective.MakeObjectiveTargetsAvailable();
				}
			}
			CreateSpawn(true);
		}

		public override void StartSpawning ()
		{
			if (_enemySpawnData != null) {
				spawningState = true;

				// A set targetTribe overwrites the tribe of every point before spawning.
				if (targetTribe != EnemyData.Tribe.None) {
					foreach (EnemySpawnPoint enemySpawnPoint in _enemySpawnData.spawnPoints) {
						enemySpawnPoint.tribe = targetTribe;
					}
				}

				CreateSpawn (false);

				// A one-shot manager spawns once and never starts the timer.
				if (!oneShotSpawn && spawnTimer != null) {
					spawnTimer.Start ();
				}
			}
		}

		public override void StopSpawning ()
		{
			// The flag is cleared before the despawns, so any HandleDespawn call arriving during
			// RemoveAllSpawns finds spawningState false and does not refill.
			spawningState = false;

			RemoveAllSpawns ();

			if (spawnTimer != null) {
				spawnTimer.Stop ();
			}
		}

		public override void CreateSpawn(bool singleSpawn)
		{
			if (_enemySpawnData != null) {
				// Shuffling first randomizes the order in which points are tried before
				// AlternatingSortByTribe reorders them.
				_enemySpawnData.spawnPoints.Shuffle();
#pragma warning restore
				//create a dictionary to be able to access the properties of enemies after the sorting
				var enemyTribeDict = new Dictionary<object, EnemyData.Tribe>(_enemySpawnData.spawnPoints.Count);
				var enemySpawnPoints = new List<EnemySpawnPoint>(_enemySpawnData.spawnPoints);
				enemySpawnPoints.ForEach(spawnPoint => enemyTribeDict[spawnPoint] = spawnPoint.tribe);
				// The copy is emptied and refilled from the sorted result, dropping points whose
				// tribe is None or Any.
				enemySpawnPoints.Clear();
				var sortedSpawnPoints = AlternatingSortByTribe(enemyTribeDict);
				sortedSpawnPoints.ForEach(sp => 
				{
					var enemySpawnPoint = (EnemySpawnPoint)sp;
					//remove the points without tribe or any
					if (enemySpawnPoint.tribe != EnemyData.Tribe.None && enemySpawnPoint.tribe != EnemyData.Tribe.Any)
						enemySpawnPoints.Add(enemySpawnPoint);
				});
#pragma warning disable

				int enemiesSpawned = 0;
				int maxSpawns = 0;

				if(_isDungeon)
				{
					// A dungeon may fill every point in its data.
					maxSpawns = _enemySpawnData.spawnPoints.Count;
				}
				else if (spawnInfo != null)
				{
					// Example: spawnMax 8, spawnMin 3, totalSpawns 2 and 10 points give Clamp(6,
					// 1, 10) = 6. With totalSpawns 9 the result is -1, so the loop below breaks
					// before spawning anything.
					maxSpawns = Mathf.Clamp(spawnInfo.spawnMax - totalSpawns, spawnInfo.spawnMin - totalSpawns, _enemySpawnData.spawnPoints.Count);
				}
            
				foreach (EnemySpawnPoint enemySpawnPoint in enemySpawnPoints) {
					if (enemiesSpawned >= maxSpawns) {
						break;
					}

					// some enemy spawn points are not made for spawning enemies but only as references in the code
					if(SpawnEnemyAtSpawnpoint(enemySpawnPoint))
					{
						enemiesSpawned++;
						// A single refill stops at the first successful spawn that brings
						// totalSpawns up to spawnMin; a full pass goes on up to maxSpawns.
						if(singleSpawn && spawnInfo != null && totalSpawns >= spawnInfo.spawnMin)
						{
							break;
						}
					}
				}
			}

			// The base call runs even when no spawn data was loaded.
			base.CreateSpawn(singleSpawn);
		}

		public void SpawnGuardian(string id, EnemyData.EnemyType typeOverride = EnemyData.EnemyType.Any)
		{
			// Looks the point up by id; a point already in use is left alone, and the others go
			// through the usual checks in SpawnEnemyAtSpawnpoint.
			EnemySpawnPoint guardianPoint = _enemySpawnData.spawnPoints.Find(
				                        delegate(EnemySpawnPoint point) 
				{
					return point.id.Equals(id);
				});

			if (guardianPoint != null && !guardianPoint.inUse) {
				SpawnEnemyAtSpawnpoint(guardianPoint, typeOverride);
			}
		}

		public void SpawnGatekeeper(ZoneId destinationZone, Enemy enemyConfig)
		{
			// Picks the gatekeeper point for the given destination. Any current enemy there is
			// despawned, and the new one is marked as a gatekeeper and given its cutscene.
			EnemySpawnPoint gateKeeperPoint = spawnPoints.Find(delegate(EnemySpawnPoint point)
			                {
					return point.isGateKeeper && point.portalDestination == destinationZone;
				});

			if (gateKeeperPoint != null) {
				gateKeeperPoint.Despawn ();
				gateKeeperPoint.SetEnemySpawnManager (this);
				gateKeeperPoint.Spawn (enemyConfig);
				gateKeeperPoint.enemy.isGateKeeper = true;
				gateKeeperPoint.enemy.enemyController.EnableGateKeeperCutscene (destinationZone);
			}
		}

		public override void RemoveAllSpawns()
		{
			if (_enemySpawnData != null) {
				foreach (EnemySpawnPoint enemySpawnPoint in _enemySpawnData.spawnPoints) {
					enemySpawnPoint.Despawn ();
				}
			}

			// Each Despawn above already decrements totalSpawns; setting it to zero afterwards
			// leaves the counter at zero.
			totalSpawns = 0;
		}

		void HandleDespawn (SpawnPoint spawnpoint)
		{
			// Refills one enemy only while spawning is active and the live count is below
			// spawnMin.
			if (spawningState && spawnInfo != null && totalSpawns < spawnInfo.spawnMin) {
				CreateSpawn (true);
			}
		}

		void HandleQuestObjectiveProgress (QuestObjectiveAbs objective)
		{
			if (objective is EnemyObjective) {
				// Runs on every quest objective progress while visuals exist, between
				// CreateVisuals and DestroyVisuals.
				objective.MakeObjectiveTargetsAvailable ();
			}
		}

		public void MakeSpawnsAvailable (List<EnemyQuestEventArgs> questEventArgs)
		{
			foreach (EnemyQuestEventArgs enemyQuestEventArgs in questEventArgs) {
				EnemySpawnPoint spawnPoint = spawnPoints.Find (
					delegate(EnemySpawnPoint point) {
						// Each quest target names its spawn point by id; targets whose id matches
						// no point are skipped.
						return point.id.Equals (enemyQuestEventArgs.questEventLocation.spawnPointId);
					});

				if(spawnPoint != null)
				{
					bool isCorrectSpawn = false;
					if(spawnPoint.enemy != null)
					{
						// A point counts as already correct only while it holds that exact enemy
						// alive.
						isCorrectSpawn = enemyQuestEventArgs.enemy.Equals(spawnPoint.enemy) && spawnPoint.enemy.currentLife > 0;
					}
						
					if(!isCorrectSpawn)
					{
						// After the tutorial, a quest enemy spawns only if the player's squared
						// distance to the point is above 50; during the tutorial it spawns
						// regardless of distance.
						if((Hero.playerProfile.isTutorialOver && IsSpawnRangeClear(spawnPoint, 50)) || !Hero.playerProfile.isTutorialOver)
						{
							spawnPoint.Despawn ();
							spawnPoint.SetEnemySpawnManager (this);
							spawnPoint.Spawn (enemyQuestEventArgs.enemy);

							enemyQuestEventArgs.RegisterTargetSpawnPoint (spawnPoint);
						}
						else
						{
							Log.Error("NOT spawning enemy for the quest because the spawn location is too close from the player");
						}
					}
				}
			}
			// Listeners are notified once, after all targets are handled.
			onUpdatedPresentation.SafeInvoke();
		}

		public virtual void MakeSpawnsAvailable (EnemyQuestEventArgs enemyQuestEventArgs, int currentObjectiveTargetCount, int objectiveTargetCount)
		{
			AreaType areaType = AreaType.Zone;
			// The target's location decides the branch: a DungeonLocation uses the dungeon path,
			// anything else the zone path.
			if (enemyQuestEventArgs.enemy.location is DungeonLocation) {
				areaType = AreaType.Dungeon;
			}

			Enemy enemyConfig = enemyQuestEventArgs.enemy;

			if (areaType == AreaType.Dungeon) 
			{ 
				// Nothing is placed in a dungeon once the objective's count has been reached.
				if (currentObjectiveTargetCount < objectiveTargetCount)
				{
					// Only when the hero is inside the target's own dungeon: the enemy takes the
					// dungeon's tribe, replaces one of its enemies, and the dungeon re-marks its
					// spawn points with regions.
					if (Hero.isInsideDungeon && enemyConfig.location.Equals(Hero.GetCurrentLocation())) {
						enemyConfig.tribe = GameController.world.currentZone.currentDungeon.tribe;

						GameController.world.currentZone.currentDungeon.enemySpawnManager.ReplaceDungeonEnemy(enemyConfig);
						GameController.world.currentZone.currentDungeon.MarkSpawnPointsWithRegion();
						
						if(enemyConfig.isCorrupted)
						{
							foreach(var enemySpawnPoint in GameController.world.currentZone.currentDungeon.enemySpawnManager.GetSpawnPoints())
							{
								// For a corrupted target, every point of the dungeon spawns, and
								// each of its enemies takes the target's corruption state.
								enemySpawnPoint.Spawn(EnemyData.EnemyType.Any);
								enemySpawnPoint.enemy.corruptionState = enemyConfig.corruptionState;
								enemySpawnPoint.enemy.enemyController.EnableCorruption();
							}
						}
					}

					// When the hero is outside dungeons in the target's zone, the dungeon entrance
					// is opened for this objective.
					if (!Hero.isInsideDungeon && enemyConfig.location.zoneId == GameController.world.currentZone.zoneId) {
						GameController.world.currentZone.dungeonSpawnManager.OpenEntranceForObjective (enemyQuestEventArgs, enemyConfig.corruptionState);
					}
				}
			}

			if (areaType == AreaType.Zone)
			{
				// Candidate points must match the target's region, zone and tribe (Anywhere or Any
				// counts as a match), have the same daily flag, and not be guardian points.
				var spawnPointsAssociatedToTarget = spawnPoints.Where(enemySpawnPoint => ((enemySpawnPoint.location.regionId == enemyConfig.location.regionId || enemyConfig.location.regionId == RegionId.Anywhere) 
					&& (enemySpawnPoint.location.zoneId== enemyConfig.location.zoneId || enemyConfig.location.zoneId == ZoneId.Anywhere)
					&& (enemySpawnPoint.tribe == enemyConfig.tribe || enemyConfig.tribe == EnemyData.Tribe.Any || enemySpawnPoint.tribe == EnemyData.Tribe.Any)
					&& enemySpawnPoint.isDailySpawnPoint == enemyConfig.isDaily
					//filter guardians
					&& !enemySpawnPoint.potentialTypes.Contains(EnemyData.EnemyType.None))).ToList();

				//Compute the new size of the (future) list of spawans for the current objective
				var spawnsCurrentlyActive = spawnPointsAssociatedToTarget.Where(point => point.enemy != null 
					&& enemyQuestEventArgs.enemy.Equals (point.enemy) && point.enemy.currentLife > 0).ToList();

				// Live targets are shuffled, so which extra ones get despawned is random.
				spawnsCurrentlyActive.Shuffle();
				//check if there's still enough alive spawns
				for(int i=0; i<spawnsCurrentlyActive.Count; i++){
					var point = spawnsCurrentlyActive[i];
#pragma warning restore
					//remove the spawn from the current availabe spawn points list
					spawnPointsAssociatedToTarget.Remove(point);
					//if the current spawn is not needed anymore, despawn it
					if(objectiveTargetCount - currentObjectiveTargetCount <= i)
					{
						point.Despawn();
					}
				}
#pragma warning disable

				List<EnemySpawnPoint> pointsInSpawnRange;
				// Daily targets use the smaller squared range of 50, so points closer to the
				// player stay usable.
				if(enemyQuestEventArgs.enemy.isDaily)
				{
					//to enable daily quest with easy targets end ends being in the 50 area but still needing spwaning
					pointsInSpawnRange = spawnPointsAssociatedToTarget.Where(point => !IsSpawnRangeClear(point, 50)).ToList();
				}
				else
				{
					pointsInSpawnRange = spawnPointsAssociatedToTarget.Where(point => !IsSpawnRangeClear(point)).ToList();
				}

				//we don't want to spawn annother spawn point in the player spawn range.
				foreach(var pir in pointsInSpawnRange)
				{
					spawnPointsAssociatedToTarget.Remove(pir);
				}

				//Shuffle to get random spawn from the remaining list
				spawnPointsAssociatedToTarget.Shuffle();

				// j counts targets already covered. Example: 5 needed, 1 done and 1 alive start j
				// at 2, so up to 3 new points spawn if enough candidates remain.
				for(int i = 0, j = currentObjectiveTargetCount + spawnsCurrentlyActive.Count; j < objectiveTargetCount && i < spawnPointsAssociatedToTarget.Count; j++, i++){
					var spawnPoint = spawnPointsAssociatedToTarget[i];
					spawnPoint.Despawn();
					spawnPoint.SetEnemySpawnManager(this);
					spawnPoint.Spawn(enemyConfig);
					enemyQuestEventArgs.RegisterTargetSpawnPoint(spawnPoint);
				}

			}
			onUpdatedPresentation.SafeInvoke();
		}

		bool SpawnEnemyAtSpawnpoint(EnemySpawnPoint enemySpawnPoint, EnemyData.EnemyType typeOverride = EnemyData.EnemyType.Any)
		{
			bool enemySpawned = false;
			// Returns true only if every condition holds and the point spawned; CreateSpawn counts
			// only those.
			if (!enemySpawnPoint.inUse 
				//do not spwawn at daily spawns points, quest manger is in charge of spawning these
				&& !enemySpawnPoint.isDailySpawnPoint
				//check if we're out of the player range
				&& IsSpawnRangeClear (enemySpawnPoint)
				//check if the manager is in spawining state
				&& spawningState 
				//this is not a guardian
				&& !enemySpawnPoint.potentialTypes.Contains(EnemyData.EnemyType.None)
				//check if the spawn point has a tribe
				&& enemySpawnPoint.tribe != EnemyData.Tribe.None
				//check if the enemy tribe has been unlocked already
				&& FeatureUnlockSystem.IsGameFeatureUnlocked(EnemyData.GetSpawnFeatureForTribe(enemySpawnPoint.tribe))
				//check the spawn position is free of physical opbject (ojects with physics colliders
				&& area.IsSpawnPositionClear(enemySpawnPoint, null))
			{
				enemySpawnPoint.SetEnemySpawnManager (this);
				enemySpawnPoint.Spawn (typeOverride);
				enemySpawned = true;
			}
			return enemySpawned;
		}

		/// <summary>
		/// We don't want to have the same enemy twice in a dungeon (other than shardkeeper).
		/// So we try to replace the Shardkeeper or a random other spawnpoint with the new enemy.
		/// </summary>
		void ReplaceDungeonEnemy(Enemy config)
		{
			// ShardKeeper and nemesis enemies replace the enemy at every point that can hold a
			// ShardKeeper.
			if (config.type == EnemyData.EnemyType.ShardKeeper || config.isNemesis) {
				foreach (var point in spawnPoints) {
					if (point.potentialTypes.Contains(EnemyData.EnemyType.ShardKeeper)) {
						point.Despawn();
						point.Spawn(config);
					}
				}
			} else {
				var randomSpawns = new List<EnemySpawnPoint>(spawnPoints);
				
				// Runs backwards so removing items does not skip entries; a random remaining point
				// is then replaced.
				for (var i=randomSpawns.Count-1; i>=0; i--)
				{
					var spawnPoint = randomSpawns[i];
					if (spawnPoint.potentialTypes.Contains(EnemyData.EnemyType.ShardKeeper))
						randomSpawns.Remove(spawnPoint);

				}
				var spawn = randomSpawns.GetRandomElement();
				spawn.Despawn();
				spawn.Spawn(config);
			}
		}

		public void UpdateEnemyLevels()
		{
			// Recomputes the level of each spawned enemy from its point's location, its type and
			// its relic-boss flag.
			foreach (EnemySpawnPoint enemySpawnPoint in _enemySpawnData.spawnPoints) {
				if (enemySpawnPoint.enemy != null) {
					enemySpawnPoint.enemy.level = enemySpawnPoint.GenerateEnemyLevel(enemySpawnPoint.enemy.type, enemySpawnPoint.enemy.isRelicBoss);
				}
			}
		}

		#region visual handling
		static Transform _enemySpawnPointRoot;
		
		public static Transform enemySpawnPointRoot
		{
			get
			{
				// Created lazily under the persistent root, and also registered as SpawnLog's
				// enemy parent.
				if (_enemySpawnPointRoot == null) {
					_enemySpawnPointRoot = new GameObject("ENEMY_SPAWNS_ROOT").transform;
					_enemySpawnPointRoot.parent = GameController.persistentRoot.transform;
					SpawnLog.enemyParent = _enemySpawnPointRoot;
				}
				return _enemySpawnPointRoot;
			}
		}

		public override void CreateVisuals()
		{
			Hero.questManager.OnQuestObjectiveProgress += HandleQuestObjectiveProgress;

			// Iterates a copy of the list. In-use points whose enemy has no life left are
			// despawned rather than drawn.
			foreach (EnemySpawnPoint enemySpawnPoint in _enemySpawnData.spawnPoints.ToArray()) {
				if (enemySpawnPoint.inUse) {
                    if (enemySpawnPoint.enemy.currentLife > 0)
                    {
                        enemySpawnPoint.CreateVisual();
                    }
                    else
                    {
                        enemySpawnPoint.Despawn();
                    }
				}
			}

			base.CreateVisuals();
		}

		public override void DestroyVisuals()
		{
			Hero.questManager.OnQuestObjectiveProgress -= HandleQuestObjectiveProgress;

			foreach (EnemySpawnPoint enemySpawnPoint in _enemySpawnData.spawnPoints) {
				if (enemySpawnPoint.inUse) {
					enemySpawnPoint.DestroyVisual();
				}
			}

			base.DestroyVisuals();
		}
		#endregion



		/// <summary>
		/// Creates an enemy directly through the debug factory, without a spawn point and without
		/// changing any spawn count.
		/// </summary>
		public static Enemy SpawnEnemyAtPos(Vector3 position, EnemyData.EnemyType enemyType, EnemyData.Tribe tribe, int level, EnemyData.Difficulty difficulty = EnemyData.Difficulty.Normal, EnemyData.UniqueEnemyIdentifier uniqueId = EnemyData.UniqueEnemyIdentifier.NotSet)
		{
			return EnemyFactory.CreateDebugEnemy (position, enemyType, tribe, level, difficulty, uniqueId);
		}

		bool IsSpawnRangeClear(EnemySpawnPoint spawnPoint, int range = PLAYER_SPAWN_RANGE_SQUARE)
		{
			Vector3 playerPosition;

			Zone zone = area as Zone;
			// While travelling, or while this manager's zone is inactive, the player's spawn
			// position stands in for the live position.
			if (Hero.isTravelling || (zone != null && !zone.isActive)) {
				Hero.GetPlayerSpawnPosition(out playerPosition);
			} else {
				playerPosition = Hero.ingameModel.transform.position;
			}

			// Compares squared distance with range, so a range of 50 means about 7.07 units.
			return (Vector3.SqrMagnitude(spawnPoint.spawnPosition - playerPosition) > range);
		}

		/// <summary>
		/// Loads the combat points for dungeon.
		/// </summary>
		public void LoadCombatPointsForDungeon()
		{
			string usableAreaName = _areaName;
			// Uses the same area name as the dungeon spawn-data path, with the
			// "_CombatPointsSpawns" suffix.
			string path = "LevelSpawnData/Dungeons/" + usableAreaName + "_CombatPointsSpawns";

			CombatPointsData data = (CombatPointsData)Resources.Load (path);

			if (data != null) {
				// find an existing combat points listing node or create a new one
				GameObject spawnPointsParent = GameObject.Find ("CombatPoints");
				
				// remove the existing combat points container
				if (spawnPointsParent != null) {
					// An existing "CombatPoints" object is destroyed and rebuilt, with one empty
					// child placed at each stored combat-point position.
					spawnPointsParent.Destroy ();
				}
				
				// build yourself a new container
				spawnPointsParent = new GameObject ("CombatPoints");				
				
				for (int i = 0; i < data.spawnPoints.Count; i++) {
					GameObject spawnPoint = new GameObject ("CombatPoint");
					spawnPoint.transform.position = data.spawnPoints [i].combatPointPosition;
					spawnPoint.transform.parent = spawnPointsParent.transform;
				}
			}
		}
	}
}
