/*
 * Holds the fixed id strings that name the game features, one public const per feature, grouped
 * into regions. FeatureUnlockSystem compares these values with GameFeature.id using ordinal,
 * case-sensitive string equality, so only an exact match counts and the text itself means nothing
 * to the code. Each id needs a matching entry in the default GameFeatureUnlockData asset;
 * otherwise IsGameFeatureUnlocked, IsGameFeatureUsed and UseFeature log an error. Because these
 * are const, their values are copied into any code compiled against them, so changing one means
 * rebuilding every caller.
 */
namespace Seltalio.data.FeatureUnlock
{
    /// <summary>
    /// Holds only constants, so no instance is ever needed; the region labels fold code in the
    /// editor and have no effect on the values.
    /// </summary>
    public sealed class FeatureUnlockSystemRes
    {
        #region JOURNAL ITEM) IntroVideo
        /// <summary>
        /// Changing any value here orphans saved data. LoadFromProfile finds no profile entry with
        /// the new id and appends a fresh copy of the default with its default flags, while the old
        /// entry stays in the list. A player who had this feature unlocked would therefore see it
        /// reset to the asset's default.
        /// </summary>
        public const string IntroVideo = "4c51071c-7f68-4f57-8137-241dcbac92df";
        #endregion

        #region MAP ITEMS) ZoneOuter Sanctum
        /// <summary>
        /// ZoneOuterSanctum and MapZoneOuterSanctum are different ids, so unlocking one leaves the
        /// other's flags unchanged.
        /// </summary>
        public const string ZoneOuterSanctum = "0b4d8945-a36c-4d33-8eb1-237fe8e7e62e";
        #endregion

        #region EXPLORE ITEM) COMBAT HEALTH BARS
        /// <summary>
        /// Features.PlayerLifeBar aliases this value, so editing it also changes which entry that
        /// alias reaches.
        /// </summary>
        public const string CombatHealthBars = "0b65f161-6486-4adf-aea0-115074945910";
        #endregion 

        #region EXPLORE ITEM) COMBAT TEXT
        public const string CombatText = "d0523184-54df-4564-9449-e91619e703f9";
        #endregion 

        #region EXPLORE ITEM) COMPASS
        public const string ExploreCompass = "987541f4-49bb-4fbd-9107-a404b098ef17";
        #endregion 

        #region MAP ITEMS) RUBBLE PATH TO TOWER BLOCKED
        /// <summary>
        /// RubblePathToTowerBlocked and RubblePathToStartCrater are separate flags; each lookup
        /// matches exactly one id.
        /// </summary>
        public const string RubblePathToTowerBlocked = "b83f36e1-d0fc-4f67-b827-b509383c40eb";
        #endregion

        #region EXPLORE ITEM) NAME TAGS
        public const string ExploreNameTags = "b51e0a6d-0c4d-4e40-b2b7-fe103e13263d";
        #endregion

        #region EXPLORE ITEM) journal
        public const string ExploreJournal = "380d38e7-df9a-44eb-a3e0-6ac19a634231";
        #endregion

        #region JOURNAL ITEM) daily quest
        /// <summary>
        /// JournalDailyQuest, JournalMainQuest and JournalMissions are three separate entries, each
        /// with its own unlocked and firstTime flags.
        /// </summary>
        public const string JournalDailyQuest = "22bcfff7-6110-4a69-9fa3-205ba2a8aaa4";
        #endregion

        #region MATERIALS ITEM) TITANITE
        /// <summary>
        /// Unlocking one material id does not unlock Gold, BlackIron or DragonScale; every lookup
        /// matches a single id.
        /// </summary>
        public const string MaterialsTitanite = "3d8a8641-a690-4df7-9ae6-7001c24da99e";
        #endregion

        #region EXPLORE ITEM) CODEX
        public const string ExploreCodex = "a741d8b5-f50c-4e08-9767-6b8854052dcd";
        #endregion 

        #region CODEX SWORD
        /// <summary>
        /// CodexSword, CodexArmor and CodexHelmet are tracked independently.
        /// </summary>
        public const string CodexSword = "56af9182-4bb4-4f0f-b105-8ce1b232be74";
        #endregion

