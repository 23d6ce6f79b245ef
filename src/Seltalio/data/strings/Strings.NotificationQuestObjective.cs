/*
 * Maps fixed text keys to read-only static string properties, grouped under the nested classes
 * Notification, QuestObjective and MainQuestCustom of the partial class Strings. Each getter
 * passes a literal key, spelled the same as its property name, to Get and returns whatever Get
 * yields, so every read goes through Get and nothing is stored in this code. No state is shared
 * and no call order is required. Keys for one message differ only by suffixes such as _plural,
 * _corrupted, _finished and Progress, and no property takes a count or flag, so nothing here
 * chooses among them.
 */
using UnityEngine;

namespace Seltalio.data.strings 
{
	public static partial class Strings
	{	
		/// <summary>
		/// Declared static but not partial, unlike QuestObjective and MainQuestCustom below, so
		/// every notification key must be added inside this block; no other declaration of Strings
		/// can add members to Strings.Notification. Each getter calls Get again on every read and
		/// returns its result directly.
		/// </summary>
		public static class Notification
		{
			// Daily Challenge event	
			public static string Notification_NewDailyChallenge {get{return Get("Notification_NewDailyChallenge");}}
			
			// Daily Challenge event ends soon
			public static string Notification_DailyChallengeEndsSoon {get{return Get("Notification_DailyChallengeEndsSoon");}}
			
			// The gear upgrader has finished
			public static string Notification_GearUpgradeFinished {get{return Get("Notification_GearUpgradeFinished");}}
			
			/// <summary>
			/// The key literal is the only link to the text, and the compiler does not check that
			/// it matches the property name, so a typo in either one still compiles and only shows
			/// up when Get is asked for the misspelled key.
			/// </summary>
			public static string Notification_ShardOreReady {get{return Get("Notification_ShardOreReady");}}
			
			/// <summary>
			/// A separate key from Notification_ShardOreReady, not a suffix variant of it, so the
			/// two texts are looked up independently and neither stands in for the other in this
			/// code.
			/// </summary>
			public static string Notification_SuperiorShardOreReady {get{return Get("Notification_SuperiorShardOreReady");}}
			
			// Mission ready to be claimed
			public static string Notification_MissionRewardClaim {get{return Get("Notification_MissionRewardClaim");}}
			
			/// <summary>
			/// Notification_ComeBack1 through Notification_ComeBack4 are four unrelated properties
			/// with no indexed accessor; code that wants one by number has to name it directly or
			/// map the number itself, and adding another means declaring a new property here.
			/// </summary>
			public static string Notification_ComeBack1 {get{return Get("Notification_ComeBack1");}}
			
			/// <summary>
			/// The number is part of both the property name and the key literal, so renumbering
			/// means changing both together.
			/// </summary>
			public static string Notification_ComeBack2 {get{return Get("Notification_ComeBack2");}}
			
			public static string Notification_ComeBack3 {get{return Get("Notification_ComeBack3");}}
			
			public static string Notification_ComeBack4 {get{return Get("Notification_ComeBack4");}}
		}	
	
		public static partial class QuestObjective
		{
			////////////// CHEST //////////////
			public static string ChestObjective_FindKey {get{return Get("ChestObjective_FindKey");}}
			/// <summary>
			/// Chest keys come in a four-way set built from two optional suffixes: none, _plural,
			/// _corrupted and _corrupted_plural; for FindKey that gives ChestObjective_FindKey,
			/// ChestObjective_FindKey_plural, ChestObjective_FindKey_corrupted and
			/// ChestObjective_FindKey_corrupted_plural. No getter takes a count or flag, so
			/// choosing among the four happens wherever these are read.
			/// </summary>
			public static string ChestObjective_FindKey_plural {get{return Get("ChestObjective_FindKey_plural");}}
			public static string ChestObjective_FindKey_corrupted {get{return Get("ChestObjective_FindKey_corrupted");}}
			/// <summary>
			/// The combined suffix is ordered _corrupted then _plural; a name written as
			/// _plural_corrupted would be a different string to Get, so new variants should keep
			/// this order.
			/// </summary>
			public static string ChestObjective_FindKey_corrupted_plural {get{return Get("ChestObjective_FindKey_corrupted_plural");}}
		
