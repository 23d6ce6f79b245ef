/*
 * Builds summary statistics by scanning the aggregate data held in StatisticsStorage.instance and
 * by reading live hero and Statistics state. The scanning methods filter aggregateData to pairs
 * whose key is "Battle", "EarnRate", "CurrencySink" or "Potions", walk every stored point, and sum
 * or count named fields. Nothing is cached, so each call rescans the data. Many results come back
 * as Dictionary<string, object> with values already turned into strings, and
 * ConvertDictionaryToString can flatten such a dictionary into one "key:value, key:value" line.
 */
using Seltalio.data;
using Seltalio.data.StatisticsDataPoints;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MaterialType = Seltalio.data.MaterialReward.MaterialType;

/// <summary>
/// Holds no state of its own; every method reads shared state when it is called, so results follow
/// any change to StatisticsStorage.instance, Hero or Statistics between calls.
/// </summary>
public static class StatisticsUtility 
{
	//Battle WANDERER BLOCKER SHARDKEEPER SKULK FURY REEVER
	public static Dictionary<string, object> GetDataForStatBattlesFought()
	{
		// These are nine lookups, one per tribe and enemy type pair. Each call rescans all Battle
		// points, so building this dictionary costs nine full passes over the battle data.
		int skulkWandererBattles = GetNumbersOfBattlesFoughtForTribeType(EnemyData.EnemyType.Wanderer, EnemyData.Tribe.Skulk);
		int skulkBlockerBattles = GetNumbersOfBattlesFoughtForTribeType(EnemyData.EnemyType.Blocker, EnemyData.Tribe.Skulk);
		int skulkShardKeeperBattles = GetNumbersOfBattlesFoughtForTribeType(EnemyData.EnemyType.ShardKeeper, EnemyData.Tribe.Skulk);

		int furyWandererBattles = GetNumbersOfBattlesFoughtForTribeType(EnemyData.EnemyType.Wanderer, EnemyData.Tribe.Fury);
		int furyBlockerBattles = GetNumbersOfBattlesFoughtForTribeType(EnemyData.EnemyType.Blocker, EnemyData.Tribe.Fury);
		int furyShardKeeperBattles = GetNumbersOfBattlesFoughtForTribeType(EnemyData.EnemyType.ShardKeeper, EnemyData.Tribe.Fury);

		int reaverWandererBattles = GetNumbersOfBattlesFoughtForTribeType(EnemyData.EnemyType.Wanderer, EnemyData.Tribe.Reaver);
		int reaverBlockerBattles = GetNumbersOfBattlesFoughtForTribeType(EnemyData.EnemyType.Blocker, EnemyData.Tribe.Reaver);
		int reaverShardKeeperBattles = GetNumbersOfBattlesFoughtForTribeType(EnemyData.EnemyType.ShardKeeper, EnemyData.Tribe.Reaver);

		// Counts become strings by concatenation with string.Empty, so a count of 3 is stored as
		// "3".
		Dictionary<string, object> dataForStatBattlesFought = new Dictionary<string, object> 
		{
			{ "skulkWandererBattles", string.Empty + skulkWandererBattles },
			{ "skulkBlockerBattles", string.Empty + skulkBlockerBattles },
			{ "skulkShardKeeperBattles", string.Empty + skulkShardKeeperBattles },
			{ "furyWandererBattles", string.Empty + furyWandererBattles },
			{ "furyBlockerBattles", string.Empty + furyBlockerBattles },
			{ "furyShardKeeperBattles", string.Empty + furyShardKeeperBattles },
			{ "reaverWandererBattles", string.Empty + reaverWandererBattles },
			{ "reaverBlockerBattles", string.Empty + reaverBlockerBattles },
			{ "reaverShardKeeperBattles", string.Empty + reaverShardKeeperBattles },
		};

		return dataForStatBattlesFought;

	}