        #region EXPLORE ITEM) Notifications
        public const string Notifications = "ba8819da-c9cf-40da-98e9-cda921ddff04";
        #endregion

        #region MAP ITEMS) ZoneInnerSanctum
        /// <summary>
        /// ZoneInnerSanctum and MapZoneInnerSanctum hold different ids and are locked and unlocked
        /// independently.
        /// </summary>
        public const string ZoneInnerSanctum = "49921ffa-88ea-45a5-b8e0-80054f568f11";
        #endregion

        #region MAP ITEMS) TowerRoom1
        /// <summary>
        /// TowerRoom1 and MapTowerRoom1 are distinct entries; unlocking one leaves the other as it
        /// was.
        /// </summary>
        public const string TowerRoom1 = "2f0cc2e3-7a89-4797-a3e8-773cae37e6a3";
        #endregion

        #region MAP ITEMS) MapTowerRoom1
        public const string MapTowerRoom1 = "000a8975-f8c9-4f72-8e5b-80f9b0d63de2";
        #endregion

        #region MAP ITEMS) CalamityCutscene
        public const string CalamityCutscene = "e69eb21a-222f-4065-bc8a-625e5ae98967";
        #endregion 

        #region MAP ITEM) ENTER PORTAL TO TOWER YARD
        public const string EnterPortaltoTowerYard = "64decbba-7ce5-4cd0-b822-51c14263e5ef";
        #endregion 

        #region EXPLORE ITEMS) CodexShop
        /// <summary>
        /// CodexShop has its own entry, separate from ExploreCodex.
        /// </summary>
        public const string CodexShop = "defd701a-ef4e-4f1e-acac-b360cfeeaaa9";
        #endregion 

        #region EXPLORE ITEM) POTION
        /// <summary>
        /// ExplorePotion is a separate entry from CombatPotion, so using the potion under one id
        /// does not mark the other as used.
        /// </summary>
        public const string ExplorePotion = "e384c990-b7b5-44da-b1c6-ee00bec8892a";
        #endregion 

        #region COMBAT ITEM) POTION
        /// <summary>
        /// Features.UsePotion aliases this value.
        /// </summary>
        public const string CombatPotion = "69627af5-24af-4fcc-ac20-0cd8fe937aa4";
        #endregion 

        #region JOURNAL ITEM) MAIN QUEST
        public const string JournalMainQuest = "291d6d42-e6ff-4e8c-b2eb-d22ac0b336d7";
        #endregion

        #region CUTSCENE) FirstDemonobjectivecutscene
        public const string FirstDemonobjectivecutscene = "5b21b695-08ff-486d-b105-7b6186b32738";
        #endregion

        #region CUTSCENE) FirstRelicBossobjectivecutscene
        public const string FirstRelicBossobjectivecutscene = "4357f1f1-4f8f-45e8-9951-ab2c877825ad";
        #endregion 

        #region CODEX ITEM) ARMOR
        public const string CodexArmor = "32a2e3a6-0da5-478a-b3b0-dc01d852b490";
        #endregion 

        #region CODEX ITEM) HELMET
        public const string CodexHelmet = "08f789c2-23cf-4a7c-a697-6ecf2f5507f6";
        #endregion 

        #region SPAWNING) EnemiesGlobalFury
        /// <summary>
        /// Each Spawning id, here and further down for Skulk, Reaver, rifts, chests and corpses, is
        /// looked up on its own.
        /// </summary>
        public const string SpawningEnemiesGlobalFury = "28c639cd-399f-42f5-8946-23a14337076e";
        #endregion 

        #region MB DIALOGUE) FirstWaypointintrocutscene
        public const string FirstWaypointintrocutscene = "cca63c95-aed5-4d76-972e-b01fbce39c69";
        #endregion

        #region MATERIALS ITEM) GOLD
        public const string MaterialsGold = "36cceeb7-b199-44d8-88a2-369d71ae8118";
        #endregion