			/// <summary>
			/// OpenChest repeats the four-key layout of FindKey, then adds the Progress and
			/// finished sets below, for ten keys in all: four base, two Progress and four finished.
			/// </summary>
			public static string ChestObjective_OpenChest {get{return Get("ChestObjective_OpenChest");}}
			public static string ChestObjective_OpenChest_plural {get{return Get("ChestObjective_OpenChest_plural");}}
			public static string ChestObjective_OpenChest_corrupted {get{return Get("ChestObjective_OpenChest_corrupted");}}
			public static string ChestObjective_OpenChest_corrupted_plural {get{return Get("ChestObjective_OpenChest_corrupted_plural");}}

			/// <summary>
			/// Progress keys split only on _corrupted and have no _plural form, so the same text
			/// comes back whatever the count; the getter passes no values to Get, so nothing here
			/// inserts numbers into the returned text.
			/// </summary>
			public static string ChestObjective_OpenChestProgress {get{return Get("ChestObjective_OpenChestProgress");}}
			public static string ChestObjective_OpenChestProgress_corrupted {get{return Get("ChestObjective_OpenChestProgress_corrupted");}}

			/// <summary>
			/// Finished keys place _finished after _corrupted, giving the order stem, _corrupted,
			/// _finished, _plural, as in ChestObjective_OpenChest_corrupted_finished_plural; the
			/// Defeat and Destroy groups use the same order.
			/// </summary>
			public static string ChestObjective_OpenChest_finished {get{return Get("ChestObjective_OpenChest_finished");}}
			public static string ChestObjective_OpenChest_finished_plural {get{return Get("ChestObjective_OpenChest_finished_plural");}}
			public static string ChestObjective_OpenChest_corrupted_finished {get{return Get("ChestObjective_OpenChest_corrupted_finished");}}
			public static string ChestObjective_OpenChest_corrupted_finished_plural {get{return Get("ChestObjective_OpenChest_corrupted_finished_plural");}}

            /// <summary>
            /// Breaks the group's naming scheme: the key has no ChestObjective_ prefix and no
            /// plural, corrupted or finished variants, so it is a single standalone key that sits
            /// in the chest section.
            /// </summary>
            public static string ClearTheTribeDungeon { get { return Get("ClearTheTribeDungeon"); } }


			////////////// COMBAT //////////////
			public static string CombatObjective_Parry {get{return Get("CombatObjective_Parry");}}
			/// <summary>
			/// PerfectParry is its own key, not a suffix variant of CombatObjective_Parry, so the
			/// two texts are looked up and edited independently.
			/// </summary>
			public static string CombatObjective_PerfectParry {get{return Get("CombatObjective_PerfectParry");}}
			public static string CombatObjective_RelicBoss {get{return Get("CombatObjective_RelicBoss");}}
			/// <summary>
			/// RelicBoss has a _corrupted variant but no _plural one, so only these two keys exist
			/// for it in this group.
			/// </summary>
			public static string CombatObjective_RelicBoss_corrupted {get{return Get("CombatObjective_RelicBoss_corrupted");}}
			public static string CombatObjective_DealDamage {get{return Get("CombatObjective_DealDamage");}}
			/// <summary>
			/// Only DealDamage has a _plural form here; DealCriticalDamage and DealChaosDamage each
			/// have a single key, so they return the same text whatever the count.
			/// </summary>
			public static string CombatObjective_DealDamage_plural {get{return Get("CombatObjective_DealDamage_plural");}}
			public static string CombatObjective_DealCriticalDamage {get{return Get("CombatObjective_DealCriticalDamage");}}
			public static string CombatObjective_DealChaosDamage {get{return Get("CombatObjective_DealChaosDamage");}}

			/// <summary>
			/// The CombatObjectiveDungeon_ prefix makes these keys distinct from
			/// CombatObjective_RelicBoss and its corrupted form, so the dungeon texts can differ
			/// from the others; choosing between the two prefixes is not done here.
			/// </summary>
			public static string CombatObjectiveDungeon_RelicBoss { get { return Get("CombatObjectiveDungeon_RelicBoss"); } }
			public static string CombatObjectiveDungeon_RelicBoss_corrupted { get { return Get("CombatObjectiveDungeon_RelicBoss_corrupted"); } }