	/// <summary>
	/// Counts every point under a "Battle" key whose opponent type and tribe match the given enums,
	/// whatever the outcome of the battle.
	/// </summary>
	private static int GetNumbersOfBattlesFoughtForTribeType(EnemyData.EnemyType enType, EnemyData.Tribe enTribe)
	{
		int result = 0;

		var cachedData = StatisticsStorage.instance.aggregateData;
		
		// Where keeps every pair whose key equals "Battle". With none, both loops run zero times
		// and 0 is returned.
		var battleData = cachedData.Where (pair => pair.Key.Equals ("Battle")).ToList();

		foreach (var points in battleData)
		{
			foreach (var point in points.Value)
			{
				// Both fields are read from every battle point before matching, so each point must
				// carry them, and a null value would make the Equals call below throw.
				var opponentType = point["stat_opponentType"];
				var opponentTribe = point["stat_opponentTribe"];

				// Matching compares the stored value with the enum's ToString name, so stored
				// values must use exactly that spelling and casing, for example "Wanderer" and
				// "Skulk".
				if (opponentType.Equals(enType.ToString()) && opponentTribe.Equals(enTribe.ToString()))
				{
					result++;
				}
			}
		}

		return result;
	}


	//Battle WANDERER BLOCKER SHARDKEEPER SKULK FURY REEVER
	public static Dictionary<string, object> GetDataForStatBattlesWon()
	{
		// Uses the same nine pairs and keys as the fought count, but each entry counts only
		// battles whose stat_Win flag is true.
		int skulkWandererBattles = GetNumbersOfBattlesWonForTribeType(EnemyData.EnemyType.Wanderer, EnemyData.Tribe.Skulk);
		int skulkBlockerBattles = GetNumbersOfBattlesWonForTribeType(EnemyData.EnemyType.Blocker, EnemyData.Tribe.Skulk);
		int skulkShardKeeperBattles = GetNumbersOfBattlesWonForTribeType(EnemyData.EnemyType.ShardKeeper, EnemyData.Tribe.Skulk);

		int furyWandererBattles = GetNumbersOfBattlesWonForTribeType(EnemyData.EnemyType.Wanderer, EnemyData.Tribe.Fury);
		int furyBlockerBattles = GetNumbersOfBattlesWonForTribeType(EnemyData.EnemyType.Blocker, EnemyData.Tribe.Fury);
		int furyShardKeeperBattles = GetNumbersOfBattlesWonForTribeType(EnemyData.EnemyType.ShardKeeper, EnemyData.Tribe.Fury);

		int reaverWandererBattles = GetNumbersOfBattlesWonForTribeType(EnemyData.EnemyType.Wanderer, EnemyData.Tribe.Reaver);
		int reaverBlockerBattles = GetNumbersOfBattlesWonForTribeType(EnemyData.EnemyType.Blocker, EnemyData.Tribe.Reaver);
		int reaverShardKeeperBattles = GetNumbersOfBattlesWonForTribeType(EnemyData.EnemyType.ShardKeeper, EnemyData.Tribe.Reaver);
		
		Dictionary<string, object> dataForStatBattlesWon = new Dictionary<string, object> 
		{
			{ "skulkWandererBattles", string.Empty + skulkWandererBattles },
			{ "skulkBlockerBattles", string.Empty + skulkBlockerBattles },
			{ "skulkShardKeeperBattles", string.Empty + skulkShardKeeperBattles },
			{ "furyWandererBattles", string.Empty + furyWandererBattles },
			{ "furyBlockerBattles", string.Empty + furyBlockerBattles },
			{ "furyShardKeeperBattles", string.Empty + furyShardKeeperBattles },
			{ "reaverWandererBattles", string.Empty + reaverWandererBattles },
			{ "reaverBlockerBattles", string.Empty + reaverBlockerBattles },
			{ "reaverShardKeeperBattles", string.Empty + reaverShardKeeperBattles },
		};
		
		return dataForStatBattlesWon;
	}

	private static int GetNumbersOfBattlesWonForTribeType(EnemyData.EnemyType enType, EnemyData.Tribe enTribe)
	{
		int result = 0;
		var cachedData = StatisticsStorage.instance.aggregateData;

		var battleData = cachedData.Where (pair => pair.Key.Equals ("Battle")).ToList();
		foreach (var points in battleData)
		{
			foreach (var point in points.Value)
			{
				var opponentType = point["stat_opponentType"];
				var opponentTribe = point["stat_opponentTribe"];
				// stat_Win is read and cast before the type and tribe check, so every Battle
				// point, matching or not, must hold a bool there or the cast fails.
				bool win = (bool)point["stat_Win"];
				
				if (opponentType.Equals(enType.ToString()) && opponentTribe.Equals(enTribe.ToString()))
				{
					if (win)
					{
						result++;				
					}
				}
			}
		}
		
		return result;
	}

