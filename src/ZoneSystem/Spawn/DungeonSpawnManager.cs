/*
 * Keeps track of which dungeon entrances in one area are open. It loads the entrance list from a
 * resource named after the area, opens entrances when spawning starts, and opens more on an
 * optional timer. Automatic opening picks entrances in shuffled, tribe-ordered sequence, uses only
 * entrances with an unlocked layout size, and stops at the zone's spawnMax. totalSpawns goes up on
 * each real open and down on each real close. Quest objectives can claim an entrance through
 * _questEntrances, so other objective requests skip it. An entrance's release event closes it
 * again, and visuals are rebuilt after each open or close while this zone is the current one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seltalio.Common.Timer;
using Seltalio.Common.Extensions;
using Seltalio.data;
using UnityEngine;
using Timer = Seltalio.Common.Timer.Timer;


namespace ZoneSystem.Spawn
{
	public class DungeonSpawnManager : SpawnManagerGeneric<DungeonEntrance>
	{
		private readonly string _areaName;
		private GameObject _dungeonEntrancesRoot;
		/// <summary>
		/// Maps each quest's event args to the entrance it holds; HeldByAnother, CreateVisuals and
		/// both OpenEntranceForObjective overloads read it to keep other requests off a held
		/// entrance.
		/// </summary>
		private Dictionary<QuestEventArgs, DungeonEntrance> _questEntrances;
		/// <summary>
		/// Used once: the next CreateVisuals closes the entrance with this id, unless a quest holds
		/// it, and then clears the field.
		/// </summary>
		private string _excludedDungeonEntranceID = string.Empty;

		public DungeonEntranceSpawnData dungeonEntranceSpawnData { get; private set; }

		public DungeonSpawnManager(string areaName, Zone.ZoneId zoneId)
		{
			_areaName = areaName;
			_zoneId = zoneId;

			// For an area named "Forest" this gives "LevelSpawnData/Forest/Forest_dungeonSpawns".
			string path = "LevelSpawnData/" + areaName + "/" + areaName + "_dungeonSpawns";
			UnityEngine.Object resource = Resources.Load(path);

			_questEntrances = new Dictionary<QuestEventArgs, DungeonEntrance>();


			// Without the resource, no timer is made and dungeonEntranceSpawnData stays null,
			// which RemoveAllSpawns checks before its loop.
			if (resource != null)
			{
				// Instantiate works on a copy of the loaded asset, so the zone ids and open state
				// set on entrances change the copy and not the asset.
				dungeonEntranceSpawnData = (DungeonEntranceSpawnData)UnityEngine.Object.Instantiate(resource);
				// spawnPoints and dungeonEntranceSpawnData.dungeonEntrances refer to the same
				// list, so loops over either one see the same entrance objects.
				spawnPoints = dungeonEntranceSpawnData.dungeonEntrances;

				for (int i = 0; i < spawnPoints.Count; i++)
				{
					spawnPoints[i].SetZoneId(_zoneId);
				}

				SpawnData.ZoneSpawnInfo zoneSpawnInfo = SpawnData.GetZoneInfo(_zoneId);
				if (zoneSpawnInfo != null)
				{
					spawnInfo = zoneSpawnInfo.dungeonInfo;
				}

				// A zero or negative interval creates no timer, so only the first batch from
				// StartSpawning is opened.
				if (spawnInfo != null && spawnInfo.spawnInterval > 0)
				{
					spawnTimer = new Timer(spawnInfo.spawnInterval, false);
					spawnTimer.SetName(_areaName + " enemyTimer");
					spawnTimer.intervalElapsed += TriggerSpawn;
				}

				foreach (DungeonEntrance entrance in dungeonEntranceSpawnData.dungeonEntrances)
				{
					entrance.onReleaseFromObjective += CloseEntranceForObjective;
				}
			}
		}

		private void TriggerSpawn()
		{
			CreateSpawn(singleSpawn: true);
		}

		public void SetExcludedDungeonEntranceId(string id)
		{
			_excludedDungeonEntranceID = id;
		}

		/// <summary>
		/// Opens the first batch, starts the timer, then builds visuals; OpenEntrance already
		/// builds visuals per opened entrance, and this call covers the case where none opened.
		/// </summary>
		public override void StartSpawning()
		{
			// Open X dungeons
			CreateSpawn(singleSpawn: false);

			// Start a timer to open a dungeon periodically
			if (spawnTimer != null)
			{
				spawnTimer.Start();
			}

			if (IsActiveZone())
			{
				CreateVisuals();
			}
		}

		public override void StopSpawning()
		{
			RemoveAllSpawns();

			if (spawnTimer != null)
			{
				spawnTimer.Stop();
			}
		}

		/// <summary>
		/// Entrances are closed before the root is destroyed; closing in the active zone calls
		/// CreateVisuals, which would load a new root if the field were already null.
		/// </summary>
		public override void RemoveAllSpawns()
		{
			base.RemoveAllSpawns();

			if (dungeonEntranceSpawnData != null)
			foreach (DungeonEntrance entrance in dungeonEntranceSpawnData.dungeonEntrances)
			{
				CloseEntrance(entrance);
			}

			if (_dungeonEntrancesRoot != null)
			{
				_dungeonEntrancesRoot.Destroy();
				_dungeonEntrancesRoot = null;
			}

			// Mappings are dropped here without going through CloseEntranceForObjective, since
			// every entrance was already closed above.
			_questEntrances.Clear();
		}

		public override void ResetSimulation()
		{
		}


		public override void CreateSpawn(bool singleSpawn)
		{
			// Works on a copy so the filtering and reordering below leave spawnPoints in its
			// original order.
			List<DungeonEntrance> dungeonEntrances = new List<DungeonEntrance>(spawnPoints);

			for (int i = dungeonEntrances.Count - 1; i >= 0; i--)
			{
				// Drops entrances that have no layout of an unlocked size.
				if (!LayoutAllowed(dungeonEntrances[i].potentialDungeonGUIDs))
					dungeonEntrances.RemoveAt(i);
			}

			RandomizeByTribe(dungeonEntrances);

			// Nothing is opened if the zone has no spawn info, matching the constructor, which
			// checks for null.
			SpawnData.ZoneSpawnInfo zoneSpawnInfo = SpawnData.GetZoneInfo(_zoneId);
			if (zoneSpawnInfo == null || zoneSpawnInfo.dungeonInfo == null)
				return;
			int spawnMax = zoneSpawnInfo.dungeonInfo.spawnMax;
			
			foreach (DungeonEntrance entrance in dungeonEntrances)
			{
				// spawnMax includes entrances that are already open, so a zone at its cap opens
				// nothing.
				if (totalSpawns >= spawnMax)
					break;

				// An entrance that is already open is skipped inside OpenEntrance without
				// counting, and the loop moves on.
				OpenEntrance(entrance, 2);

				// A timer tick opens at least one entrance and then stops once spawnMin is
				// reached; with spawnMin 2, spawnMax 4 and 3 open, it opens one more (4) and
				// returns. spawnMin comes from the spawnInfo cached in the constructor, while
				// spawnMax is read fresh.
				if (singleSpawn && spawnInfo != null && totalSpawns >= spawnInfo.spawnMin)
					return;
			}
		}

		/// <summary>
		/// Returns true when any listed layout has an unlocked size; an empty list gives false.
		/// Every id is looked up, because the loop has no early exit.
		/// </summary>
		private static bool LayoutAllowed(IList<string> ids)
		{
			bool allowed = false;
			for (int i = 0; i < ids.Count; i++)
			{
				DorteVan.DungeonStructure structure = DungeonData.GetDungeonStructure(ids[i]);
				allowed |= DungeonData.IsDungeonSizeUnlocked(structure.dungeonSize);
			}
			return allowed;
		}

		private void RandomizeByTribe(List<DungeonEntrance> dungeonEntrances)
		{
			// The shuffle comes before the dictionary is filled, so entrances go in random order.
			// The list is then refilled in place, and the caller sees the new order through the
			// same reference.
			dungeonEntrances.Shuffle();

			var dungeonTribeDict = new Dictionary<object, EnemyData.Tribe>();
			dungeonEntrances.ForEach(entrance => dungeonTribeDict[entrance] = entrance.tribe);
			dungeonEntrances.Clear();

			var interleavedEntrances = AlternatingSortByTribe(dungeonTribeDict);
			interleavedEntrances.ForEach(entrance => dungeonEntrances.Add((DungeonEntrance)entrance));
		}


		bool IsActiveZone()
		{
			return _zoneId == GameController.world.currentZone.zoneId;
		}

		/// <summary>
		/// Get entrances in the region that can hold a dungeon of the given size
		/// </summary>
		List<DungeonEntrance> GetEntrances(DungeonData.DungeonSize size, Zone.RegionId regionId = Zone.RegionId.Anywhere)
		{

			List<DungeonEntrance> validEntrances = new List<DungeonEntrance>();

			foreach (DungeonEntrance entrance in spawnPoints)
			{
				// Anywhere matches every region.
				if (entrance.location.regionId == regionId || regionId == Zone.RegionId.Anywhere)
				{
					foreach (string structureId in entrance.potentialDungeonGUIDs)
					{
						DorteVan.DungeonStructure structure = DungeonData.GetDungeonStructure(structureId);
						// Any and None both accept every entrance that has at least one layout;
						// the break adds each entrance only once.
						if (size == DungeonData.DungeonSize.Any || size == DungeonData.DungeonSize.None 
							|| structure.dungeonSize == size)
						{
							validEntrances.Add(entrance);
							break;
						}
					}
				}
			}

			return validEntrances;
		}


		List<DungeonEntrance> GetOpenEntrancesByRegion(Zone.RegionId region, DungeonData.DungeonSize size = DungeonData.DungeonSize.None)
		{
			List<DungeonEntrance> opened = new List<DungeonEntrance>();

			foreach (DungeonEntrance entrance in spawnPoints)
			{
				if (entrance.opened)
				{
					if (region == Zone.RegionId.Anywhere || region == entrance.location.regionId)
					{
						// Here only None acts as a wildcard, and the size is compared with the
						// layout the entrance currently uses.
						if (size == DungeonData.DungeonSize.None || size == entrance.currentStructure.dungeonSize)
						{
							opened.Add(entrance);
						}
					}
				}
			}

			return opened;
		}

		public DungeonEntrance GetEntranceForMission(Mission mission)
		{
			// Returns null for a null or finished mission and for objective types other than the
			// two handled.
			if (mission != null && mission.isComplete == false)
			{
				if (mission.objective is EnemyObjective)
				{
					return GetEntranceForObjective(mission.objective as EnemyObjective);
				}
				else if (mission.objective is DungeonObjective)
				{
					return GetEntranceForObjective(mission.objective as DungeonObjective);
				}
			}

			return null;
		}

		/// <summary>
		/// Expects questEventArgs[0] to be EnemyQuestEventArgs. It returns the first open entrance
		/// in list order that matches region and size, and logs an error when an enemy in a dungeon
		/// has none.
		/// </summary>
		DungeonEntrance GetEntranceForObjective(EnemyObjective objective)
		{
			// Is the objective in this area?
			if (objective.complete == false &&
				((EnemyQuestEventArgs)objective.questEventArgs[0]).enemy.location.zoneId == GameController.world.currentZone.zoneId)
			{
                DungeonLocation locationId = ((EnemyQuestEventArgs)objective.questEventArgs[0]).enemy.location as DungeonLocation;
				if (locationId != null)
				{
                    DungeonData.DungeonSize size = locationId.dungeonSize;
                    List<DungeonEntrance> dungeons = GetOpenEntrancesByRegion(locationId.regionId, size);
					if (dungeons.Count > 0)
						return dungeons[0];

					Log.Error("Cannot find an open {0} dungeon for objective {1}".Populate(size, objective.objectivePresentation.GetTitle()));
				}
			}

			return null;
		}

		DungeonEntrance GetEntranceForObjective(DungeonObjective objective)
		{
			// Is the objective in this area?
			if (!objective.complete && ((DungeonQuestEventArgs)(objective.questEventArgs[0])).location.zoneId == GameController.world.currentZone.zoneId)
			{
				DungeonLocation locationId = ((DungeonQuestEventArgs)(objective.questEventArgs[0])).location;
				if (locationId != null)
				{
					DungeonData.DungeonSize size = locationId.dungeonSize;
					List<DungeonEntrance> dungeons = GetOpenEntrancesByRegion(locationId.regionId, size);
					if (dungeons.Count > 0)
					{
						return dungeons[0];
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Get an entrance corresponding to the QuestEventArgs instance.
		/// </summary>
		DungeonEntrance GetEntranceForQuestEventArgs(QuestEventArgs questEventArgs)
		{
			if (_questEntrances.ContainsKey(questEventArgs))
			{
				return _questEntrances[questEventArgs];
			}

			return null;
		}

		/// <summary>
		/// Event args with no recorded entrance are skipped, so the result can be shorter than the
		/// input.
		/// </summary>
		public List<DungeonEntrance> GetEntrancesForQuestEventArgs(List<QuestEventArgs> questEventArgs)
		{
			List<DungeonEntrance> entrances = new List<DungeonEntrance>();

			foreach (QuestEventArgs questEventArg in questEventArgs)
			{
				DungeonEntrance entrance = GetEntranceForQuestEventArgs(questEventArg);
				if (entrance != null)
				{
					entrances.Add(entrance);
				}
			}

			return entrances;
		}

		public override void CreateVisuals()
		{
			// Create dungeon entrance root if it doesn't exist
			if (_dungeonEntrancesRoot == null)
			{
				GameObject prefab = Resources.Load<GameObject>("LevelSpawnData/" + _areaName + "/" + _areaName + "_dungeons");
				// A missing prefab returns before any entrance is connected or base.CreateVisuals
				// runs.
				if (prefab == null)
				{
					Debug.LogWarning("Attempted to load a dungeon root for " + _areaName + ". It has none.");
					return;
				}
				_dungeonEntrancesRoot = UnityEngine.Object.Instantiate(prefab);
				_dungeonEntrancesRoot.name = _areaName + "_DungeonsEntrances";
				_dungeonEntrancesRoot.transform.parent = GameController.persistentRoot.transform;
				_dungeonEntrancesRoot.transform.Reset();
			}

			// Create all dungeon entrances
			foreach (DungeonEntrance entrance in spawnPoints)
			{
				// Links the entrance to the child controller whose ID matches; GetControllerByID
				// gives null when none matches.
				entrance.ConnectPresentation(GetControllerByID(entrance.dungeonEntranceId));

				if (!string.IsNullOrEmpty(_excludedDungeonEntranceID) &&
					entrance.dungeonEntranceId == _excludedDungeonEntranceID && 
					!_questEntrances.ContainsValue(entrance))
				{
					// In the active zone, CloseEntrance runs CreateVisuals again from inside this
					// loop. The string overload only closes an open entrance, so the nested pass
					// does not close it twice.
					CloseEntrance(_excludedDungeonEntranceID);
					_excludedDungeonEntranceID = string.Empty;
				}

				entrance.CreateVisual();
			}

			base.CreateVisuals();
		}

		public override void DestroyVisuals()
		{
			// Destroy all dungeon entrances
			foreach (DungeonEntrance entrance in spawnPoints)
			{
				entrance.DestroyVisual();
			}

			// Destroy dungeon entrance root
			_dungeonEntrancesRoot.Destroy();

			base.DestroyVisuals();
		}

		/// <summary>
		/// Counts only real openings: an entrance that is already open returns at once and
		/// totalSpawns is unchanged.
		/// </summary>
		void OpenEntrance(DungeonEntrance entrance, 
			                int corruptedState = 2, 
			                DungeonData.DungeonSize sizeRequirement = DungeonData.DungeonSize.Any)
		{
			if (entrance.opened)
			{
				return;
			}

			entrance.OpenEntrance(corruptedState, sizeRequirement);
			totalSpawns++;

			if (IsActiveZone())
				CreateVisuals();
		}

		void CloseEntrance(DungeonEntrance entrance)
		{
			if (entrance.opened == false)
				return;

			entrance.CloseEntrance();
			// The floor keeps the count at zero or above if closings outnumber counted openings.
			totalSpawns = Mathf.Max(0, totalSpawns - 1);

			if (IsActiveZone())
				CreateVisuals();
		}

        void CloseEntrance(string id)
		{
			// Closes the first open entrance with that id; a closed or unknown id does nothing.
			foreach (DungeonEntrance entrance in dungeonEntranceSpawnData.dungeonEntrances)
			{
				if (entrance.dungeonEntranceId == id && entrance.opened)
				{
					CloseEntrance(entrance);
					break;
				}
			}
		}

		public void OpenEntranceForObjective(EnemyQuestEventArgs enemyQuestEventArgs, int corruptionState)
		{
            Enemy enemy = enemyQuestEventArgs.enemy;
			// Enemies outside a dungeon location do nothing here.
			DungeonLocation locationId = enemy.location as DungeonLocation;

			if (locationId != null)
			{
                // The chosen entrance id is written straight into the quest's spawnPointId through
                // the out argument.
                DungeonEntrance entrance = OpenEntrance(locationId.regionId, 
                                                        locationId.dungeonSize, 
                                                        enemy.tribe, 
                                                        out enemyQuestEventArgs.questEventLocation.spawnPointId,
                                                        corruptionState,
                                                        enemyQuestEventArgs);
                
                if (entrance != null)
				{
                    _questEntrances[enemyQuestEventArgs] = entrance;

					// Set Entrance to show a "dungeon action" when it's close to the hero
					enemyQuestEventArgs.SetTargetEntrance(entrance);
				}
				else
				{
					Log.Error("Cannot open a {0} {1} entrance in {2}".Populate(locationId.dungeonSize, enemy.tribe, _areaName));
				}
			}
		}

		/// <summary>
		/// An open entrance of the exact size is reused with a new tribe. Otherwise a random one
		/// that fits is chosen, and entranceId is empty when none fits. Entrances that another
		/// quest holds are left to it.
		/// </summary>
		DungeonEntrance OpenEntrance(Zone.RegionId regionId, DungeonData.DungeonSize size, EnemyData.Tribe tribe, 
                                    out string entranceId, int corruptionState, QuestEventArgs owner)
		{
			// Open entrances in the region of any size; the size match is checked in the loop.
			List<DungeonEntrance> opened = GetOpenEntrancesByRegion(regionId);

			// If we have an entrance of the same size, use it!
			foreach (DungeonEntrance entrance in opened)
			{
				if (entrance.currentStructure.dungeonSize == size && !HeldByAnother(entrance, owner))
				{
					// Entrances from this list are open, so each is closed first. ChooseTribe then
					// runs on a closed entrance, and the reopen leaves totalSpawns unchanged
					// overall.
					if (entrance.opened)
						CloseEntrance(entrance);

					entrance.ChooseTribe(tribe);
					OpenEntrance(entrance, corruptionState, size);

					entranceId = entrance.dungeonEntranceId;

					return entrance;
				}
			}


			// Fallback: any entrance in the region with a layout of this size, open or not, picked
			// at random.
			var entrances = GetEntrances(size, regionId);
			entrances.RemoveAll(entrance => HeldByAnother(entrance, owner));

			DungeonEntrance result = null;
			if (entrances.Count > 0)
			{
				result = entrances.GetRandomElement();

				if (result.opened)
					CloseEntrance(result);


				result.ChooseTribe(tribe);

				OpenEntrance(result, corruptionState, size);

				// This branch takes the id from the entrance's controller, while the reuse branch
				// above uses dungeonEntranceId.
				entranceId = result.dungeonEntranceController.ID;

				return result;
			}

			entranceId = string.Empty;

			return null;
		}

        public bool OpenEntranceForObjective(DungeonLocation location, 
                                            EnemyData.Tribe tribe,
                                            int corruptionState,
                                            QuestEventArgs owner, 
                                            string entranceId = null)
        {
			// Fails while the hero is inside a dungeon or when the location is in another zone.
			if (Hero.isInsideDungeon)
				return false;

			if (location.zoneId == GameController.world.currentZone.zoneId)
			{
				List<DungeonEntrance> entrances = new List<DungeonEntrance>();

				if (string.IsNullOrEmpty(entranceId))
				{
					entrances.AddRange(spawnPoints.Where(entrance => entrance.location.regionId == location.regionId &&
																	entrance.ContainsDungeonLayoutSize(location.dungeonSize)));
				}
				else
				{
					// Find returns null for an unknown id, which is not added to the list.
					DungeonEntrance found = spawnPoints.Find(entrance => entrance.dungeonEntranceId == entranceId);
					if (found != null)
						entrances.Add(found);
				}

				// Shuffling makes the first usable candidate a random pick.
				entrances.Shuffle();

				for (int i = 0; i < entrances.Count; i++)
				{
					DungeonEntrance entrance = entrances[i];

					// A held entrance is used only by its own owner, and it is reopened if it was
					// closed; entrances held by others are skipped.
					if (_questEntrances.Values.Contains(entrance))
					{
						if (owner != null && _questEntrances.ContainsKey(owner) && _questEntrances[owner] == entrance)
						{
							if (!entrance.opened)
								OpenEntrance(entrance, corruptionState, location.dungeonSize);

							return true;
						}
					}
					else
					{
						if (entrance.opened)
							CloseEntrance(entrance);

						entrance.ChooseTribe(tribe);
						OpenEntrance(entrance, corruptionState, location.dungeonSize);

						location.spawnPointId = entrance.dungeonEntranceId;

						// With a null owner the entrance is opened but not recorded, so no quest
						// holds it.
						if (owner != null)
						{
							_questEntrances[owner] = entrance;

							if (owner is DungeonQuestEventArgs)
								((DungeonQuestEventArgs)owner).SetTargetEntrance(entrance);
						}

						return true;
					}
				}

				// Reached when there are no candidates or every candidate belongs to another
				// quest.
				Log.Error("Cannot open a {0} {1} entrance in {2}, {3}".Populate(location.dungeonSize, tribe, Zone.GetRegionDisplayName(location.regionId), location.zoneId));
			}

			return false;
		}

		bool HeldByAnother(DungeonEntrance entrance, QuestEventArgs owner)
		{
			// A null owner never equals a key, so any recorded holder counts as another.
			return _questEntrances.Any(pair => pair.Value == entrance && !pair.Key.Equals(owner));
		}

		/// <summary>
		/// Runs from an entrance's release event; an owner with no recorded entrance is ignored.
		/// </summary>
		private void CloseEntranceForObjective(QuestEventArgs owner)
		{
			// In case of multiple enemies
			if (_questEntrances.ContainsKey(owner))
			{
				DungeonEntrance entrance = _questEntrances[owner];
				CloseEntrance(entrance);
				_questEntrances.Remove(owner);
			}
		}

		DungeonEntranceController GetControllerByID(string id)
		{
			// Needs the root to exist; CreateVisuals makes it before calling this method.
			List<DungeonEntranceController> controllers = _dungeonEntrancesRoot.GetComponentsInChildren<DungeonEntranceController>().ToList();
			foreach (DungeonEntranceController controller in controllers)
			{
				if (controller.ID == id)
				{
					return controller;
				}
			}
			return null;
		}
	}
}
