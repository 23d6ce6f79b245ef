/*
 * Maps fixed text keys to static string properties, grouped in the nested classes Shop, Tip,
 * Tutorial and UI under the partial class Strings. Every getter passes Strings.Get a string
 * literal spelled exactly like its own property name and returns the result unchanged, so callers
 * write a checked member name instead of a raw key. The getters hold no state and cache nothing:
 * each read is a fresh call to Get, and Get alone decides what text comes back. Strings, Shop and
 * UI are partial, so other files can add members to them; Tip and Tutorial are not.
 */
namespace Seltalio.data.strings
{
    /// <summary>
    ///   A class that provides strongly typed access to lookup values in a key-value based dictionary at compile time.
    /// </summary>
    public static partial class Strings
    {
        
        /// <summary>
        ///   The namespace where 'Shop'-strings are grouped. Looks up a localized dictionary of strings.
        /// </summary>
        public static partial class Shop
        {
            
            /// <summary>
            /// Shop property names and their key literals share the "Shop_" prefix. That prefix
            /// exists only inside the literal: the nested class Shop adds nothing to the string Get
            /// receives. The prefix is therefore what keeps these keys apart from keys in other
            /// groups.
            /// </summary>
            public static string Shop_Message_RestoreError
            {
                // The getter has no backing field, so each read calls Strings.Get again. Two reads
                // of the same property can return different strings if whatever Get consults
                // changes between them. A caller that needs one stable value must keep the
                // returned string itself.
                get { return Strings.Get("Shop_Message_RestoreError"); }
            }
            
            /// <summary>
            /// RestoreNoItems and RestoreError are separate keys, and nothing in this class chooses
            /// between them. The code reading these properties decides which restore outcome maps
            /// to which text.
            /// </summary>
            public static string Shop_Message_RestoreNoItems
            {
                get { return Strings.Get("Shop_Message_RestoreNoItems"); }
            }
            
            /// <summary>
            /// Title keys use the "Shop_MessageTitle_" form and body keys use "Shop_Message_". A
            /// title and its body come from two independent Get calls, so changing one key never
            /// changes the other.
            /// </summary>
            public static string Shop_MessageTitle_Shop
            {
                get { return Strings.Get("Shop_MessageTitle_Shop"); }
            }
            
            /// <summary>
            /// The call is written as Strings.Get rather than a bare Get. Under C# name lookup, a
            /// bare Get inside Shop would bind to a member named Get declared in Shop itself before
            /// reaching the outer class. The qualified form keeps binding to the outer method even
            /// if such a member is ever added.
            /// </summary>
            public static string Shop_Message_PurchaseError
            {
                get { return Strings.Get("Shop_Message_PurchaseError"); }
            }
            
            /// <summary>
            /// Like every getter here, this one takes no arguments. Any detail about the failed
            /// revalidation cannot be passed into the lookup; the returned string depends only on
            /// the key.
            /// </summary>
            public static string Shop_Message_RevalidationError
            {
                get { return Strings.Get("Shop_Message_RevalidationError"); }
            }
            
            /// <summary>
            /// CantAffordItem and ItemAlreadyOwned are distinct keys for two purchase refusals. The
            /// getter has no item or price parameter, so it cannot insert one; any such detail lies
            /// outside this lookup.
            /// </summary>
            public static string Shop_Message_CantAffordItem
            {
                get { return Strings.Get("Shop_Message_CantAffordItem"); }
            }
            
            public static string Shop_Message_ItemAlreadyOwned
            {
                get { return Strings.Get("Shop_Message_ItemAlreadyOwned"); }
            }
            
            /// <summary>
            /// The DailyVideo title sits beside the DailyVideoUnavailable message, but the two keys
            /// differ in more than their Title/Message part. Renaming one literal leaves the other
            /// untouched.
            /// </summary>
            public static string Shop_MessageTitle_DailyVideo
            {
                get { return Strings.Get("Shop_MessageTitle_DailyVideo"); }
            }
            
            public static string Shop_Message_DailyVideoUnavailable
            {
                get { return Strings.Get("Shop_Message_DailyVideoUnavailable"); }
            }
            
            /// <summary>
            /// ShopLocked and ShopClosed each have a title key and a message key, four lookups in
            /// all. Locked and Closed are separate keys, so their texts can differ.
            /// </summary>
            public static string Shop_MessageTitle_ShopLocked
            {
                get { return Strings.Get("Shop_MessageTitle_ShopLocked"); }
            }
            
            public static string Shop_Message_ShopLocked
            {
                get { return Strings.Get("Shop_Message_ShopLocked"); }
            }
            
            public static string Shop_MessageTitle_ShopClosed
            {
                get { return Strings.Get("Shop_MessageTitle_ShopClosed"); }
            }
            
            public static string Shop_Message_ShopClosed
            {
                get { return Strings.Get("Shop_Message_ShopClosed"); }
            }
            
            /// <summary>
            /// InvalidPurchase, UnverifiedPurchase and LateVerifiedPurchases are three separate
            /// keys. This class holds no purchase state, so which one is shown depends entirely on
            /// the code that reads them.
            /// </summary>
            public static string Shop_Message_InvalidPurchase
            {
                get { return Strings.Get("Shop_Message_InvalidPurchase"); }
            }
            
            public static string Shop_Message_UnverifiedPurchase
            {
                get { return Strings.Get("Shop_Message_UnverifiedPurchase"); }
            }
            
            public static string Shop_Message_LateVerifiedPurchases
            {
                get { return Strings.Get("Shop_Message_LateVerifiedPurchases"); }
            }
            
            /// <summary>
            /// OpenShopForUnverifiedPurchases is a separate key from UnverifiedPurchase. One is not
            /// built from the other at run time; both literals are complete as written.
            /// </summary>
            public static string Shop_Message_OpenShopForUnverifiedPurchases
            {
                get { return Strings.Get("Shop_Message_OpenShopForUnverifiedPurchases"); }
            }
            
