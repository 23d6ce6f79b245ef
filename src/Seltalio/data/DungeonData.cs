/*
 * Static helpers for dungeons. They lazily load the balance sheet asset and hold one list of
 * dungeon structures per size, filled from Resources. They also look structures up by id or name
 * and build display names and unlock checks for each size. The size lists start empty, so
 * LoadDungeonStructures() must run before any lookup or random pick returns a structure.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Seltalio.Common;
using Seltalio.Common.Extensions;
using Seltalio.data.strings;
using Seltalio.UI;
using DorteVan;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Seltalio.data
{
	public class DungeonData
	{
		public enum UniqueDungeonIdentifier
		{
			None
		}

		public enum DungeonSize
		{
			None,
			Small,
			Medium,
			Large,
			Any
		}

		public enum DungeonTheme
		{
			Lava,
			Ruin
		}

		public enum DungeonType
		{
			Generic,
			Quest
		}

		private static DungeonBalanceSheetData _dataSource;

		public static DungeonBalanceSheetData dungeonBalanceSheetData
		{
			get
			{
				// Cached after the first load. If the asset is missing it returns null without
				// logging.
				if (DungeonData._dataSource == null)
				{
					DungeonData._dataSource = Resources.Load<DungeonBalanceSheetData>("Data/DungeonBalanceSheetData");
				}
				return DungeonData._dataSource;
			}
		}

		public DungeonData()
		{
		}

		public static List<DungeonStructure> smallDungeons = new List<DungeonStructure>();
		public static List<DungeonStructure> mediumDungeons = new List<DungeonStructure>();
		public static List<DungeonStructure> largeDungeons = new List<DungeonStructure>();

		/// <summary>
		/// Replaces each list with the one from the matching asset. Each asset must load, since
		/// .dungeons is read from the result directly.
		/// </summary>
		public static void LoadDungeonStructures()
		{
			DungeonData.smallDungeons = DungeonData.LoadDungeonStructures(DungeonData.DungeonSize.Small).dungeons;
			DungeonData.mediumDungeons = DungeonData.LoadDungeonStructures(DungeonData.DungeonSize.Medium).dungeons;
			DungeonData.largeDungeons = DungeonData.LoadDungeonStructures(DungeonData.DungeonSize.Large).dungeons;
		}

		/// <summary>
		/// Picks a size list uniformly first and then a structure inside it, so each size is
		/// equally likely no matter how many structures it holds. With 1 small, 9 medium and 3
		/// large, the single small structure has a one-in-three chance.
		/// </summary>
		public static DungeonStructure GetRandomDungeonStructure()
		{
			List<List<DungeonStructure>> all = new List<List<DungeonStructure>>
			{
				DungeonData.smallDungeons,
				DungeonData.mediumDungeons,
				DungeonData.largeDungeons
			};
			List<DungeonStructure> randomElement = all.GetRandomElement<List<DungeonStructure>>();
			return randomElement.GetRandomElement<DungeonStructure>();
		}

		/// <summary>
		/// All three lists are searched by id first and then again by dungeonName, so an id match
		/// in any list wins over a name match. Returns null if neither matches.
		/// </summary>
		public static DungeonStructure GetDungeonStructure(string guid)
		{
			foreach (DungeonStructure structure in DungeonData.smallDungeons)
			{
				if (structure.id == guid)
				{
					return structure;
				}
			}
			foreach (DungeonStructure structure in DungeonData.mediumDungeons)
			{
				if (structure.id == guid)
				{
					return structure;
				}
			}
			foreach (DungeonStructure structure in DungeonData.largeDungeons)
			{
				if (structure.id == guid)
				{
					return structure;
				}
			}
			foreach (DungeonStructure structure in DungeonData.smallDungeons)
			{
				if (structure.dungeonName == guid)
				{
					return structure;
				}
			}
			foreach (DungeonStructure structure in DungeonData.mediumDungeons)
			{
				if (structure.dungeonName == guid)
				{
					return structure;
				}
			}
			foreach (DungeonStructure structure in DungeonData.largeDungeons)
			{
				if (structure.dungeonName == guid)
				{
					return structure;
				}
			}
			return null;
		}

		/// <summary>
		/// None gives a fixed untranslated label, and Any gives an empty string. Translations are
		/// requested with a count of 1.
		/// </summary>
		public static string GetDisplayNameForDungeonSize(DungeonData.DungeonSize size)
		{
			StringBuilder stringBuilder = new StringBuilder();
			switch (size)
			{
			case DungeonData.DungeonSize.None:
				stringBuilder.Append("Hole");
				break;
			case DungeonData.DungeonSize.Small:
				stringBuilder.Append(StringDB.Translate(StringKeys.World.DungeonSmall, 1, new object[0]));
				break;
			case DungeonData.DungeonSize.Medium:
				stringBuilder.Append(StringDB.Translate(StringKeys.World.DungeonMedium, 1, new object[0]));
				break;
			case DungeonData.DungeonSize.Large:
				stringBuilder.Append(StringDB.Translate(StringKeys.World.DungeonLarge, 1, new object[0]));
				break;
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Builds the tribe text, a space, then the size text translated for count. Fury with Small
		/// gives the Fury string, a space and the small-dungeon text. Tribe None leaves only a
		/// leading space, and size Any adds nothing after the space.
		/// </summary>
		public static string GetDisplayNameForTribe(EnemyData.Tribe dungeonTribe, DungeonData.DungeonSize size, int count = 1)
		{
			StringBuilder stringBuilder = new StringBuilder();
			switch (dungeonTribe)
			{
			case EnemyData.Tribe.None:
				stringBuilder.Append(string.Empty);
				break;
			case EnemyData.Tribe.Fury:
				stringBuilder.Append(Strings.Demon.Fury);
				break;
			case EnemyData.Tribe.Skulk:
				stringBuilder.Append(Strings.Demon.Skulk);
				break;
			case EnemyData.Tribe.Reaver:
				stringBuilder.Append(Strings.Demon.Reaver);
				break;
			default:
				stringBuilder.Append("Neutral");
				break;
			}
			stringBuilder.Append(" ");
			switch (size)
			{
			case DungeonData.DungeonSize.None:
				stringBuilder.Append("Hole in the Ground");
				break;
			case DungeonData.DungeonSize.Small:
				stringBuilder.Append(StringDB.Translate(StringKeys.World.DungeonSmall, count, new object[0]));
				break;
			case DungeonData.DungeonSize.Medium:
				stringBuilder.Append(StringDB.Translate(StringKeys.World.DungeonMedium, count, new object[0]));
				break;
			case DungeonData.DungeonSize.Large:
				stringBuilder.Append(StringDB.Translate(StringKeys.World.DungeonLarge, count, new object[0]));
				break;
			}
			return stringBuilder.ToString();
		}

		public static SpriteID GetDifficultySprite(EnemyData.Difficulty difficulty)
		{
			// Every difficulty maps to SpriteID.None.
			switch (difficulty)
			{
			case EnemyData.Difficulty.Easy:
				return SpriteID.None;
			case EnemyData.Difficulty.Normal:
				return SpriteID.None;
			case EnemyData.Difficulty.Hard:
				return SpriteID.None;
			default:
				return SpriteID.None;
			}
		}

		public static DungeonDataObject LoadDungeonStructures(DungeonData.DungeonSize dungeonSize)
		{
			// The enum name becomes part of the resource path, so Small gives
			// DorteVan/DungeonStructures_Smalldungeons. The as cast yields null when the asset is
			// missing or of another type.
			string name = "DorteVan/DungeonStructures_" + dungeonSize + "dungeons";
			return Resources.Load(name) as DungeonDataObject;
		}

		public static bool IsDungeonSizeUnlocked(DungeonData.DungeonSize size)
		{
			// Each playable size is tied to its own feature-unlock id. None and Any log an error
			// and count as locked.
			switch (size)
			{
			case DungeonData.DungeonSize.Small:
				return FeatureUnlockSystem.IsGameFeatureUnlocked("4c26392c-b680-4c7f-ba80-4ddee8c520c1");
			case DungeonData.DungeonSize.Medium:
				return FeatureUnlockSystem.IsGameFeatureUnlocked("455bec5f-c02e-4216-bb12-b82e6cff6aba");
			case DungeonData.DungeonSize.Large:
				return FeatureUnlockSystem.IsGameFeatureUnlocked("be02badd-5ba1-4351-866c-3f56aa7a6b52");
			default:
				Log.Error("Unknown game feature requirement for dungeon size " + size, null);
				return false;
			}
		}
	}
}
