/*
 * Asset storing a level name and the list of combat points for that level.
 */
using System.Collections.Generic;
using UnityEngine;
using ZoneSystem.Spawn;

public class CombatPointsData : ScriptableObject{
    public string levelName = "Level name";
    public List<CombatPoint> spawnPoints = new List<CombatPoint>();
}