            /// <summary>
            /// ActionRetry and ActionLater are two independent keys. Both can be read for the same
            /// message without affecting each other, because every read is its own Get call.
            /// </summary>
            public static string Shop_Message_ActionRetry
            {
                get { return Strings.Get("Shop_Message_ActionRetry"); }
            }
            
            public static string Shop_Message_ActionLater
            {
                get { return Strings.Get("Shop_Message_ActionLater"); }
            }
            
            /// <summary>
            /// This pair uses "Shop_InfoTitle_" and "Shop_Info_" rather than the
            /// MessageTitle/Message form above. Get receives the literal verbatim, so that pattern
            /// is a naming habit that nothing in the lookup enforces.
            /// </summary>
            public static string Shop_InfoTitle_ItemsUnavailable
            {
                get { return Strings.Get("Shop_InfoTitle_ItemsUnavailable"); }
            }
            
            /// <summary>
            /// This is the last of the 21 Shop properties in this declaration. Because Shop is
            /// partial, other declarations can add members to the same class, and a property name
            /// repeated across the parts would fail to compile.
            /// </summary>
            public static string Shop_Info_ItemsUnavailable
            {
                get { return Strings.Get("Shop_Info_ItemsUnavailable"); }
            }
        }
        
        /// <summary>
        ///   The namespace where 'Tip'-strings are grouped. Looks up a localized dictionary of strings.
        /// </summary>
        public static class Tip
        {
            
            /// <summary>
            /// Tip is declared without partial, so all its members must live in this one
            /// declaration; a partial Tip elsewhere in Strings would not compile beside it. Its
            /// keys start with "LoadingScreen_" rather than "Tip". That is the same prefix UI uses
            /// for LoadingScreen_Enter and LoadingScreen_Travel, so key prefixes do not follow the
            /// group a property sits in.
            /// </summary>
            public static string LoadingScreen_Tip1
            {
                // The tip number is part of the literal. This class has no indexer, array or
                // count, so code that picks a tip by number has to map each number to its property
                // itself.
                get { return Strings.Get("LoadingScreen_Tip1"); }
            }
            
            /// <summary>
            /// Each numbered tip is an independent property. Reading Tip2 has no link to Tip1 or
            /// Tip3 beyond the shared spelling of their keys.
            /// </summary>
            public static string LoadingScreen_Tip2
            {
                get { return Strings.Get("LoadingScreen_Tip2"); }
            }
            
            public static string LoadingScreen_Tip3
            {
                get { return Strings.Get("LoadingScreen_Tip3"); }
            }
            
            public static string LoadingScreen_Tip4
            {
                get { return Strings.Get("LoadingScreen_Tip4"); }
            }
            
            public static string LoadingScreen_Tip5
            {
                get { return Strings.Get("LoadingScreen_Tip5"); }
            }
            
            public static string LoadingScreen_Tip6
            {
                get { return Strings.Get("LoadingScreen_Tip6"); }
            }
            
            public static string LoadingScreen_Tip7
            {
                get { return Strings.Get("LoadingScreen_Tip7"); }
            }
            
            public static string LoadingScreen_Tip8
            {
                get { return Strings.Get("LoadingScreen_Tip8"); }
            }
            
            public static string LoadingScreen_Tip9
            {
                get { return Strings.Get("LoadingScreen_Tip9"); }
            }
            
            /// <summary>
            /// From Tip10 on, the keys use two digits with no zero padding. The key is
            /// "LoadingScreen_Tip10", and a single-digit tip is "LoadingScreen_Tip9", not
            /// "LoadingScreen_Tip09".
            /// </summary>
            public static string LoadingScreen_Tip10
            {
                get { return Strings.Get("LoadingScreen_Tip10"); }
            }
            
            public static string LoadingScreen_Tip11
            {
                get { return Strings.Get("LoadingScreen_Tip11"); }
            }
            
            public static string LoadingScreen_Tip12
            {
                get { return Strings.Get("LoadingScreen_Tip12"); }
            }
            
            public static string LoadingScreen_Tip13
            {
                get { return Strings.Get("LoadingScreen_Tip13"); }
            }
            
            public static string LoadingScreen_Tip14
            {
                get { return Strings.Get("LoadingScreen_Tip14"); }
            }
            
            public static string LoadingScreen_Tip15
            {
                get { return Strings.Get("LoadingScreen_Tip15"); }
            }
            
            public static string LoadingScreen_Tip16
            {
                get { return Strings.Get("LoadingScreen_Tip16"); }
            }
            
            public static string LoadingScreen_Tip17
            {
                get { return Strings.Get("LoadingScreen_Tip17"); }
            }
            
            public static string LoadingScreen_Tip18
            {
                get { return Strings.Get("LoadingScreen_Tip18"); }
            }
            
            public static string LoadingScreen_Tip19
            {
                get { return Strings.Get("LoadingScreen_Tip19"); }
            }
            
            /// <summary>
            /// The numbering has no gaps: each of Tip1 through Tip29 is declared once. A caller
            /// that counts tips by trying consecutive numbers would find all 29 here.
            /// </summary>
            public static string LoadingScreen_Tip20
            {
                get { return Strings.Get("LoadingScreen_Tip20"); }
            }
            
            public static string LoadingScreen_Tip21
            {
                get { return Strings.Get("LoadingScreen_Tip21"); }
            }
            
            public static string LoadingScreen_Tip22
            {
                get { return Strings.Get("LoadingScreen_Tip22"); }
            }
            
            public static string LoadingScreen_Tip23
            {
                get { return Strings.Get("LoadingScreen_Tip23"); }
            }
            
            public static string LoadingScreen_Tip24
            {
                get { return Strings.Get("LoadingScreen_Tip24"); }
            }
            
            public static string LoadingScreen_Tip25
            {
                get { return Strings.Get("LoadingScreen_Tip25"); }
            }
            
            public static string LoadingScreen_Tip26
            {
                get { return Strings.Get("LoadingScreen_Tip26"); }
            }
            
            public static string LoadingScreen_Tip27
            {
                get { return Strings.Get("LoadingScreen_Tip27"); }
            }
            
            public static string LoadingScreen_Tip28
            {
                get { return Strings.Get("LoadingScreen_Tip28"); }
            }
            
