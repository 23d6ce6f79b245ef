/*
 * Holds the chest guardian spawn chance as a Unity asset, which ChestData reads.
 */
using UnityEngine;

public class ChestBalanceSheetData : ScriptableObject
{
    public float guardianSpawnChance = .5f;
}