        #region EXPLORE ITEMS) MAP
        /// <summary>
        /// ExploreMap and MapWorldMap are different ids despite the similar region labels.
        /// </summary>
        public const string ExploreMap = "49806987-7efc-4a00-ad8a-02b9f809dd2d";
        #endregion

        #region MAP ITEMS) MAP	
        public const string MapWorldMap = "44078044-9e6b-4dbe-945e-8f68c43da05a";
        #endregion

        #region MAP ITEM) ZONE INNER SANCTUM
        public const string MapZoneInnerSanctum = "8a057e5b-9bf2-4a4c-ac3d-0fdbb13db461";
        #endregion 

        #region MAP ITEM) ZONE OUTER SANCTUM
        public const string MapZoneOuterSanctum = "b642b8bd-3734-4143-bb05-f062fcaa5abf";
        #endregion 

        #region OuterSanctumDoorOpen
        public const string OuterSanctumDoorOpen = "354df151-b86b-4ba5-b8e7-7d81c26db053";
        #endregion

        #region MATERIALS ITEM) BLACK IRON
        public const string MaterialsBlackIron = "e62bd555-e04a-4c75-aa10-15d72acedb65";
        #endregion 

        #region CUTSCENE) FirstChestobjectivecutscene
        public const string FirstChestobjectivecutscene = "1b8b48b4-bb98-4555-9649-f2ba52c4ed12";
        #endregion 

        #region EXPLORE ITEM) WRATH
        /// <summary>
        /// Features.PlayerWrathBar and Features.Wrath both resolve to this value and share one
        /// entry. Example: after UseFeature(Features.Wrath),
        /// IsGameFeatureUsed(Features.PlayerWrathBar) returns true.
        /// </summary>
        public const string CombatWrath = "9c369787-49dc-4ea9-91e8-625a5cab71fd";
        #endregion 

        #region MATERIALS ITEM) DRAGON SCALE
        public const string MaterialsDragonScale = "18322eac-2e50-4e27-a1a8-a92090bafb4f";
        #endregion 

        #region MereDaily Quest
        public const string JournalMissions = "3a99a9c2-7048-4e56-b4cf-7558417b01db";
        #endregion

        #region MereMissionOuterSanctum
        public const string MissionsOuterSanctum = "2c81ad74-c05d-4b08-8336-4bb1a8c6a1b7";
        #endregion

        #region MapDungeonRandomSmall
        /// <summary>
        /// The random and intro dungeon ids for small, medium and large are six separate flags.
        /// </summary>
        public const string DungeonRandomSmall = "4c26392c-b680-4c7f-ba80-4ddee8c520c1";
        #endregion

        #region MB DIALOGUE) FirstFuryWarlordintro
        public const string FirstFuryWarlordintro = "6e5e79f9-bf62-4017-8497-72e8213aba3f";
        #endregion 

        #region MB DIALOGUE) FirstLairopensCutscene
        public const string FirstLairopensCutscene = "1a55b97d-2b41-4a48-aef3-0f51010eb987";
        #endregion 

        #region XarielPowerLevel1
        /// <summary>
        /// XarielPowerLevel1, 2 and 3 are unrelated entries to the unlock code; unlocking level 3
        /// does not unlock the lower levels, so callers must unlock them in any order they need.
        /// </summary>
        public const string XarielPowerLevel1 = "8a85d51d-4860-4994-b3a3-41eeeab5354c";
        #endregion 

        #region MapDungeonIntro
        public const string DungeonIntro = "dc309d81-ba51-41f3-9650-16a0d605f5e7";
        #endregion

        #region MapZoneForest1
        /// <summary>
        /// This constant and the next share the region label MapZoneForest1 but hold different ids;
        /// callers must use the constant names, not the labels.
        /// </summary>
        public const string ZoneForest1 = "76675328-3cec-4b53-94df-8e53ea7e1145";
        #endregion 

        #region MapZoneForest1
        public const string MapZoneForest1 = "8abf11c5-ab77-46f9-8a84-0487a9e7add8";
        #endregion
                          
