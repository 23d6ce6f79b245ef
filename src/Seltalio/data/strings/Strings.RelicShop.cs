namespace Seltalio.data.strings
{
	// Container class for any Locale string references used in code
	public static partial class Strings
	{
		public static partial class QuestObjective
		{
			// Destroy crates in an enemy outpost in {0} {1}.
			public static string DestroyObjective_DestroyCrateProgress { get { return Get("DestroyObjective_DestroyCrateProgress"); } }
			
			// Destroy a corrupted rift of enemy power in an outpost in {0} {1}.
			public static string DestroyObjective_DestroyCrateProgress_corrupted { get { return Get("DestroyObjective_DestroyCrateProgress_corrupted"); } }
			
			// Find crates in an enemy outpost in {0}
			public static string DestroyObjective_DestroyUrn { get { return Get("DestroyObjective_DestroyUrn"); } }
			
			// Find corrupted rift of enemy power in an outpost in {0}
			public static string DestroyObjective_DestroyUrn_corrupted { get { return Get("DestroyObjective_DestroyUrn_corrupted"); } }
			
			// Destroyed crate in an enemy outpost in {0}!
			public static string DestroyObjective_DestroyUrn_corrupted_finished { get { return Get("DestroyObjective_DestroyUrn_corrupted_finished"); } }
			
			// Destroyed {0} corrupted rifts of enemy power in an outpost in {1}!
			public static string DestroyObjective_DestroyUrn_corrupted_finished_plural { get { return Get("DestroyObjective_DestroyUrn_corrupted_finished_plural"); } }
			
			// Find all corrupted rifts of enemy power in an outpost in {0}.
			public static string DestroyObjective_DestroyUrn_corrupted_plural { get { return Get("DestroyObjective_DestroyUrn_corrupted_plural"); } }
			
			// Destroyed crate!
			public static string DestroyObjective_DestroyUrn_finished { get { return Get("DestroyObjective_DestroyUrn_finished"); } }
			
			// Destroyed {0} crates in an enemy outpost in {1}!
			public static string DestroyObjective_DestroyUrn_finished_plural { get { return Get("DestroyObjective_DestroyUrn_finished_plural"); } }
			
			// Find all crates in an enemy outpost in {0}.
			public static string DestroyObjective_DestroyUrn_plural { get { return Get("DestroyObjective_DestroyUrn_plural"); } }
			
			// Find {0} of {1} crates.
			public static string DestroyObjective_DestroyUrnProgress { get { return Get("DestroyObjective_DestroyUrnProgress"); } }
			
			// Find {0} of {1} corrupted rifts of enemy power.
			public static string DestroyObjective_DestroyUrnProgress_corrupted { get { return Get("DestroyObjective_DestroyUrnProgress_corrupted"); } }
			
			// Defeat the fighters of an expedition to capture a healer!
			public static string DestroyObjective_UseHealer { get { return Get("DestroyObjective_UseHealer"); } }
			
			// Defeat the fighters of a raiding party sent by an enemy tribe!
			public static string DestroyObjective_UseHealer_corrupted { get { return Get("DestroyObjective_UseHealer_corrupted"); } }
			
			// Defeat the fighters of {0} raiding parties sent by enemy tribes!
			public static string DestroyObjective_UseHealer_corrupted_plural { get { return Get("DestroyObjective_UseHealer_corrupted_plural"); } }
			
			// Defeat the fighters of {0} expeditions to capture healers!
			public static string DestroyObjective_UseHealer_plural { get { return Get("DestroyObjective_UseHealer_plural"); } }
			
			// Enter {0} in {1} and clear it of demons!
			public static string DungeonObjective_ClearDungeon { get { return Get("DungeonObjective_ClearDungeon"); } }
			
			// Enter {0} in {1} and clear it of corrupted demons!
			public static string DungeonObjective_ClearDungeon_corrupted { get { return Get("DungeonObjective_ClearDungeon_corrupted"); } }
			
			// Cleared {0} in {1} of its demons!
			public static string DungeonObjective_ClearDungeon_corrupted_finished { get { return Get("DungeonObjective_ClearDungeon_corrupted_finished"); } }
			
			// Cleared {0} in {1} of its demons!
			public static string DungeonObjective_ClearDungeon_finished { get { return Get("DungeonObjective_ClearDungeon_finished"); } }
			
			// Entered {0} dungeons in {1} and cleared them of demons!
			public static string DungeonObjective_ClearDungeon_finished_plural { get { return Get("DungeonObjective_ClearDungeon_finished_plural"); } }
			
			// Enter all {0} in {1} and clear them of demons!
			public static string DungeonObjective_ClearDungeon_plural { get { return Get("DungeonObjective_ClearDungeon_plural"); } }
			
			// Cleared {0} of {1} demons!
			public static string DungeonObjective_ClearDungeonProgress { get { return Get("DungeonObjective_ClearDungeonProgress"); } }
			
			// Cleared {0} of {1} corrupted demons!
			public static string DungeonObjective_ClearDungeonProgress_corrupted { get { return Get("DungeonObjective_ClearDungeonProgress_corrupted"); } }
			
			// Go outside the dungeon and clear the area of demons.
			public static string DungeonObjective_ProgressBar_OutsideDungeon { get { return Get("DungeonObjective_ProgressBar_OutsideDungeon"); } }
			
			// Explore {0} in {1}.
			public static string ExploreXDungeon_plural { get { return Get("ExploreXDungeon_plural"); } }
			
			// Explore {0} in {1}.
			public static string ExploreXDungeon_singular { get { return Get("ExploreXDungeon_singular"); } }
			
			// Eliminate the demons of an enemy tribe!
			public static string KillTribeDemon { get { return Get("KillTribeDemon"); } }
			
			// Travel to {0}.
			public static string LocationObjective_TargetZone { get { return Get("LocationObjective_TargetZone"); } }
			
			// Travel to the location marked on the world map.
			public static string LocationObjective_TargetZoneRegion { get { return Get("LocationObjective_TargetZoneRegion"); } }
			
			// Travel to the marked location.
			public static string LocationObjective_Travel { get { return Get("LocationObjective_Travel"); } }
			
			// Travelled to the marked location.
			public static string LocationObjective_Travel_finished { get { return Get("LocationObjective_Travel_finished"); } }
			
			// Collect black iron shards in dungeons and corruptions.
			public static string LootObjective_CollectBlackIron { get { return Get("LootObjective_CollectBlackIron"); } }
			
			// Collect {0} in dungeons and corruptions.
			public static string LootObjective_CollectItems { get { return Get("LootObjective_CollectItems"); } }
			
			// Collect titanite shards in dungeons and corruptions.
			public static string LootObjective_CollectTitanite { get { return Get("LootObjective_CollectTitanite"); } }
			
			// Collect dragon scales in dungeons and corruptions.
			public static string LootObjective_DragonScale { get { return Get("LootObjective_DragonScale"); } }
			
			// Spend black iron shards at the forge.
			public static string LootObjective_SpendBlackIron { get { return Get("LootObjective_SpendBlackIron"); } }
			
			// Spend dragon scales at the forge.
			public static string LootObjective_SpendDragonScale { get { return Get("LootObjective_SpendDragonScale"); } }
			
			// Spend titanite shards at the forge.
			public static string LootObjective_SpendTitanite { get { return Get("LootObjective_SpendTitanite"); } }
			
			// Spend titanite shards to upgrade potions.
			public static string LootObjective_SpendTitanitePotion { get { return Get("LootObjective_SpendTitanitePotion"); } }
			
			// Spend titanite shards to upgrade equipment shards.
			public static string LootObjective_SpendTitaniteShardEvolving { get { return Get("LootObjective_SpendTitaniteShardEvolving"); } }
			
			// Loot {0} {1} chest box!
			public static string LootXTribeChest_singular { get { return Get("LootXTribeChest_singular"); } }
			
			// Loot {0} tribe chests in {1}!
			public static string LootXTribeChests_plural { get { return Get("LootXTribeChests_plural"); } }
			
			// Brew {0} of any type.
			public static string PotionObjective_Brew { get { return Get("PotionObjective_Brew"); } }
			
			// Use {0} of any type in combat.
			public static string PotionObjective_Use { get { return Get("PotionObjective_Use"); } }
			
			// Brew {0} Epic Potions.
			public static string QUEST_OBJ_BREW_EPIC_POTION_PLURAL { get { return Get("QUEST_OBJ_BREW_EPIC_POTION_PLURAL"); } }
			
			// Brew {0} Epic Potion.
			public static string QUEST_OBJ_BREW_EPIC_POTION_SINGULAR { get { return Get("QUEST_OBJ_BREW_EPIC_POTION_SINGULAR"); } }
			
			// Brew {0} Normal Potions.
			public static string QUEST_OBJ_BREW_NORMAL_POTION_PLURAL { get { return Get("QUEST_OBJ_BREW_NORMAL_POTION_PLURAL"); } }
			
			// Brew {0} Normal Potion.
			public static string QUEST_OBJ_BREW_NORMAL_POTION_SINGULAR { get { return Get("QUEST_OBJ_BREW_NORMAL_POTION_SINGULAR"); } }
			
			// Brew {0} Strong Potions.
			public static string QUEST_OBJ_BREW_STRONG_POTION_PLURAL { get { return Get("QUEST_OBJ_BREW_STRONG_POTION_PLURAL"); } }
			
			// Brew {0} Strong Potion.
			public static string QUEST_OBJ_BREW_STRONG_POTION_SINGULAR { get { return Get("QUEST_OBJ_BREW_STRONG_POTION_SINGULAR"); } }
			
			// Clear an enemy tribe's hidden dungeon!
			public static string QUEST_OBJ_CLEAR_HIDDEN_TRIBE_DUNGEON { get { return Get("QUEST_OBJ_CLEAR_HIDDEN_TRIBE_DUNGEON"); } }
			
			// Clear an enemy tribe's dungeon!
			public static string QUEST_OBJ_CLEAR_MAIN_TRIBE_DUNGEON { get { return Get("QUEST_OBJ_CLEAR_MAIN_TRIBE_DUNGEON"); } }
			
			// Collect black iron slivers from demons and dungeons.
			public static string QUEST_OBJ_COLLECT_BLACKIRON { get { return Get("QUEST_OBJ_COLLECT_BLACKIRON"); } }
			
			// Collect Dragon Scales from demons and dungeons.
			public static string QUEST_OBJ_COLLECT_DRAGONSCALE { get { return Get("QUEST_OBJ_COLLECT_DRAGONSCALE"); } }
			
			// Collect an equipment shard.
			public static string QUEST_OBJ_COLLECT_SHARD { get { return Get("QUEST_OBJ_COLLECT_SHARD"); } }
			
			// Collect titanite shards from demons and dungeons.
			public static string QUEST_OBJ_COLLECT_TITANITE { get { return Get("QUEST_OBJ_COLLECT_TITANITE"); } }
			
			// Craft {0} sets of armor.
			public static string QUEST_OBJ_CRAFT_ARMOR_PLURAL { get { return Get("QUEST_OBJ_CRAFT_ARMOR_PLURAL"); } }
			
			// Craft {0} set of armor.
			public static string QUEST_OBJ_CRAFT_ARMOR_SINGULAR { get { return Get("QUEST_OBJ_CRAFT_ARMOR_SINGULAR"); } }
			
			// Craft {0} more sets of armor.
			public static string QUEST_OBJ_CRAFT_ARMOR_TO_NEXT { get { return Get("QUEST_OBJ_CRAFT_ARMOR_TO_NEXT"); } }
			
			// Craft {0} helmets.
			public static string QUEST_OBJ_CRAFT_HELMET_PLURAL { get { return Get("QUEST_OBJ_CRAFT_HELMET_PLURAL"); } }
			
			// Craft {0} helmet.
			public static string QUEST_OBJ_CRAFT_HELMET_SINGULAR { get { return Get("QUEST_OBJ_CRAFT_HELMET_SINGULAR"); } }
			
			// Craft {0} more helmets.
			public static string QUEST_OBJ_CRAFT_HELMET_TO_NEXT { get { return Get("QUEST_OBJ_CRAFT_HELMET_TO_NEXT"); } }
			
			// Craft {0} gear.
			public static string QUEST_OBJ_CRAFT_ITEM_PLURAL { get { return Get("QUEST_OBJ_CRAFT_ITEM_PLURAL"); } }
			
			// Craft {0} gear.
			public static string QUEST_OBJ_CRAFT_ITEM_SINGULAR { get { return Get("QUEST_OBJ_CRAFT_ITEM_SINGULAR"); } }
			
			// Craft {0} swords.
			public static string QUEST_OBJ_CRAFT_SWORD_PLURAL { get { return Get("QUEST_OBJ_CRAFT_SWORD_PLURAL"); } }
			
			// Craft {0} sword.
			public static string QUEST_OBJ_CRAFT_SWORD_SINGULAR { get { return Get("QUEST_OBJ_CRAFT_SWORD_SINGULAR"); } }
			
			// Craft {0} more swords.
			public static string QUEST_OBJ_CRAFT_SWORD_TO_NEXT { get { return Get("QUEST_OBJ_CRAFT_SWORD_TO_NEXT"); } }
			
			// Kill {0} Demons.
			public static string QUEST_OBJ_CUMULATIVE_DAILY_DEMON_KILLS_PLURAL { get { return Get("QUEST_OBJ_CUMULATIVE_DAILY_DEMON_KILLS_PLURAL"); } }
			
			// Kill {0} Demon.
			public static string QUEST_OBJ_CUMULATIVE_DAILY_DEMON_KILLS_SINGULAR { get { return Get("QUEST_OBJ_CUMULATIVE_DAILY_DEMON_KILLS_SINGULAR"); } }
			
			// Destroy {0} demons or heroes without yourself dying.
			public static string QUEST_OBJ_DESTROY_DEMONS_WITHOUT_DYING_PLURAL { get { return Get("QUEST_OBJ_DESTROY_DEMONS_WITHOUT_DYING_PLURAL"); } }
			
			// Destroy {0} demon or hero without yourself dying.
			public static string QUEST_OBJ_DESTROY_DEMONS_WITHOUT_DYING_SINGULAR { get { return Get("QUEST_OBJ_DESTROY_DEMONS_WITHOUT_DYING_SINGULAR"); } }
			
			// Find a hidden dungeon in {0}.
			public static string QUEST_OBJ_FIND_HIDDEN_TRIBE_DUNGEON { get { return Get("QUEST_OBJ_FIND_HIDDEN_TRIBE_DUNGEON"); } }
			
			// Find a dungeon in {0}.
			public static string QUEST_OBJ_FIND_MAIN_TRIBE_DUNGEON { get { return Get("QUEST_OBJ_FIND_MAIN_TRIBE_DUNGEON"); } }
			
			// Kill {0} demons related to {1}.
			public static string QUEST_OBJ_KILL_TRIBE_DEMON_PLURAL { get { return Get("QUEST_OBJ_KILL_TRIBE_DEMON_PLURAL"); } }
			
			// Kill {0} demon related to {1}.
			public static string QUEST_OBJ_KILL_TRIBE_DEMON_SINGULAR { get { return Get("QUEST_OBJ_KILL_TRIBE_DEMON_SINGULAR"); } }
			
			// Kill {0} in {1}.
			public static string QUEST_OBJ_KILL_UNIQUE_DEMON { get { return Get("QUEST_OBJ_KILL_UNIQUE_DEMON"); } }
			
			// Find {0} chests in dungeons!
			public static string QUEST_OBJ_LOOT_DUNGEON_CHESTS_PLURAL { get { return Get("QUEST_OBJ_LOOT_DUNGEON_CHESTS_PLURAL"); } }
			
			// Find {0} chest in a dungeon!
			public static string QUEST_OBJ_LOOT_DUNGEON_CHESTS_SINGULAR { get { return Get("QUEST_OBJ_LOOT_DUNGEON_CHESTS_SINGULAR"); } }
			
			// Find {0} chests in tribal dungeons!
			public static string QUEST_OBJ_LOOT_TRIBE_DUNGEON_CHESTS_PLURAL { get { return Get("QUEST_OBJ_LOOT_TRIBE_DUNGEON_CHESTS_PLURAL"); } }
			
			// Find {0} chest in a tribal dungeon!
			public static string QUEST_OBJ_LOOT_TRIBE_DUNGEON_CHESTS_SINGULAR { get { return Get("QUEST_OBJ_LOOT_TRIBE_DUNGEON_CHESTS_SINGULAR"); } }
			
			// Find {0} tribal chests in the world!
			public static string QUEST_OBJ_LOOT_TRIBE_ZONE_CHESTS_PLURAL { get { return Get("QUEST_OBJ_LOOT_TRIBE_ZONE_CHESTS_PLURAL"); } }
			
			// Find {0} tribal chest in the world!
			public static string QUEST_OBJ_LOOT_TRIBE_ZONE_CHESTS_SINGULAR { get { return Get("QUEST_OBJ_LOOT_TRIBE_ZONE_CHESTS_SINGULAR"); } }
			
			// Loot {0} chest boxes!
			public static string QUEST_OBJ_LOOT_ZONE_CHESTS_PLURAL { get { return Get("QUEST_OBJ_LOOT_ZONE_CHESTS_PLURAL"); } }
			
			// Loot {0} chest box!
			public static string QUEST_OBJ_LOOT_ZONE_CHESTS_SINGULAR { get { return Get("QUEST_OBJ_LOOT_ZONE_CHESTS_SINGULAR"); } }
			
			// Open {0} chests.
			public static string QUEST_OBJ_OPEN_CHEST_PLURAL { get { return Get("QUEST_OBJ_OPEN_CHEST_PLURAL"); } }
			
			// Open {0} chest.
			public static string QUEST_OBJ_OPEN_CHEST_SINGULAR { get { return Get("QUEST_OBJ_OPEN_CHEST_SINGULAR"); } }
			
			// Parry {0} times in combat.
			public static string QUEST_OBJ_PARRY_IN_COMBAT_PLURAL { get { return Get("QUEST_OBJ_PARRY_IN_COMBAT_PLURAL"); } }
			
			// Parry {0} time in combat.
			public static string QUEST_OBJ_PARRY_IN_COMBAT_SINGULAR { get { return Get("QUEST_OBJ_PARRY_IN_COMBAT_SINGULAR"); } }
			
			// Sidestep {0} times in combat.
			public static string QUEST_OBJ_SIDESTEP_IN_COMBAT_PLURAL { get { return Get("QUEST_OBJ_SIDESTEP_IN_COMBAT_PLURAL"); } }
			
			// Sidestep {0} time in combat.
			public static string QUEST_OBJ_SIDESTEP_IN_COMBAT_SINGULAR { get { return Get("QUEST_OBJ_SIDESTEP_IN_COMBAT_SINGULAR"); } }
			
			// Take {0} hits when you are face to face with the demons' weapons in combat.
			public static string QUEST_OBJ_TAKE_UNBLOCKABLE_HIT_PLURAL { get { return Get("QUEST_OBJ_TAKE_UNBLOCKABLE_HIT_PLURAL"); } }
			
			// Take {0} hit when you are face to face with the demons' weapons in combat.
			public static string QUEST_OBJ_TAKE_UNBLOCKABLE_HIT_SINGULAR { get { return Get("QUEST_OBJ_TAKE_UNBLOCKABLE_HIT_SINGULAR"); } }
			
			// Make armor into a new tier by collecting more shards.
			public static string QUEST_OBJ_UPGRADE_ARMOR { get { return Get("QUEST_OBJ_UPGRADE_ARMOR"); } }
			
			// Make helmet into a new tier by collecting more shards.
			public static string QUEST_OBJ_UPGRADE_HELMET { get { return Get("QUEST_OBJ_UPGRADE_HELMET"); } }
			
			// Make sword into a new tier by collecting more shards.
			public static string QUEST_OBJ_UPGRADE_SWORD { get { return Get("QUEST_OBJ_UPGRADE_SWORD"); } }
			
			// Use {0} Epic Potions in combat.
			public static string QUEST_OBJ_USE_EPIC_POTION_IN_COMBAT { get { return Get("QUEST_OBJ_USE_EPIC_POTION_IN_COMBAT"); } }
			
			// Use {0} Normal Potions in combat.
			public static string QUEST_OBJ_USE_NORMAL_POTION_IN_COMBAT { get { return Get("QUEST_OBJ_USE_NORMAL_POTION_IN_COMBAT"); } }
			
			// Use {0} potions in combat.
			public static string QUEST_OBJ_USE_POTIONS_IN_COMBAT_PLURAL { get { return Get("QUEST_OBJ_USE_POTIONS_IN_COMBAT_PLURAL"); } }
			
			// Use {0} potion in combat.
			public static string QUEST_OBJ_USE_POTIONS_IN_COMBAT_SINGULAR { get { return Get("QUEST_OBJ_USE_POTIONS_IN_COMBAT_SINGULAR"); } }
			
			// Use {0} Strong Potions in combat.
			public static string QUEST_OBJ_USE_STRONG_POTION_IN_COMBAT { get { return Get("QUEST_OBJ_USE_STRONG_POTION_IN_COMBAT"); } }
			
			// Win combat after just {0} hits!
			public static string QUEST_OBJ_WIN_COMBAT_IN_LESS_THAN_X_HITS { get { return Get("QUEST_OBJ_WIN_COMBAT_IN_LESS_THAN_X_HITS"); } }
			
			// Win combat while in a weakened enraged state!
			public static string QUEST_OBJ_WIN_COMBAT_WHILE_ENRAGED { get { return Get("QUEST_OBJ_WIN_COMBAT_WHILE_ENRAGED"); } }
			
			// Win combat without parrying.
			public static string QUEST_OBJ_WIN_COMBAT_WITHOUT_PARRYING { get { return Get("QUEST_OBJ_WIN_COMBAT_WITHOUT_PARRYING"); } }
			
			// Win combat without using potions.
			public static string QUEST_OBJ_WIN_COMBAT_WITHOUT_POTION { get { return Get("QUEST_OBJ_WIN_COMBAT_WITHOUT_POTION"); } }
			
			// Win combat without taking any damage!
			public static string QUEST_OBJ_WIN_COMBAT_WITHOUT_TAKING_DAMAGE { get { return Get("QUEST_OBJ_WIN_COMBAT_WITHOUT_TAKING_DAMAGE"); } }
			
			// Find body parts
			public static string RelicObjective_Title { get { return Get("RelicObjective_Title"); } }
			
			// Destroy Corrupted Rift of Enemy Power in {0} {1}
			public static string RiftObjective_CorruptedRiftDungeon { get { return Get("RiftObjective_CorruptedRiftDungeon"); } }
			
			// Destroyed corrupted rift of enemy power in {0} {1}!
			public static string RiftObjective_CorruptedRiftDungeon_finished { get { return Get("RiftObjective_CorruptedRiftDungeon_finished"); } }
			
			// Destroy Corrupted Rift of Enemy Power in an Enemy Fortress in {0}!
			public static string RiftObjective_CorruptedRiftFortress { get { return Get("RiftObjective_CorruptedRiftFortress"); } }
			
			// Destroyed corrupted rift of enemy power in an enemy fortress in {0}!
			public static string RiftObjective_CorruptedRiftFortress_finished { get { return Get("RiftObjective_CorruptedRiftFortress_finished"); } }
			
			// Destroy Corrupted Rift of Enemy Power in an Enemy Lair in {0}!
			public static string RiftObjective_CorruptedRiftLair { get { return Get("RiftObjective_CorruptedRiftLair"); } }
			
			// Destroyed Corrupted Rift of Enemy Power in an Enemy Lair in {0}!
			public static string RiftObjective_CorruptedRiftLair_finished { get { return Get("RiftObjective_CorruptedRiftLair_finished"); } }
			
			// Destroyed a corrupted rift of enemy power!
			public static string RiftObjective_DestroyCorruptedRift_finished { get { return Get("RiftObjective_DestroyCorruptedRift_finished"); } }
			
			// Destroyed {0} corrupted rifts of enemy power!
			public static string RiftObjective_DestroyCorruptedRift_finished_plural { get { return Get("RiftObjective_DestroyCorruptedRift_finished_plural"); } }
			
			// Destroy Rift of Enemy Power
			public static string RiftObjective_DestroyRift { get { return Get("RiftObjective_DestroyRift"); } }
			
			// Destroy Corrupted Rift of Enemy Power
			public static string RiftObjective_DestroyRift_corrupted { get { return Get("RiftObjective_DestroyRift_corrupted"); } }
			
			// Destroy All Corrupted Rifts of Enemy Power
			public static string RiftObjective_DestroyRift_corrupted_plural { get { return Get("RiftObjective_DestroyRift_corrupted_plural"); } }
			
			// Destroyed Rift of Enemy Power!
			public static string RiftObjective_DestroyRift_finished { get { return Get("RiftObjective_DestroyRift_finished"); } }
			
			// Destroyed all Rifts of Enemy Power!
			public static string RiftObjective_DestroyRift_finished_plural { get { return Get("RiftObjective_DestroyRift_finished_plural"); } }
			
			// Destroy Rift of Enemy Power
			public static string RiftObjective_DestroyRift_mission { get { return Get("RiftObjective_DestroyRift_mission"); } }
			
			// Destroy All Rifts of Enemy Power
			public static string RiftObjective_DestroyRift_mission_plural { get { return Get("RiftObjective_DestroyRift_mission_plural"); } }
			
			// Destroy All Rifts of Enemy Power
			public static string RiftObjective_DestroyRift_plural { get { return Get("RiftObjective_DestroyRift_plural"); } }
			
			// Find Rift of Enemy Power in {0}.
			public static string RiftObjective_RiftDungeon { get { return Get("RiftObjective_RiftDungeon"); } }
			
			// Find Corrupted Rift of Enemy Power in {0}.
			public static string RiftObjective_RiftDungeon_corrupted { get { return Get("RiftObjective_RiftDungeon_corrupted"); } }
			
			// Find all Corrupted Rifts of Enemy Power in {0}.
			public static string RiftObjective_RiftDungeon_corrupted_plural { get { return Get("RiftObjective_RiftDungeon_corrupted_plural"); } }
			
			// Find all Rifts of Enemy Power in {0}.
			public static string RiftObjective_RiftDungeon_plural { get { return Get("RiftObjective_RiftDungeon_plural"); } }
			
			// Find barrels in an enemy outpost in {0}.
			public static string SearchObjective_Barrel { get { return Get("SearchObjective_Barrel"); } }
			
			// Find a corrupted rift of enemy power in an outpost in {0}.
			public static string SearchObjective_Barrel_corrupted { get { return Get("SearchObjective_Barrel_corrupted"); } }
			
			// Find {0} corrupted rifts of enemy power in an enemy outpost in {1}.
			public static string SearchObjective_Barrel_corrupted_plural { get { return Get("SearchObjective_Barrel_corrupted_plural"); } }
			
			// Find {0} barrels in an enemy outpost in {1}.
			public static string SearchObjective_Barrel_plural { get { return Get("SearchObjective_Barrel_plural"); } }
			
			// Find crates in an enemy outpost in {0}.
			public static string SearchObjective_Crate { get { return Get("SearchObjective_Crate"); } }
			
			// Find a corrupted rift of enemy power in an outpost in {0}.
			public static string SearchObjective_Crate_corrupted { get { return Get("SearchObjective_Crate_corrupted"); } }
			
			// Find {0} corrupted rifts of enemy power in an enemy outpost in {1}.
			public static string SearchObjective_Crate_corrupted_plural { get { return Get("SearchObjective_Crate_corrupted_plural"); } }
			
			// Find {0} crates in an enemy outpost in {1}.
			public static string SearchObjective_Crate_plural { get { return Get("SearchObjective_Crate_plural"); } }
			
			// Find clay urns in an enemy outpost in {0}.
			public static string SearchObjective_Urn { get { return Get("SearchObjective_Urn"); } }
			
			// Find a corrupted rift of enemy power in an outpost in {0}.
			public static string SearchObjective_Urn_corrupted { get { return Get("SearchObjective_Urn_corrupted"); } }
			
			// Find {0} corrupted rifts of enemy power in an enemy outpost in {1}.
			public static string SearchObjective_Urn_corrupted_plural { get { return Get("SearchObjective_Urn_corrupted_plural"); } }
			
			// Find {0} clay urns in an enemy outpost in {1}.
			public static string SearchObjective_Urn_plural { get { return Get("SearchObjective_Urn_plural"); } }
			
			// Buy an equipment shard!
			public static string ShardObjective_BuyShardOre { get { return Get("ShardObjective_BuyShardOre"); } }
			
			// Buy {0} equipment shards.
			public static string ShardObjective_BuyShardOre_plural { get { return Get("ShardObjective_BuyShardOre_plural"); } }
			
			// Evolve an equipment shard!
			public static string ShardObjective_EvolveShard { get { return Get("ShardObjective_EvolveShard"); } }
			
			// Evolve {0} equipment shards.
			public static string ShardObjective_EvolveShard_plural { get { return Get("ShardObjective_EvolveShard_plural"); } }
			
			// Evolve an equipment shard {0} more times!
			public static string ShardObjective_EvolveShardLevels { get { return Get("ShardObjective_EvolveShardLevels"); } }
			
			// Evolve an equipment shard of the type {0}!
			public static string ShardObjective_EvolveTypeShard { get { return Get("ShardObjective_EvolveTypeShard"); } }
			
			// Evolve an equipment shard of the type {0} {1} times!
			public static string ShardObjective_EvolveTypeShardLevels { get { return Get("ShardObjective_EvolveTypeShardLevels"); } }
			
			// Get {0} equipment shards!
			public static string ShardObjective_GetAmountShards { get { return Get("ShardObjective_GetAmountShards"); } }
			
			// Get {0} equipment shards of the type {1}!
			public static string ShardObjective_GetAmountTypeShards { get { return Get("ShardObjective_GetAmountTypeShards"); } }
			
			// Get an equipment shard of the type {0}!
			public static string ShardObjective_GetTypeShard { get { return Get("ShardObjective_GetTypeShard"); } }
			
			// Find all {0} in {1}!
			public static string WaypointObjective_FindWaypoint { get { return Get("WaypointObjective_FindWaypoint"); } }
			
			// Found all {0} in {1}!
			public static string WaypointObjective_FindWaypoint_finished { get { return Get("WaypointObjective_FindWaypoint_finished"); } }
			
			// Found all {0} in {1}!
			public static string WaypointObjective_FindWaypoint_finished_plural { get { return Get("WaypointObjective_FindWaypoint_finished_plural"); } }
			
			// Find all Nomad Towers in {0}!
			public static string WaypointObjective_FindWaypoint_plural { get { return Get("WaypointObjective_FindWaypoint_plural"); } }
			
			// Find {0} of {1} {2}.
			public static string WaypointObjective_FindWaypointProgress { get { return Get("WaypointObjective_FindWaypointProgress"); } }
		}

		/// <summary>
		/// Unlike QuestObjective and Shop, this class is not declared partial, so every relic text
		/// must be added here rather than in another file of Strings. Each property passes a key
		/// spelled exactly like its own name to Get, and it calls Get again on every read instead
		/// of caching the result. Renaming a property is harmless only if the quoted key is left
		/// unchanged, because the key, not the property name, is what finds the translated text.
		/// Relic_Name is the one entry naming the whole relic; the other seven name its parts. The
		/// title RelicObjective_Title sits in QuestObjective, not here.
		/// </summary>
		public static class Relic
		{
			// Left Arm
			public static string Relic_LeftArm { get { return Get("Relic_LeftArm"); } }
			
			// Left Leg
			public static string Relic_LeftLeg { get { return Get("Relic_LeftLeg"); } }
			
			// Humanoid
			public static string Relic_Name { get { return Get("Relic_Name"); } }
			
			// Right Arm
			public static string Relic_RightArm { get { return Get("Relic_RightArm"); } }
			
			// Right Leg
			public static string Relic_RightLeg { get { return Get("Relic_RightLeg"); } }
			
			// Skull
			public static string Relic_Skull { get { return Get("Relic_Skull"); } }
			
			// Torso
			public static string Relic_Torso { get { return Get("Relic_Torso"); } }
			
			// Weapon
			public static string Relic_Weapon { get { return Get("Relic_Weapon"); } }
		}

		public static partial class Shop
		{
			// Access the different tabs.
			public static string Shop_Tab_Materials { get { return Get("Shop_Tab_Materials"); } }
			
			// Access the different tabs.
			public static string Shop_Tab_Shop { get { return Get("Shop_Tab_Shop"); } }
			
			// Access the different tabs.
			public static string Shop_Tab_Specials { get { return Get("Shop_Tab_Specials"); } }
			
			// Generic buy button.		- minor length (<30characters)
			public static string Shop_Button_Buy { get { return Get("Shop_Button_Buy"); } }
			
			// Watch a special video		 - minor length (<30characters)
			public static string Shop_Button_Watch { get { return Get("Shop_Button_Watch"); } }
			
			// Facebook.		 - minor length (<30characters)
			public static string Shop_Button_Like { get { return Get("Shop_Button_Like"); } }
			
			// YouTube		 - Minor length. Follow, as in following a movie on YouTube (Max 30 characters).
			public static string Shop_Button_Follow { get { return Get("Shop_Button_Follow"); } }
			
			// Facebook		 - minor length (<30characters)
			public static string Shop_Button_Subscribe { get { return Get("Shop_Button_Subscribe"); } }
			
			// Restore purchases.		 - Minor length (Less than 30 characters.)
			public static string Shop_Button_Restore { get { return Get("Shop_Button_Restore"); } }
			
			// Generic button state.		- minor length (<20characters)
			public static string Shop_Button_Bought { get { return Get("Shop_Button_Bought"); } }
			
			// Minor length (Less than 20 characters).
			public static string Shop_Button_Watched { get { return Get("Shop_Button_Watched"); } }
			
			// Facebook status.		 - Minor length (Less than 20 characters).
			public static string Shop_Button_Liked { get { return Get("Shop_Button_Liked"); } }
			
			// Minor length (Less than 20 characters).
			public static string Shop_Button_Followed { get { return Get("Shop_Button_Followed"); } }
			
			// Minor length (Less than 20 characters).
			public static string Shop_Button_Subscribed { get { return Get("Shop_Button_Subscribed"); } }
			
			// Titanite		 - Minor length (Less than 20 characters).
			public static string Shop_Materials_Titanite { get { return Get("Shop_Materials_Titanite"); } }
			
			// Black iron		 - Minor length (Less than 20 characters).
			public static string Shop_Materials_BlackIron { get { return Get("Shop_Materials_BlackIron"); } }
			
			// Cardinal dragon		 - Minor length (Less than 20 characters).
			public static string Shop_Materials_Dragonscale { get { return Get("Shop_Materials_Dragonscale"); } }
			
			// Dashcoin special purchase.
			public static string Shop_DoubleXP { get { return Get("Shop_DoubleXP"); } }
			
			// Materials.
			public static string Shop_MaterialBundle { get { return Get("Shop_MaterialBundle"); } }
			
			// High curiosity shard.
			public static string Shop_HC_Tier1 { get { return Get("Shop_HC_Tier1"); } }
			
			// High curiosity shard.
			public static string Shop_HC_Tier2 { get { return Get("Shop_HC_Tier2"); } }
			
			// High curiosity shard.
			public static string Shop_HC_Tier3 { get { return Get("Shop_HC_Tier3"); } }
			
			// Special daily "like us"-video watch button.		 - max 15 characters
			public static string Shop_Special_DailyVideo { get { return Get("Shop_Special_DailyVideo"); } }
			
			// What you follow to get the reward.		 - max 15 characters
			public static string Shop_Special_SeltalioYoutube { get { return Get("Shop_Special_SeltalioYoutube"); } }
			
			// Max 15 characters.
			public static string Shop_Special_SeltalioFacebook { get { return Get("Shop_Special_SeltalioFacebook"); } }
			
			// What you follow to get the reward.		 - max 15 characters
			public static string Shop_Special_CCTwitter { get { return Get("Shop_Special_CCTwitter"); } }
			
			// Max 15 characters.
			public static string Shop_Special_CCFacebook { get { return Get("Shop_Special_CCFacebook"); } }
			
			// What you follow to get the reward.		 - max 15 characters
			public static string Shop_Special_CCYoutube { get { return Get("Shop_Special_CCYoutube"); } }
			
			// Progress bar label when conducting a purchase.
			public static string Shop_Progress_Purchase { get { return Get("Shop_Progress_Purchase"); } }
			
			// Progress bar label when conducting a restore.
			public static string Shop_Progress_Restore { get { return Get("Shop_Progress_Restore"); } }
			
			// Progress bar label for connecting to plugin
			public static string Shop_Progress_Connect { get { return Get("Shop_Progress_Connect"); } }
			
			// Restore purchases button label.
			public static string Shop_RestorePurchases { get { return Get("Shop_RestorePurchases"); } }
			
			// Title of a message that is displayed when restoring purchases.
			public static string Shop_MessageTitle_RestorePurchases { get { return Get("Shop_MessageTitle_RestorePurchases"); } }
			
			// Item label formatted to [icon] [Amount_x[.
			public static string Shop_Message_RestoredItems { get { return Get("Shop_Message_RestoredItems"); } }
		}

	}
}
