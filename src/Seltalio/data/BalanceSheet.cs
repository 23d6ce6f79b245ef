/*
 * Reads a balance spreadsheet, addressed by cell references such as "B3", and copies its numbers
 * into the game's data sources for gear, hero, enemies, loot, spawning, rewards and level caps.
 * Import calls one importer per block of the sheet. Each importer reads fixed cells, either
 * directly through FloatCell and IntCell or by walking a SubTable whose NextCell yields the next
 * address in turn. Most importers call Save on their own data source after writing. The enemy
 * importers write into EnemyData.dataSource and rely on the single EnemyData.SaveDataSource call
 * that follows the last of them. Cell positions are fixed in code, so moving a block in the sheet
 * means updating its coordinates here.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Seltalio.data
{
	public class BalanceSheet : TsvSheet
	{
		public BalanceSheet(string tsvData) : base(tsvData)
		{
		}

		/// <summary>
		/// Runs every importer in a fixed order and returns true whatever was read.
		/// EnemyData.SaveDataSource comes after the six enemy importers because none of them saves
		/// EnemyData.dataSource itself; an enemy importer moved below that call would not be saved
		/// here.
		/// </summary>
		public override bool Import()
		{                                                  
			ImportSwordStats();
			ImportHelmetStats();
			ImportArmorStats();
			ImportHeroHPStats();
			ImportHeroXPStats();
			ImportParryStats();
			ImportGlobalEnemyStats();
			ImportEnemyModifiers();
			ImportWandererStats();
			ImportBlockerStats();
			ImportShardKeeperStats();
			ImportNemesisStats();
			EnemyData.SaveDataSource();
			ImportGearCrafting();
			ImportDifficultyStats();
			ImportShardStats();
			ImportLootData();
			// Twelve rows of three cells, B45 to D56, one row per region.
			ImportZoneLevelRangeData(new SubTable('B', 45, 3, 12));
			ImportSpawningData();
			// A 1x1 table whose NextCell keeps stepping down column F past its single cell, so the
			// fourteen reads cover F45 to F58.
			ImportWrath(new SubTable('F', 45));
			// The same unbounded walk down column H, with nine reads from H45 to H53.
			ImportPotions(new SubTable('H', 45));
			ImportLevelCaps();
			// One row of five cells, J77 to N77, read as player, sword, helmet, armor and shards.
			ImportMaxLevels(new SubTable('J', 77, 5, 1));

			// Rewards
			ImportRelicRewards(new SubTable('B', 60, 2, 6));
			// Columns E and F, rows 60 to 63: gold reward, then level threshold, for each tier
			// row.
			ImportLevelRewards(new SubTable('E', 60, 2, 4));
			ImportEarnerRewards(new SubTable('H', 60, 1, 6));
			return true;
		}

		/// <summary>
		/// Reads six rows of two cells, from B60:C60 down to B65:C65, giving relic value then skull
		/// value per row. When the skeletons list is shorter than the table, new RelicInfo entries
		/// are added so index i exists. Entries beyond the table height are left unchanged.
		/// </summary>
		private void ImportRelicRewards(SubTable pivot)
		{
			var data = RewardData.dataSource;

			for (var i = 0; i < pivot.tableHeight; i++)
			{
				if (i >= data.skeletons.Count)
				{
					data.skeletons.Add(new RelicInfo());
				}

				var relicInfo = data.skeletons[i];
				relicInfo.relicValue = IntCell(pivot.NextCell());
				relicInfo.skullValue = IntCell(pivot.NextCell());
			}
			
			data.Save();
		}

		/// <summary>
		/// Same pattern as the relic rewards, over E60:F63 with four tiers, adding LevelTierInfo
		/// entries when the list is short.
		/// </summary>
		private void ImportLevelRewards(SubTable pivot)
		{
			var data = RewardData.dataSource;
			for (var i = 0; i < pivot.tableHeight; i++)
			{
				if (i >= data.levelTiers.Count)
				{
					data.levelTiers.Add(new LevelTierInfo());
				}

				var levelInfo = data.levelTiers[i];
				levelInfo.goldReward = IntCell(pivot.NextCell());
				levelInfo.levelThreshold = IntCell(pivot.NextCell());
			}
			data.Save();
		}

		/// <summary>
		/// Six values read straight down column H, H60 to H65, in the field order below.
		/// </summary>
		private void ImportEarnerRewards(SubTable pivot)
		{
			var data = RewardData.dataSource;
			data.facebookSeltalio = IntCell(pivot.NextCell());
			data.facebookCC = IntCell(pivot.NextCell());
			data.twitterSeltalio = IntCell(pivot.NextCell());
			data.twitterCC = IntCell(pivot.NextCell());
			data.youtubeSeltalio = IntCell(pivot.NextCell());
			data.dailyVideo = IntCell(pivot.NextCell());
			data.Save();
		}

		/// <summary>
		/// Reads one cell per field from F45 downward. The last four cells, F55 to F58, fill a new
		/// four-element consecutive-swipe array.
		/// </summary>
		private void ImportWrath(SubTable pivot)
		{
			var wrathData = WrathData.dataSource;
			wrathData.maxWrathPoints = IntCell(pivot.NextCell());
			wrathData.wrathDuration = FloatCell(pivot.NextCell());
			wrathData.wrathTransition = FloatCell(pivot.NextCell());
			wrathData.timeOutForConsecutiveSwipes = FloatCell(pivot.NextCell());
			wrathData.wrathCooldown = FloatCell(pivot.NextCell());
			wrathData.wrathForPartialParry = IntCell(pivot.NextCell());
			wrathData.wrathForPerfectParry = IntCell(pivot.NextCell());
			wrathData.wrathForPlayerSmallHit = IntCell(pivot.NextCell());
			wrathData.wrathForPlayerBigHit = IntCell(pivot.NextCell());
			wrathData.wrathForFirstHit = IntCell(pivot.NextCell());
			wrathData.wrathForConsecutiveSwipe = new[]
			{
				IntCell(pivot.NextCell()),
				IntCell(pivot.NextCell()),
				IntCell(pivot.NextCell()),
				IntCell(pivot.NextCell()),
			};
			wrathData.Save();
		}

		/// <summary>
		/// Reads H45 to H53: four potion values, then five brewing-curve values written into the
		/// existing potionBrewingInfo object.
		/// </summary>
		private void ImportPotions(SubTable pivot)
		{
			var potionData = PotionData.dataSource;
			potionData.brewDuration = IntCell(pivot.NextCell());
			potionData.unlockCost2 = IntCell(pivot.NextCell());
			potionData.unlockCost3 = IntCell(pivot.NextCell());
			potionData.speedUpCost = IntCell(pivot.NextCell());

			var info = potionData.potionBrewingInfo;
			info.start = FloatCell(pivot.NextCell());
			info.increase = FloatCell(pivot.NextCell());
			info.exponent = FloatCell(pivot.NextCell());
			info.roundTo = IntCell(pivot.NextCell());
			info.costStart = IntCell(pivot.NextCell());

			potionData.Save();
		}

		private void ImportLevelCaps()
		{
			var capData = LevelCapData.dataSource;

			var totalCaps = IntCell("G76");
			var pivot = new SubTable('E', 78, 1, totalCaps);
			ImportLevelCap(pivot, capData.player);
			ImportLevelCap(pivot.CreateWithOffset(1), capData.sword);
			ImportLevelCap(pivot.CreateWithOffset(2), capData.helmet);
			ImportLevelCap(pivot.CreateWithOffset(3), capData.armor);
			ImportLevelCap(pivot.CreateWithOffset(4), capData.shards);

			capData.Save();
		}

		/// <summary>
		/// Replaces the cap list with a fresh one and reads until width times height cells are
		/// used, so a count of zero in G76 leaves an empty list.
		/// </summary>
		private void ImportLevelCap(SubTable pivot, GearCap gearCap)
		{
			gearCap.caps = new List<int>();
			while (pivot.HasNextCell())
			{
				gearCap.caps.Add(IntCell(pivot.NextCell()));
			}
		}

		private void ImportMaxLevels(SubTable pivot)
		{
			var capData = LevelCapData.dataSource;

			capData.player.maxLevel = IntCell(pivot.NextCell());
			capData.sword.maxLevel = IntCell(pivot.NextCell());
			capData.helmet.maxLevel = IntCell(pivot.NextCell());
			capData.armor.maxLevel = IntCell(pivot.NextCell());
			capData.shards.maxLevel = IntCell(pivot.NextCell());

			capData.Save();
		}

		/// <summary>
		/// Walks down from row 3, one row per existing difficulty level: threshold from L, then hp,
		/// damage and xp modifiers from M, N and O. The number of rows read follows the list
		/// length; no levels are added or removed.
		/// </summary>
		private void ImportDifficultyStats()
		{
			var difficultyData = DifficultyData.data;

			var inColumn = "L";
			var hpModColumn = "M";
			var dmgModColumn = "N";
			var xpModColumn = "O";

			var row = 3;

			foreach (var level in difficultyData.difficultyLevels)
			{
				level.levelThreshold = IntCell(inColumn + row);
				level.hpModifier = FloatCell(hpModColumn + row);
				level.dmgModifier = FloatCell(dmgModColumn + row);
				level.xpModifier = FloatCell(xpModColumn + row);

				row++;
			}
		}

		/// <summary>
		/// Clears the ranges first, so each import rebuilds the list instead of appending to it.
		/// Regions are read in the order of the list below, one sheet row each, taking min, max and
		/// mean from three adjacent cells. Reordering the list changes which row belongs to which
		/// region.
		/// </summary>
		private void ImportZoneLevelRangeData(SubTable subTable)
		{
			var lvlRanges = EnemyData.difficultyBalanceSheetData.levelRanges;
			lvlRanges.Clear();

			List<Zone.RegionId> regionsInOrder = new List<Zone.RegionId>()
			{
				Zone.RegionId.OuterSanctumTheFall,
				Zone.RegionId.OuterSanctumTowerYard,
				Zone.RegionId.OuterSanctumOutskirts,
				Zone.RegionId.Forest1Redgrove,
				Zone.RegionId.Forest1Overlook,
				Zone.RegionId.Forest1HighDam,
				Zone.RegionId.Mountain1Stonegate,
				Zone.RegionId.Mountain1GreyTarn,
				Zone.RegionId.Mountain1TheGorge,
				Zone.RegionId.Swamp1Dreadwater,
				Zone.RegionId.Swamp1LostShrine,
				Zone.RegionId.Swamp1Bloodmire
			};

			foreach (var region in regionsInOrder)
			{
				lvlRanges.Add(new EnemyDifficultyBalanceSheetData.LevelRange()
				{
					regionId = region,
					min = IntCell(subTable.NextCell()),
					max = IntCell(subTable.NextCell()),
					mean = IntCell(subTable.NextCell())
				});
			}
            
			EnemyData.difficultyBalanceSheetData.Save();
		}

		/// <summary>
		/// B3 to B5 become the sword's start, exponent and range. After saving, the hero's sword,
		/// if there is one, drops its cached attack values so they are recomputed from the new
		/// numbers.
		/// </summary>
		private void ImportSwordStats()
		{
			var a1DT = FloatCell("B3");
			var a2DT = FloatCell("B4");
			var a3DT = FloatCell("B5"); //ATTACK DAMAGE RANGE

			var stats = GearData.dataSource.swordInfo;
			stats.start = a1DT;
			stats.exponent = a2DT;
			stats.range = a3DT;

			GearData.dataSource.Save();

			if (Hero.sword != null)
				Hero.sword.InvalidateAttackStat();
		}

		private void ImportHelmetStats()
		{
			var c1HP = FloatCell("B6");
			var c2HP = FloatCell("B7");

			var stats = GearData.dataSource.helmetInfo;
			stats.start = c1HP;
			stats.increase = c2HP;

			GearData.dataSource.Save();
		}

		/// <summary>
		/// B8 to B12 map in order onto start, exponent, increase, harshness and cap.
		/// </summary>
		private void ImportArmorStats()
		{
			var b1DP = FloatCell("B8");
			var b2DP = FloatCell("B9");
			var b3DP = FloatCell("B10");
			var b4DP = FloatCell("B11"); //HARSHNESS
			var b5DP = FloatCell("B12");

			var stats = GearData.dataSource.armorInfo;
			stats.start = b1DP;
			stats.exponent = b2DP;
			stats.increase = b3DP;
			stats.harshness = b4DP;
			stats.cap = b5DP;

			GearData.dataSource.Save();
		}

		/// <summary>
		/// B13 is the start, B14 the exponent and B15 the increase, so the assignments below are
		/// not in cell order.
		/// </summary>
		private void ImportHeroHPStats()
		{
			var a1HT = FloatCell("B13");
			var a2HT = FloatCell("B14");
			var a3HT = FloatCell("B15");

			var playerData = PlayerData.dataSource;
			playerData.hpStart = a1HT;
			playerData.hpIncrease = a3HT;
			playerData.hpExponent = a2HT;

			playerData.Save();
		}

		/// <summary>
		/// Start, exponent and increase come from B16 to B18, but rounding comes from D19, in
		/// column D rather than B.
		/// </summary>
		private void ImportHeroXPStats()
		{
			var e1XT = FloatCell("B16");
			var e2XT = FloatCell("B17");
			var e3XT = FloatCell("B18");
			var e4XT = FloatCell("D19");

			var playerData = PlayerData.dataSource;
			playerData.xpStart = e1XT;
			playerData.xpExponent = e2XT;
			playerData.xpIncrease = e3XT;
			playerData.xpRounding = e4XT;

			playerData.Save();
		}

		private void ImportParryStats()
		{
			var a1YT = FloatCell("B19");
			PlayerData.dataSource.fullParryReturnDamageMultiplier = a1YT;
			PlayerData.dataSource.Save();
		}

		/// <summary>
		/// Each gear type has a block of five rows in each material column, J to M: rows 38 to 42
		/// for the sword, 44 to 48 for the helmet and 50 to 54 for the armor. The step of six
		/// leaves one row between blocks.
		/// </summary>
		private void ImportGearCrafting()
		{
			var gearData = GearData.dataSource;

			var startRow = 38;

			ImportGearMaterialCost(gearData.swordCrafting.titanite, "J",  startRow);
			ImportGearMaterialCost(gearData.swordCrafting.blackIron, "K",  startRow);
			ImportGearMaterialCost(gearData.swordCrafting.dragonScale, "L",  startRow);
			ImportGearMaterialCost(gearData.swordCrafting.seconds, "M",  startRow);

			startRow += 6;
			ImportGearMaterialCost(gearData.helmetCrafting.titanite, "J", startRow);
			ImportGearMaterialCost(gearData.helmetCrafting.blackIron, "K",  startRow);
			ImportGearMaterialCost(gearData.helmetCrafting.dragonScale, "L",  startRow);
			ImportGearMaterialCost(gearData.helmetCrafting.seconds, "M",  startRow);

			startRow += 6;
			ImportGearMaterialCost(gearData.armorCrafting.titanite,"J",  startRow);
			ImportGearMaterialCost(gearData.armorCrafting.blackIron, "K", startRow);
			ImportGearMaterialCost(gearData.armorCrafting.dragonScale, "L", startRow);
			ImportGearMaterialCost(gearData.armorCrafting.seconds, "M", startRow);

			gearData.Save();
		}

		/// <summary>
		/// Reads five consecutive rows of one column. For example, col J and row 44 read J44 to J48
		/// as start, increase, exponent, roundTo and costStart.
		/// </summary>
		private void ImportGearMaterialCost(CraftingInfo info, string col, int row)
		{
			info.start = FloatCell(col + row);
			info.increase = FloatCell(col + (row + 1));
			info.exponent = FloatCell(col + (row + 2));
			info.roundTo = IntCell(col + (row + 3));
			info.costStart = IntCell(col + (row + 4));
		}

		/// <summary>
		/// J3 sets the enemy damage variance; saving is left to the EnemyData.SaveDataSource call
		/// in Import.
		/// </summary>
		private void ImportGlobalEnemyStats()
		{
			var a1VE = FloatCell("J3");

			var enemyData = EnemyData.dataSource;
			enemyData.damageVariance = a1VE;
		}

		/// <summary>
		/// Rows 7 to 11 hold one modifier each, for reaver, fury, skulk, named and corrupted, in
		/// that order.
		/// </summary>
		private void ImportEnemyModifiers()
		{
			var enemyData = EnemyData.dataSource;

			ImportModifier(enemyData.reaverModifier, 7);
			ImportModifier(enemyData.furyModifier, 8);
			ImportModifier(enemyData.skulkModifier, 9);
			ImportModifier(enemyData.namedModifier, 10);
			ImportModifier(enemyData.corruptedModifier, 11);
		}

		/// <summary>
		/// Wanderer, blocker and shard keeper stats each sit in a nine-row column starting at row
		/// 3: columns D, F and H respectively.
		/// </summary>
		private void ImportWandererStats()
		{
			ImportEnemyType(EnemyData.dataSource.wandererInfo, new SubTable('D', 3, 1, 9));
		}

		private void ImportBlockerStats()
		{
			ImportEnemyType(EnemyData.dataSource.blockerInfo, new SubTable('F', 3, 1, 9));
		}

		private void ImportShardKeeperStats()
		{
			ImportEnemyType(EnemyData.dataSource.keeperInfo, new SubTable('H', 3, 1, 9));
		}

		/// <summary>
		/// Replaces the nemesis tiers with four new entries. Tier i uses a block starting at row 76
		/// + 9i and skips that first row. For tier 1 the block starts at 85: the hp curve is B86 to
		/// B88, damage is C86 to C88, xp is D86 to D88, and the shield, shield heal, arm and
		/// fireball values are B89 to B92.
		/// </summary>
		private void ImportNemesisStats()
		{
			var enemyData = EnemyData.dataSource;
			enemyData.nemesisTiers = new EnemyDataConfig.NemesisInfo[4]; 

			for (var i = 0; i < 4; ++i)
			{
				var info = new EnemyDataConfig.NemesisInfo();

				var row = 76 + 9 * i;

				var col = "B";
				info.hpStart = FloatCell(col + (row + 1));
				info.hpExponent = FloatCell(col + (row + 2));
				info.hpIncrease = FloatCell(col + (row + 3));

				col = "C";
				info.dmgStart = FloatCell(col + (row + 1));
				info.dmgExponent = FloatCell(col + (row + 2));
				info.dmgIncrease = FloatCell(col + (row + 3));

				col = "D";
				info.xpStart = FloatCell(col + (row + 1));
				info.xpExponent = FloatCell(col + (row + 2));
				info.xpIncrease = FloatCell(col + (row + 3));

				col = "B";
				info.shieldPercentHealth = FloatCell(col + (row + 4));
				info.shieldHealPerSecPercentHealth = FloatCell(col + (row + 5));
				info.armDamageModifier = FloatCell(col + (row + 6));
				info.fireballDamageModifier = FloatCell(col + (row + 7));

				enemyData.nemesisTiers[i] = info;
			}
		}

		/// <summary>
		/// Takes nine cells from the table in order: hp, damage and xp, each as start, exponent and
		/// increase. The caller's table must lay out its cells in this order.
		/// </summary>
		private void ImportEnemyType(EnemyDataConfig.EnemyInfo info, SubTable subTable)
		{
			info.hpStart = FloatCell(subTable.NextCell());
			info.hpExponent = FloatCell(subTable.NextCell());
			info.hpIncrease = FloatCell(subTable.NextCell());
			
			info.dmgStart = FloatCell(subTable.NextCell());
			info.dmgExponent = FloatCell(subTable.NextCell());
			info.dmgIncrease = FloatCell(subTable.NextCell());
			
			info.xpStart = FloatCell(subTable.NextCell());
			info.xpExponent = FloatCell(subTable.NextCell());
			info.xpIncrease = FloatCell(subTable.NextCell());
		}

		/// <summary>
		/// Columns M, N and O of the given row supply the hp, damage and xp modifiers.
		/// </summary>
		private void ImportModifier(EnemyDataConfig.EnemyModifier mod, int row)
		{
			mod.hpModifier = FloatCell("M" + row);
			mod.dmgModifier = FloatCell("N" + row);
			mod.xpModifier = FloatCell("O" + row);
		}

		/// <summary>
		/// Each shard type has its own column from D to I, with start, increase and exponent in
		/// rows 13 to 15, and SyncStats receives a newly built ShardInfo. The remaining values come
		/// from single cells in rows 16 to 19.
		/// </summary>
		private void ImportShardStats()
		{
			var shardData = ShardData.dataSource;

			var lifeColumn = 'D';
			var mightColumn = 'E';
			var staminaColumn = 'F';
			var rageColumn = 'G';
			var wisdomColumn = 'H';
			var chaosColumn = 'I';

			var row = 13;

			shardData.lifeInfo.SyncStats(ImportShard(lifeColumn.ToString(), row));
			shardData.mightInfo.SyncStats(ImportShard(mightColumn.ToString(), row));
			shardData.staminaInfo.SyncStats(ImportShard(staminaColumn.ToString(), row));
			shardData.rageInfo.SyncStats(ImportShard(rageColumn.ToString(), row));
			shardData.wisdomInfo.SyncStats(ImportShard(wisdomColumn.ToString(), row));
			shardData.chaosInfo.SyncStats(ImportShard(chaosColumn.ToString(), row));

			shardData.xpA = FloatCell("D16");
			shardData.xpB = FloatCell("D17");
			shardData.xpC = FloatCell("D18");
			shardData.potionDuration = FloatCell("H16");
			shardData.wrathTier1Factor = FloatCell("F16");
			shardData.wrathTier2Factor = FloatCell("F17");
			shardData.wrathTier3Factor = FloatCell("F18");
			shardData.wrathTier4Factor = FloatCell("F19");

			shardData.Save();
		}

		/// <summary>
		/// Reads three stacked cells of one column; for example, column D and row 13 read D13, D14
		/// and D15.
		/// </summary>
		private ShardInfo ImportShard(string column, int row)
		{
			return new ShardInfo
			{
				start = FloatCell(column + row),
				increase = FloatCell(column + (row + 1)),
				exponent = FloatCell(column + (row + 2))
			};
		}

		/// <summary>
		/// Fills the loot values from fixed blocks: point values B21 to B27, difficulty modifiers
		/// B29 to B33, percentages B34 to B36, then the per-source tables and the daily rewards.
		/// </summary>
		private void ImportLootData()
		{
			var lootData = LootData.dataSource;

			var itemTable = new SubTable('B', 21, 1, 7);
			lootData.titanitePointValue = FloatCell(itemTable.NextCell());
			lootData.blackIronPointValue = FloatCell(itemTable.NextCell());
			lootData.dragonScalePointValue = FloatCell(itemTable.NextCell());
			lootData.shardPointValue = FloatCell(itemTable.NextCell());
			lootData.goldPointValue = FloatCell(itemTable.NextCell());
			lootData.globalScale = FloatCell(itemTable.NextCell());
			lootData.variance = FloatCell(itemTable.NextCell());

			var difficultyModifierTable = new SubTable('B', 29, 1, 5);
			lootData.easyLootModifier = FloatCell(difficultyModifierTable.NextCell());
			lootData.mediumLootModifier = FloatCell(difficultyModifierTable.NextCell());
			lootData.hardLootModifier = FloatCell(difficultyModifierTable.NextCell());
			lootData.epicLootModifier = FloatCell(difficultyModifierTable.NextCell());
			lootData.namedLootModifier = FloatCell(difficultyModifierTable.NextCell());

			var percentagesTable = new SubTable('B', 34, 1, 3);
			lootData.healingFromDestructiblePercentage = FloatCell(percentagesTable.NextCell());
			lootData.healerPercentage = FloatCell(percentagesTable.NextCell());
			lootData.xpRewardPercentage = FloatCell(percentagesTable.NextCell());

			// Ten rows by fourteen columns, walked down each column before moving right. This one
			// table is shared by every ImportLootType call below, and each call takes the next ten
			// cells, so the call order fixes the column. Destructible reads D21 to D30, corpse
			// reads E21 to E30, and so on up to rift in column Q.
			var lootTypeTableTemplate = new SubTable('D', 21, 14, 10, SubTable.IterationMode.ColumnThenRow);
			ImportLootType(lootTypeTableTemplate, lootData.destructible);
			ImportLootType(lootTypeTableTemplate, lootData.corpse);
			ImportLootType(lootTypeTableTemplate, lootData.chestSmall);
			ImportLootType(lootTypeTableTemplate, lootData.chestMedium);
			ImportLootType(lootTypeTableTemplate, lootData.chestLarge);
			ImportLootType(lootTypeTableTemplate, lootData.furyWanderer);
			ImportLootType(lootTypeTableTemplate, lootData.furyBlocker);
			ImportLootType(lootTypeTableTemplate, lootData.furyKeeper);
			ImportLootType(lootTypeTableTemplate, lootData.skulkWanderer);
			ImportLootType(lootTypeTableTemplate, lootData.skulkBlocker);
			ImportLootType(lootTypeTableTemplate, lootData.skulkKeeper);
			ImportLootType(lootTypeTableTemplate, lootData.reaverWanderer);
			ImportLootType(lootTypeTableTemplate, lootData.reaverBlocker);
			ImportLootType(lootTypeTableTemplate, lootData.rift);

			//Daily Rewards
			ImportDailyRewardLootType("D", lootData.daily1);
			ImportDailyRewardLootType("E", lootData.daily2);
			ImportDailyRewardLootType("F", lootData.daily3);
			ImportDailyRewardLootType("G", lootData.daily4);
			ImportDailyRewardLootType("H", lootData.daily5);

			lootData.Save();
		}

		/// <summary>
		/// Takes ten cells, matching the table height of ten, so the next call starts at the top of
		/// the next column.
		/// </summary>
		private void ImportLootType(SubTable st, LootData.LootTypeData lootType)
		{
			lootType.dropChanceWorld = FloatCell(st.NextCell());
			lootType.dropChanceDungeon = FloatCell(st.NextCell());
			lootType.basePointValue = FloatCell(st.NextCell());
			lootType.titaniteWeight = IntCell(st.NextCell());
			lootType.blackIronWeight = IntCell(st.NextCell());
			lootType.dragonScaleWeight = IntCell(st.NextCell());
			lootType.shardWeight = IntCell(st.NextCell());
			lootType.goldWeight = IntCell(st.NextCell());
			lootType.healthDropWeight = IntCell(st.NextCell());
			lootType.xpWeight = IntCell(st.NextCell());
		}

		/// <summary>
		/// Reads rows 38 to 42 of the given column. The pre-increment moves the row before each
		/// read, so titanite comes from row 39 and shard from row 42. Drop chances and the health
		/// and xp weights are not set here.
		/// </summary>
		private void ImportDailyRewardLootType(string letter, LootData.LootTypeData lootType)
		{
			var row = 38;

			lootType.basePointValue = FloatCell(letter + row);
			lootType.titaniteWeight = IntCell(letter + ++row);
			lootType.blackIronWeight = IntCell(letter + ++row);
			lootType.dragonScaleWeight = IntCell(letter + ++row);
			lootType.shardWeight = IntCell(letter + ++row);
		}

		/// <summary>
		/// Each zone has a block of three columns by seven rows starting at row 69: Outer Sanctum B
		/// to D, Forest E to G, Mountain H to J, Swamp K to M and Inner Sanctum N to P.
		/// </summary>
		private void ImportSpawningData()
		{
			var data = SpawnData.dataSource;

			// Outer Sanctum
			var pivot = new SubTable('B', 69, 3, 7);
			ImportZoneInfo(data.sanctumInfo, pivot);

			// Forest 
			pivot = new SubTable('E', 69, 3, 7);
			ImportZoneInfo(data.forestInfo, pivot);

			// Mountain
			pivot = new SubTable('H', 69, 3, 7);
			ImportZoneInfo(data.mountainInfo, pivot);

			// Swamp
			pivot = new SubTable('K', 69, 3, 7);
			ImportZoneInfo(data.swampInfo, pivot);

			// Inner Sanctum
			pivot = new SubTable('N', 69, 3, 7);
			ImportZoneInfo(data.innerSanctumInfo, pivot);

			data.Save();
		}

		/// <summary>
		/// The shared table is walked row by row, so the seven calls read rows 69 to 75 in order;
		/// changing the call order changes which row feeds which spawn type.
		/// </summary>
		private void ImportZoneInfo(SpawnData.ZoneSpawnInfo info, SubTable pivot)
		{
			ImportType(info.destructibleInfo, pivot);
			ImportType(info.healersInfo, pivot);
			ImportType(info.chestsInfo, pivot);
			ImportType(info.corpsesInfo, pivot);
			ImportType(info.dungeonInfo, pivot);
			ImportType(info.enemiesInfo, pivot);
			ImportType(info.riftsInfo, pivot);
		}

		/// <summary>
		/// Reads one row of three cells: interval, minimum and maximum.
		/// </summary>
		private void ImportType(SpawnData.TypeSpawnInfo info, SubTable pivot)
		{
			info.spawnInterval = FloatCell(pivot.NextCell());
			info.spawnMin = IntCell(pivot.NextCell());
			info.spawnMax = IntCell(pivot.NextCell());
		}
	}
}