	/// <summary>
	/// Counts all Battle points flagged stat_isBoss, whatever the enemy or outcome.
	/// </summary>
	public static int GetDataForStatIsBoss()
	{
		var cachedData = StatisticsStorage.instance.aggregateData;

		var battleData = cachedData.Where (pair => pair.Key.Equals ("Battle")).ToList();

		int part1 = 0;

		foreach (var points in battleData) {
			foreach (var point in points.Value) {
				if ((bool)point["stat_isBoss"]) {
					part1++;
				}
			}
		}

		return part1;
	}

	public static int GetDataForStatBossBattlesWon()
	{
		var cachedData = StatisticsStorage.instance.aggregateData;

		var battleData = cachedData.Where (pair => pair.Key.Equals ("Battle")).ToList();

		int part2 = 0;
		
		foreach (var points in battleData) {
			foreach (var point in points.Value) {
				// The && short-circuits, so stat_Win is read only for boss points, and non-boss
				// points need no win flag here.
				if ((bool)point["stat_isBoss"] && (bool)point["stat_Win"]) {
					part2++;
				}
			}
		}

		return part2;
	}

	/// <summary>
	/// Reads the hero's current gear rather than stored data, so a sword at level 4 becomes "4".
	/// Sword, helmet and armor are not null-checked, unlike the shard sockets.
	/// </summary>
	public static Dictionary<string, object> GetDataForStatLastGearLevel()
	{
		Dictionary<string, object> data = new Dictionary<string, object> {
			{ "Sword", string.Empty + Hero.sword.level },
			{ "Helmet", string.Empty + Hero.helmet.level },
			{ "Armor", string.Empty + Hero.armor.level }
		};
		
		return data;
	}

	/// <summary>
	/// Formats each of the three shard sockets as kind and level joined by a space, in the fixed
	/// order heroic, potion, wrath as Socket0 to Socket2.
	/// </summary>
	public static Dictionary<string, object> GetDataForStatLastShardLevel()
	{
		Shard heroic = Hero.shardManager.heroic;
		Shard potion = Hero.shardManager.potion;
		Shard wrath  = Hero.shardManager.wrath;

		string heroicKind, heroicLevel;
		if (heroic != null) {
			heroicKind 	= heroic.kind.ToString ();
			heroicLevel	= string.Empty + heroic.level;
		} else {
			heroicKind 	= "None";
			heroicLevel	= "-1";
		}

		string potionKind, potionLevel;
		if (potion != null) {
			potionKind 	= potion.kind.ToString ();
			potionLevel	= string.Empty + potion.level;
		} else {
			potionKind 	= "None";
			potionLevel	= "-1";
		}

		string wrathKind, wrathLevel;
		if (wrath != null) {
			wrathKind 	= wrath.kind.ToString ();
			wrathLevel	= string.Empty + wrath.level;
		} else {
			wrathKind 	= "None";
			wrathLevel	= "-1";
		}

		Dictionary<string, object> data = new Dictionary<string, object> {
			{ "Socket0", heroicKind + " " + heroicLevel },
			{ "Socket1", potionKind + " " + potionLevel },
			{ "Socket2", wrathKind + " " + wrathLevel }
		};
		
		return data;
	}

	/// <summary>
	/// Appending " " turns each zone value into a string with a trailing space, so a value of 42 is
	/// stored as "42 ", and anything parsing these must trim first.
	/// </summary>
	public static Dictionary<string, object> GetDataForStatTimeSpentInArea()
	{
		Dictionary<string, object> data = new Dictionary<string, object> {
			{ "Forest",
				Statistics.TimeSpentInZoneEvent.stat_forest + " "
			},
			{
				"Dungeon",
				Statistics.TimeSpentInZoneEvent.stat_dungeon + " "
			},
			{
				"InnerSanctum",
				Statistics.TimeSpentInZoneEvent.stat_innerSanctum + " "
			},
			{
				"OuterSanctum",
				Statistics.TimeSpentInZoneEvent.stat_outerSanctum + " "
			},
			{
				"Mountain",
				Statistics.TimeSpentInZoneEvent.stat_mountain + " "
			},
			{
				"Swamp",
				Statistics.TimeSpentInZoneEvent.stat_swamp + " "
			}

		};
		
		return data;
	}