        #region MereDaily Quest forest
        public const string MissionsForest = "1286c2dd-56c5-4ba9-8d6e-18935f8953d6";
        #endregion
                 
        #region MapZoneMountain1
        /// <summary>
        /// The same label pattern repeats for Mountain1 and Swamp1, each pair holding two
        /// independent ids.
        /// </summary>
        public const string ZoneMountain1 = "10ff37bb-28f8-4c0e-b4ef-4670b12d033e";
        #endregion 
                      
        #region MapZoneMountain1
        public const string MapZoneMountain1 = "c59fa493-578e-4d64-bb05-cb394e9b0bad";
        #endregion 

        #region MereDaily Quest Mountain
        public const string MissionsMountain = "b5e32d06-e1fd-48a4-84e0-b4872dfa022a";
        #endregion

        #region MapDungeonRandomMedium
        public const string DungeonRandomMedium = "455bec5f-c02e-4216-bb12-b82e6cff6aba";
        #endregion

        #region MapDungeonIntroMedium
        public const string DungeonIntroMedium = "7e888ab8-f805-4fcb-9c3c-2287695a9ad6";
        #endregion

        #region MapDungeonRandomLarge
        public const string DungeonRandomLarge = "be02badd-5ba1-4351-866c-3f56aa7a6b52";
        #endregion

        #region MapDungeonIntroLarge
        public const string DungeonIntroLarge = "495c9400-9700-4fdd-a516-0d4eb37d4684";
        #endregion

        #region OuterSanctumTowerCompletion1
        /// <summary>
        /// OuterSanctumTowerCompletion1 to 3 are three independent flags; nothing in the unlock
        /// code links one to the next.
        /// </summary>
        public const string OuterSanctumTowerCompletion1 = "1a25bcb1-86f4-4319-a32d-7d6acd4c9b4e";
        #endregion 

        #region MapTowerRoom2
        public const string TowerRoom2 = "7a22aff7-d438-4f45-b187-e12182170e53";
        #endregion

        #region TowerEel
        /// <summary>
        /// TowerRoomEel and MapTowerRoomEel sit under the same region label but are different ids.
        /// </summary>
        public const string TowerRoomEel = "c4a80fbb-545c-4124-98ac-893939593e96";
        #endregion

        #region MapTowerRoom2
        public const string MapTowerRoom2 = "28c0c192-2710-44ab-b59c-71609917408b";
        #endregion 

        #region TowerEel
        public const string MapTowerRoomEel = "a6685e18-6e55-4fe1-9307-c76bbe2df848";
        #endregion

        #region MapZoneSwamp1
        public const string ZoneSwamp1 = "b0a0d0ee-a240-4f02-9bc8-ee56b72797ff";
        #endregion 

        #region MapZoneSwamp1
        public const string MapZoneSwamp1 = "465c2594-6b69-4c63-ae08-1869df5284d4";
        #endregion 

        #region XarielPowerLevel2
        public const string XarielPowerLevel2 = "563e7e18-130d-4dcd-9102-6a29111563af";
        #endregion 

        #region MereDaily Quest Swamp
        public const string MissionsSwamp = "5c9d9d44-49fb-4737-858e-5328c2df0a01";
        #endregion
                     
        #region MB DIALOGUE) FirstFuryRiftCutscene
        public const string FirstFuryRiftCutscene = "ea574990-f5d3-49a8-b570-c91a4b777a29";
        #endregion 

        #region MapTowerRoom3
        public const string TowerRoom3 = "ac970cd8-82f0-44c0-905e-7a036e7477b0";
        #endregion

        #region MapTowerRoom3
        public const string MapTowerRoom3 = "6c201e00-b4f8-401b-82e3-bc846191e219";
        #endregion

        #region OuterSanctumTowerCompletion2
        public const string OuterSanctumTowerCompletion2 = "32ffe5d9-017e-4d16-bab0-d61ca524ec19";
        #endregion

        #region XarielPowerLevel3
        public const string XarielPowerLevel3 = "d8b05955-8c00-4540-8edc-c03b55538171";
        #endregion 

