/*
 * SpawnManager is the abstract base for spawn managers: it holds area, tribe, timer and zone
 * fields plus a presentation callback that the base visual methods raise. SpawnManagerGeneric adds
 * a typed spawn-point list and a helper that interleaves items by tribe. SpawnPoint is the
 * serializable base for points, with spawn and despawn callbacks; it copies its id into its
 * location after Unity deserializes it. SpawnPointConverter holds the settings for each kind of
 * point and builds enemy or chest spawn points from them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Seltalio.data;
using Seltalio.Common.Timer;
using System.Linq;
using Seltalio.Common.Extensions;
using EnemyType = Seltalio.data.EnemyData.EnemyType;
using Tribe = Seltalio.data.EnemyData.Tribe;

using DorteVan.Utility;			

namespace ZoneSystem.Spawn
{	
	#region Class Spawnmanager
	public abstract class SpawnManager
	{
		/// <summary>
		/// A squared distance; 400 corresponds to 20 units.
		/// </summary>
		protected const int PLAYER_SPAWN_RANGE_SQUARE = 400;

		public Area area;
		public Tribe targetTribe;
		public int totalSpawns;
		
		public bool oneShotSpawn = false;

		protected Zone.ZoneId _zoneId;
		protected bool _isDungeon;
		
		protected Timer spawnTimer;
		
		public Action onUpdatedPresentation;
		
		
		protected bool spawningState;
		
		protected SpawnData.TypeSpawnInfo spawnInfo;
		
		
		public abstract void ResetSimulation();
		
		public virtual void CreateSpawn(bool singleSpawn)
		{
		}
		
		/// <summary>
		/// Overrides that do not call the base method do not raise onUpdatedPresentation.
		/// </summary>
		public virtual void CreateVisuals()
		{
			onUpdatedPresentation.SafeInvoke();
		}
		
		public virtual void DestroyVisuals()
		{
			onUpdatedPresentation.SafeInvoke();
		}
		
		public virtual void RemoveAllSpawns()
		{ 
		}
		
		public abstract void StartSpawning();
		
		public abstract void StopSpawning();
		
		
		
	}
	#endregion

	#region Generic SpawnManager
	public abstract class SpawnManagerGeneric<T>: SpawnManager
	{	
		protected List<T> spawnPoints = new List<T>();

		/// <summary>
		/// Round-robin by tribe in enum order, e.g. A and B of the first tribe and C of the second
		/// give A, C, B. Within a tribe, order follows dictionary key enumeration. The number of
		/// rounds equals the item count, which is enough because no tribe can hold more items than
		/// that. Tribe's values must unbox to int, and a tribe value outside the enum throws
		/// KeyNotFoundException at the lookup below.
		/// </summary>
		protected List<object> AlternatingSortByTribe(Dictionary<object, Tribe> items)
		{			
			List<object> sortedList = new List<object>(items.Keys.Count);
			
			var tribeDictionary = new Dictionary<Tribe, List<object>>();			
			foreach(int enumIndex in System.Enum.GetValues(typeof(Tribe)))
			{
				tribeDictionary[(Tribe)enumIndex] = new List<object>();
			}
			
			foreach (object itemKey in items.Keys)
			{
				Tribe itemTribe = items[itemKey];
				tribeDictionary[itemTribe].Add(itemKey);
			}
			
			for (int i=0; i < items.Keys.Count; i++)
			{
				foreach(int enumIndex in System.Enum.GetValues(typeof(Tribe)))
				{
					Tribe itemTribe = (Tribe)enumIndex;
					if (tribeDictionary[itemTribe].Count > i)
					{
						sortedList.Add(tribeDictionary[itemTribe][i]);
					}
				}
			}
			
			return sortedList;
		}

		/// <summary>
		/// Returns the manager's own list, so callers that modify it change the manager's points.
		/// </summary>
		public virtual List<T> GetSpawnPoints() { return spawnPoints; }	
	}
	#endregion

	#region SpawnPoint
	[Serializable]
	public abstract class SpawnPoint : ISerializationCallbackReceiver
	{	
		public string id = string.Empty;
		public string linkedGuardianId = string.Empty;
		public Location location = new Location();
		public Tribe tribe;
		
		public Vector3 spawnPosition = Vector3.zero;
		public Quaternion spawnRotation = Quaternion.identity;
		/// <summary>
		/// Defaults to zero scale, not one.
		/// </summary>
		public Vector3 spawnScale = Vector3.zero;
		
		public Action<SpawnPoint> onDespawn;
		public Action<SpawnPoint> onSpawn;
		
		/// <summary>
		/// An auto-property, so Unity does not serialize it and it starts false after loading.
		/// </summary>
		public bool inUse {get; set;}
		
		/// <summary>
		/// Keeps location.spawnPointId matching id after Unity restores the fields.
		/// </summary>
		public void OnAfterDeserialize()
		{
			location.spawnPointId = id;
		}
		
		public void OnBeforeSerialize()
		{

		}
		
		public virtual void Spawn()
		{
			onSpawn.SafeInvoke(this);
		}
		
		public virtual void Despawn()
		{
			onDespawn.SafeInvoke(this);
		}
		
		public abstract void CreateVisual();
		public abstract void DestroyVisual();	
	}
	#endregion
}

public class SpawnPointConverter : MonoBehaviour 
{

	public SpawnPointType spawnPointType;

	public enum SpawnPointType
	{
		Enemy,
		Chest,
		Dungeon,
		Npc
	}

	/* ENEMY SPAWNPOINT SETTINGS */
	public Seltalio.data.EnemyData.Tribe tribe;

	public float potentialLevelsUnderHero;
	public float potentialLevelsOverHero;

	public PatrolPointSettings patrolSettings;

	public PatrolPointAI patrolPointAi;

	public List<Seltalio.data.EnemyData.EnemyType> potentialTypes = new List<Seltalio.data.EnemyData.EnemyType>();


	/* CHEST SPAWNPOINT SETTINGS */
	public List<ChestQuality> potentialQualities = new List<ChestQuality>();

	/* DUNGEON SPAWNPOINT SETTINGS */
	public DungeonType dungeonType;

	public enum DungeonType
	{
		Generic,
		Zonespecific,
		Quest
	}

	public DungeonSize dungeonSize;

	public enum DungeonSize
	{
		Small,
		Medium,
		Large
	}

	public bool dungeonHidden;


	/// <summary>
	/// Copies tribe, types and patrol settings only; position, rotation and scale keep their
	/// defaults.
	/// </summary>
	public ZoneSystem.Spawn.EnemySpawnPoint GetEnemySpawnPoint()
	{
		ZoneSystem.Spawn.EnemySpawnPoint newSpawnPoint = new ZoneSystem.Spawn.EnemySpawnPoint
		{
			tribe = this.tribe,
			potentialTypes = this.potentialTypes,
			patrolSettings = this.patrolSettings,
			patrolPointAi = this.patrolPointAi
		};

		return newSpawnPoint;
	}

	/// <summary>
	/// The position comes from localPosition, so it is relative to this object's parent.
	/// </summary>
	public ZoneSystem.Spawn.ChestSpawnPoint GetChestSpawnPoint()
	{
		ZoneSystem.Spawn.ChestSpawnPoint newSpawnPoint = new ZoneSystem.Spawn.ChestSpawnPoint
		{
			tribe = this.tribe,
			potentialQualities = this.potentialQualities,
			spawnPosition = this.transform.localPosition,
		};
		
		return newSpawnPoint;
	}
}