	/// <summary>
	/// Values are the parry ratio as text, so a pair never fought gives "-1".
	/// </summary>
	public static Dictionary<string, object> GetDataForStatParryRate()
	{
		Dictionary<string, object> data = new Dictionary<string, object> 
		{
			{ "SkulkWanderer", string.Empty + GetParryPercentageForEnemy(EnemyData.EnemyType.Wanderer, EnemyData.Tribe.Skulk) },
			{ "SkulkBlocker", string.Empty + GetParryPercentageForEnemy(EnemyData.EnemyType.Blocker, EnemyData.Tribe.Skulk) },
			{ "SkulkShardKeeper", string.Empty + GetParryPercentageForEnemy(EnemyData.EnemyType.ShardKeeper, EnemyData.Tribe.Skulk) },
			{ "FuryWanderer", string.Empty + GetParryPercentageForEnemy(EnemyData.EnemyType.Wanderer, EnemyData.Tribe.Fury) },
			{ "FuryBlocker", string.Empty + GetParryPercentageForEnemy(EnemyData.EnemyType.Blocker, EnemyData.Tribe.Fury) },
			{ "FuryShardKeeper", string.Empty + GetParryPercentageForEnemy(EnemyData.EnemyType.ShardKeeper, EnemyData.Tribe.Fury) },
			{ "ReaverWanderer", string.Empty + GetParryPercentageForEnemy(EnemyData.EnemyType.Wanderer, EnemyData.Tribe.Reaver) },
			{ "ReaverBlocker", string.Empty + GetParryPercentageForEnemy(EnemyData.EnemyType.Blocker, EnemyData.Tribe.Reaver) },
			{ "ReaverShardKeeper", string.Empty + GetParryPercentageForEnemy(EnemyData.EnemyType.ShardKeeper, EnemyData.Tribe.Reaver) }
		};
		
		return data;
	}

	/// <summary>
	/// Sums parries and opponent hits over the five directions L, TL, T, TR and R for matching
	/// battles, then returns parries divided by parries plus hits. For example, 6 parries and 2
	/// hits give 6/(6+2) = 0.75, a fraction from 0 to 1 rather than a value out of 100.
	/// </summary>
	private static float GetParryPercentageForEnemy(EnemyData.EnemyType type, EnemyData.Tribe tribe)
	{
		// The accumulators are floats so that the final division is not integer division.
		float resCountParries_L = 0;
		float resCountParries_TL = 0;
		float resCountParries_T = 0;
		float resCountParries_TR = 0;
		float resCountParries_R = 0;
		float resCountOpponentHits_L = 0;
		float resCountOpponentHits_TL = 0;
		float resCountOpponentHits_T = 0;
		float resCountOpponentHits_TR = 0;
		float resCountOpponentHits_R = 0;

		var cachedData = StatisticsStorage.instance.aggregateData;
		
		var battleData = cachedData.Where (pair => pair.Key.Equals ("Battle")).ToList();
		foreach (var points in battleData)
		{
			foreach (var point in points.Value)
			{
				var opponentType = point["stat_opponentType"];
				var opponentTribe = point["stat_opponentTribe"];
				if (opponentType.Equals(type.ToString()) && opponentTribe.Equals(tribe.ToString()))
				{
					// Each field is cast to int before it is added. Only points matching the type
					// and tribe are read, so other battles need no direction counts.
					resCountParries_L = resCountParries_L + (int)point["stat_countParries_direction_L"];
					resCountParries_TL = resCountParries_TL + (int)point["stat_countParries_direction_TL"];
					resCountParries_T = resCountParries_T + (int)point["stat_countParries_direction_T"];
					resCountParries_TR = resCountParries_TR + (int)point["stat_countParries_direction_TR"];
					resCountParries_R = resCountParries_R + (int)point["stat_countParries_direction_R"];

					resCountOpponentHits_L = resCountOpponentHits_L + (int)point["stat_countOpponentHits_direction_L"];
					resCountOpponentHits_TL = resCountOpponentHits_TL + (int)point["stat_countOpponentHits_direction_TL"];
					resCountOpponentHits_T = resCountOpponentHits_T + (int)point["stat_countOpponentHits_direction_T"];
					resCountOpponentHits_TR = resCountOpponentHits_TR + (int)point["stat_countOpponentHits_direction_TR"];
					resCountOpponentHits_R = resCountOpponentHits_R + (int)point["stat_countOpponentHits_direction_R"];
				}
			}
		}

		float divider1 = resCountParries_L + resCountParries_TL + resCountParries_T + resCountParries_TR + resCountParries_R;
		float divider2 = resCountOpponentHits_L + resCountOpponentHits_TL + resCountOpponentHits_T + resCountOpponentHits_TR + resCountOpponentHits_R;

		// The check avoids dividing by zero when no matching battle exists or all counts are zero.
		// It returns -1 as a no-data marker outside the 0 to 1 range of a real ratio.
		if ((divider1 + divider2) > 0)
		{
			return (divider1/(divider1 + divider2));
		}

		return -1;
	}

