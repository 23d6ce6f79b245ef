/*
 * Asset that stores a serialized list of chest spawn points as project data.
 */
using System.Collections.Generic;
using UnityEngine;
using ZoneSystem.Spawn;

public class ChestSpawnData : ScriptableObject
{
    public List<ZoneSystem.Spawn.ChestSpawnPoint> spawnPoints = new List<ZoneSystem.Spawn.ChestSpawnPoint>();
}