			////////////// COMBAT STAT //////////////
			public static string CombatStatObjective_WrathKills {get{return Get("CombatStatObjective_WrathKills");}}
			/// <summary>
			/// Every combat-stat key is a single key with no plural, corrupted or finished
			/// variants.
			/// </summary>
			public static string CombatStatObjective_TriggerWrath {get{return Get("CombatStatObjective_TriggerWrath");}}
			public static string CombatStatObjective_GetWrathXp {get{return Get("CombatStatObjective_GetWrathXp");}}
			/// <summary>
			/// Good, Great, Glorious and Godlike are four independent keys; this code attaches no
			/// ranking or thresholds to them and only maps each name to its lookup key.
			/// </summary>
			public static string CombatStatObjective_WrathGood {get{return Get("CombatStatObjective_WrathGood");}}
			public static string CombatStatObjective_WrathGreat {get{return Get("CombatStatObjective_WrathGreat");}}
			public static string CombatStatObjective_WrathGlorious {get{return Get("CombatStatObjective_WrathGlorious");}}
			public static string CombatStatObjective_WrathGodlike {get{return Get("CombatStatObjective_WrathGodlike");}}
			/// <summary>
			/// Sits in the combat-stat group although it shares the DefeatDemon wording of the
			/// Defeat group; the two are separate lookups with different keys.
			/// </summary>
			public static string CombatStatObjective_DefeatDemonUsingShard {get{return Get("CombatStatObjective_DefeatDemonUsingShard");}}
			

			////////////// DEFEAT //////////////
			public static string DefeatObjective_DefeatDemon {get{return Get("DefeatObjective_DefeatDemon");}}
			/// <summary>
			/// DefeatDemon has the same plural and corrupted split as the chest keys, plus a
			/// _mission pair, giving six base keys.
			/// </summary>
			public static string DefeatObjective_DefeatDemon_plural {get{return Get("DefeatObjective_DefeatDemon_plural");}}
			/// <summary>
			/// The _mission variants exist only as singular and plural; there is no
			/// _mission_corrupted key, so such a name passed to Get would be a key this class never
			/// defines.
			/// </summary>
			public static string DefeatObjective_DefeatDemon_mission {get{return Get("DefeatObjective_DefeatDemon_mission");}}
			public static string DefeatObjective_DefeatDemon_mission_plural {get{return Get("DefeatObjective_DefeatDemon_mission_plural");}}
			public static string DefeatObjective_DefeatDemon_corrupted {get{return Get("DefeatObjective_DefeatDemon_corrupted");}}
			public static string DefeatObjective_DefeatDemon_corrupted_plural {get{return Get("DefeatObjective_DefeatDemon_corrupted_plural");}}

			/// <summary>
			/// As with chests, Progress splits only on _corrupted, with no _plural form.
			/// </summary>
			public static string DefeatObjective_DefeatDemonProgress {get{return Get("DefeatObjective_DefeatDemonProgress");}}
			public static string DefeatObjective_DefeatDemonProgress_corrupted {get{return Get("DefeatObjective_DefeatDemonProgress_corrupted");}}

			/// <summary>
			/// Finished keys mirror the plural and corrupted split of the base set, so DefeatDemon
			/// has twelve keys in all: six base, two Progress and four finished.
			/// </summary>
			public static string DefeatObjective_DefeatDemon_finished {get{return Get("DefeatObjective_DefeatDemon_finished");}}
			public static string DefeatObjective_DefeatDemon_finished_plural {get{return Get("DefeatObjective_DefeatDemon_finished_plural");}}
			public static string DefeatObjective_DefeatDemon_corrupted_finished {get{return Get("DefeatObjective_DefeatDemon_corrupted_finished");}}
			public static string DefeatObjective_DefeatDemon_corrupted_finished_plural {get{return Get("DefeatObjective_DefeatDemon_corrupted_finished_plural");}}