            /// <summary>
            /// Tip29 is the highest of the 29 numbered tip properties. Adding a tip means adding
            /// both a property and its literal here, because nothing enumerates them.
            /// </summary>
            public static string LoadingScreen_Tip29
            {
                get { return Strings.Get("LoadingScreen_Tip29"); }
            }
        }
        
        /// <summary>
        ///   The namespace where 'Tutorial'-strings are grouped. Looks up a localized dictionary of strings.
        /// </summary>
        public static class Tutorial
        {
            
            /// <summary>
            /// Tutorial keys carry no group prefix, for example "PlayerInfoTitle" or "Attack". Get
            /// is passed only the literal, not the group, so it cannot tell this key apart from an
            /// identically spelled key in another group. Like Tip, this class is not partial.
            /// </summary>
            public static string PlayerInfoTitle
            {
                get { return Strings.Get("PlayerInfoTitle"); }
            }
            
            /// <summary>
            /// Title and Subtitle keys mostly come in pairs, declared in varying order; the
            /// AfterWrath pair, for instance, lists Subtitle first. Declaration order has no
            /// effect, since each property does its own lookup.
            /// </summary>
            public static string PlayerInfoSubtitle
            {
                get { return Strings.Get("PlayerInfoSubtitle"); }
            }
            
            /// <summary>
            /// DailyChallengeTutorialTitle belongs to Tutorial, while UI has its own Daily... keys.
            /// These are different literals, so the two groups' daily texts are stored under
            /// unrelated entries.
            /// </summary>
            public static string DailyChallengeTutorialTitle
            {
                get { return Strings.Get("DailyChallengeTutorialTitle"); }
            }
            
            public static string DailyChallengeTutorialSubtitle
            {
                get { return Strings.Get("DailyChallengeTutorialSubtitle"); }
            }
            
            public static string AfterWrathSubtitle
            {
                get { return Strings.Get("AfterWrathSubtitle"); }
            }
            
            public static string AfterWrathTitle
            {
                get { return Strings.Get("AfterWrathTitle"); }
            }
            
            /// <summary>
            /// ArenaChallengeUnlock has no Subtitle suffix, while its partner
            /// ArenaChallengeUnlockTitle does carry Title. The bare key is one complete literal and
            /// is not derived from the titled one.
            /// </summary>
            public static string ArenaChallengeUnlock
            {
                get { return Strings.Get("ArenaChallengeUnlock"); }
            }
            
            public static string ArenaChallengeUnlockTitle
            {
                get { return Strings.Get("ArenaChallengeUnlockTitle"); }
            }
            
            public static string ArosKeyObjectiveSubtitle
            {
                get { return Strings.Get("ArosKeyObjectiveSubtitle"); }
            }
            
            public static string ArosKeyObjectiveTitle
            {
                get { return Strings.Get("ArosKeyObjectiveTitle"); }
            }
            
            /// <summary>
            /// Attack and Block are single-word keys. Get sees only that word, so any other
            /// property anywhere in Strings that passed "Attack" would get the same result.
            /// </summary>
            public static string Attack
            {
                get { return Strings.Get("Attack"); }
            }
            
            public static string Block
            {
                get { return Strings.Get("Block"); }
            }
            
            /// <summary>
            /// Several story steps here, DefeatDemon, DeliverFirstRelic, EnterTower and
            /// FightXariel, each use a Title/Subtitle pair. The getters hold no progress, so which
            /// pair applies at a given moment is decided by the caller.
            /// </summary>
            public static string DefeatDemonTutorialSubtitle
            {
                get { return Strings.Get("DefeatDemonTutorialSubtitle"); }
            }
            
            public static string DefeatDemonTutorialTitle
            {
                get { return Strings.Get("DefeatDemonTutorialTitle"); }
            }
            
            public static string DeliverFirstRelicSubtitle
            {
                get { return Strings.Get("DeliverFirstRelicSubtitle"); }
            }
            
            public static string DeliverFirstRelicTitle
            {
                get { return Strings.Get("DeliverFirstRelicTitle"); }
            }
            
            /// <summary>
            /// DungeonUnlock_prompt keeps a lower-case suffix. Each literal is passed with its
            /// exact casing, so data keys must be spelled exactly as written here.
            /// </summary>
            public static string DungeonUnlock_prompt
            {
                get { return Strings.Get("DungeonUnlock_prompt"); }
            }
            
            public static string EnterTowerSubtitle
            {
                get { return Strings.Get("EnterTowerSubtitle"); }
            }
            
            public static string EnterTowerTitle
            {
                get { return Strings.Get("EnterTowerTitle"); }
            }
            
            public static string FightXarielSubtitle
            {
                get { return Strings.Get("FightXarielSubtitle"); }
            }
            
            public static string FightXarielTitle
            {
                get { return Strings.Get("FightXarielTitle"); }
            }
            
            /// <summary>
            /// GotoThroneDoorSubtitle spells "Goto", while its title spells "GoTo". Each literal
            /// matches its own property name, so these are two keys with different casing. Changing
            /// either one means changing the literal and the entry Get resolves, not just the
            /// property name.
            /// </summary>
            public static string GotoThroneDoorSubtitle
            {
                get { return Strings.Get("GotoThroneDoorSubtitle"); }
            }
            
            public static string GoToThroneDoorTitle
            {
                get { return Strings.Get("GoToThroneDoorTitle"); }
            }
            
            /// <summary>
            /// GoToTowerYard is a single key with no Title/Subtitle split, so it returns one string
            /// where neighbouring steps provide two.
            /// </summary>
            public static string GoToTowerYard
            {
                get { return Strings.Get("GoToTowerYard"); }
            }
            
            /// <summary>
            /// The "_Journal" infix yields four distinct keys for the travel button: title and
            /// subtitle, each with and without Journal. None of them is built from another at run
            /// time.
            /// </summary>
            public static string MainQuest_TravelButton_Journal_Subtitle
            {
                get { return Strings.Get("MainQuest_TravelButton_Journal_Subtitle"); }
            }
            