        #region OuterSanctumTowerCompletion3
        public const string OuterSanctumTowerCompletion3 = "076273c2-ffcf-4ebc-93f0-5a13697fc0b7";
        #endregion

        #region RUBBLE PATH TO START CRATER
        public const string RubblePathToStartCrater = "3f2280ba-5651-4ecb-ac91-080c015acc73";
        #endregion 

        #region ACT 1 Complete
        /// <summary>
        /// Features.NemesisEnded aliases this value.
        /// </summary>
        public const string Act1Complete = "ccbf3736-59b2-432c-88da-bf5477834094";
        #endregion 

        #region SpawningRiftsGlobal
        public const string SpawningRiftsGlobal = "d4ef6e35-0e76-4465-bb14-3d4dbe82ba1e";
        #endregion 

        #region GearHighEnd
        public const string GearHighEnd = "c1c79102-2440-4c2e-8a32-ec0eb693f9e3";
        #endregion

        #region CodexShardOreMarket
        public const string CodexShardOreMarket = "c3d98f34-4b41-471e-8547-e90415b07f0f";
        #endregion 

        #region CodexShardOreMarketFirstBuy
        /// <summary>
        /// Kept apart from CodexShardOreMarket, so the market entry being unlocked says nothing
        /// about this one.
        /// </summary>
        public const string CodexShardOreMarketFirstBuy = "35126ce5-0f99-48cd-9a96-a9e1b04a2f31";
        #endregion 

        #region CodexShardSockets
        public const string CodexShardSockets = "421e832a-c622-4a22-ad26-5055bf920271";
        #endregion

        #region CodexShardEvolving
        public const string CodexShardEvolving = "9a27b00e-e07e-485e-9441-6d7653fd3abd";
        #endregion

        #region ShardSlotHeroic
        /// <summary>
        /// The three shard slot ids are checked one at a time; IsGameFeatureHighlighted accepts
        /// several at once and ORs their results.
        /// </summary>
        public const string ShardSlotHeroic = "dc2c3f71-9b30-4010-8745-ea2066666f78";
        #endregion 

        #region ShardSoltPotion
        public const string ShardSlotPotion = "596be992-4206-415d-96ac-d2132099da9b";
        #endregion

        #region ShardSlotWrath
        public const string ShardSlotWrath = "a9e892b4-2411-44ec-a8ae-c7fa803891db";
        #endregion 

        #region ShardLife
        /// <summary>
        /// The six shard ids from ShardLife to ShardChaos are each their own entry.
        /// </summary>
        public const string ShardLife = "a1980405-4137-4fe6-8cfd-45dce117ce2e";
        #endregion

        #region ShardMight
        public const string ShardMight = "572955b7-4136-42dd-9f36-28afc2add228";
        #endregion 

        #region ShardStamina
        public const string ShardStamina = "1281dfc7-fa47-4db2-b9e5-f899b8cae0ec";
        #endregion

        #region ShardRage
        public const string ShardRage = "f8275916-c796-4b0d-92a2-f762bea414a3";
        #endregion

        #region ShardWisdom
        public const string ShardWisdom = "d162bf90-9268-472d-8b27-054f6685da26";
        #endregion 

        #region ShardChaos
        public const string ShardChaos = "27362cd5-4638-4715-b4ec-adc25b81011e";
        #endregion

        #region ShowEarthquakeEffect
        /// <summary>
        /// The constant name differs from its region label; code refers to it only as
        /// ShowEarthquakeRubble.
        /// </summary>
        public const string ShowEarthquakeRubble = "1e875a0c-178d-434c-939e-b91c839a3370";
        #endregion 

        #region StartCraterDoorDestroyed
        public const string StartCraterDoorDestroyed = "6c37e2a1-307a-440d-9880-eab60096b4ee";
        #endregion 

        #region None
        // NOT TO BE USED IN GAME
        // DO NOT TRANSLTE
        public const string None = "c552a2a4-71bd-46e3-8459-66f64bb160c4";
        #endregion