			/// <summary>
			/// Unique, UniqueInDungeon and ClearDungeon each have only a base key and a _finished
			/// key, with no plural or corrupted forms.
			/// </summary>
			public static string DefeatObjective_DefeatUnique {get{return Get("DefeatObjective_DefeatUnique");}}
			public static string DefeatObjective_DefeatUnique_finished {get{return Get("DefeatObjective_DefeatUnique_finished");}}	
			/// <summary>
			/// The InDungeon form is a separate stem, not a suffix on DefeatObjective_DefeatUnique,
			/// so the usual suffix order does not apply to it.
			/// </summary>
			public static string DefeatObjective_DefeatUniqueInDungeon {get{return Get("DefeatObjective_DefeatUniqueInDungeon");}}
			public static string DefeatObjective_DefeatUniqueInDungeon_finished {get{return Get("DefeatObjective_DefeatUniqueInDungeon_finished");}}
			/// <summary>
			/// A different key from the standalone ClearTheTribeDungeon in the chest section, even
			/// though both names mention clearing a dungeon.
			/// </summary>
			public static string DefeatObjective_ClearDungeon {get{return Get("DefeatObjective_ClearDungeon");}}
			public static string DefeatObjective_ClearDungeon_finished {get{return Get("DefeatObjective_ClearDungeon_finished");}}
			
			
			////////////// DESTROYABLE //////////////
			public static string DestroyDestructible_singular {get{return Get("DestroyDestructible_singular");}}
			public static string DestroyDestructible_plural {get{return Get("DestroyDestructible_plural");}}

			/// <summary>
			/// The completed texts use a separate stem, DestroyedDestructible, instead of a
			/// _finished suffix, so they do not follow the order used in the Destroy group.
			/// </summary>
			public static string DestroyedDestructible_singular {get{return Get("DestroyedDestructible_singular");}}
			public static string DestroyedDestructible_plural {get{return Get("DestroyedDestructible_plural");}}	
			

			////////////// DESTROY //////////////
			public static string DestroyObjective_DestroyBarrel {get{return Get("DestroyObjective_DestroyBarrel");}}
			public static string DestroyObjective_DestroyBarrel_plural {get{return Get("DestroyObjective_DestroyBarrel_plural");}}
			public static string DestroyObjective_DestroyBarrel_corrupted {get{return Get("DestroyObjective_DestroyBarrel_corrupted");}}
			public static string DestroyObjective_DestroyBarrel_corrupted_plural {get{return Get("DestroyObjective_DestroyBarrel_corrupted_plural");}}
			
			public static string DestroyObjective_DestroyBarrelProgress {get{return Get("DestroyObjective_DestroyBarrelProgress");}}
			public static string DestroyObjective_DestroyBarrelProgress_corrupted {get{return Get("DestroyObjective_DestroyBarrelProgress_corrupted");}}
			
			/// <summary>
			/// Finished keys again follow the stem, _corrupted, _finished, _plural order.
			/// </summary>
			public static string DestroyObjective_DestroyBarrel_finished {get{return Get("DestroyObjective_DestroyBarrel_finished");}}
			public static string DestroyObjective_DestroyBarrel_finished_plural {get{return Get("DestroyObjective_DestroyBarrel_finished_plural");}}
			public static string DestroyObjective_DestroyBarrel_corrupted_finished {get{return Get("DestroyObjective_DestroyBarrel_corrupted_finished");}}
			public static string DestroyObjective_DestroyBarrel_corrupted_finished_plural {get{return Get("DestroyObjective_DestroyBarrel_corrupted_finished_plural");}}
			
			/// <summary>
			/// Corpse repeats the Barrel layout key for key, with only the stem changed from
			/// DestroyBarrel to DestroyCorpse.
			/// </summary>
			public static string DestroyObjective_DestroyCorpse {get{return Get("DestroyObjective_DestroyCorpse");}}
			public static string DestroyObjective_DestroyCorpse_plural {get{return Get("DestroyObjective_DestroyCorpse_plural");}}
			public static string DestroyObjective_DestroyCorpse_corrupted {get{return Get("DestroyObjective_DestroyCorpse_corrupted");}}
			public static string DestroyObjective_DestroyCorpse_corrupted_plural {get{return Get("DestroyObjective_DestroyCorpse_corrupted_plural");}}
			
			/// <summary>
			/// As for barrels, Progress exists only in plain and _corrupted forms.
			/// </summary>
			public static string DestroyObjective_DestroyCorpseProgress {get{return Get("DestroyObjective_DestroyCorpseProgress");}}
			public static string DestroyObjective_DestroyCorpseProgress_corrupted {get{return Get("DestroyObjective_DestroyCorpseProgress_corrupted");}}
			
