/*
 * Asset holding the serialized list of enemy spawn points.
 */
using System.Collections.Generic;
using UnityEngine;
using ZoneSystem.Spawn;

public class EnemySpawnData : ScriptableObject
{
    public List<ZoneSystem.Spawn.EnemySpawnPoint> spawnPoints = new List<EnemySpawnPoint>();
}