            public static string MainQuest_TravelButton_Journal_Title
            {
                get { return Strings.Get("MainQuest_TravelButton_Journal_Title"); }
            }
            
            public static string MainQuest_TravelButton_Subtitle
            {
                get { return Strings.Get("MainQuest_TravelButton_Subtitle"); }
            }
            
            public static string MainQuest_TravelButton_Title
            {
                get { return Strings.Get("MainQuest_TravelButton_Title"); }
            }
            
            /// <summary>
            /// There is no plain MapButton_Subtitle in this group, only prefixed MapButton
            /// subtitles for Waypoint, WorldMap and ZoneMap.
            /// </summary>
            public static string MapButton_Title
            {
                get { return Strings.Get("MapButton_Title"); }
            }
            
            /// <summary>
            /// The potion menu pair and the PotionInCombat pair are declared in opposite
            /// Title/Subtitle order. As with the other pairs, that order carries no meaning.
            /// </summary>
            public static string PotionMenuIntro_Title
            {
                get { return Strings.Get("PotionMenuIntro_Title"); }
            }
            
            public static string PotionMenuIntro_Subtitle
            {
                get { return Strings.Get("PotionMenuIntro_Subtitle"); }
            }
            
            public static string PotionInCombat_Subtitle
            {
                get { return Strings.Get("PotionInCombat_Subtitle"); }
            }
            
            public static string PotionInCombat_Title
            {
                get { return Strings.Get("PotionInCombat_Title"); }
            }
            
            /// <summary>
            /// Potion unlock steps run from 1 to 3, each with a _help key and an _obj key, six
            /// lookups in all. The step number is fixed in each literal, so code that walks the
            /// steps must name each property.
            /// </summary>
            public static string PotionUnlock_step1_help
            {
                get { return Strings.Get("PotionUnlock_step1_help"); }
            }
            
            public static string PotionUnlock_step1_obj
            {
                get { return Strings.Get("PotionUnlock_step1_obj"); }
            }
            
            public static string PotionUnlock_step2_help
            {
                get { return Strings.Get("PotionUnlock_step2_help"); }
            }
            
            public static string PotionUnlock_step2_obj
            {
                get { return Strings.Get("PotionUnlock_step2_obj"); }
            }
            
            public static string PotionUnlock_step3_help
            {
                get { return Strings.Get("PotionUnlock_step3_help"); }
            }
            
            public static string PotionUnlock_step3_obj
            {
                get { return Strings.Get("PotionUnlock_step3_obj"); }
            }
            
            public static string ReturnChestSubtitle
            {
                get { return Strings.Get("ReturnChestSubtitle"); }
            }
            
            public static string ReturnChestTitle
            {
                get { return Strings.Get("ReturnChestTitle"); }
            }
            
            public static string RunTutorialSubtitle
            {
                get { return Strings.Get("RunTutorialSubtitle"); }
            }
            
            /// <summary>
            /// RunTutorialSubtitle and its _TapToRun and _TapToStop variants are three separate
            /// keys. The variants are complete literals, not the base key with a suffix added at
            /// run time.
            /// </summary>
            public static string RunTutorialSubtitle_TapToRun
            {
                get { return Strings.Get("RunTutorialSubtitle_TapToRun"); }
            }
            
            public static string RunTutorialSubtitle_TapToStop
            {
                get { return Strings.Get("RunTutorialSubtitle_TapToStop"); }
            }
            
            public static string RunTutorialTitle
            {
                get { return Strings.Get("RunTutorialTitle"); }
            }
            
            /// <summary>
            /// Eight ShardEvolver keys follow, none of them numbered, so their declaration order
            /// carries no sequence a caller could rely on.
            /// </summary>
            public static string ShardEvolver_ConsumeSelect
            {
                get { return Strings.Get("ShardEvolver_ConsumeSelect"); }
            }
            
            public static string ShardEvolver_EmpowerSelect
            {
                get { return Strings.Get("ShardEvolver_EmpowerSelect"); }
            }
            
            public static string ShardEvolver_EvolverReady
            {
                get { return Strings.Get("ShardEvolver_EvolverReady"); }
            }
            
            public static string ShardEvolver_EvolveShard
            {
                get { return Strings.Get("ShardEvolver_EvolveShard"); }
            }
            
            public static string ShardEvolver_TapAnyShard
            {
                get { return Strings.Get("ShardEvolver_TapAnyShard"); }
            }
            
            public static string ShardEvolver_TapAnySocket
            {
                get { return Strings.Get("ShardEvolver_TapAnySocket"); }
            }
            
            public static string ShardEvolver_TapBig
            {
                get { return Strings.Get("ShardEvolver_TapBig"); }
            }
            
            public static string ShardEvolver_TapEvolve
            {
                get { return Strings.Get("ShardEvolver_TapEvolve"); }
            }
            
            /// <summary>
            /// Wrath keys appear as three title/subtitle pairs: AfterWrath, SwipeInWrath and
            /// TapToTriggerWrath.
            /// </summary>
            public static string SwipeInWrathSubtitle
            {
                get { return Strings.Get("SwipeInWrathSubtitle"); }
            }
            
            public static string SwipeInWrathTitle
            {
                get { return Strings.Get("SwipeInWrathTitle"); }
            }
            
            /// <summary>
            /// Sword unlock steps run from 1 to 6 with a _help and an _obj key per step, twelve
            /// keys in all. That is twice as many steps as the potion unlock, with the same literal
            /// pattern.
            /// </summary>
            public static string SwordUnlock_step1_help
            {
                get { return Strings.Get("SwordUnlock_step1_help"); }
            }
            
            public static string SwordUnlock_step1_obj
            {
                get { return Strings.Get("SwordUnlock_step1_obj"); }
            }
            
            public static string SwordUnlock_step2_help
            {
                get { return Strings.Get("SwordUnlock_step2_help"); }
            }
            
            public static string SwordUnlock_step2_obj
            {
                get { return Strings.Get("SwordUnlock_step2_obj"); }
            }
            
            public static string SwordUnlock_step3_help
            {
                get { return Strings.Get("SwordUnlock_step3_help"); }
            }
            
