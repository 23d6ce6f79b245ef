/*
 * Asset that holds a list of dungeon layouts.
 */
using System.Collections.Generic;
using UnityEngine;

public class DungeonDataObject : ScriptableObject{
	public List<DorteVan.DungeonStructure> dungeons = new List<DorteVan.DungeonStructure>();
}