        #region IntroGateKeeperForest
        /// <summary>
        /// Each zone has its own IntroGateKeeper id, so each zone's intro is unlocked and used
        /// separately.
        /// </summary>
        public const string IntroGateKeeperForest = "0b068559-552f-416f-8bc0-c185cf716fe7";
        #endregion

        #region IntroGateKeeperMountain
        public const string IntroGateKeeperMountain = "f070ba89-d24c-4054-8d20-ffe0188672a9";
        #endregion

        #region IntroGateKeeperSwamp
        public const string IntroGateKeeperSwamp = "3c436c52-ad1c-4670-9ff3-4b783b4e47bc";
        #endregion

        #region InnerSanctumRoom1Completed
        /// <summary>
        /// InnerSanctumRoom1, 2 and 3 Completed are independent flags that do not imply one
        /// another.
        /// </summary>
        public const string InnerSanctumRoom1Completed = "6ce296e4-2631-4ad2-a450-076c74c325c2";
        #endregion

        #region InnerSanctumRoom2Completed
        public const string InnerSanctumRoom2Completed = "7e874dc5-6baf-4353-85f1-d977c11471ad";
        #endregion

        #region InnerSanctumRoom3Completed
        public const string InnerSanctumRoom3Completed = "c469b89c-f67a-4dfb-9023-4481f02ed228";
        #endregion

        #region SpawningChestsGlobal
        public const string SpawningChestsGlobal = "58dd7670-6a59-408f-96ee-36fb28ced65e";
        #endregion

        #region TutorialMessageWrath
        /// <summary>
        /// Features.WrathOver aliases this value.
        /// </summary>
        public const string TutorialMessageWrath = "49cd72ad-be83-4d80-86e0-aca4ead2e1e5";
        #endregion

        #region TutorialTapOnPlayer
        /// <summary>
        /// IsGameFeatureHighlighted returns true for this id while it is unlocked and firstTime is
        /// still set; UseFeature clears that on the first use.
        /// </summary>
        public const string TutorialTapOnPlayer = "f8254d95-cb56-450c-b970-0625e074f8ce";
        #endregion

        #region SpawningCorpsesGlobal
        public const string SpawningCorpsesGlobal = "4d6f4275-7cd6-4dfb-b166-d7e62f73978e";
        #endregion

        #region MissionsEasy
        /// <summary>
        /// MissionsEasy, MissionsHard and MissionsEpic are separate entries, each unlocked on its
        /// own.
        /// </summary>
        public const string MissionsEasy = "7994f18d-34a1-414c-bc46-a42b40cdbc62";
        #endregion

        #region MissionsHard
        public const string MissionsHard = "fe84f28a-371e-483e-adac-54a51b8b690c";
        #endregion

        #region MissionsEpic
        public const string MissionsEpic = "98eaeb9b-568a-4bec-b5e8-569041ccf8cd";
        #endregion

        #region SpawningEnemiesGlobalSkulk
        public const string SpawningEnemiesGlobalSkulk = "2bd8f113-0c7e-4378-82ec-98e949db626b";
        #endregion

        #region SpawningEnemiesGlobalReaver
        public const string SpawningEnemiesGlobalReaver = "999483b5-8af6-4030-91db-b6bd145e1043";
        #endregion

        #region JournalMainQuestTravelTutorial
        public const string JournalMainQuestTravelTutorial = "13008de7-bdbc-454c-8b1f-81b88d595cab";
        #endregion

        #region NewZoneMapTutorial
        /// <summary>
        /// The constant name differs from the region label; code uses MapTutorialZoneMap.
        /// </summary>
        public const string MapTutorialZoneMap = "9398431c-7d48-4cf8-afd5-40940b60a496";
        #endregion

        #region MapTutorialWaypoint
        public const string MapTutorialWaypoint = "6cadbbb0-5bc7-418b-918d-af66345b5dc1";
        #endregion

        #region MapTutorialWorldMap
        public const string MapTutorialWorldMap = "69ee576d-ce41-4f37-a444-7c1b08d8be68";
        #endregion

        #region TowerDestroyedCutscene
        public const string TowerDestroyedCutscene = "3a7ad82e-57cd-4c37-8919-3405bc481902";
        #endregion

