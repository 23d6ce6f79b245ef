/*
 * Asset holding the list of dungeon entrances as serialized data.
 */
using System.Collections.Generic;
using UnityEngine;
using Seltalio.data;

public class DungeonEntranceSpawnData : ScriptableObject
{
    public List<DungeonEntrance> dungeonEntrances = new List<DungeonEntrance>();
}
