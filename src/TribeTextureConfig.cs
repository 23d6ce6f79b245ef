using System.Collections.Generic;
using Seltalio.data;
using UnityEngine;

/// <summary>
/// Which body texture each tribe gives each kind of enemy, as Resources paths. Loaded once from
/// Resources/Data/TribeTextureConfig; without that asset no tribe has a texture of its own.
/// </summary>
public class TribeTextureConfig : ScriptableObject
{
	private const string PATH = "Data/TribeTextureConfig";

	[System.Serializable]
	public class Entry
	{
		public EnemyData.EnemyType enemyType;
		public EnemyData.Tribe tribe;
		public string texturePath = string.Empty;
	}

	private static TribeTextureConfig _instance;

	public List<Entry> entries = new List<Entry>();

	public static TribeTextureConfig GetInstance()
	{
		if (_instance == null)
		{
			_instance = Resources.Load<TribeTextureConfig>(PATH);
			if (_instance == null)
			{
				_instance = CreateInstance<TribeTextureConfig>();
			}
		}
		return _instance;
	}

	/// <summary>
	/// Empty when the pair has no texture, which keeps the enemy's own texture.
	/// </summary>
	public string GetTribeTexturePath(EnemyData.EnemyType enemyType, EnemyData.Tribe tribe)
	{
		for (int i = 0; i < entries.Count; i++)
		{
			Entry entry = entries[i];
			if (entry != null && entry.enemyType == enemyType && entry.tribe == tribe)
			{
				return entry.texturePath ?? string.Empty;
			}
		}
		return string.Empty;
	}
}