        #region ZonePortalSanctumToForest
        /// <summary>
        /// Portal ids are one per direction. Example: unlocking ZonePortalSanctumToForest leaves
        /// ZonePortalForestToSanctum locked until it is unlocked by its own id.
        /// </summary>
        public const string ZonePortalSanctumToForest = "6b20ec3f-2307-4ff1-94f1-50089936b7c4";
        #endregion

        #region ZonePortalSanctumToMountain
        public const string ZonePortalSanctumToMountain = "2d0a1065-26cf-4667-a631-03aa6e5fe653";
        #endregion

        #region ZonePortalSanctumToSwamp
        public const string ZonePortalSanctumToSwamp = "0279d08b-5dca-49ed-ae8a-dada0fe4a2dc";
        #endregion

        #region ZonePortalSanctumToTower
        public const string ZonePortalSanctumToTower = "87fed2ec-2aba-4453-ab58-fc16c379b1fb";
        #endregion

        #region ZonePortalForestToSanctum
        public const string ZonePortalForestToSanctum = "338fda66-c654-46eb-aed4-8ba0e3908dcc";
        #endregion

        #region ZonePortalForestToMountain
        public const string ZonePortalForestToMountain = "86bee385-7cbe-4c5f-be73-2595be014569";
        #endregion

        #region ZonePortalMountainToSanctum
        public const string ZonePortalMountainToSanctum = "c4e60531-555e-45cb-99c5-90b1c2deea4a";
        #endregion

        #region ZonePortalMountainToForest
        public const string ZonePortalMountainToForest = "bb5b8f5c-b634-43fc-a484-e2c313c640ac";
        #endregion

        #region ZonePortalMountainToSwamp
        public const string ZonePortalMountainToSwamp = "e847b08c-7d57-424b-9a96-0b7ec00f7051";
        #endregion

        #region ZonePortalSwampToSanctum
        public const string ZonePortalSwampToSanctum = "f29b6b8c-09bf-4c09-87a9-d9ede04f3bc9";
        #endregion

        #region ZonePortalSwampToMountain
        public const string ZonePortalSwampToMountain = "a1ffa0bc-287a-4a58-a56e-433b0f913a8a";
        #endregion

        #region ZonePortalTowerToSanctum
        public const string ZonePortalTowerToSanctum = "fe15a339-aa93-418c-9454-83fce2845c25";
        #endregion

        #region DoubleExperience
        /// <summary>
        /// DoubleExperience follows the same unlock and use rules as every other id here.
        /// </summary>
        public const string DoubleExperience = "9a4b3a81-2f75-47cd-a81f-08e4f43f8fbc";
        #endregion

        #region LikeSeltalioFacebook
        /// <summary>
        /// These five ids, through SubscribeCCYoutube, are ordinary feature flags with no special
        /// handling in FeatureUnlockSystem.
        /// </summary>
        public const string LikeSeltalioFacebook = "7ebb5d5d-637d-4fdd-bb16-6999237ae3a8";
        #endregion

        #region SubscribeSeltalioYoutube
        public const string SubscribeSeltalioYoutube = "787eed02-21d3-4118-9798-be652c7f649c";
        #endregion

        #region FollowCCTwitter
        public const string FollowCCTwitter = "6e3f86cc-2b11-40e0-8226-85ae5976fc8b";
        #endregion

        #region LikeCCFacebook
        public const string LikeCCFacebook = "136848fd-4b72-458f-a0e4-705b7a3c23a8";
        #endregion

        #region SubscribeCCYoutube
        public const string SubscribeCCYoutube = "b48e109b-7dfe-4a34-b223-578297d8b7f7";
        #endregion

        #region PotionUnlockFirstTimeTutorialMessage
        /// <summary>
        /// A separate entry from CombatPotion and ExplorePotion, so its firstTime flag is cleared
        /// only by using this id.
        /// </summary>
        public const string PotionUnlockFirstTimeTutorialMessage = "27249130-9770-4b37-831e-02992a8725c6";
        #endregion
    }
}
