/*
 * Unity asset holding a serialized list of dungeon tiles; it has no logic of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class DungeonTileDataObject : ScriptableObject
{
	// Saved

	public List<DungeonTile> dungeonTiles = new List<DungeonTile>();

	///////////////////////////////////////////////////////////////
}