            public static string SwordUnlock_step3_obj
            {
                get { return Strings.Get("SwordUnlock_step3_obj"); }
            }
            
            public static string SwordUnlock_step4_help
            {
                get { return Strings.Get("SwordUnlock_step4_help"); }
            }
            
            public static string SwordUnlock_step4_obj
            {
                get { return Strings.Get("SwordUnlock_step4_obj"); }
            }
            
            public static string SwordUnlock_step5_help
            {
                get { return Strings.Get("SwordUnlock_step5_help"); }
            }
            
            public static string SwordUnlock_step5_obj
            {
                get { return Strings.Get("SwordUnlock_step5_obj"); }
            }
            
            public static string SwordUnlock_step6_help
            {
                get { return Strings.Get("SwordUnlock_step6_help"); }
            }
            
            /// <summary>
            /// SwordUnlock_step6_obj is the last sword step; no step 7 key is declared.
            /// </summary>
            public static string SwordUnlock_step6_obj
            {
                get { return Strings.Get("SwordUnlock_step6_obj"); }
            }
            
            public static string TapToTriggerWrathSubtitle
            {
                get { return Strings.Get("TapToTriggerWrathSubtitle"); }
            }
            
            public static string TapToTriggerWrathTitle
            {
                get { return Strings.Get("TapToTriggerWrathTitle"); }
            }
            
            /// <summary>
            /// TutorialDemon1 to TutorialDemon3 carry their number in the literal, like the loading
            /// tips. No shared accessor takes the number as an argument.
            /// </summary>
            public static string TutorialDemon1
            {
                get { return Strings.Get("TutorialDemon1"); }
            }
            
            public static string TutorialDemon2
            {
                get { return Strings.Get("TutorialDemon2"); }
            }
            
            public static string TutorialDemon3
            {
                get { return Strings.Get("TutorialDemon3"); }
            }
            
            /// <summary>
            /// Map keys follow a Scope_Target_Part pattern. Scope is Waypoint, WorldMap or ZoneMap;
            /// target is Map, MapButton or GlobeButton; part is Title or Subtitle. Not every
            /// combination is declared: WorldMap_MapButton and ZoneMap_MapButton appear here with a
            /// Subtitle only.
            /// </summary>
            public static string Waypoint_Map_Subtitle
            {
                get { return Strings.Get("Waypoint_Map_Subtitle"); }
            }
            
            public static string Waypoint_Map_Title
            {
                get { return Strings.Get("Waypoint_Map_Title"); }
            }
            
            public static string Waypoint_MapButton_Title
            {
                get { return Strings.Get("Waypoint_MapButton_Title"); }
            }
            
            public static string Waypoint_MapButton_Subtitle
            {
                get { return Strings.Get("Waypoint_MapButton_Subtitle"); }
            }
            
            public static string WorldMap_GlobeButton_Subtitle
            {
                get { return Strings.Get("WorldMap_GlobeButton_Subtitle"); }
            }
            
            public static string WorldMap_GlobeButton_Title
            {
                get { return Strings.Get("WorldMap_GlobeButton_Title"); }
            }
            
            public static string WorldMap_Map_Title
            {
                get { return Strings.Get("WorldMap_Map_Title"); }
            }
            
            public static string WorldMap_Map_Subtitle
            {
                get { return Strings.Get("WorldMap_Map_Subtitle"); }
            }
            
            public static string WorldMap_MapButton_Subtitle
            {
                get { return Strings.Get("WorldMap_MapButton_Subtitle"); }
            }
            
            public static string ZoneMap_Map_Subtitle
            {
                get { return Strings.Get("ZoneMap_Map_Subtitle"); }
            }
            
            public static string ZoneMap_Map_Title
            {
                get { return Strings.Get("ZoneMap_Map_Title"); }
            }
            
            /// <summary>
            /// ZoneMap_MapButton_Subtitle is the last of the 84 Tutorial properties.
            /// </summary>
            public static string ZoneMap_MapButton_Subtitle
            {
                get { return Strings.Get("ZoneMap_MapButton_Subtitle"); }
            }
        }
        
        /// <summary>
        ///   The namespace where 'UI'-strings are grouped. Looks up a localized dictionary of strings.
        /// </summary>
        public static partial class UI
        {
            
            /// <summary>
            /// UI is partial like Shop, so other declarations can add to it. The three Button_ keys
            /// are generic labels kept separate from popup-specific keys such as
            /// GoldConfirmationPopup_Cancel, which may hold different text.
            /// </summary>
            public static string Button_Cancel
            {
                get { return Strings.Get("Button_Cancel"); }
            }
            
            public static string Button_Exit
            {
                get { return Strings.Get("Button_Exit"); }
            }
            
            public static string Button_OK
            {
                get { return Strings.Get("Button_OK"); }
            }
            
            /// <summary>
            /// Each Celebration_Info_ key names one reward kind. The Info and Title sets differ:
            /// BlackIron, Dragonscale, HardCurrency and Titanite have an Info key but no Title key
            /// here, while Gold and Mission have a Title key but no Info key.
            /// </summary>
            public static string Celebration_Info_BlackIron
            {
                get { return Strings.Get("Celebration_Info_BlackIron"); }
            }
            
            public static string Celebration_Info_Dragonscale
            {
                get { return Strings.Get("Celebration_Info_Dragonscale"); }
            }
            
            public static string Celebration_Info_HardCurrency
            {
                get { return Strings.Get("Celebration_Info_HardCurrency"); }
            }
            
            public static string Celebration_Info_Levelup
            {
                get { return Strings.Get("Celebration_Info_Levelup"); }
            }
            
            public static string Celebration_Info_Potion
            {
                get { return Strings.Get("Celebration_Info_Potion"); }
            }
            
            public static string Celebration_Info_Relic
            {
                get { return Strings.Get("Celebration_Info_Relic"); }
            }
            
            public static string Celebration_Info_Titanite
            {
                get { return Strings.Get("Celebration_Info_Titanite"); }
            }
            
