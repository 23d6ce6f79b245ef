/*
 * Manages the rift spawn points of one area or dungeon. The constructor loads and clones the spawn
 * data and binds every point to this manager; outside dungeons, points also refill on despawn.
 * When the zone info has a positive interval, a timer calls CreateSpawn periodically. CreateSpawn
 * fills shuffled free points up to limits from the zone's rift info, while OpenAllRifts and
 * MakeSpawnsAvailable force given rift configurations onto points. spawningState gates both
 * spawning and refills; StartSpawning and StopSpawning also subscribe and unsubscribe the
 * quest-progress handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seltalio.Common.Extensions;
using Seltalio.Common.Timer;
using Seltalio.data;
using UnityEngine;
using Zone = Seltalio.data.Zone;

namespace ZoneSystem.Spawn
{
	public class RiftSpawnManager : SpawnManagerGeneric<RiftSpawnPoint>
	{
		public RiftSpawnManager (string areaName, Zone.ZoneId zoneId, bool isDungeon = false)
		{
			// Area "Cave" gives LevelSpawnData/Cave/Cave_riftSpawns; a dungeon named "Cave" gives
			// LevelSpawnData/Dungeons/Cave_riftSpawns.
			string path = "LevelSpawnData/" + (isDungeon ? "Dungeons/" : areaName + "/") + areaName + "_riftSpawns";
			this._isDungeon = isDungeon;
			_zoneId = zoneId;
			UnityEngine.Object spawnDataAsset = Resources.Load(path);
			if (spawnDataAsset != null)
			{
				// Instantiate clones the loaded asset, so the inUse and manager values written
				// below land on the copy, and spawnPoints shares the clone's list.
				_riftSpawnData = (RiftSpawnData)UnityEngine.Object.Instantiate(spawnDataAsset);
				base.spawnPoints = _riftSpawnData.spawnPoints;
				foreach (RiftSpawnPoint spawnPoint in _riftSpawnData.spawnPoints)
				{
					spawnPoint.inUse = false;
					spawnPoint.riftSpawnManager = this;
					if(!isDungeon)
						spawnPoint.onDespawn += HandleDespawn;
				}

				SpawnData.ZoneSpawnInfo info = SpawnData.GetZoneInfo(_zoneId);
				if (info != null)
				{
					base.spawnInfo = info.riftsInfo;
				}

				if (base.spawnInfo != null && base.spawnInfo.spawnInterval > 0f)
				{
					base.spawnTimer = new Seltalio.Common.Timer.Timer(base.spawnInfo.spawnInterval);
					base.spawnTimer.intervalElapsed += TriggerSpawn;
				}
			}
			else
			{
				Log.Error("The rift spawn data asset has not been loaded successfully ! :( \n Asset path: " + path);
			}
		}

		private static Transform _riftSpawnPointRoot;

		public static Transform riftSpawnPointRoot
		{ 
			get
			{
				// Created on first use, and again if the object has been destroyed, under the
				// persistent root.
				if (_riftSpawnPointRoot == null)
				{
					_riftSpawnPointRoot = new GameObject("RIFT_SPAWNS_ROOT").transform;
					_riftSpawnPointRoot.parent = GameController.persistentRoot.transform;
				}
				return _riftSpawnPointRoot;
			}
		}

		private readonly RiftSpawnData _riftSpawnData;

		private void TriggerSpawn()
		{
			CreateSpawn(true);
		}

		private void HandleDespawn(SpawnPoint spawnpoint)
		{
			// Adds one spawn whenever the count falls below the zone's minimum while spawning is
			// on.
			if (spawningState && spawnInfo != null && totalSpawns < SpawnData.GetZoneInfo(_zoneId).riftsInfo.spawnMin)
			{
				CreateSpawn(true);
			}
		}

		private void DespawnWithoutRefill(RiftSpawnPoint point)
		{
			bool wasSpawning = spawningState;
			// Turning spawningState off keeps HandleDespawn from refilling while the point is
			// emptied; the old state is then restored.
			spawningState = false;
			point.Despawn();
			spawningState = wasSpawning;
		}

		public override void CreateSpawn (bool singleSpawn)
		{
			if (_riftSpawnData != null)
			{
				// Shuffling the shared list gives a random choice of points on each call.
				_riftSpawnData.spawnPoints.Shuffle();
				
				int spawned = 0;
				int maxSpawn;

				if(_isDungeon)
				{
					maxSpawn = _riftSpawnData.spawnPoints.Count;
				}
				else if (spawnInfo == null)
				{
					maxSpawn = 0;
				}
				else
				{
					// Aims for spawnMax minus the current count, never below spawnMin minus it and
					// never above the point count: max 5, min 2, current 1 and 10 points give 4.
					maxSpawn = Mathf.Clamp(	spawnInfo.spawnMax - totalSpawns, spawnInfo.spawnMin - totalSpawns,	_riftSpawnData.spawnPoints.Count);
				}
				
				foreach(RiftSpawnPoint point in _riftSpawnData.spawnPoints)
				{
					if (spawned >= maxSpawn)
					{
						break;
					}

					float distSqr = Vector3.SqrMagnitude(point.spawnPosition - Hero.ingameModel.transform.localPosition);
					// PLAYER_SPAWN_RANGE_SQUARE is compared with a squared distance, so points
					// close to the hero are skipped.
					bool canSpawn = !point.inUse && distSqr > PLAYER_SPAWN_RANGE_SQUARE && spawningState;

					if(canSpawn && FeatureUnlockSystem.IsGameFeatureUnlocked("d4ef6e35-0e76-4465-bb14-3d4dbe82ba1e") && area.IsSpawnPositionClear(point))
					{
						point.Spawn();
						++spawned;

						// A single spawn stops as soon as the minimum is met; a full fill
						// continues up to maxSpawn.
						if (singleSpawn && totalSpawns >= spawnInfo.spawnMin)
						{
							break;	
						}
					}
				}
			}
			base.CreateSpawn(singleSpawn);
		}

		public override void StartSpawning ()
		{
			if (_riftSpawnData != null )
			{
				spawningState = true;
				CreateSpawn(false);
				// The timer starts only for repeating managers that have one; the quest handler is
				// subscribed even when there is no spawn data.
				if (!oneShotSpawn && spawnTimer != null)
				{
					spawnTimer.Start();
				}
			}

			Hero.questManager.OnQuestObjectiveProgress += HandleObjectiveProgress;
		}

		public override void StopSpawning ()
		{
			spawningState = false;
			RemoveAllSpawns();
			if (spawnTimer != null)
			{
				spawnTimer.Stop();
			}

			Hero.questManager.OnQuestObjectiveProgress -= HandleObjectiveProgress;
		}

		public override void ResetSimulation ()
		{
			// Stopping first unsubscribes the quest handler, so restarting does not add it twice.
			StopSpawning();
			StartSpawning();
		}

		public override void RemoveAllSpawns ()
		{
			if (_riftSpawnData != null)
			{
				foreach (RiftSpawnPoint point in _riftSpawnData.spawnPoints)
				{
					point.Despawn();
				}
			}
			totalSpawns = 0;
		}

		public void OpenAllRifts(Rift riftConfig)
		{
			foreach (RiftSpawnPoint spawnPoint in spawnPoints)
			{
				DespawnWithoutRefill(spawnPoint);
				spawnPoint.riftSpawnManager = this;
				spawnPoint.Spawn(riftConfig);
			}
		}

		public override void CreateVisuals ()
		{
			foreach (RiftSpawnPoint point in _riftSpawnData.spawnPoints)
			{
				if (point.inUse)
				{
					point.CreateVisual();
				}
			}
			base.CreateVisuals();
		}

		public override void DestroyVisuals ()
		{
			foreach (RiftSpawnPoint point in _riftSpawnData.spawnPoints)
			{
				if (point.inUse)
				{
					point.DestroyVisual();
				}
			}
			base.DestroyVisuals();
		}

		void HandleObjectiveProgress(QuestObjectiveAbs objective)
		{
			if (objective is RiftObjective)
			{
				objective.MakeObjectiveTargetsAvailable();
			}
		}

		public void MakeSpawnsAvailable(RiftQuestEventArgs riftQuestEventArgs, int currentObjectiveTargetCount, int objectiveTargetCount)
		{
			var riftConfig = riftQuestEventArgs.rift;
			// Acts only on enabled events whose rift is outside a dungeon and whose zone is the
			// current one or Anywhere.
			if (riftQuestEventArgs.riftQuestEventAction == MonoBehaviourEventAction.Enabled && riftConfig.location is DungeonLocation == false &&
				(GameController.world.currentZone.zoneId == riftConfig.location.zoneId || riftConfig.location.zoneId == Zone.ZoneId.Anywhere))
			{
				// A given spawn point id selects that point; otherwise every point in the rift's
				// region is taken, or all points when the region is Anywhere.
				var points = String.IsNullOrEmpty(riftQuestEventArgs.questEventLocation.spawnPointId) ?
							 spawnPoints.Where(point => point.location.regionId == riftConfig.location.regionId || riftConfig.location.regionId == Seltalio.data.Zone.RegionId.Anywhere).ToList() :
                             spawnPoints.Where(point => point.id == riftQuestEventArgs.questEventLocation.spawnPointId).ToList();
				
				points.Shuffle();
				int i = 0;
				int matchingAvailableSpawnCount = currentObjectiveTargetCount;
				// Walks backwards so RemoveAt does not skip entries. Points already holding an
				// equal rift count toward the target, and points within 20 units of the hero (400
				// is 20 squared) are dropped.
				for (int j = points.Count - 1; j >= 0; --j)
				{
					var point = points[j];
					if (point.inUse && point.rift.Equals(riftConfig))
					{
						++matchingAvailableSpawnCount;					
						points.RemoveAt(j);
					}
					else if (Vector3.SqrMagnitude(point.spawnPosition - Seltalio.data.Hero.ingameModel.transform.position) <= 400f)
					{
						points.RemoveAt(j);
					}
				}

				// Spawns on the remaining points until the target count is reached: a current
				// count of 1, one matching rift already out and a target of 4 give two new spawns,
				// if enough points remain.
				for (; matchingAvailableSpawnCount < objectiveTargetCount && i < points.Count; ++matchingAvailableSpawnCount, ++i)
				{
					var point = points[i];

					if (!area.IsSpawnPositionClear(point))
					{
						// A blocked point has its surroundings cleared first, with
						// EnemySpawnManager passed in the type list.
						area.ClearRangeForSpawn(point, null, new List<Type>() { typeof(EnemySpawnManager)  });
					}
					DespawnWithoutRefill(point);
					point.riftSpawnManager = this;
					point.Spawn(riftConfig);
					riftQuestEventArgs.RegisterTargetSpawnPoint(point);
				}
			}
		}
	}
}
