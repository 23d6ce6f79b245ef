/*
 * Serializable base for placed game objects that holds a location, a corruption state and visual
 * flags, with equality defined by loose matching instead of identity. Equals and CompareTo both go
 * through the virtual CompareToValues, where NEUTRAL corruption, a missing visual cue and Anywhere
 * location parts act as wildcards.
 */
using System;
using System.Runtime.Serialization;
using Seltalio.data;
using static Seltalio.data.Zone;

[Serializable]
public class InGameEntity : IDeserializationCallback, IComparable<InGameEntity>
{
    [OptionalField]
    public const int NEUTRAL       = 0;
    [OptionalField]
    public const int CORRUPTED     = 1;
    [OptionalField]
    public const int NOT_CORRUPTED = 2;

    public AreaType areaType = AreaType.Zone;
    [OptionalField]
    public int corruptionState = NOT_CORRUPTED;
    [OptionalField]
    public string guardianId   = string.Empty;

    [NonSerialized]
    public bool hasVisual;
    [NonSerialized]
    public bool hasVisualCue;

    public Location location = new Location(ZoneId.Anywhere, RegionId.Anywhere);
    [NonSerialized]
    public ZoneSystem.Spawn.SpawnPoint spawnPoint;
    [NonSerialized]
    public Action onRemoveMapPoi;

    [OptionalField]
    public bool shouldBeGuarded;

    public bool isCorrupted
    {
        get { return corruptionState == CORRUPTED; }
    }

    public virtual void SetCorruption(bool enabled)
    {
        corruptionState = enabled ? CORRUPTED : NOT_CORRUPTED;
    }

    public int CompareTo(InGameEntity other)
    {
        return CompareToValues(other);
    }

    public void OnDeserialization(object sender)
    {
    }

    protected virtual int CompareToValues(InGameEntity other)
    {
        if (ReferenceEquals(other, null))
            return 1;

        // NEUTRAL on either side matches any corruption state, so a NEUTRAL entity equals both a
        // CORRUPTED and a NOT_CORRUPTED one.
        bool sameCorruptionState =
            corruptionState == other.corruptionState || corruptionState == NEUTRAL ||
            other.corruptionState == NEUTRAL;
        // This check is one-sided. When this entity has no visual cue it matches any other, but
        // when it has one the other must have one too.
        bool sameHasVisualCue = hasVisualCue == other.hasVisualCue || !hasVisualCue;
        bool sameLocation = location.Equals(other.location);

        if (sameLocation && sameCorruptionState && sameHasVisualCue)
            return 0;

        return -1;
    }

    /// <summary>
    /// Orders by runtime type. It gives -1 when other is a subclass of this type, 1 when this is a
    /// subclass of other, ordinal FullName order for unrelated types and 0 for the same type; a
    /// null other gives -1.
    /// </summary>
    protected int CompareTypes(InGameEntity other)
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
        return CompareTo(obj as InGameEntity) == 0;
    }

    /// <summary>
    /// Every instance returns the same hash, so hash-based collections fall back to Equals to tell
    /// entities apart.
    /// </summary>
    public override int GetHashCode()
    {
        // Just so the compiler doesn't complain.
        return 0;
    }

    public virtual void CreateVisual()
    {
    }

    public virtual void DestroyVisual()
    {
    }
}
