/*
 * Dungeon maps reuse the zone-map projection but negate both axes.
 */
using UnityEngine;
using Seltalio.data;

public class DungeonMapData : ZoneMapData
{
    public DungeonMapData()
        : base()
    {
    }

    public override Vector2 WorldToMap(Vector2 worldPos)
    {
        return -base.WorldToMap(worldPos);
    }
}
