using UnityEngine;

/// <summary>
/// This class contains balance variables for dungeons.
/// </summary>
public class DungeonBalanceSheetData : ScriptableObject
{
	/// <summary>
	/// Probability from 0 to 1 that opening an entrance with a guardian set spawns that guardian.
	/// </summary>
	public float guardianSpawnChance = 0.5f;
}
