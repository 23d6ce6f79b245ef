/*
 * Serializable zone, region and spawn-point descriptor whose equality is a wildcard match:
 * ZoneId.Anywhere, RegionId.Anywhere and an empty spawnPointId each match any value on the other
 * side. CompareTo runs that value match first. Unless onlyZoneRegionCheck is set on this instance,
 * it then refines a match by runtime type through CompareTypes, and Equals is CompareTo returning
 * 0.
 */
using System;
using System.Runtime.Serialization;
using Seltalio.Common.Extensions;
using static Seltalio.data.Zone;

[Serializable]
public class Location : IComparable<Location>
{
    public ZoneId zoneId;
    public RegionId regionId;
    [OptionalField]
    public bool onlyZoneRegionCheck;
    [OptionalField]
    public bool allowMissionProgressAnywhere;
    [OptionalField]
    public string spawnPointId = string.Empty;

    /// <summary>
    /// Needed for deserialization.
    /// </summary>
    public Location()
    {
    }

    public Location(ZoneId zoneId, RegionId regionId)
    {
        this.zoneId   = zoneId;
        this.regionId = regionId;
    }

    // Used for global shit.
    public static readonly Location anywhere = new Location(ZoneId.Anywhere, RegionId.Anywhere);

    protected virtual int CompareToValues(Location other)
    {
        if (ReferenceEquals(other, null))
            return 1;

        bool sameZone = zoneId == other.zoneId || zoneId == ZoneId.Anywhere || other.zoneId == ZoneId.Anywhere;
        bool sameRegion = regionId == other.regionId || regionId == RegionId.Anywhere || other.regionId == RegionId.Anywhere;
        // Uses ordinal comparison, and a null or empty id on either side counts as a match.
        // Example: "A" against "" matches, while "A" against "B" does not.
        bool sameSpawnPoint = string.Compare(spawnPointId, other.spawnPointId, StringComparison.Ordinal) == 0 ||
                              string.IsNullOrEmpty(spawnPointId) || string.IsNullOrEmpty(other.spawnPointId);

        if (sameZone && sameRegion && sameSpawnPoint)
            return 0;

        return -1;
    }

    [OnDeserialized]
    internal void OnDeserializedMethod(StreamingContext context)
    {
        // Fields missing from the stream are left null because constructors and field initializers
        // do not run during deserialization; this restores the empty default.
        if (spawnPointId == null)
            spawnPointId = string.Empty;
    }

    public int CompareTo(Location other)
    {
        int compareTo = CompareToValues(other);
        // The flag is read from this instance only, so a.CompareTo(b) and b.CompareTo(a) can skip
        // or apply the type step differently.
        if (onlyZoneRegionCheck)
            return compareTo;

        if (compareTo == 0)
            compareTo = CompareTypes(other);

        return compareTo;
    }

    protected int CompareTypes(Location other)
    {
        int compareResult = 0;

        Type objectType = GetType();
        Type otherType = other == null ? null : other.GetType();
        if (otherType == null)
            return -1;

        if (otherType.IsSubclassOf(objectType))
        {
            compareResult = -1;
        }
        else if (objectType.IsSubclassOf(otherType))
        {
            compareResult = 1;
        }
        else if (objectType != otherType)
        {
            compareResult = String.Compare(objectType.FullName, otherType.FullName, StringComparison.Ordinal);
        }
        return compareResult;
    }

    public override bool Equals(object obj)
    {
        return CompareTo(obj as Location) == 0;
    }

    public override int GetHashCode()
    {
        // Just so the compiler doesn't complain.
        return 1;
    }

    public override string ToString()
    {
        if (string.IsNullOrEmpty(spawnPointId))
        {
            return "Zone: {0} Region: {1} onlyZoneRegionCheck: {2} allowMissionProgressAnywhere: {3}"
                .Populate(zoneId, regionId, onlyZoneRegionCheck, allowMissionProgressAnywhere);
        }
        return "Zone: {0} Region: {1} SpawnID: {4} onlyZoneRegionCheck: {2} allowMissionProgressAnywhere: {3}"
            .Populate(zoneId, regionId, onlyZoneRegionCheck, allowMissionProgressAnywhere, spawnPointId);
    }
}
