/*
 * Represents a dungeon as a location by adding a dungeon size and a unique dungeon identifier to
 * the base zone and region. Its compare override lets map lookups match dungeon locations, with
 * size Any acting as a wildcard. ToString formats the location for logs and adds the spawn point
 * only when one is set.
 */
using System;
using Seltalio.Common;
using Seltalio.Common.Extensions;
using Seltalio.data;
using UnityEngine;

[Serializable]
public class DungeonLocation : Location
{
	public DungeonData.DungeonSize dungeonSize;
	public DungeonData.UniqueDungeonIdentifier uniqueDungeonIdentifier;

	public DungeonLocation(){}

	public DungeonLocation(Zone.ZoneId zoneId, Zone.RegionId regionId, DungeonData.DungeonSize dungeonSize, DungeonData.UniqueDungeonIdentifier uniqueDungeonIdentifier) : base (zoneId, regionId)
	{
		this.dungeonSize = dungeonSize;
		this.uniqueDungeonIdentifier = uniqueDungeonIdentifier;
	}
	
	/////////////
	// overridable compare for maps

	protected override int CompareToValues(Location other)
	{
		// Returns 0 only when the base compare matches, the other is also a dungeon, the
		// identifiers are equal and the sizes are compatible. Every other case gives -1, including
		// a non-dungeon other. Example: any size against Any with equal identifiers gives 0.
		int value = base.CompareToValues(other);

		if (value == 0 && other is DungeonLocation)
		{
			DungeonLocation otherLocation = (DungeonLocation) other;
			bool sizeOk = dungeonSize == otherLocation.dungeonSize || dungeonSize == DungeonData.DungeonSize.Any || otherLocation.dungeonSize == DungeonData.DungeonSize.Any;
			bool uidOk = uniqueDungeonIdentifier == otherLocation.uniqueDungeonIdentifier;
			
			if (sizeOk && uidOk)
			{
				return 0;
			}
		}

		return -1;
	}

	public override string ToString()
	{
		if(spawnPointId.IsNullOrEmpty())
		{
			return "Dungeon: {0} Zone: {1} Region: {2} onlyZoneRegionCheck: {3} allowMissionProgressAnywhere: {4}"
				   .Populate(dungeonSize, zoneId, regionId, onlyZoneRegionCheck, allowMissionProgressAnywhere);
		}
		else
		{
			// Placeholder {5} refers to the sixth argument, spawnPointId, so indices need not
			// follow the order of the text.
			return "Dungeon: {0} Zone: {1} Region: {2} SpawnID: {5} onlyZoneRegionCheck: {3} allowMissionProgressAnywhere: {4}"
				   .Populate(dungeonSize, zoneId, regionId, onlyZoneRegionCheck, allowMissionProgressAnywhere, spawnPointId);
		}
	}
}