            /// <summary>
            /// Celebration_LevelUp, Celebration_Info_Levelup and Celebration_Title_Levelup are
            /// three distinct keys, and the first spells "Up" with a capital U. The literal's exact
            /// casing is what Get receives.
            /// </summary>
            public static string Celebration_LevelUp
            {
                get { return Strings.Get("Celebration_LevelUp"); }
            }
            
            /// <summary>
            /// The relic key order is spelled First, Second and Third rather than numbered, so
            /// these values cannot be reached by an index either.
            /// </summary>
            public static string Celebration_SubName_RelicKey_First
            {
                get { return Strings.Get("Celebration_SubName_RelicKey_First"); }
            }
            
            public static string Celebration_SubName_RelicKey_Second
            {
                get { return Strings.Get("Celebration_SubName_RelicKey_Second"); }
            }
            
            public static string Celebration_SubName_RelicKey_Third
            {
                get { return Strings.Get("Celebration_SubName_RelicKey_Third"); }
            }
            
            /// <summary>
            /// Nine Celebration_Title_ keys follow. The reward kind is fixed in each literal, so
            /// code that picks a title from a reward value must switch over these properties
            /// itself.
            /// </summary>
            public static string Celebration_Title_DailyChallenge
            {
                get { return Strings.Get("Celebration_Title_DailyChallenge"); }
            }
            
            public static string Celebration_Title_Gold
            {
                get { return Strings.Get("Celebration_Title_Gold"); }
            }
            
            public static string Celebration_Title_Levelup
            {
                get { return Strings.Get("Celebration_Title_Levelup"); }
            }
            
            public static string Celebration_Title_Material
            {
                get { return Strings.Get("Celebration_Title_Material"); }
            }
            
            public static string Celebration_Title_Mission
            {
                get { return Strings.Get("Celebration_Title_Mission"); }
            }
            
            public static string Celebration_Title_Potion
            {
                get { return Strings.Get("Celebration_Title_Potion"); }
            }
            
            public static string Celebration_Title_RelicChest
            {
                get { return Strings.Get("Celebration_Title_RelicChest"); }
            }
            
            public static string Celebration_Title_RelicKey
            {
                get { return Strings.Get("Celebration_Title_RelicKey"); }
            }
            
            public static string Celebration_Title_RelicReturned
            {
                get { return Strings.Get("Celebration_Title_RelicReturned"); }
            }
            
            /// <summary>
            /// CelebrationShardOreModule has no underscore after "Celebration", so it falls outside
            /// the Celebration_ prefix. The lookup is indifferent to that, since it matches the
            /// whole literal.
            /// </summary>
            public static string CelebrationShardOreModule_TapToOpen
            {
                get { return Strings.Get("CelebrationShardOreModule_TapToOpen"); }
            }
            
            /// <summary>
            /// GamePaused and TapToResume are two keys, both read independently each time they are
            /// accessed.
            /// </summary>
            public static string CombatPopup_GamePaused
            {
                get { return Strings.Get("CombatPopup_GamePaused"); }
            }
            
            public static string CombatPopup_TapToResume
            {
                get { return Strings.Get("CombatPopup_TapToResume"); }
            }
            
            /// <summary>
            /// Fourteen Daily... keys follow, counting DailyDay5RewardName. None take a parameter,
            /// so any remaining time or day value must be handled outside this lookup.
            /// </summary>
            public static string DailyAvailableNotification
            {
                get { return Strings.Get("DailyAvailableNotification"); }
            }
            
            public static string DailyConnecting
            {
                get { return Strings.Get("DailyConnecting"); }
            }
            
            public static string DailyNoConnection
            {
                get { return Strings.Get("DailyNoConnection"); }
            }
            
            public static string DailyNotificationSubtitle
            {
                get { return Strings.Get("DailyNotificationSubtitle"); }
            }
            
            public static string DailyObjective
            {
                get { return Strings.Get("DailyObjective"); }
            }
            
            /// <summary>
            /// DailyObjective has three state variants, _Expired, _Inactive and _Unavailable, each
            /// a separate key. Choosing one from a daily state happens in the code that reads them.
            /// </summary>
            public static string DailyObjective_Expired
            {
                get { return Strings.Get("DailyObjective_Expired"); }
            }
            
            public static string DailyObjective_Inactive
            {
                get { return Strings.Get("DailyObjective_Inactive"); }
            }
            
            public static string DailyObjective_Unavailable
            {
                get { return Strings.Get("DailyObjective_Unavailable"); }
            }
            
            public static string DailyRemainingTimePrefix
            {
                get { return Strings.Get("DailyRemainingTimePrefix"); }
            }
            
            /// <summary>
            /// This _inactive suffix is lower case, while DailyObjective_Inactive uses an
            /// upper-case I. Both literals are passed exactly as written.
            /// </summary>
            public static string DailyRemainingTimePrefix_inactive
            {
                get { return Strings.Get("DailyRemainingTimePrefix_inactive"); }
            }
            
            public static string DailyRewardTitle
            {
                get { return Strings.Get("DailyRewardTitle"); }
            }
            
            public static string DailySubtitle
            {
                get { return Strings.Get("DailySubtitle"); }
            }
            
            public static string DailyTitle
            {
                get { return Strings.Get("DailyTitle"); }
            }
            
            /// <summary>
            /// The day number 5 is fixed in the key and there is no parameter, so only day 5 has a
            /// reward-name key in this group.
            /// </summary>
            public static string DailyDay5RewardName
            {
                get { return Strings.Get("DailyDay5RewardName"); }
            }
            
            /// <summary>
            /// DungeonPopup keys mix casing after the underscore: leaveMessage, leaveButton and
            /// enterButton are lower case, while Title_Enter and Title_Leave are upper case.
            /// ExitDungeonPrompt is a further, unrelated key.
            /// </summary>
            public static string DungeonPopup_leaveMessage
            {
                get { return Strings.Get("DungeonPopup_leaveMessage"); }
            }
            
            public static string DungeonPopup_leaveButton
            {
                get { return Strings.Get("DungeonPopup_leaveButton"); }
            }
            
