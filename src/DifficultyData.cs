/*
 * Loads one difficulty table asset from Resources on first use. It maps the level gap between the
 * hero and an enemy to an entry in that table, and callers read the entry's modifiers and color.
 * GetIndexBasedOnLevelDifference is the core lookup that the other static methods build on.
 * GetIndexForColor moves custom-named or corrupted enemies one entry further along the list.
 */
using System;
using System.Collections.Generic;
using Seltalio.Common.Extensions;
using UnityEngine;
using UnityEngine.Serialization;

public class DifficultyData : ScriptableObject
{
	private const string PATH = "Data/DifficultyData";

	private static DifficultyData _data;

	public List<DifficultyData.DifficultyLevel> difficultyLevels;

	public static DifficultyData data
	{
		get
		{
			// The asset is cached after the first successful load. While it is missing, every
			// access logs an error and returns null.
			if (DifficultyData._data == null)
			{
				DifficultyData._data = Resources.Load<DifficultyData>(PATH);
			}
			if (DifficultyData._data == null)
			{
				Log.Error("DifficultyData: asset file not found at: Data/DifficultyData", null);
			}
			return DifficultyData._data;
		}
	}

	/// <summary>
	/// Returns the first entry whose levelThreshold is at least enemyLevel minus heroLevel, so
	/// entries are read in ascending threshold order. A gap above every threshold falls back to the
	/// last entry. Example with thresholds -3, 0, 2: a gap of -1 gives index 1, and a gap of 5
	/// gives index 2. With an empty list it returns -1.
	/// </summary>
	public static int GetIndexBasedOnLevelDifference(int heroLevel, int enemyLevel)
	{
		int levelDifference = enemyLevel - heroLevel;
		int difficultyIndex = -1;
		int count = DifficultyData.data.difficultyLevels.Count;
		for (int i = 0; i < count; i++)
		{
			if (levelDifference <= DifficultyData.data.difficultyLevels[i].levelThreshold)
			{
				difficultyIndex = i;
				break;
			}
		}
		if (difficultyIndex > -1)
		{
			return difficultyIndex;
		}
		return DifficultyData.data.difficultyLevels.Count - 1;
	}

	public static DifficultyData.DifficultyLevel GetDifficultyBasedOnLevelDifference(int heroLevel, int enemyLevel)
	{
		int index = DifficultyData.GetIndexBasedOnLevelDifference(heroLevel, enemyLevel);
		return DifficultyData.data.difficultyLevels[index];
	}

	public static Color GetColor(Seltalio.data.Enemy enemy)
	{
		return DifficultyData.data.difficultyLevels[DifficultyData.GetIndexForColor(enemy)].color;
	}

	public static int GetIndexForColor(Seltalio.data.Enemy enemy)
	{
		int difficultyIndex = DifficultyData.GetIndexBasedOnLevelDifference(Seltalio.data.Hero.level, enemy.level);
		// Example with three entries: index 0 becomes 1, and index 2 becomes 3, which the clamp
		// pulls back to 2.
		if (enemy.useCustomDisplayName || enemy.isCorrupted)
		{
			difficultyIndex++;
		}
		return difficultyIndex.Clamp(0, DifficultyData.data.difficultyLevels.Count - 1);
	}

	[Serializable]
	public class DifficultyLevel
	{
		public string name = "LevelName";

		public int levelThreshold;

		[FormerlySerializedAs("healthModifier")]
		public float hpModifier;

		[FormerlySerializedAs("damageModifier")]
		public float dmgModifier;

		public float xpModifier;

		public Color color = Color.blue;
	}
}
