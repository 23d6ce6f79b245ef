/*
 * Asset that holds the destructible spawn points as one serialized list.
 */
using System.Collections.Generic;
using UnityEngine;
using ZoneSystem.Spawn;

public class DestructibleSpawnData : ScriptableObject
{
    public List<ZoneSystem.Spawn.DestructibleSpawnPoint> spawnPoints = new List<ZoneSystem.Spawn.DestructibleSpawnPoint>();
}