            public static string DungeonPopup_Title_Enter
            {
                get { return Strings.Get("DungeonPopup_Title_Enter"); }
            }
            
            public static string DungeonPopup_enterButton
            {
                get { return Strings.Get("DungeonPopup_enterButton"); }
            }
            
            public static string DungeonPopup_Title_Leave
            {
                get { return Strings.Get("DungeonPopup_Title_Leave"); }
            }
            
            public static string ExitDungeonPrompt
            {
                get { return Strings.Get("ExitDungeonPrompt"); }
            }
            
            /// <summary>
            /// FORGING is an all-capitals key, and ForgingCompleted is a separate key rather than
            /// one derived from it.
            /// </summary>
            public static string FORGING
            {
                get { return Strings.Get("FORGING"); }
            }
            
            public static string ForgingCompleted
            {
                get { return Strings.Get("ForgingCompleted"); }
            }
            
            public static string FrontScreen_TaptoPlay
            {
                get { return Strings.Get("FrontScreen_TaptoPlay"); }
            }
            
            /// <summary>
            /// GearUpgradeNotification_ and GearUpgradeAvailableNotification_ are parallel sets
            /// covering Armor, Helmet and Sword, plus Finished or Subtitle. The gear type is part
            /// of each literal, so there is no lookup by gear type; code that maps a gear value to
            /// text must switch over these properties.
            /// </summary>
            public static string GearUpgradeNotification_Armor
            {
                get { return Strings.Get("GearUpgradeNotification_Armor"); }
            }
            
            public static string GearUpgradeNotification_Finished
            {
                get { return Strings.Get("GearUpgradeNotification_Finished"); }
            }
            
            public static string GearUpgradeNotification_Helmet
            {
                get { return Strings.Get("GearUpgradeNotification_Helmet"); }
            }
            
            public static string GearUpgradeNotification_Sword
            {
                get { return Strings.Get("GearUpgradeNotification_Sword"); }
            }
            
            public static string GearUpgradeAvailableNotification_Sword
            {
                get { return Strings.Get("GearUpgradeAvailableNotification_Sword"); }
            }
            
            public static string GearUpgradeAvailableNotification_Helmet
            {
                get { return Strings.Get("GearUpgradeAvailableNotification_Helmet"); }
            }
            
            public static string GearUpgradeAvailableNotification_Armor
            {
                get { return Strings.Get("GearUpgradeAvailableNotification_Armor"); }
            }
            
            public static string GearUpgradeAvailableNotification_Subtitle
            {
                get { return Strings.Get("GearUpgradeAvailableNotification_Subtitle"); }
            }
            
            /// <summary>
            /// The gold confirmation popup has four keys of its own, including a Cancel that is
            /// separate from Button_Cancel.
            /// </summary>
            public static string GoldConfirmationPopup_Title
            {
                get { return Strings.Get("GoldConfirmationPopup_Title"); }
            }
            
            public static string GoldConfirmationPopup_Confirmation
            {
                get { return Strings.Get("GoldConfirmationPopup_Confirmation"); }
            }
            
            public static string GoldConfirmationPopup_Spend
            {
                get { return Strings.Get("GoldConfirmationPopup_Spend"); }
            }
            
            public static string GoldConfirmationPopup_Cancel
            {
                get { return Strings.Get("GoldConfirmationPopup_Cancel"); }
            }
            
            /// <summary>
            /// HealAfterDeathPopup has MainText1 and MainText2 as two separate keys. They are not
            /// one text split at run time.
            /// </summary>
            public static string HealAfterDeathPopup_ButtonLabel
            {
                get { return Strings.Get("HealAfterDeathPopup_ButtonLabel"); }
            }
            
            public static string HealAfterDeathPopup_MainText1
            {
                get { return Strings.Get("HealAfterDeathPopup_MainText1"); }
            }
            
            public static string HealAfterDeathPopup_MainText2
            {
                get { return Strings.Get("HealAfterDeathPopup_MainText2"); }
            }
            
            public static string HealAfterDeathPopup_TitleLabel
            {
                get { return Strings.Get("HealAfterDeathPopup_TitleLabel"); }
            }
            
            /// <summary>
            /// ImprovePotionPopup has three keys, each read on its own. UpgradeToLabel takes no
            /// value, so any target potion level cannot be passed into this lookup.
            /// </summary>
            public static string ImprovePotionPopup_ImproveButtonLabel
            {
                get { return Strings.Get("ImprovePotionPopup_ImproveButtonLabel"); }
            }
            
            public static string ImprovePotionPopup_Title
            {
                get { return Strings.Get("ImprovePotionPopup_Title"); }
            }
            
            public static string ImprovePotionPopup_UpgradeToLabel
            {
                get { return Strings.Get("ImprovePotionPopup_UpgradeToLabel"); }
            }
            
            /// <summary>
            /// The locked Daily entry in the journal has its own title/subtitle pair, separate from
            /// the JournalPopup_DailyTitle key.
            /// </summary>
            public static string JournalPopup_DailyLocked_Title
            {
                get { return Strings.Get("JournalPopup_DailyLocked_Title"); }
            }
            
            public static string JournalPopup_DailyLocked_Subtitle
            {
                get { return Strings.Get("JournalPopup_DailyLocked_Subtitle"); }
            }
            
            public static string JournalPopup_DailyTitle
            {
                get { return Strings.Get("JournalPopup_DailyTitle"); }
            }
            
            public static string JournalPopup_MainQuestTitle
            {
                get { return Strings.Get("JournalPopup_MainQuestTitle"); }
            }
            
            /// <summary>
            /// MissionsActive and MissionsActive_plural are two plain lookups, and this code holds
            /// no count. Choosing singular or plural for a given number, for example 1 versus 3
            /// active missions, is left to the caller. The same holds for the MissionsClaimable
            /// pair below.
            /// </summary>
            public static string JournalPopup_MissionsActive
            {
                get { return Strings.Get("JournalPopup_MissionsActive"); }
            }
            
            public static string JournalPopup_MissionsActive_plural
            {
                get { return Strings.Get("JournalPopup_MissionsActive_plural"); }
            }
            
