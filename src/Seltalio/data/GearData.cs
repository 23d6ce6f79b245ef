/*
 * Serves gear data from a ScriptableObject asset that is loaded lazily from Resources on first
 * use. Callers pass a gear type and a 1-based level. The level is turned into a zero-based index,
 * checked against that type's table, and then used to build prefab paths and look up names. The
 * stat formulas read each type's coefficient block, and the cost methods pass the level unchanged
 * to that type's crafting curves. When a level is invalid, paths and names log an error and return
 * a fallback value instead of throwing.
 */
using System;
using System.Text;
using Seltalio.Common.Extensions;
using Seltalio.data.StatisticsDataPoints;
using UnityEngine;
using Object = UnityEngine.Object;


namespace Seltalio.data
{
	public static class GearData
	{
		#region DataSource

		private static GearDataObject _dataSource;
		/// <summary>
		/// The getter reloads the asset whenever the cached field tests false under Unity's object
		/// truthiness, so a destroyed asset is loaded again on the next access.
		/// </summary>
		public static GearDataObject dataSource
		{
			get
			{
				if (!_dataSource) {
					_dataSource = Resources.Load<GearDataObject>("Data/GearData");
				}
				return _dataSource;
			}
		}

		#endregion

		private const string SWORD_PREFIX_NAME = "sword";
		private const string ARMOR_PREFIX_NAME = "armor";
		private const string HELMET_PREFIX_NAME = "helmet";

		private const float GOLD_PER_MINUTES = 1;
		private const int MINUTE_CHUNK_SIZE = 5;

		public static string GetSwordPrefabPath(int level)
		{
			return GetGearPrefabPath(GearType.Sword, level);
		}

		public static string GetHelmetPrefabPath(int level, bool isIngame = false)
		{
			return GetGearPrefabPath(GearType.Helmet, level);
		}

		public static string GetArmorPrefabPath(int level, bool isIngame = false)
		{
			return GetGearPrefabPath(GearType.Armor, level);
		}

		/// <summary>
		/// Does no bounds check, so callers must pass IsValidLevel first; level 1 reads index 0. A
		/// type outside the three handled ones yields null.
		/// </summary>
		private static GearInfo SelectGear(GearType type, int level)
		{
			int index = LevelToIndex(level);

			GearInfo[] gearTable = null;
			switch(type) {
				case GearType.Sword:  gearTable = dataSource.swordTable;  break;
				case GearType.Armor:  gearTable = dataSource.armorTable;  break;
				case GearType.Helmet: gearTable = dataSource.helmetTable; break;
			}

			return gearTable == null ? null : 
				   gearTable[index];
		}

		/// <summary>
		/// Example: Sword at level 3 gives "Art/Gear/Prefabs/sword03". The "00" format only pads to
		/// two digits, so level 100 gives "sword100". An invalid level logs an error and returns an
		/// empty string.
		/// </summary>
		private static string GetGearPrefabPath(GearType type, int level)
		{
			var sb = new StringBuilder();
			sb.Append("Art/Gear/Prefabs/");

			bool isValid = IsValidLevel(type, level);

			if(isValid) {
				switch(type) {
					case GearType.Sword:  sb.Append(SWORD_PREFIX_NAME);  break;
					case GearType.Armor:  sb.Append(ARMOR_PREFIX_NAME);  break;
					case GearType.Helmet: sb.Append(HELMET_PREFIX_NAME); break;
				}

				sb.AppendFormat("{0:00}", level);

				return sb.ToString();
			}

			MissingPrefabError(type, level);
			return string.Empty;
		}
		
		/// <summary>
		/// A level is valid when 1 &lt;= level &lt;= table length. Any type not matched by the
		/// switch, such as NotSet, returns false.
		/// </summary>
		public static bool IsValidLevel(GearType type, int level)
		{
			int index = LevelToIndex(level);

			bool isValid = false;
			switch(type) {
				case GearType.Sword:  isValid =  IsValidIndex(dataSource.swordTable, index);  break;
				case GearType.Armor:  isValid =  IsValidIndex(dataSource.armorTable, index);  break;
				case GearType.Helmet: isValid =  IsValidIndex(dataSource.helmetTable, index); break;
			}
			return isValid;
		}

		private static bool IsValidIndex(GearInfo[] array, int index)
		{
			return array.Length > index && index >= 0;
		}

		/// <summary>
		/// Only the local copy is decremented, so this maps level 1 to index 0 and level 0 to -1,
		/// which IsValidIndex rejects.
		/// </summary>
		private static int LevelToIndex(int level)
		{
			return --level;
		}

		private static void InvalidLevelError(int level, string tableName)
		{
			Log.Error("Invalid level " + level + " in " + tableName);
		}

		private static void InvalidLevelError(int level, GearType type)
		{
			GearInfo[] gearTable = null;
			switch(type) {
				case GearType.Sword:  gearTable = dataSource.swordTable;  break;
				case GearType.Armor:  gearTable = dataSource.armorTable;  break;
				case GearType.Helmet: gearTable = dataSource.helmetTable; break;
			}

			if(gearTable != null) {
				InvalidLevelError(level, gearTable.ToString());
			}
		}

		private static void MissingPrefabError(GearType type, int level)
		{
			Log.Error("Tried to get a missing prefab for a " + type + " level " + level);
		}

		#region Public interface

		/// <summary>
		/// The spread between max and min is range plus level; with a range of 5 at level 3, max is
		/// 8 above min.
		/// </summary>
		public static AttackStat CalculateSwordAttack(int level)
		{
			GearDataObject.GearStatInfo info = dataSource.swordInfo;

			float min = info.start + level.Pow(info.exponent);
			float max = min + info.range + level;

			return new AttackStat { min = min, max = max };
		}

