/*
 * Asset holding the serialized list of rift spawn points.
 */
using System.Collections.Generic;
using UnityEngine;

public class RiftSpawnData : ScriptableObject
{
    public List<RiftSpawnPoint> spawnPoints = new List<RiftSpawnPoint>();
}