            public static string JournalPopup_MissionsClaimable
            {
                get { return Strings.Get("JournalPopup_MissionsClaimable"); }
            }
            
            public static string JournalPopup_MissionsClaimable_plural
            {
                get { return Strings.Get("JournalPopup_MissionsClaimable_plural"); }
            }
            
            public static string JournalPopup_MissionsLocked
            {
                get { return Strings.Get("JournalPopup_MissionsLocked"); }
            }
            
            public static string JournalPopup_MissionsTitle
            {
                get { return Strings.Get("JournalPopup_MissionsTitle"); }
            }
            
            public static string JournalPopup_MoreLabel
            {
                get { return Strings.Get("JournalPopup_MoreLabel"); }
            }
            
            public static string JournalPopup_NoClaimableMissions
            {
                get { return Strings.Get("JournalPopup_NoClaimableMissions"); }
            }
            
            /// <summary>
            /// questLocked starts with a lower-case q, unlike the other JournalPopup keys. The
            /// literal must match its data entry exactly as written.
            /// </summary>
            public static string JournalPopup_questLocked
            {
                get { return Strings.Get("JournalPopup_questLocked"); }
            }
            
            public static string JournalPopup_RelicQuestHeader
            {
                get { return Strings.Get("JournalPopup_RelicQuestHeader"); }
            }
            
            public static string JournalPopup_Title
            {
                get { return Strings.Get("JournalPopup_Title"); }
            }
            
            /// <summary>
            /// LoadingScreen_Enter and LoadingScreen_Travel share the LoadingScreen_ prefix with
            /// the Tip keys but are declared in UI. Moving a property between groups does not
            /// change its key, because the key is only the literal.
            /// </summary>
            public static string LoadingScreen_Enter
            {
                get { return Strings.Get("LoadingScreen_Enter"); }
            }
            
            public static string LoadingScreen_Travel
            {
                get { return Strings.Get("LoadingScreen_Travel"); }
            }
            
            public static string MainQuestPopup_Return
            {
                get { return Strings.Get("MainQuestPopup_Return"); }
            }
            
            public static string MainQuestPopup_Reward
            {
                get { return Strings.Get("MainQuestPopup_Reward"); }
            }
            
            public static string MainQuestPopup_Title
            {
                get { return Strings.Get("MainQuestPopup_Title"); }
            }
            
            public static string MainQuestTitle
            {
                get { return Strings.Get("MainQuestTitle"); }
            }
            
            /// <summary>
            /// MaterialsNeededPopup repeats the singular/plural split with Title and Title_plural.
            /// Here too the count-based choice is not made by these properties.
            /// </summary>
            public static string MaterialsNeededPopup_BuyButtonLabel
            {
                get { return Strings.Get("MaterialsNeededPopup_BuyButtonLabel"); }
            }
            
            public static string MaterialsNeededPopup_SuggestedPackageLabel
            {
                get { return Strings.Get("MaterialsNeededPopup_SuggestedPackageLabel"); }
            }
            
            public static string MaterialsNeededPopup_Title
            {
                get { return Strings.Get("MaterialsNeededPopup_Title"); }
            }
            
            public static string MaterialsNeededPopup_Title_plural
            {
                get { return Strings.Get("MaterialsNeededPopup_Title_plural"); }
            }
            
            /// <summary>
            /// Nine MaterialUpgradeModule keys follow. requiredLabel starts with a lower-case r,
            /// and the GearCap title and subtitle form their own pair inside the module's keys.
            /// </summary>
            public static string MaterialUpgradeModule_ClaimButtonLabel
            {
                get { return Strings.Get("MaterialUpgradeModule_ClaimButtonLabel"); }
            }
            
            public static string MaterialUpgradeModule_FinishButtonLabel
            {
                get { return Strings.Get("MaterialUpgradeModule_FinishButtonLabel"); }
            }
            
            public static string MaterialUpgradeModule_FullyUpgraded
            {
                get { return Strings.Get("MaterialUpgradeModule_FullyUpgraded"); }
            }
            
            public static string MaterialUpgradeModule_requiredLabel
            {
                get { return Strings.Get("MaterialUpgradeModule_requiredLabel"); }
            }
            
            public static string MaterialUpgradeModule_UpgradeButtonLabel
            {
                get { return Strings.Get("MaterialUpgradeModule_UpgradeButtonLabel"); }
            }
            
            public static string MaterialUpgradeModule_UpgradeDisabled
            {
                get { return Strings.Get("MaterialUpgradeModule_UpgradeDisabled"); }
            }
            
            public static string MaterialUpgradeModule_WaitButtonLabel
            {
                get { return Strings.Get("MaterialUpgradeModule_WaitButtonLabel"); }
            }
            
            public static string MaterialUpgradeModule_GearCap_Title
            {
                get { return Strings.Get("MaterialUpgradeModule_GearCap_Title"); }
            }
            
            public static string MaterialUpgradeModule_GearCap_Subtitle
            {
                get { return Strings.Get("MaterialUpgradeModule_GearCap_Subtitle"); }
            }
            
            /// <summary>
            /// The Mission keys are independent lookups. ProgressLabel takes no progress value, so
            /// any numbers shown with it must be added outside this lookup.
            /// </summary>
            public static string MissionInfoModule_ProgressLabel
            {
                get { return Strings.Get("MissionInfoModule_ProgressLabel"); }
            }
            
            public static string MissionLocationEverywhere
            {
                get { return Strings.Get("MissionLocationEverywhere"); }
            }
            
            public static string MissionPopup_Title
            {
                get { return Strings.Get("MissionPopup_Title"); }
            }
            
            public static string MissionTitle
            {
                get { return Strings.Get("MissionTitle"); }
            }
            
            /// <summary>
            /// Notification_MainQuest_NewObjective is the last of the 107 UI properties in this
            /// declaration. Like every other getter here, it returns exactly what Strings.Get
            /// yields for its literal.
            /// </summary>
            public static string Notification_MainQuest_NewObjective
            {
                get { return Strings.Get("Notification_MainQuest_NewObjective"); }
            }
        }
    }
}