	/// <summary>
	/// Adds the five earning sources (destructibles, chests, quests, battle loot and shop) for the
	/// requested material across all EarnRate points.
	/// </summary>
	public static int GetDataForStatMaterialGained(MaterialType type)
	{
		int res = 0;
		
		var cachedData = StatisticsStorage.instance.aggregateData;
		
		var materialData = cachedData.Where (pair => pair.Key.Equals ("EarnRate")).ToList();

		foreach (var points in materialData) {
			foreach (var point in points.Value) {
				switch (type) 
				{
					case MaterialType.BlackIron:
						res = res + (int)point["stat_BlackIron_Destructible"] +
							(int)point["stat_BlackIron_Chest"] + (int)point["stat_BlackIron_Quest"] + (int)point["stat_BlackIron_BattleLoot"] +
							(int)point["stat_BlackIron_Shop"];
						break;
					case MaterialType.Titanite:
						res = res + (int)point["stat_Titanite_Destructible"] +
							(int)point["stat_Titanite_Chest"] + (int)point["stat_Titanite_Quest"] + (int)point["stat_Titanite_BattleLoot"] +
							(int)point["stat_Titanite_Shop"];
						break;
					case MaterialType.DragonScale:
						res = res + (int)point["stat_DragonScale_Destructible"] +
							(int)point["stat_DragonScale_Chest"] + (int)point["stat_DragonScale_Quest"] + (int)point["stat_DragonScale_BattleLoot"] +
							(int)point["stat_DragonScale_Shop"];
						break;
					// Any other MaterialType adds nothing, so the result stays 0 while the loops
					// still walk every point.
					default:
						break;
				}
			}
		}

		return res;
	}

	/// <summary>
	/// Sums only the spent field for the chosen material from CurrencySink points. As with the
	/// gained total, unhandled types yield 0.
	/// </summary>
	public static int GetDataForStatMaterialSpent(MaterialType type)
	{
		int res = 0;
		
		var cachedData = StatisticsStorage.instance.aggregateData;
		
		var materialData = cachedData.Where (pair => pair.Key.Equals ("CurrencySink")).ToList();
		
		foreach (var points in materialData) {
			foreach (var point in points.Value) {
				switch (type) 
				{
				case MaterialType.BlackIron:
					res = res + (int)point["stat_BlackIron_Spent"];
					break;
				case MaterialType.Titanite:
					res = res + (int)point["stat_Titanite_Spent"];
					break;
				case MaterialType.DragonScale:
					res = res + (int)point["stat_DragonScale_Spent"];
					break;
				default:
					break;
				}
			}
		}

		return res;
	}