			public static string DestroyObjective_DestroyCorpse_finished {get{return Get("DestroyObjective_DestroyCorpse_finished");}}
			public static string DestroyObjective_DestroyCorpse_finished_plural {get{return Get("DestroyObjective_DestroyCorpse_finished_plural");}}
			public static string DestroyObjective_DestroyCorpse_corrupted_finished {get{return Get("DestroyObjective_DestroyCorpse_corrupted_finished");}}
			public static string DestroyObjective_DestroyCorpse_corrupted_finished_plural {get{return Get("DestroyObjective_DestroyCorpse_corrupted_finished_plural");}}
			
			/// <summary>
			/// Crate has eight keys, four base and four finished variants, but no Progress pair, so
			/// no DestroyObjective_DestroyCrateProgress property exists here.
			/// </summary>
			public static string DestroyObjective_DestroyCrate {get{return Get("DestroyObjective_DestroyCrate");}}
			public static string DestroyObjective_DestroyCrate_plural {get{return Get("DestroyObjective_DestroyCrate_plural");}}
			public static string DestroyObjective_DestroyCrate_corrupted {get{return Get("DestroyObjective_DestroyCrate_corrupted");}}
			public static string DestroyObjective_DestroyCrate_corrupted_plural {get{return Get("DestroyObjective_DestroyCrate_corrupted_plural");}}
			
			public static string DestroyObjective_DestroyCrate_finished {get{return Get("DestroyObjective_DestroyCrate_finished");}}
			public static string DestroyObjective_DestroyCrate_finished_plural {get{return Get("DestroyObjective_DestroyCrate_finished_plural");}}
			public static string DestroyObjective_DestroyCrate_corrupted_finished {get{return Get("DestroyObjective_DestroyCrate_corrupted_finished");}}
			public static string DestroyObjective_DestroyCrate_corrupted_finished_plural {get{return Get("DestroyObjective_DestroyCrate_corrupted_finished_plural");}}

		}

