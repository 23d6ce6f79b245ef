using Seltalio.data;
using System.Collections.Generic;
using UnityEngine;
using ZoneSystem.Spawn;
using System;

namespace Seltalio.data
{
	[Serializable]
	public abstract class Area
	{
		/// <summary>
		/// Squared distance, so spawn points must be at least 22 units apart (22 × 22 = 484).
		/// </summary>
		public const int MIN_SQUARE_DISTANCE_BETWEEN_SPAWN_POINTS = 484;
		public readonly string areaName;
		
		protected float enterZoneTimeStamp;
		
		protected Area()
		{
		}
		
		protected Area(string areaName)
		{
			this.areaName = areaName;
		}
		
		public virtual string displayName
		{
			get { return areaName; }
		}
		
		public virtual void EnterArea()
		{
		}

		public virtual void LeaveArea()
		{
		}

		/// <summary>
		/// To be overridden by Zone to check if a specific spawn is clear.
		/// </summary>
		public virtual bool IsSpawnPositionClear (SpawnPoint spawnPoint, List<SpawnPoint> areaSpawnPoints = null)
		{
			if ( areaSpawnPoints != null ) {
				foreach ( var otherSpawnPoint in areaSpawnPoints ) {
					// Only spawn points in use block a spawn. The point itself is skipped, and a
					// null list means the position is always clear.
					if ( spawnPoint != otherSpawnPoint && otherSpawnPoint.inUse &&
					     ( spawnPoint.spawnPosition - otherSpawnPoint.spawnPosition ).sqrMagnitude < MIN_SQUARE_DISTANCE_BETWEEN_SPAWN_POINTS ) {
						return false;
					}
				}	
			}
			return true;
		}

		/// <summary>
		/// This either search all spawn points then clear overlapping to make a new spawn.
		/// If the distance is too low, to clear it, then delete the group of creature so it can be respawn.
		/// </summary>
		public virtual void ClearRangeForSpawn (SpawnPoint spawnPoint, List<SpawnPoint> areaSpawnPoints = null,
		                                        List<Type> spawnManagerType = null)
		{
			if ( areaSpawnPoints != null ) {
				foreach ( var otherSpawnPoint in areaSpawnPoints ) {
					// Only the first in-use spawn point that is too close is despawned. Others
					// that are also too close stay in place, so the caller may need to check
					// again.
					if ( spawnPoint != otherSpawnPoint && otherSpawnPoint.inUse &&
					     ( spawnPoint.spawnPosition - otherSpawnPoint.spawnPosition ).sqrMagnitude < MIN_SQUARE_DISTANCE_BETWEEN_SPAWN_POINTS ) {
						// distance is to close ---> Respawn - Delete
						otherSpawnPoint.Despawn();
						return;
					}
				}	
			}
		}
	}
}