	/// <summary>
	/// The total is the sum of the quest, positive shop and level-up hard currency fields of each
	/// EarnRate point.
	/// </summary>
	public static int GetDataForStatGoldGained()
	{
		int res = 0;
		
		var cachedData = StatisticsStorage.instance.aggregateData;
		
		var costData = cachedData.Where (pair => pair.Key.Equals ("EarnRate")).ToList();
		
		foreach (var points in costData) {
			foreach (var point in points.Value) {
				res = res + (int)point["stat_HardCurrency_Quest"]+
					(int)point["stat_HardCurrency_Shop_Pos"]+(int)point["stat_HardCurrency_Levelup"];
			}
		}
		return res;
	}
	/// <summary>
	/// Reads CurrencySink points, the same source used for material spending.
	/// </summary>
	public static int GetDataForStatGoldSpent()
	{
		int res = 0;
		
		var cachedData = StatisticsStorage.instance.aggregateData;
		
		var costData = cachedData.Where (pair => pair.Key.Equals ("CurrencySink")).ToList();
		
		foreach (var points in costData) {
			foreach (var point in points.Value) {
				//Gold spent
				res = res + (int)point["stat_HardCurrency_Spent"];
			}
		}
		return res;
	}

	/// <summary>
	/// XP counts only chests, quests and battle loot, and each EarnRate point must carry all three
	/// fields.
	/// </summary>
	public static int GetDataForStatXpGained()
	{
		int res = 0;
		
		var cachedData = StatisticsStorage.instance.aggregateData;
		
		var costData = cachedData.Where (pair => pair.Key.Equals ("EarnRate")).ToList();
		
		foreach (var points in costData) {
			foreach (var point in points.Value) {
				res = res + (int)point["stat_XP_Chest"] +
					(int)point["stat_XP_Quest"]+(int)point["stat_XP_BattleLoot"];
			}
		}
		return res;
	}

	/// <summary>
	/// Damage is read as a float per battle point, so the stored value must be a float for the cast
	/// to succeed.
	/// </summary>
	public static float GetDataForStatSumDamageTaken()
	{
		var cachedData = StatisticsStorage.instance.aggregateData;
		
		var battleData = cachedData.Where (pair => pair.Key.Equals ("Battle")).ToList();
		
		float res = 0;
		
		foreach (var points in battleData) {
			foreach (var point in points.Value) {
				res = res + (float)point["stat_sumDamageTaken"];
			}
		}
		
		return res;
	}

	/// <summary>
	/// No field of a point is read, so the result depends only on how many points exist. With no
	/// "Potions" key, Sum returns 0.
	/// </summary>
	public static int GetDataForNumberOfPotionsUsed()
	{
		var cachedData = StatisticsStorage.instance.aggregateData;
		
		var battleData = cachedData.Where (pair => pair.Key.Equals ("Potions")).ToList();

		// This counts the points stored under the "Potions" entries in the aggregate data.
		return battleData.Sum(pair => pair.Value.Count());
	}

	/// <summary>
	/// Folds the entries into one StringBuilder, prefixing each with ", ", and the result selector
	/// then strips the first two characters. For example, {a:"1", b:"2"} builds ", a:1, b:2" and
	/// returns "a:1, b:2". An empty dictionary leaves length 0 and returns an empty string. Entry
	/// order follows the dictionary's enumeration order.
	/// </summary>
	public static string  ConvertDictionaryToString(Dictionary<string, object> eventData)
	{

		var str = eventData.Aggregate (new StringBuilder (), (a, b) => a.Append(", ").Append(b.Key).Append(":").Append(b.Value), 
		                               a => a.Length >= 2 ? a.Remove (0, 2).ToString() : a.ToString());

		return str;
	}

	/// <summary>
	/// Unlike the other dictionaries, the values are stored as they are, without conversion to
	/// strings.
	/// </summary>
	public static Dictionary<string, object> GetDataForStatMissionsCompleted ()
	{
		Dictionary<string, object> data = new Dictionary<string, object> {
			{ "Easy", Statistics.MissionsCompleted.stat_easy },
			{ "Hard", Statistics.MissionsCompleted.stat_hard },
			{ "Epic", Statistics.MissionsCompleted.stat_epic }
		};
		
		return data;
	}
}