		/// <summary>
		/// Linear in level: with start 0.1 and increase 0.02, level 5 gives 0.2.
		/// </summary>
		public static float CalculateHelmetCritical(int level)
		{
			GearDataObject.GearStatInfo info = dataSource.helmetInfo;

			return info.start + level * info.increase;
		}

		/// <summary>
		/// Level is multiplied by increase before Pow is applied, so the exponent acts on the
		/// product, not on level alone.
		/// </summary>
		public static float CalculateArmorDefense(int level)
		{
			GearDataObject.GearStatInfo info = dataSource.armorInfo;

			return info.start + (level * info.increase).Pow(info.exponent);
		}

		/// <summary>
		/// With p = harshness.Pow(-statValue), the inner term is 2*cap/(1+p) - cap. When p is 1 the
		/// term is 0 and the factor is 1. As p falls toward 0 the term nears cap and the factor
		/// nears 1 - cap.
		/// </summary>
		public static float CalculateArmorReductionFactor(int level)
		{
			GearDataObject.GearStatInfo info = dataSource.armorInfo;

			float statValue = CalculateArmorDefense(level);
			float harshness = info.harshness;
			float cap       = info.cap;
			float range     = cap * 2;

			return 1 - (range / (1 + harshness.Pow(-statValue)) - cap);
		}

		/// <summary>
		/// Checks the level before indexing, because SelectGear does no bounds check. An invalid
		/// level logs an error and returns "Missing Name".
		/// </summary>
		public static string GetGearName(GearType type, int level)
		{
			if(IsValidLevel(type, level)) {
				return SelectGear(type, level).name;
			}

			Log.Error("Missing name for a " + type + " level " + level);
			return "Missing Name";
		}


		/// <summary>
		/// Whole minutes are truncated and one is added, then 5 gold is charged per started
		/// 5-minute chunk. Example: 12m30s gives 13 minutes, the loop runs at 13, 8 and 3, and the
		/// result is 15. The do-while charges at least 5, even for zero or negative time.
		/// </summary>
		public static int GetGearFinishUpgradeCost(TimeSpan remainingTime)
		{
			var minutes = (int) remainingTime.TotalMinutes + 1;
			int gold = 0;

			do {
				gold += MINUTE_CHUNK_SIZE;
				minutes -= MINUTE_CHUNK_SIZE;
			} while(minutes > 0);

			return gold;
		}

		/// <summary>
		/// Unmatched types return 0. The level is passed through unchanged, so callers pass the
		/// target level.
		/// </summary>
		public static int GetDragonScaleCost(GearType type, int level)
		{
			var cost = 0;
			switch(type) {
				case GearType.Sword:
					cost = dataSource.swordCrafting.dragonScale.Calculate(level);
					break;
				case GearType.Armor:
					cost = dataSource.armorCrafting.dragonScale.Calculate(level);
					break;
				case GearType.Helmet:
					cost = dataSource.helmetCrafting.dragonScale.Calculate(level);
					break;
			}
			return cost;
		}
		public static int GetBlackIronCost(GearType type, int level)
		{
			var cost = 0;
			switch(type) {
				case GearType.Sword:
					cost = dataSource.swordCrafting.blackIron.Calculate(level);
					break;
				case GearType.Armor:
					cost = dataSource.armorCrafting.blackIron.Calculate(level);
					break;
				case GearType.Helmet:
					cost = dataSource.helmetCrafting.blackIron.Calculate(level);
					break;
			}
			return cost;
		}
		public static int GetTitaniteCost(GearType type, int level)
		{
			var cost = 0;
			switch(type) {
				case GearType.Sword:
					cost = dataSource.swordCrafting.titanite.Calculate(level);
					break;
				case GearType.Armor:
					cost = dataSource.armorCrafting.titanite.Calculate(level);
					break;
				case GearType.Helmet:
					cost = dataSource.helmetCrafting.titanite.Calculate(level);
					break;
			}
			return cost;
		}

		/// <summary>
		/// Returns the total forge duration in seconds for reaching the given level, or 0 for an
		/// unmatched type.
		/// </summary>
		public static int GetSecondsToUpgradeTotal(GearType type, int level)
		{
			var cost = 0;
			switch(type) {
				case GearType.Sword:
					cost = dataSource.swordCrafting.seconds.Calculate(level);
					break;
				case GearType.Armor:
					cost = dataSource.armorCrafting.seconds.Calculate(level);
					break;
				case GearType.Helmet:
					cost = dataSource.helmetCrafting.seconds.Calculate(level);
					break;
			}

			return cost;
		}

		public static float criticalHitChance { get { return dataSource.criticalHitChance; } }

		/// <summary>
		/// One serialized table entry. Each read of name translates the key again.
		/// </summary>
		[Serializable]public class GearInfo
		{
			public GearInfo(GearInfo source)
			{
				nameLocalizationKey = source.nameLocalizationKey;
			}

			public GearInfo() { }
			public string nameLocalizationKey = string.Empty;

			public string name { get { return strings.StringDB.Translate(nameLocalizationKey); } }
		}

		#endregion

		#region Temporary Editing Code

		/// <summary>
		/// Returns the asset's own array reference, so edits to it change the loaded data. Other
		/// types get null.
		/// </summary>
		public static GearInfo[] GetTable(GearType gearType)
		{
			switch(gearType) {
				case GearType.Sword:  return dataSource.swordTable;
				case GearType.Armor:  return dataSource.armorTable;
				case GearType.Helmet: return dataSource.helmetTable;
			}
			return null;
		}

		public static void SaveTable(GearType gearType, GearInfo[] table)
		{
		}
		#endregion
	}
}