		public static partial class MainQuestCustom
		{
			/// <summary>
			/// MainQuestCustom is partial, so other declarations of Strings can add entries to it;
			/// declaring the same property name in two parts is a compile error, though two
			/// differently named properties could still pass the same key literal. Each name here
			/// is Quest followed by four underscore-separated numbers, and the key literal repeats
			/// it exactly.
			/// </summary>
			public static string Quest4_6_3_1 {get{return Get("Quest4_6_3_1");}}	
			public static string Quest4_6_3_2 {get{return Get("Quest4_6_3_2");}}	
			public static string Quest4_6_3_3 {get{return Get("Quest4_6_3_3");}}	
			public static string Quest4_6_4_1 {get{return Get("Quest4_6_4_1");}}	
			public static string Quest4_6_5_1 {get{return Get("Quest4_6_5_1");}}	
			public static string Quest4_7_1_1 {get{return Get("Quest4_7_1_1");}}	
			public static string Quest4_7_1_2 {get{return Get("Quest4_7_1_2");}}	
			/// <summary>
			/// Entries are listed in ascending numeric order, but order has no effect on lookup,
			/// since each property stands alone and reads only its own literal.
			/// </summary>
			public static string Quest5_1_1_1 {get{return Get("Quest5_1_1_1");}}	
			public static string Quest5_1_1_2 {get{return Get("Quest5_1_1_2");}}	
			public static string Quest5_1_1_3 {get{return Get("Quest5_1_1_3");}}	
			public static string Quest5_1_1_4 {get{return Get("Quest5_1_1_4");}}	
			public static string Quest5_1_2_1 {get{return Get("Quest5_1_2_1");}}	
			public static string Quest5_1_2_2 {get{return Get("Quest5_1_2_2");}}	
			public static string Quest5_1_2_3 {get{return Get("Quest5_1_2_3");}}	
			public static string Quest5_1_2_4 {get{return Get("Quest5_1_2_4");}}	
			public static string Quest5_1_2_5 {get{return Get("Quest5_1_2_5");}}	
			public static string Quest5_1_3_1 {get{return Get("Quest5_1_3_1");}}	
			public static string Quest5_1_3_2 {get{return Get("Quest5_1_3_2");}}	
			public static string Quest5_1_3_3 {get{return Get("Quest5_1_3_3");}}	
			public static string Quest5_1_3_4 {get{return Get("Quest5_1_3_4");}}	
			public static string Quest5_1_4_1 {get{return Get("Quest5_1_4_1");}}	
			public static string Quest5_1_5_1 {get{return Get("Quest5_1_5_1");}}	
			public static string Quest5_2_1_1 {get{return Get("Quest5_2_1_1");}}	
			public static string Quest5_2_1_2 {get{return Get("Quest5_2_1_2");}}	
			public static string Quest5_2_1_3 {get{return Get("Quest5_2_1_3");}}	
			public static string Quest5_2_2_1 {get{return Get("Quest5_2_2_1");}}	
			public static string Quest5_2_2_2 {get{return Get("Quest5_2_2_2");}}	
			public static string Quest5_2_2_3 {get{return Get("Quest5_2_2_3");}}	
			public static string Quest5_2_3_1 {get{return Get("Quest5_2_3_1");}}	
			public static string Quest5_2_3_2 {get{return Get("Quest5_2_3_2");}}	
			public static string Quest5_2_3_3 {get{return Get("Quest5_2_3_3");}}	
			public static string Quest5_2_3_4 {get{return Get("Quest5_2_3_4");}}	
			public static string Quest5_2_4_1 {get{return Get("Quest5_2_4_1");}}	
			public static string Quest5_2_5_1 {get{return Get("Quest5_2_5_1");}}	
			public static string Quest5_3_1_1 {get{return Get("Quest5_3_1_1");}}	
			public static string Quest5_3_1_2 {get{return Get("Quest5_3_1_2");}}	
			public static string Quest5_3_1_3 {get{return Get("Quest5_3_1_3");}}	
			public static string Quest5_3_1_4 {get{return Get("Quest5_3_1_4");}}	
			public static string Quest5_3_2_1 {get{return Get("Quest5_3_2_1");}}	
			public static string Quest5_3_2_2 {get{return Get("Quest5_3_2_2");}}	
			public static string Quest5_3_2_3 {get{return Get("Quest5_3_2_3");}}	
			public static string Quest5_3_3_1 {get{return Get("Quest5_3_3_1");}}	
			public static string Quest5_3_3_2 {get{return Get("Quest5_3_3_2");}}	
			public static string Quest5_3_3_3 {get{return Get("Quest5_3_3_3");}}	
			public static string Quest5_3_3_4 {get{return Get("Quest5_3_3_4");}}	
			public static string Quest5_3_4_1 {get{return Get("Quest5_3_4_1");}}	
			public static string Quest5_3_5_1 {get{return Get("Quest5_3_5_1");}}	
			public static string Quest5_4_1_1 {get{return Get("Quest5_4_1_1");}}	
			public static string Quest5_4_1_2 {get{return Get("Quest5_4_1_2");}}	
			public static string Quest5_4_1_3 {get{return Get("Quest5_4_1_3");}}	
			public static string Quest5_4_2_1 {get{return Get("Quest5_4_2_1");}}	
			public static string Quest5_4_2_2 {get{return Get("Quest5_4_2_2");}}	
			public static string Quest5_4_2_3 {get{return Get("Quest5_4_2_3");}}	
			public static string Quest5_4_2_4 {get{return Get("Quest5_4_2_4");}}	
			public static string Quest5_4_3_1 {get{return Get("Quest5_4_3_1");}}	
			public static string Quest5_4_3_2 {get{return Get("Quest5_4_3_2");}}	
			public static string Quest5_4_3_3 {get{return Get("Quest5_4_3_3");}}	
			public static string Quest5_4_4_1 {get{return Get("Quest5_4_4_1");}}	
			public static string Quest5_4_5_1 {get{return Get("Quest5_4_5_1");}}	
			public static string Quest5_5_1_1 {get{return Get("Quest5_5_1_1");}}	
			public static string Quest5_5_2_1 {get{return Get("Quest5_5_2_1");}}	
			public static string Quest5_6_1_1 {get{return Get("Quest5_6_1_1");}}	
			public static string Quest5_6_1_2 {get{return Get("Quest5_6_1_2");}}	
			public static string Quest5_6_1_3 {get{return Get("Quest5_6_1_3");}}	
			public static string Quest5_6_1_4 {get{return Get("Quest5_6_1_4");}}	
			public static string Quest5_6_2_1 {get{return Get("Quest5_6_2_1");}}	
			public static string Quest5_6_2_2 {get{return Get("Quest5_6_2_2");}}	
			public static string Quest5_6_2_3 {get{return Get("Quest5_6_2_3");}}	
			public static string Quest5_6_3_1 {get{return Get("Quest5_6_3_1");}}	
			public static string Quest5_6_3_2 {get{return Get("Quest5_6_3_2");}}	
			public static string Quest5_6_3_3 {get{return Get("Quest5_6_3_3");}}	
			public static string Quest5_6_3_4 {get{return Get("Quest5_6_3_4");}}	
			public static string Quest5_6_4_1 {get{return Get("Quest5_6_4_1");}}	
			public static string Quest5_6_5_1 {get{return Get("Quest5_6_5_1");}}	
			public static string Quest5_7_1_1 {get{return Get("Quest5_7_1_1");}}	
			public static string Quest5_7_2_1 {get{return Get("Quest5_7_2_1");}}	
			/// <summary>
			/// The digits are not parsed anywhere in this code; each name is an opaque literal
			/// handed unchanged to Get, like every other key in the file.
			/// </summary>
			public static string Quest6_1_1_1 {get{return Get("Quest6_1_1_1");}}	
			public static string Quest6_1_1_2 {get{return Get("Quest6_1_1_2");}}	
			public static string Quest6_1_1_3 {get{return Get("Quest6_1_1_3");}}	
			public static string Quest6_1_2_1 {get{return Get("Quest6_1_2_1");}}	
			public static string Quest6_1_2_2 {get{return Get("Quest6_1_2_2");}}	
			public static string Quest6_1_2_3 {get{return Get("Quest6_1_2_3");}}	
			public static string Quest6_1_3_1 {get{return Get("Quest6_1_3_1");}}	
			public static string Quest6_1_3_2 {get{return Get("Quest6_1_3_2");}}	
			public static string Quest6_1_3_3 {get{return Get("Quest6_1_3_3");}}	
			public static string Quest6_1_4_1 {get{return Get("Quest6_1_4_1");}}	
			public static string Quest6_1_5_1 {get{return Get("Quest6_1_5_1");}}	
			public static string Quest6_2_1_1 {get{return Get("Quest6_2_1_1");}}	
			public static string Quest6_2_1_2 {get{return Get("Quest6_2_1_2");}}	
			public static string Quest6_2_1_3 {get{return Get("Quest6_2_1_3");}}	
			public static string Quest6_2_2_1 {get{return Get("Quest6_2_2_1");}}	
			public static string Quest6_2_2_2 {get{return Get("Quest6_2_2_2");}}	
			public static string Quest6_2_2_3 {get{return Get("Quest6_2_2_3");}}	
			public static string Quest6_2_2_4 {get{return Get("Quest6_2_2_4");}}	
			public static string Quest6_2_2_5 {get{return Get("Quest6_2_2_5");}}	
			public static string Quest6_2_3_1 {get{return Get("Quest6_2_3_1");}}	
			public static string Quest6_2_3_2 {get{return Get("Quest6_2_3_2");}}	
			public static string Quest6_2_4_1 {get{return Get("Quest6_2_4_1");}}	
			public static string Quest6_2_5_1 {get{return Get("Quest6_2_5_1");}}	
			public static string Quest6_3_1_1 {get{return Get("Quest6_3_1_1");}}	
			public static string Quest6_3_2_1 {get{return Get("Quest6_3_2_1");}}	
			public static string Quest6_4_1_1 {get{return Get("Quest6_4_1_1");}}	
			public static string Quest6_4_1_2 {get{return Get("Quest6_4_1_2");}}	
			public static string Quest6_4_1_3 {get{return Get("Quest6_4_1_3");}}	
			public static string Quest6_4_2_1 {get{return Get("Quest6_4_2_1");}}	
			public static string Quest6_4_2_2 {get{return Get("Quest6_4_2_2");}}	
			public static string Quest6_4_2_3 {get{return Get("Quest6_4_2_3");}}	
			public static string Quest6_4_3_1 {get{return Get("Quest6_4_3_1");}}	
			public static string Quest6_4_3_2 {get{return Get("Quest6_4_3_2");}}	
			public static string Quest6_4_3_3 {get{return Get("Quest6_4_3_3");}}	
			public static string Quest6_4_4_1 {get{return Get("Quest6_4_4_1");}}	
			public static string Quest6_4_5_1 {get{return Get("Quest6_4_5_1");}}	
			public static string Quest6_5_1_1 {get{return Get("Quest6_5_1_1");}}	
			public static string Quest6_5_1_2 {get{return Get("Quest6_5_1_2");}}	
			public static string Quest6_5_1_3 {get{return Get("Quest6_5_1_3");}}	
			public static string Quest6_5_2_1 {get{return Get("Quest6_5_2_1");}}	
			public static string Quest6_5_2_2 {get{return Get("Quest6_5_2_2");}}	
			public static string Quest6_5_2_3 {get{return Get("Quest6_5_2_3");}}	
			public static string Quest6_5_3_1 {get{return Get("Quest6_5_3_1");}}	
			public static string Quest6_5_3_2 {get{return Get("Quest6_5_3_2");}}	
			public static string Quest6_5_3_3 {get{return Get("Quest6_5_3_3");}}	
			public static string Quest6_5_4_1 {get{return Get("Quest6_5_4_1");}}	
			public static string Quest6_5_5_1 {get{return Get("Quest6_5_5_1");}}	
			public static string Quest6_6_1_1 {get{return Get("Quest6_6_1_1");}}	
			public static string Quest6_6_1_2 {get{return Get("Quest6_6_1_2");}}	
			public static string Quest6_6_1_3 {get{return Get("Quest6_6_1_3");}}	
			public static string Quest6_6_2_1 {get{return Get("Quest6_6_2_1");}}	
			public static string Quest6_6_2_2 {get{return Get("Quest6_6_2_2");}}	
			public static string Quest6_6_2_3 {get{return Get("Quest6_6_2_3");}}	
			public static string Quest6_6_3_1 {get{return Get("Quest6_6_3_1");}}	
			public static string Quest6_6_3_2 {get{return Get("Quest6_6_3_2");}}	
			public static string Quest6_6_3_3 {get{return Get("Quest6_6_3_3");}}	
			public static string Quest6_6_3_4 {get{return Get("Quest6_6_3_4");}}	
			public static string Quest6_6_4_1 {get{return Get("Quest6_6_4_1");}}	
			public static string Quest6_6_5_1 {get{return Get("Quest6_6_5_1");}}	
			public static string Quest6_7_1_1 {get{return Get("Quest6_7_1_1");}}	
			public static string Quest6_7_1_2 {get{return Get("Quest6_7_1_2");}}	
			public static string Quest6_7_1_3 {get{return Get("Quest6_7_1_3");}}	
			public static string Quest6_7_1_4 {get{return Get("Quest6_7_1_4");}}	
			public static string Quest6_7_1_5 {get{return Get("Quest6_7_1_5");}}	
			public static string Quest6_7_2_1 {get{return Get("Quest6_7_2_1");}}	
			public static string Quest6_7_2_2 {get{return Get("Quest6_7_2_2");}}	
			public static string Quest6_7_2_3 {get{return Get("Quest6_7_2_3");}}	
			public static string Quest6_7_3_1 {get{return Get("Quest6_7_3_1");}}	
			public static string Quest6_7_3_2 {get{return Get("Quest6_7_3_2");}}	
			public static string Quest6_7_3_3 {get{return Get("Quest6_7_3_3");}}	
			public static string Quest6_7_4_1 {get{return Get("Quest6_7_4_1");}}	
			public static string Quest6_7_5_1 {get{return Get("Quest6_7_5_1");}}	
			/// <summary>
			/// The only key in this block without the four-number form, and no sibling keys share
			/// its stem here.
			/// </summary>
			public static string QuestEndRoom1 {get{return Get("QuestEndRoom1");}}	

		}
	}
}
