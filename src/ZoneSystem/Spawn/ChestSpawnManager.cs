/*
 * Loads a per-area chest spawn asset, clones it and drives chest spawning from its points. The
 * constructor links each point back to this manager, hooks despawns outside dungeons and builds an
 * interval timer from the zone's chest spawn info. StartSpawning does an immediate fill and starts
 * the timer; timer ticks and despawns call CreateSpawn(true) to top up. Before each fill the
 * points are shuffled and reordered by tribe through AlternatingSortByTribe. Quest methods force
 * chosen points to respawn with quest chests. ChestSpawnPoint adds to the manager's totalSpawns on
 * spawn and subtracts on despawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seltalio.Common.Extensions;
using Seltalio.Common.Timer;
using Seltalio.data;
using static Seltalio.data.Zone;
using SpawnData = Seltalio.data.SpawnData;
using UnityEngine;
using Zone = Seltalio.data.Zone;

namespace ZoneSystem.Spawn
{
	public class ChestSpawnManager : SpawnManagerGeneric<ChestSpawnPoint>
	{
		/// <summary>
		/// A single static root shared by every manager, created lazily by chestSpawnPointRoot.
		/// </summary>
		private static Transform _chestSpawnPointRoot;
		private readonly ChestSpawnData _chestSpawnData;

		public ChestSpawnManager(string areaName, ZoneId zoneId, bool isDungeon = false)
		{
			// For area "Forest" this gives "LevelSpawnData/Forest/Forest_chestSpawns", or
			// "LevelSpawnData/Dungeons/Forest_chestSpawns" for a dungeon.
			string assetPath = "LevelSpawnData/" + (isDungeon ? "Dungeons/" : areaName + "/") + areaName + "_chestSpawns";
			_isDungeon = isDungeon;
			_zoneId = zoneId;

			var chestSpawnDataAsset = Resources.Load(assetPath);

			if (chestSpawnDataAsset != null)
			{
				// Instantiate clones the loaded ScriptableObject, so resetting inUse and shuffling
				// points change this copy and not the loaded resource.
				_chestSpawnData = (ChestSpawnData)UnityEngine.Object.Instantiate(chestSpawnDataAsset);
				// spawnPoints is the same list as _chestSpawnData.spawnPoints, so the reordering
				// in CreateSpawn also reorders spawnPoints.
				spawnPoints = _chestSpawnData.spawnPoints;

				foreach (ChestSpawnPoint spawn in _chestSpawnData.spawnPoints)
				{
					spawn.inUse = false;
					spawn.chestSpawnManager = this;

					if (!isDungeon)
					{
						// Dungeon points get no despawn hook, so an opened dungeon chest does not
						// trigger a refill.
						spawn.onDespawn += HandleDespawn;
					}
				}

				//read the spawn max and min info
				SpawnData.ZoneSpawnInfo spawnInfoValues = SpawnData.GetZoneInfo(_zoneId);

				if (spawnInfoValues != null)
				{
					spawnInfo = spawnInfoValues.chestsInfo;
				}

				// The repeating timer exists only when the zone defines a positive interval.
				if (spawnInfo != null && spawnInfo.spawnInterval > 0)
				{
					spawnTimer = new Timer(spawnInfo.spawnInterval);
					spawnTimer.SetName(areaName + " chestTimer");
					spawnTimer.intervalElapsed += TriggerSpawn;
				}
			}
			else
			{
				Log.Error("The chest spawn data asset has not been loaded successfully ! :( \n Asset path: " + assetPath);
			}
		}

		public override void StartSpawning()
		{
			if (_chestSpawnData != null)
			{
				// This must be set before CreateSpawn, which checks spawningState for each point.
				spawningState = true;

				// A target tribe overwrites every point's tribe before the first fill.
				if (targetTribe != EnemyData.Tribe.None)
				{
					foreach (ChestSpawnPoint chestSpawnPoint in spawnPoints)
					{
						chestSpawnPoint.tribe = targetTribe;
					}
				}

				CreateSpawn(false);

				if (!oneShotSpawn)
				{
					spawnTimer.Start();
				}
			}
		}

		public override void StopSpawning()
		{
			spawningState = false;
			RemoveAllSpawns();

			if (spawnTimer != null)
			{
				spawnTimer.Stop();
			}
		}

		public override void ResetSimulation()
		{
			// Stopping despawns every chest and zeroes the count, so the restart refills from
			// scratch.
			StopSpawning();
			StartSpawning();
		}

		public override void RemoveAllSpawns()
		{
			if (_chestSpawnData != null)
			{
				foreach (ChestSpawnPoint chestSpawn in _chestSpawnData.spawnPoints)
				{
					chestSpawn.Despawn();
				}
			}

			// The count is forced to zero after all points are despawned.
			totalSpawns = 0;
		}

		public override void CreateSpawn(bool singleSpawn)
		{
			if (_chestSpawnData != null)
			{
				// The shuffled points are mapped to their tribes, the list is cleared, then it is
				// refilled in the alternating order that is returned.
				_chestSpawnData.spawnPoints.Shuffle();

				// assisted randomization for chest spawning
				Dictionary<object, EnemyData.Tribe> chestTribeDict = new Dictionary<object, EnemyData.Tribe>(_chestSpawnData.spawnPoints.Count);
				_chestSpawnData.spawnPoints.ForEach(chest => chestTribeDict[chest] = chest.tribe);
				_chestSpawnData.spawnPoints.Clear();
				List<object> alternativeSortedChests = AlternatingSortByTribe(chestTribeDict);
				alternativeSortedChests.ForEach(chest => _chestSpawnData.spawnPoints.Add((ChestSpawnPoint)chest));

				int currentPoint = 0;
				int spawnCount = 0;
				if (_isDungeon)
				{
					// Dungeons fill every point. In a zone without spawn info, spawnCount stays 0
					// and nothing spawns.
					spawnCount = _chestSpawnData.spawnPoints.Count;
				}
				else if (spawnInfo != null)
				{
					// With max 5, min 2, totalSpawns 1 and 8 points, Clamp(4, 1, 8) gives 4. If
					// totalSpawns is already 6, the result is -1 and the loop breaks at once.
					spawnCount = Mathf.Clamp(spawnInfo.spawnMax - totalSpawns, spawnInfo.spawnMin - totalSpawns,
						_chestSpawnData.spawnPoints.Count);
				}

				foreach (ChestSpawnPoint chestPoint in _chestSpawnData.spawnPoints)
				{
					if (currentPoint >= spawnCount)
					{
						break;
					}

					// Using the squared distance avoids a square root. Points inside the hero's
					// range are skipped unless the hero is in a dungeon.
					float distanceFromHero = Vector3.SqrMagnitude((chestPoint.spawnPosition) - Hero.ingameModel.transform.localPosition);

					if (!chestPoint.inUse)
					{
						if (distanceFromHero > PLAYER_SPAWN_RANGE_SQUARE || Hero.isInsideDungeon)
						{
							if (spawningState && FeatureUnlockSystem.IsGameFeatureUnlocked("58dd7670-6a59-408f-96ee-36fb28ced65e"))
							{
								chestPoint.chestSpawnManager = this;
								chestPoint.Spawn();
								currentPoint++;

								// Spawn has already raised totalSpawns, so a single top-up stops
								// as soon as the zone minimum is reached.
								if (singleSpawn && totalSpawns >= spawnInfo.spawnMin)
								{
									break;
								}
							}
						}
					}
				}
			}

			base.CreateSpawn(singleSpawn);
		}

		private void TriggerSpawn()
		{
			CreateSpawn(true);
		}

		private void HandleDespawn(SpawnPoint spawnpoint)
		{
			// The refill runs only while spawning and below the zone's current chest minimum.
			if (spawningState && spawnInfo != null && totalSpawns < SpawnData.GetZoneInfo(_zoneId).chestsInfo.spawnMin)
			{
				CreateSpawn(true);
			}
		}

		public void MakeSpawnsAvailable(ChestQuestEventArgs questEventArgs, int currentObjectiveTargetCount, int objectiveTargetCount)
		{
			if (questEventArgs != null)
			{
				ZoneId zoneId = questEventArgs.chest.location.zoneId;
				RegionId regionId = questEventArgs.chest.location.regionId;

				// Quest chests for another zone are ignored.
				if (zoneId != GameController.world.currentZone.zoneId)
				{
					return;
				}

				if (!Hero.isInsideDungeon)
				{
					//we're only making chests from our area available
					List<ChestSpawnPoint> availablePointsList = spawnPoints.Where(chestSpawnPoint => chestSpawnPoint.location.regionId == regionId || regionId == RegionId.Anywhere).ToList(); //select only chests that are from our region or anywhere

					// assisted randomization for chest spawning
					Dictionary<object, EnemyData.Tribe> availableChestTribeDict = new Dictionary<object, EnemyData.Tribe>(availablePointsList.Count);
					availablePointsList.ForEach(chest => availableChestTribeDict[chest] = chest.tribe);
					availablePointsList.Clear();
					List<object> alternativeSortedChests = AlternatingSortByTribe(availableChestTribeDict);
					alternativeSortedChests.ForEach(chest => availablePointsList.Add((ChestSpawnPoint)chest));

					// i walks the sorted points while the objective counter climbs to its target.
					// With current 1, target 3 and five points, two points are converted. Each
					// point is despawned first because Spawn ignores points that are in use.
					for (int i = 0, currentObjectiveTarget = currentObjectiveTargetCount; currentObjectiveTarget < objectiveTargetCount && i < availablePointsList.Count; i++, currentObjectiveTarget++)
					{
						ChestSpawnPoint chestSpawnPoint = availablePointsList[i];
						chestSpawnPoint.Despawn();
						chestSpawnPoint.Spawn(questEventArgs.chest);
						questEventArgs.RegisterTargetSpawnPoint(chestSpawnPoint);

						if (chestSpawnPoint.chest.chestController != null)
						{
							chestSpawnPoint.chest.chestController.EnableVisualCue();
						}
					}
				}
			}

			// Listeners are notified when the args are null or after placement, but not on the
			// early return for another zone.
			onUpdatedPresentation.SafeInvoke();
		}

		public void MakeSpawnsAvailable(List<ChestQuestEventArgs> questEventArgs)
		{
			foreach (ChestQuestEventArgs chestArgs in questEventArgs)
			{
				// Points are matched by their stored spawnPointId, and args without a match are
				// skipped.
				ChestSpawnPoint spawnPoint = spawnPoints.Find(point => point.id.Equals(chestArgs.questEventLocation.spawnPointId));
				if (spawnPoint != null)
				{
					spawnPoint.Despawn();
					// The manager is set before Spawn because Spawn updates its totalSpawns.
					spawnPoint.chestSpawnManager = this;
					spawnPoint.Spawn(chestArgs.chest);
					if (spawnPoint.chest.chestController != null)
					{
						spawnPoint.chest.chestController.EnableVisualCue();
					}

					chestArgs.RegisterTargetSpawnPoint(spawnPoint);
				}
			}

			onUpdatedPresentation.SafeInvoke();
		}

		public static Transform chestSpawnPointRoot
		{
			get
			{
				if (_chestSpawnPointRoot == null)
				{
					// On first access the root is parented under the persistent root and
					// registered with SpawnLog.
					_chestSpawnPointRoot = new GameObject("CHEST_SPAWNS_ROOT").transform;
					_chestSpawnPointRoot.parent = GameController.persistentRoot.transform;
					SpawnLog.chestParent = _chestSpawnPointRoot;
				}

				return _chestSpawnPointRoot;
			}
		}

		public override void CreateVisuals()
		{
			// Only points in use hold a chest to draw.
			foreach (ChestSpawnPoint chests in _chestSpawnData.spawnPoints)
			{
				if (chests.inUse)
				{
					chests.CreateVisual();
				}
			}

			base.CreateVisuals();
		}

		public override void DestroyVisuals()
		{
			foreach (ChestSpawnPoint chests in _chestSpawnData.spawnPoints)
			{
				if (chests.inUse)
				{
					chests.DestroyVisual();
				}
			}

			base.DestroyVisuals();
		}

		public static void CreateChestAtPos(Vector3 position, Seltalio.data.EnemyData.Tribe t, Seltalio.data.ChestQuality q)
		{
			// Only the position and quality reach the debug chest factory.
			ChestFactory.CreateDebugChest(position, q);
		}
	}

	[Serializable]
	public class ChestSpawnPoint : SpawnPoint
	{
		/// <summary>
		/// Kept out of serialization so the asset does not store the back-reference. The
		/// constructor and the spawn calls set it.
		/// </summary>
		[NonSerialized] public ChestSpawnManager chestSpawnManager;
		public Chest chest = new Chest();
		/// <summary>
		/// Defaults to a single Small quality.
		/// </summary>
		public List<ChestQuality> potentialQualities = new List<ChestQuality> { ChestQuality.Small };

		public void Spawn(Chest config = null)
		{
			// Calling Spawn on a point in use does nothing.
			if (!inUse)
			{
				chest = config == null ? ChestFactory.CreateChest(this) : ChestFactory.CreateChest(this, config);
				inUse = true;
				chestSpawnManager.totalSpawns++;
				CompleteSpawning();

				SpawnLog.AddEntry("Spawned a " + (chest.isCorrupted ? "corrupted " : string.Empty) + chest.quality + " chest.");
			}
		}

		private void CompleteSpawning()
		{
			// Opening the chest despawns this point, which outside dungeons reaches the manager's
			// refill hook.
			chest.onOpened = HandleDespawning;
			Zone zone = chestSpawnManager.area as Zone;

			// Visuals are built for an active zone, or when this manager belongs to the current
			// dungeon.
			if (zone != null && zone.isActive)
			{
				CreateVisual();
			}

			Dungeon dungeon = GameController.world.currentZone.currentDungeon;

			if (dungeon != null && dungeon.chestSpawnManager == chestSpawnManager)
			{
				CreateVisual();
			}

			onSpawn.SafeInvoke(this);

			// A guardian may appear, by chance, only for a point with a linked guardian and a
			// zone.
			if (!string.IsNullOrEmpty(linkedGuardianId) &&
				Seltalio.Common.Extensions.NumberExtensions.Chance(ChestData.guardianSpawnChance) &&
				zone != null)
			{
				zone.enemySpawnManager.SpawnGuardian(linkedGuardianId, EnemyData.EnemyType.Blocker);
			}
		}

		private void HandleDespawning()
		{
			Despawn();
		}

		public override void Despawn()
		{
			if (inUse)
			{
				// The visual is destroyed before the chest reference is dropped and the count is
				// lowered.
				chest.DestroyVisual();
				chest = null;
				chestSpawnManager.totalSpawns--;
				inUse = false;
			}

			base.Despawn();
		}

		public override void CreateVisual()
		{
			chest.CreateVisual();
		}

		public override void DestroyVisual()
		{
			chest.DestroyVisual();
		}
	}
}
