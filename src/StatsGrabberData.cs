/*
 * A ScriptableObject that holds one serialized camera path for each zone. AddPoint, ClearPoints
 * and GetPath act only on Mountain1, through MountainZonePath. They ignore every other zone, and
 * GetPath returns null for those.
 */
using UnityEngine;
using Seltalio.data;
using System.Collections.Generic;

public class StatsGrabberData : ScriptableObject
{
    [System.Serializable]
    public class PosRotData
    {
        public Vector3 Pos;
        public Quaternion Rot;
    }

    public List<PosRotData> MountainZonePath = new List<PosRotData>();
    public List<PosRotData> SwampZonePath = new List<PosRotData>();
    public List<PosRotData> ForestZonePath = new List<PosRotData>();
    public List<PosRotData> InnerSanctumZonePath = new List<PosRotData>();
    public List<PosRotData> OuterSanctumZonePath = new List<PosRotData>();
    public List<PosRotData> LavaDungeonZonePath = new List<PosRotData>();
    public List<PosRotData> RuinDungeonZonePath = new List<PosRotData>();

    public void AddPoint(Zone.ZoneId aZoneId, Vector3 aPosition, Quaternion aRotation)
    {
        if (aZoneId == Zone.ZoneId.Mountain1)
        {
            PosRotData Element = new PosRotData();
            Element.Pos = aPosition;
            Element.Rot = aRotation;
            MountainZonePath.Add(Element);
        }
    }

    public void ClearPoints(Zone.ZoneId aZoneId)
    {
        if (aZoneId == Zone.ZoneId.Mountain1)
        {
            MountainZonePath.Clear();            
        }
    }

    /// <summary>
    /// Returns the live list rather than a copy, so a caller that edits it changes the asset.
    /// StatsGrabber copies the list before consuming it.
    /// </summary>
    public List<PosRotData> GetPath(Zone.ZoneId aZoneId)
    {
        if (aZoneId == Zone.ZoneId.Mountain1)
        {
            return MountainZonePath;
        }
        return null;
    }
}
