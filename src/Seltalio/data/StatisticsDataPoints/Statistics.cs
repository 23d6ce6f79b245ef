/*
 * Defines a fixed catalogue of named statistics as static properties, grouped into sealed classes
 * nested in Statistics, with one class per category. Each getter calls
 * StatisticsStorage.instance.GetValue<T>(category, key), and each setter calls
 * StatisticsStorage.instance.StoreValue(category, key, value). In every property here the category
 * string equals the name of the enclosing nested class, and the key string equals the property
 * name. No value is held in these classes: all state lives in the storage object, which every
 * access reaches afresh. Callers write a value before an event and read it back later, for example
 * Statistics.Battle.stat_countPlayerHits.
 */
using UnityEngine;

namespace Seltalio.data.StatisticsDataPoints {
/// <summary>
/// Has no members of its own apart from the nested category classes, so it only serves as the
/// prefix in Statistics.Category.property.
/// </summary>
public sealed class Statistics {
    /// <summary>
    /// An instance gives access to nothing, because every property below is static and reached
    /// through the type name.
    /// </summary>
    public Statistics() {}
		
	/// <summary>
	/// The "Battle" category holds one fight's values. These are the result, per-direction counters
	/// for parries, missed timing and opponent hits over the directions L, TL, T, TR and R, damage
	/// and hit totals, resource use, gear and shard levels, opponent details and progress fields.
	/// </summary>
	public sealed class Battle {
	    public Battle() {}
	    
	    /// <summary>
	    /// Stored under this category as a bool, while RelicQuestEvent_Live stores a key with the
	    /// same name as a string, so a value cannot be copied between the two without converting
	    /// it.
	    /// </summary>
	    public static bool stat_Win { // 0 Lose, 1 Win
	    	get {
	    		// Each read calls the storage again and keeps no local copy, so two reads can
	    		// return different values if something stores in between.
	    		return StatisticsStorage.instance.GetValue<bool>("Battle", "stat_Win");
	    	}
	    	set {
	    		// A compound assignment such as stat_Win = !stat_Win runs this getter first and
	    		// then this setter, which makes two separate storage calls.
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_Win", value);
	    	}
	    }
	    
	    // Parry rates per direction
	    public static int stat_countParries_direction_L {
	    	// The five direction suffixes _L, _TL, _T, _TR and _R recur in the missed-timing and
	    	// opponent-hit groups below. Adding a direction means adding a property with a
	    	// matching key string to each group.
	    	get {
	    		// An increment such as stat_countParries_direction_L++ expands to a GetValue<int>
	    		// call followed by a StoreValue call. If 7 is stored, the setter receives 8.
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_countParries_direction_L");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_countParries_direction_L", value);
	    	}
	    }
	    /// <summary>
	    /// Top-left parries. The key differs from its siblings only by the _TL suffix.
	    /// </summary>
	    public static int stat_countParries_direction_TL {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_countParries_direction_TL");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_countParries_direction_TL", value);
	    	}
	    }
	    /// <summary>
	    /// Top parries, stored under the _T key.
	    /// </summary>
	    public static int stat_countParries_direction_T {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_countParries_direction_T");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_countParries_direction_T", value);
	    	}
	    }
	    /// <summary>
	    /// Top-right parries, stored under the _TR key.
	    /// </summary>
	    public static int stat_countParries_direction_TR {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_countParries_direction_TR");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_countParries_direction_TR", value);
	    	}
	    }
	    /// <summary>
	    /// Right-side parries, stored under the _R key.
	    /// </summary>
	    public static int stat_countParries_direction_R {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_countParries_direction_R");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_countParries_direction_R", value);
	    	}
	    }
	    
	    // Damage taken
	    public static float stat_sumDamageTaken {
	    	// Held as a float, so fractional damage is kept: adding 12.5 to a stored 30 stores
	    	// 42.5. Above 16,777,216 a float can no longer represent every whole number, so adding
	    	// 1 at that size is lost.
	    	get {
	    		return StatisticsStorage.instance.GetValue<float>("Battle", "stat_sumDamageTaken");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_sumDamageTaken", value);
	    	}
	    }
		
		/// <summary>
		/// Stored under its own key. Nothing here keeps it equal to the sum of the five
		/// stat_countOpponentHits_direction_* counters, which callers update separately.
		/// </summary>
		public static int stat_countOpponentHits { // Counting every hit independently of direction
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_countOpponentHits");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_countOpponentHits", value);
	    	}
	    }
	    
	    // Damage dealt
		
		public static int stat_countPlayerHits {
	    	// Counts the player's hits as an int. It is not linked to stat_sumDamageDealt below,
	    	// so each must be written on its own.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_countPlayerHits");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_countPlayerHits", value);
	    	}
	    }
	    
	    /// <summary>
	    /// A float total, updated by read-then-store like the damage-taken sum. For example, 40.0
	    /// plus a 7.5 hit stores 47.5.
	    /// </summary>
	    public static float stat_sumDamageDealt {
	    	get {
	    		return StatisticsStorage.instance.GetValue<float>("Battle", "stat_sumDamageDealt");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_sumDamageDealt", value);
	    	}
	    }
	    
	    /// <summary>
	    /// Used potions are counted here. The number still available is a separate key just below.
	    /// </summary>
	    public static int stat_countPotionsUsed {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_countPotionsUsed");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_countPotionsUsed", value);
	    	}
	    }
	    /// <summary>
	    /// An int count read and written independently of stat_countPotionsUsed. No code here
	    /// checks that the two add up to anything.
	    /// </summary>
	    public static int stat_countPotionsAvailable { // Number of potions available relative to maximum (including upgrades)
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_countPotionsAvailable");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_countPotionsAvailable", value);
	    	}
	    }
	    /// <summary>
	    /// An int count of wrath uses in this category. RelicQuestEvent_Live has its own
	    /// stat_wrathUsed with a separate category string.
	    /// </summary>
	    public static int stat_wrathUsed {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_wrathUsed");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_wrathUsed", value);
	    	}
	    }
	    /// <summary>
	    /// Kept separately from stat_wrathUsed. Like the potion pair, nothing here relates the two
	    /// values.
	    /// </summary>
	    public static int stat_wrathAvailable { // Number of wraths available relative to maximum (including upgrades)
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_wrathAvailable");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_wrathAvailable", value);
	    	}
	    }
	    /// <summary>
	    /// Stored as an int, while stat_gameclockStartofBattle is a float. A caller assigning a
	    /// float length must cast, and the cast truncates toward zero, so 95.8f becomes 95.
	    /// </summary>
	    public static int stat_battleLength {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_battleLength");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_battleLength", value);
	    	}
	    }
	    /// <summary>
	    /// The same key name appears in the Battle, EarnRate, RelicQuest, Potions and CurrencySink
	    /// categories. Each setter passes its own category string, so writing this one does not
	    /// touch the others.
	    /// </summary>
	    public static string stat_playerID {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("Battle", "stat_playerID");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_playerID", value);
	    	}
	    }
	    /// <summary>
	    /// The key text "stat_gameclockStartofBattle" is spelled and cased differently from the
	    /// stat_gameClock keys of other categories. Renaming this property leaves the key
	    /// unchanged; only editing the string literal changes which stored entry is used.
	    /// </summary>
	    public static float stat_gameclockStartofBattle {
	    	get {
	    		return StatisticsStorage.instance.GetValue<float>("Battle", "stat_gameclockStartofBattle");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_gameclockStartofBattle", value);
	    	}
	    }
	    /// <summary>
	    /// A bool flag stored under the "Battle" category.
	    /// </summary>
	    public static bool stat_activeCorruption {
	    	get {
	    		return StatisticsStorage.instance.GetValue<bool>("Battle", "stat_activeCorruption");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_activeCorruption", value);
	    	}
	    }
	    /// <summary>
	    /// A float here and in CurrencySink, but an int in RelicQuestEvent_Live and
	    /// InAppPurchaseEvent_Live, so copying between them needs a cast. For example, (int)0.87f
	    /// gives 0.
	    /// </summary>
	    public static float stat_gameProgress {
	    	get {
	    		return StatisticsStorage.instance.GetValue<float>("Battle", "stat_gameProgress");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_gameProgress", value);
	    	}
	    }
	    /// <summary>
	    /// Opponent details start here. Type, unique id, tribe and name are strings, and only the
	    /// level is an int.
	    /// </summary>
	    public static string stat_opponentType {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("Battle", "stat_opponentType");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_opponentType", value);
	    	}
	    }
	    /// <summary>
	    /// A string id for the opponent, stored as given with no format applied here.
	    /// </summary>
	    public static string stat_opponentUniqueId {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("Battle", "stat_opponentUniqueId");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_opponentUniqueId", value);
	    	}
	    }
	    /// <summary>
	    /// The tribe is kept as free text under its own key.
	    /// </summary>
	    public static string stat_opponentTribe {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("Battle", "stat_opponentTribe");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_opponentTribe", value);
	    	}
	    }
	    /// <summary>
	    /// The one numeric opponent field, stored as an int.
	    /// </summary>
	    public static int stat_opponentLevel {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_opponentLevel");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_opponentLevel", value);
	    	}
	    }
	    /// <summary>
	    /// A string rather than a bool, so whatever text the caller assigns is stored unchanged.
	    /// </summary>
	    public static string stat_opponentNamed {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("Battle", "stat_opponentNamed");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_opponentNamed", value);
	    	}
	    }
	    
	    /// <summary>
	    /// Gear levels are ints here. RelicQuestEvent_Live, SessionEvent_Live and
	    /// InAppPurchaseEvent_Live instead carry gear as the string stat_LastGearLevel.
	    /// </summary>
	    public static int stat_swordLevel {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_swordLevel");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_swordLevel", value);
	    	}
	    }
	    /// <summary>
	    /// The helmet level is an int under its own key.
	    /// </summary>
	    public static int stat_helmetLevel {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_helmetLevel");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_helmetLevel", value);
	    	}
	    }
	    /// <summary>
	    /// The armor level is an int under its own key.
	    /// </summary>
	    public static int stat_armorLevel {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_armorLevel");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_armorLevel", value);
	    	}
	    }
	    
	    // Max Health and start of battle value
	    public static float stat_playerStartHealth {
	    	// Stored only under "Battle". The Potions category keeps its own stat_PlayerHealth and
	    	// stat_playerMaxHealth, which are separate keys.
	    	get {
	    		return StatisticsStorage.instance.GetValue<float>("Battle", "stat_playerStartHealth");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_playerStartHealth", value);
	    	}
	    }
	    
	    /// <summary>
	    /// Shard slots 1 to 3 each have a string type here and an int level at stat_shardLevel1 to
	    /// 3. Slot n's type pairs with slot n's level only through the matching digit in the key.
	    /// </summary>
	    public static string stat_shardType1 {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("Battle", "stat_shardType1");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_shardType1", value);
	    	}
	    }
	    /// <summary>
	    /// Slot 2 type, paired by its digit with stat_shardLevel2.
	    /// </summary>
	    public static string stat_shardType2 {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("Battle", "stat_shardType2");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_shardType2", value);
	    	}
	    }
	    /// <summary>
	    /// Slot 3 type, paired by its digit with stat_shardLevel3.
	    /// </summary>
	    public static string stat_shardType3 {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("Battle", "stat_shardType3");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_shardType3", value);
	    	}
	    }
	    
	    /// <summary>
	    /// The level for the shard whose type is in stat_shardType1.
	    /// </summary>
	    public static int stat_shardLevel1 {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_shardLevel1");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_shardLevel1", value);
	    	}
	    }
	    /// <summary>
	    /// The level for the shard whose type is in stat_shardType2.
	    /// </summary>
	    public static int stat_shardLevel2 {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_shardLevel2");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_shardLevel2", value);
	    	}
	    }
	    /// <summary>
	    /// The level for the shard whose type is in stat_shardType3.
	    /// </summary>
	    public static int stat_shardLevel3 {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_shardLevel3");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_shardLevel3", value);
	    	}
	    }
	    /// <summary>
	    /// An int here. SessionEvent_Live and InAppPurchaseEvent_Live each hold a stat_playerLevel
	    /// under their own category.
	    /// </summary>
	    public static int stat_playerLevel {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_playerLevel");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_playerLevel", value);
	    	}
	    }
	    
	    /// <summary>
	    /// Starts a block of five progress fields: current skeleton, complete skeletons, current
	    /// body part, complete body parts and current quest. The same key names repeat in EarnRate,
	    /// RelicQuest, Potions and CurrencySink, each with a different category string.
	    /// </summary>
	    public static int stat_currentSkeleton { // Used on several events
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_currentSkeleton");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_currentSkeleton", value);
	    	}
	    }
	    /// <summary>
	    /// An int under "Battle", kept separately from the same-named keys in the other categories.
	    /// </summary>
	    public static int stat_completeSkeletons {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_completeSkeletons");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_completeSkeletons", value);
	    	}
	    }
	    /// <summary>
	    /// An int index under "Battle". No range is enforced here.
	    /// </summary>
	    public static int stat_currentBodyPart {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_currentBodyPart");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_currentBodyPart", value);
	    	}
	    }
	    /// <summary>
	    /// An int count under "Battle", updated independently of stat_currentBodyPart.
	    /// </summary>
	    public static int stat_completeBodyParts {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_completeBodyParts");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_completeBodyParts", value);
	    	}
	    }
	    /// <summary>
	    /// The quest is stored as a string. No check against any list of quests happens here.
	    /// </summary>
	    public static string stat_currentQuest {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("Battle", "stat_currentQuest");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_currentQuest", value);
	    	}
	    }
	    
	    /// <summary>
	    /// Missed-timing counters use the same five direction suffixes as the parry group above.
	    /// </summary>
	    public static int stat_countMissedTiming_direction_L {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_countMissedTiming_direction_L");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_countMissedTiming_direction_L", value);
	    	}
	    }
	    /// <summary>
	    /// Top-left missed timings, stored under the _TL key.
	    /// </summary>
	    public static int stat_countMissedTiming_direction_TL {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_countMissedTiming_direction_TL");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_countMissedTiming_direction_TL", value);
	    	}
	    }
	    /// <summary>
	    /// Top missed timings, stored under the _T key.
	    /// </summary>
	    public static int stat_countMissedTiming_direction_T {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_countMissedTiming_direction_T");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_countMissedTiming_direction_T", value);
	    	}
	    }
	    /// <summary>
	    /// Top-right missed timings, stored under the _TR key.
	    /// </summary>
	    public static int stat_countMissedTiming_direction_TR {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_countMissedTiming_direction_TR");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_countMissedTiming_direction_TR", value);
	    	}
	    }
	    /// <summary>
	    /// Right-side missed timings, stored under the _R key.
	    /// </summary>
	    public static int stat_countMissedTiming_direction_R {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_countMissedTiming_direction_R");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_countMissedTiming_direction_R", value);
	    	}
	    }
	    
	    /// <summary>
	    /// Per-direction opponent hits. Their sum is not written to stat_countOpponentHits by
	    /// anything here.
	    /// </summary>
	    public static int stat_countOpponentHits_direction_L {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_countOpponentHits_direction_L");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_countOpponentHits_direction_L", value);
	    	}
	    }
	    /// <summary>
	    /// Top-left opponent hits, stored under the _TL key.
	    /// </summary>
	    public static int stat_countOpponentHits_direction_TL {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_countOpponentHits_direction_TL");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_countOpponentHits_direction_TL", value);
	    	}
	    }
	    /// <summary>
	    /// Top opponent hits, stored under the _T key.
	    /// </summary>
	    public static int stat_countOpponentHits_direction_T {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_countOpponentHits_direction_T");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_countOpponentHits_direction_T", value);
	    	}
	    }
	    /// <summary>
	    /// Top-right opponent hits, stored under the _TR key.
	    /// </summary>
	    public static int stat_countOpponentHits_direction_TR {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_countOpponentHits_direction_TR");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_countOpponentHits_direction_TR", value);
	    	}
	    }
	    /// <summary>
	    /// Right-side opponent hits, stored under the _R key.
	    /// </summary>
	    public static int stat_countOpponentHits_direction_R {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Battle", "stat_countOpponentHits_direction_R");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_countOpponentHits_direction_R", value);
	    	}
	    }
	    
	    /// <summary>
	    /// A bool here but an int in RelicQuestEvent_Live, so a caller copying it there must map
	    /// true and false to numbers itself.
	    /// </summary>
	    public static bool stat_isBoss {
	    	get {
	    		return StatisticsStorage.instance.GetValue<bool>("Battle", "stat_isBoss");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_isBoss", value);
	    	}
	    }
		
		/// <summary>
		/// The region is a free-text string. TimeSpentInZoneEvent keeps per-zone times as separate
		/// float keys.
		/// </summary>
		public static string stat_currentRegion {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("Battle", "stat_currentRegion");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_currentRegion", value);
	    	}
	    }
	    /// <summary>
	    /// A bool flag under "Battle", set independently of stat_currentRegion.
	    /// </summary>
	    public static bool stat_isInDungeon {
	    	get {
	    		return StatisticsStorage.instance.GetValue<bool>("Battle", "stat_isInDungeon");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_isInDungeon", value);
	    	}
	    }
	    
	    /// <summary>
	    /// A string id stored as given. Nothing here generates or checks it.
	    /// </summary>
	    public static string stat_battleID {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("Battle", "stat_battleID");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Battle", "stat_battleID", value);
	    	}
	    }
	    
	}
		
		
	/// <summary>
	/// The "EarnRate" category counts gain sources and amounts. Key names combine a currency with a
	/// source, but not every pair exists. Destructible covers DragonScale, BlackIron and Titanite;
	/// Chest and BattleLoot add XP; Quest adds XP and HardCurrency; Shop adds
	/// HardCurrency_Shop_Pos; Levelup has HardCurrency only; ArenaFights has Titanite only.
	/// </summary>
	public sealed class EarnRate {
		public EarnRate() {}
	    
	    /// <summary>
	    /// A count of loot events, kept apart from the per-currency BattleLoot amounts below.
	    /// </summary>
	    public static int stat_countLoot {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_countLoot");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_countLoot", value);
	    	}
	    }
	    
	    /// <summary>
	    /// A count of chests. The amounts gained from chests are in the _Chest keys.
	    /// </summary>
	    public static int stat_countChest {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_countChest");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_countChest", value);
	    	}
	    }
	    /// <summary>
	    /// A count of quests. The amounts are in the _Quest keys.
	    /// </summary>
	    public static int stat_countQuest {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_countQuest");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_countQuest", value);
	    	}
	    }
	    /// <summary>
	    /// A count of shop events. The amounts are in the _Shop keys.
	    /// </summary>
	    public static int stat_countShops {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_countShops");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_countShops", value);
	    	}
	    }
	    /// <summary>
	    /// A count of destructibles. The amounts are in the _Destructible keys.
	    /// </summary>
	    public static int stat_countDestructible {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_countDestructible");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_countDestructible", value);
	    	}
	    }
	    
	    // Type 1 (Dragon scales)
	    public static int stat_DragonScale_Destructible {
	    	// The first of three Destructible amounts, which differ only in the currency prefix of
	    	// the key.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_DragonScale_Destructible");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_DragonScale_Destructible", value);
	    	}
	    }
	    // Type 2 (Black Iron)
	    public static int stat_BlackIron_Destructible {
	    	// The BlackIron amount from destructibles, stored as an int.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_BlackIron_Destructible");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_BlackIron_Destructible", value);
	    	}
	    }
	    // Type 3 (Tintanite)
	    public static int stat_Titanite_Destructible {
	    	// The Titanite amount from destructibles, stored as an int.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_Titanite_Destructible");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_Titanite_Destructible", value);
	    	}
	    }
	    
	    // Type 1 (Dragon scales)
	    public static int stat_DragonScale_Chest {
	    	// Chest amounts start here: three currencies plus XP.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_DragonScale_Chest");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_DragonScale_Chest", value);
	    	}
	    }
	    // Type 2 (Black Iron)
	    public static int stat_BlackIron_Chest {
	    	// The BlackIron amount from chests, stored as an int.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_BlackIron_Chest");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_BlackIron_Chest", value);
	    	}
	    }
	    // Type 3 (Tintanite)
	    public static int stat_Titanite_Chest {
	    	// The Titanite amount from chests, stored as an int.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_Titanite_Chest");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_Titanite_Chest", value);
	    	}
	    }
	    /// <summary>
	    /// XP gained from chests, stored under its own key next to the currency amounts.
	    /// </summary>
	    public static int stat_XP_Chest {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_XP_Chest");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_XP_Chest", value);
	    	}
	    }
	    
	    // Type 1 (Dragon scales)
	    public static int stat_DragonScale_Quest {
	    	// Quest amounts start here: three currencies plus hard currency and XP.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_DragonScale_Quest");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_DragonScale_Quest", value);
	    	}
	    }
	    // Type 2 (Black Iron)
	    public static int stat_BlackIron_Quest {
	    	// The BlackIron amount from quests, stored as an int.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_BlackIron_Quest");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_BlackIron_Quest", value);
	    	}
	    }
	    // Type 3 (Tintanite)
	    public static int stat_Titanite_Quest {
	    	// The Titanite amount from quests, stored as an int.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_Titanite_Quest");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_Titanite_Quest", value);
	    	}
	    }
	    /// <summary>
	    /// Hard currency from quests. The shop and level-up hard-currency amounts use different
	    /// keys.
	    /// </summary>
	    public static int stat_HardCurrency_Quest {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_HardCurrency_Quest");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_HardCurrency_Quest", value);
	    	}
	    }
	    /// <summary>
	    /// XP gained from quests, stored as an int.
	    /// </summary>
	    public static int stat_XP_Quest {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_XP_Quest");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_XP_Quest", value);
	    	}
	    }
	    
	    // Type 1 (Dragon scales)
	    public static int stat_DragonScale_BattleLoot {
	    	// Battle loot amounts start here: three currencies plus XP.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_DragonScale_BattleLoot");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_DragonScale_BattleLoot", value);
	    	}
	    }
	    // Type 2 (Black Iron)
	    public static int stat_BlackIron_BattleLoot {
	    	// The BlackIron amount from battle loot, stored as an int.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_BlackIron_BattleLoot");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_BlackIron_BattleLoot", value);
	    	}
	    }
	    // Type 3 (Tintanite)
	    public static int stat_Titanite_BattleLoot {
	    	// The Titanite amount from battle loot, stored as an int.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_Titanite_BattleLoot");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_Titanite_BattleLoot", value);
	    	}
	    }
	    /// <summary>
	    /// XP gained from battle loot, stored as an int.
	    /// </summary>
	    public static int stat_XP_BattleLoot {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_XP_BattleLoot");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_XP_BattleLoot", value);
	    	}
	    }
	    
	    // Type 1 (Dragon scales)
	    public static int stat_DragonScale_Shop {
	    	// Shop amounts start here: three currencies plus hard currency.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_DragonScale_Shop");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_DragonScale_Shop", value);
	    	}
	    }
	    // Type 2 (Black Iron)
	    public static int stat_BlackIron_Shop {
	    	// The BlackIron amount from shops, stored as an int.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_BlackIron_Shop");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_BlackIron_Shop", value);
	    	}
	    }
	    // Type 3 (Tintanite)
	    public static int stat_Titanite_Shop {
	    	// The Titanite amount from shops, stored as an int.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_Titanite_Shop");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_Titanite_Shop", value);
	    	}
	    }
	    /// <summary>
	    /// This key alone ends in "_Pos". A key built as "stat_HardCurrency_Shop" would not name
	    /// this entry.
	    /// </summary>
	    public static int stat_HardCurrency_Shop_Pos {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_HardCurrency_Shop_Pos");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_HardCurrency_Shop_Pos", value);
	    	}
	    }
	    
	    // Used by most events
	    public static int stat_currentSkeleton {
	    	// Stored under "EarnRate", so it is a separate entry from Battle.stat_currentSkeleton
	    	// even though the key text is the same.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_currentSkeleton");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_currentSkeleton", value);
	    	}
	    }
	    /// <summary>
	    /// Same key text as in other categories, but stored under "EarnRate".
	    /// </summary>
	    public static int stat_completeSkeletons {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_completeSkeletons");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_completeSkeletons", value);
	    	}
	    }
	    /// <summary>
	    /// Same key text as in other categories, but stored under "EarnRate".
	    /// </summary>
	    public static int stat_currentBodyPart {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_currentBodyPart");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_currentBodyPart", value);
	    	}
	    }
	    /// <summary>
	    /// Same key text as in other categories, but stored under "EarnRate".
	    /// </summary>
	    public static int stat_completeBodyParts {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_completeBodyParts");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_completeBodyParts", value);
	    	}
	    }
	    /// <summary>
	    /// The quest as a string under "EarnRate".
	    /// </summary>
	    public static string stat_currentQuest {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("EarnRate", "stat_currentQuest");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_currentQuest", value);
	    	}
	    }
	    /// <summary>
	    /// Game clock time as a float, kept separately from the Potions, CurrencySink and
	    /// InAppPurchaseEvent_Live clocks.
	    /// </summary>
	    public static float stat_gameClock {
	    	get {
	    		return StatisticsStorage.instance.GetValue<float>("EarnRate", "stat_gameClock");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_gameClock", value);
	    	}
	    }
	    /// <summary>
	    /// The player id under the "EarnRate" category.
	    /// </summary>
	    public static string stat_playerID {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("EarnRate", "stat_playerID");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_playerID", value);
	    	}
	    }
	    
		// New from 8.3
	    // HC from levelup
	    public static int stat_HardCurrency_Levelup {
	    	// Hard currency from level-ups. It sits next to stat_countLevelups, but nothing here
	    	// ties the amount to the count.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_HardCurrency_Levelup");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_HardCurrency_Levelup", value);
	    	}
	    }
	    
	    // Level up count
	    public static int stat_countLevelups {
	    	// RelicQuestEvent_Live keeps a stat_countLevelups of its own under a different
	    	// category string.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_countLevelups");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_countLevelups", value);
	    	}
	    }
	    
	    // New from 9.7
	    // Arena fights
	    public static int stat_countArenaFights {
	    	// The arena fight count. Its only matching amount key in this category is
	    	// stat_Titanite_ArenaFights.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_countArenaFights");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_countArenaFights", value);
	    	}
	    }
	    /// <summary>
	    /// Titanite from arena fights. No other currency has an ArenaFights key.
	    /// </summary>
	    public static int stat_Titanite_ArenaFights {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("EarnRate", "stat_Titanite_ArenaFights");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("EarnRate", "stat_Titanite_ArenaFights", value);
	    	}
	    }
	}
		
	// Relic Quests. Started as a copy of Objective_06 but divided according to strategy,
	// to avoid the issues we ran into at the start where it would submit both
	// the Objective_06 and any Relic stats.
    public sealed class RelicQuest {
		/// <summary>
		/// Like the other categories, this class has an empty constructor and static members only,
		/// under the category string "RelicQuest".
		/// </summary>
		public RelicQuest() {}
	
	    /// <summary>
	    /// The five progress fields repeat here under "RelicQuest", separate from the same names in
	    /// Battle and EarnRate.
	    /// </summary>
	    public static int stat_currentSkeleton {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuest", "stat_currentSkeleton");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuest", "stat_currentSkeleton", value);
	    	}
	    }
	    /// <summary>
	    /// The completed-skeleton count under "RelicQuest".
	    /// </summary>
	    public static int stat_completeSkeletons {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuest", "stat_completeSkeletons");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuest", "stat_completeSkeletons", value);
	    	}
	    }
	    /// <summary>
	    /// The current body part under "RelicQuest".
	    /// </summary>
	    public static int stat_currentBodyPart {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuest", "stat_currentBodyPart");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuest", "stat_currentBodyPart", value);
	    	}
	    }
	    /// <summary>
	    /// The completed-body-part count under "RelicQuest".
	    /// </summary>
	    public static int stat_completeBodyParts {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuest", "stat_completeBodyParts");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuest", "stat_completeBodyParts", value);
	    	}
	    }
	    /// <summary>
	    /// The quest string under "RelicQuest".
	    /// </summary>
	    public static string stat_currentQuest {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("RelicQuest", "stat_currentQuest");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuest", "stat_currentQuest", value);
	    	}
	    }
	    
	    /// <summary>
	    /// Paired with stat_gameClock_endOfObjective. Both are floats in one category, so a caller
	    /// can subtract them: a start of 120.0 and an end of 305.5 give 185.5.
	    /// </summary>
	    public static float stat_gameClock_startOfObjective {
	    	get {
	    		return StatisticsStorage.instance.GetValue<float>("RelicQuest", "stat_gameClock_startOfObjective");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuest", "stat_gameClock_startOfObjective", value);
	    	}
	    }
	    
	    /// <summary>
	    /// The end of the objective on the game clock. RelicQuestEvent_Live has same-named clocks
	    /// under its own category.
	    /// </summary>
	    public static float stat_gameClock_endOfObjective {
	    	get {
	    		return StatisticsStorage.instance.GetValue<float>("RelicQuest", "stat_gameClock_endOfObjective");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuest", "stat_gameClock_endOfObjective", value);
	    	}
	    }
	    
	    /// <summary>
	    /// The player id under the "RelicQuest" category.
	    /// </summary>
	    public static string stat_playerID {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("RelicQuest", "stat_playerID");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuest", "stat_playerID", value);
	    	}
	    }
	    
	    // Type of this objective. Right now: "MountainQuest", "ForestQuest", "ArenaFights", etc
	    public static string stat_objectiveType {
	    	// Any string is stored. This code does not compare it against the objective types.
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("RelicQuest", "stat_objectiveType");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuest", "stat_objectiveType", value);
	    	}
	    }
	    
	    // If we're in a relic quest or not
	    public static bool stat_IsRelicQuest {
	    	// The key uses "Is" with a capital I, unlike stat_isBoss. The literal must keep this
	    	// exact text to keep naming the same stored entry.
	    	get {
	    		return StatisticsStorage.instance.GetValue<bool>("RelicQuest", "stat_IsRelicQuest");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuest", "stat_IsRelicQuest", value);
	    	}
	    }
	    
	    // The real time (system time) that the player last got a relic or region quest.
	    public static string stat_RealTimeClock_StartTime {
	    	// The time is stored as a string, so any conversion to or from a time value is left to
	    	// the caller. It pairs with stat_RealTimeClock_EndTime below.
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("RelicQuest", "stat_RealTimeClock_StartTime");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuest", "stat_RealTimeClock_StartTime", value);
	    	}
	    }
	    
	    /// <summary>
	    /// The end counterpart of the real-time start string, also stored as text.
	    /// </summary>
	    public static string stat_RealTimeClock_EndTime {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("RelicQuest", "stat_RealTimeClock_EndTime");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuest", "stat_RealTimeClock_EndTime", value);
	    	}
	    }
    }
	
	
	/// <summary>
	/// The "Potions" category holds context for potion use: combat flag, current and maximum
	/// health, clock, player id and the progress fields.
	/// </summary>
	public sealed class Potions {
		public Potions() {}
	    
	    /// <summary>
	    /// A bool flag stored under "Potions".
	    /// </summary>
	    public static bool stat_InCombat {
	    	get {
	    		return StatisticsStorage.instance.GetValue<bool>("Potions", "stat_InCombat");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Potions", "stat_InCombat", value);
	    	}
	    }
	    
	    /// <summary>
	    /// Current health as a float. With stat_playerMaxHealth a caller can form a fraction, for
	    /// example 45 / 180 = 0.25.
	    /// </summary>
	    public static float stat_PlayerHealth {
	    	get {
	    		return StatisticsStorage.instance.GetValue<float>("Potions", "stat_PlayerHealth");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Potions", "stat_PlayerHealth", value);
	    	}
	    }
	    
	    /// <summary>
	    /// The player id under the "Potions" category.
	    /// </summary>
	    public static string stat_playerID {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("Potions", "stat_playerID");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Potions", "stat_playerID", value);
	    	}
	    }
	    
	    /// <summary>
	    /// The progress block repeats here under the "Potions" category string.
	    /// </summary>
	    public static int stat_currentSkeleton {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Potions", "stat_currentSkeleton");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Potions", "stat_currentSkeleton", value);
	    	}
	    }
	    /// <summary>
	    /// The completed-skeleton count under "Potions".
	    /// </summary>
	    public static int stat_completeSkeletons {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Potions", "stat_completeSkeletons");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Potions", "stat_completeSkeletons", value);
	    	}
	    }
	    /// <summary>
	    /// The current body part under "Potions".
	    /// </summary>
	    public static int stat_currentBodyPart {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Potions", "stat_currentBodyPart");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Potions", "stat_currentBodyPart", value);
	    	}
	    }
	    /// <summary>
	    /// The completed-body-part count under "Potions".
	    /// </summary>
	    public static int stat_completeBodyParts {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("Potions", "stat_completeBodyParts");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Potions", "stat_completeBodyParts", value);
	    	}
	    }
	    /// <summary>
	    /// The quest string under "Potions".
	    /// </summary>
	    public static string stat_currentQuest {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("Potions", "stat_currentQuest");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Potions", "stat_currentQuest", value);
	    	}
	    }
	    /// <summary>
	    /// A float clock, separate from the other categories' stat_gameClock entries.
	    /// </summary>
	    public static float stat_gameClock {
	    	get {
	    		return StatisticsStorage.instance.GetValue<float>("Potions", "stat_gameClock");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Potions", "stat_gameClock", value);
	    	}
	    }
	    /// <summary>
	    /// Maximum health under "Potions". It is independent of Battle.stat_playerStartHealth.
	    /// </summary>
	    public static float stat_playerMaxHealth {
	    	get {
	    		return StatisticsStorage.instance.GetValue<float>("Potions", "stat_playerMaxHealth");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("Potions", "stat_playerMaxHealth", value);
	    	}
	    }	   
	}
		
	/// <summary>
	/// The "CurrencySink" category records amounts spent per currency, together with the progress
	/// fields and descriptive sink fields.
	/// </summary>
	public sealed class CurrencySink {
		public CurrencySink() {}
	    
	    // Type 1 (Dragon scales)
	    public static int stat_DragonScale_Spent {
	    	// The first of four spent amounts. RelicQuestEvent_Live has keys with the same names,
	    	// and writing here does not update them.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("CurrencySink", "stat_DragonScale_Spent");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("CurrencySink", "stat_DragonScale_Spent", value);
	    	}
	    }
	    // Type 2 (Black Iron)
	    public static int stat_BlackIron_Spent {
	    	// BlackIron spent, stored as an int.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("CurrencySink", "stat_BlackIron_Spent");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("CurrencySink", "stat_BlackIron_Spent", value);
	    	}
	    }
	    // Type 3 (Tintanite)
	    public static int stat_Titanite_Spent {
	    	// Titanite spent, stored as an int.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("CurrencySink", "stat_Titanite_Spent");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("CurrencySink", "stat_Titanite_Spent", value);
	    	}
	    }
	    /// <summary>
	    /// Hard currency spent, stored as an int.
	    /// </summary>
	    public static int stat_HardCurrency_Spent {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("CurrencySink", "stat_HardCurrency_Spent");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("CurrencySink", "stat_HardCurrency_Spent", value);
	    	}
	    }
	    
	    // Used by most events
	    public static int stat_currentSkeleton {
	    	// Separate from the same-named progress keys of the other categories because the
	    	// category string is "CurrencySink".
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("CurrencySink", "stat_currentSkeleton");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("CurrencySink", "stat_currentSkeleton", value);
	    	}
	    }
	    /// <summary>
	    /// The completed-skeleton count under "CurrencySink".
	    /// </summary>
	    public static int stat_completeSkeletons {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("CurrencySink", "stat_completeSkeletons");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("CurrencySink", "stat_completeSkeletons", value);
	    	}
	    }
	    /// <summary>
	    /// The current body part under "CurrencySink".
	    /// </summary>
	    public static int stat_currentBodyPart {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("CurrencySink", "stat_currentBodyPart");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("CurrencySink", "stat_currentBodyPart", value);
	    	}
	    }
	    /// <summary>
	    /// The completed-body-part count under "CurrencySink".
	    /// </summary>
	    public static int stat_completeBodyParts {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("CurrencySink", "stat_completeBodyParts");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("CurrencySink", "stat_completeBodyParts", value);
	    	}
	    }
	    /// <summary>
	    /// The quest string under "CurrencySink".
	    /// </summary>
	    public static string stat_currentQuest {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("CurrencySink", "stat_currentQuest");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("CurrencySink", "stat_currentQuest", value);
	    	}
	    }
	    /// <summary>
	    /// A float clock under "CurrencySink".
	    /// </summary>
	    public static float stat_gameClock {
	    	get {
	    		return StatisticsStorage.instance.GetValue<float>("CurrencySink", "stat_gameClock");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("CurrencySink", "stat_gameClock", value);
	    	}
	    }
	    /// <summary>
	    /// The player id under "CurrencySink".
	    /// </summary>
	    public static string stat_playerID {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("CurrencySink", "stat_playerID");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("CurrencySink", "stat_playerID", value);
	    	}
	    }
	    
	    // New
	    public static float stat_gameProgress {
	    	// Stored as a float, like Battle.stat_gameProgress.
	    	get {
	    		return StatisticsStorage.instance.GetValue<float>("CurrencySink", "stat_gameProgress");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("CurrencySink", "stat_gameProgress", value);
	    	}
	    }
	    
	    // New from 8.5
	    public static string stat_NameofSink {
	    	// Free text naming the sink, stored as given.
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("CurrencySink", "stat_NameofSink");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("CurrencySink", "stat_NameofSink", value);
	    	}
	    }
	    /// <summary>
	    /// The spend type is a string with no fixed set of values checked here.
	    /// </summary>
	    public static string stat_SpendType {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("CurrencySink", "stat_SpendType");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("CurrencySink", "stat_SpendType", value);
	    	}
	    }
	    /// <summary>
	    /// The item type is a string under "CurrencySink".
	    /// </summary>
	    public static string stat_ItemType {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("CurrencySink", "stat_ItemType");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("CurrencySink", "stat_ItemType", value);
	    	}
	    }
	    /// <summary>
	    /// The one numeric sink descriptor, stored as an int.
	    /// </summary>
	    public static int stat_NewItemLevel {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("CurrencySink", "stat_NewItemLevel");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("CurrencySink", "stat_NewItemLevel", value);
	    	}
	    }
	}
	
	/// <summary>
	/// The "RelicQuestEvent_Live" category mixes value types, and several counts are kept as
	/// strings. Many keys here lack the "stat_" prefix, so code that adds that prefix to a name
	/// would not match entries such as ParryRate or ChestsOpened.
	/// </summary>
	public sealed class RelicQuestEvent_Live {
		public RelicQuestEvent_Live() {}
		
		/// <summary>
		/// Held as a string. Adding 1 with += concatenates, so "4" becomes "41"; to count up, a
		/// caller parses, adds and stores the text, so "4" becomes 5 and is stored as "5".
		/// </summary>
		public static string stat_BattlesFought {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("RelicQuestEvent_Live", "stat_BattlesFought");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "stat_BattlesFought", value);
	    	}
	    }
		/// <summary>
		/// A string here, unlike the bool Battle.stat_Win, so the setter stores whatever text it is
		/// given.
		/// </summary>
		public static string stat_Win { // 0 Lose, 1 Win
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("RelicQuestEvent_Live", "stat_Win");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "stat_Win", value);
	    	}
	    }
		
		/// <summary>
		/// Held as an int here, while Battle.stat_isBoss is a bool.
		/// </summary>
		public static int stat_isBoss {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "stat_isBoss");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "stat_isBoss", value);
	    	}
	    }
		/// <summary>
		/// An int kept next to stat_isBoss. Nothing here relates the two values.
		/// </summary>
		public static int stat_isBossWon {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "stat_isBossWon");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "stat_isBossWon", value);
	    	}
	    }
		
		/// <summary>
		/// Gear level as a string. SessionEvent_Live and InAppPurchaseEvent_Live store the same key
		/// name under their own categories.
		/// </summary>
		public static string stat_LastGearLevel {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("RelicQuestEvent_Live", "stat_LastGearLevel");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "stat_LastGearLevel", value);
	    	}
	    }
	    /// <summary>
	    /// Shard index as a string, with same-named keys in two other categories.
	    /// </summary>
	    public static string stat_LastShardIndex {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("RelicQuestEvent_Live", "stat_LastShardIndex");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "stat_LastShardIndex", value);
	    	}
	    }
		
		/// <summary>
		/// A single string, while TimeSpentInZoneEvent holds per-zone floats.
		/// </summary>
		public static string stat_TimeSpentInArea {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("RelicQuestEvent_Live", "stat_TimeSpentInArea");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "stat_TimeSpentInArea", value);
	    	}
	    }
		
		/// <summary>
		/// An int here. Assigning a float progress value needs a cast that truncates, so 2.9f
		/// becomes 2.
		/// </summary>
		public static int stat_gameProgress {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "stat_gameProgress");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "stat_gameProgress", value);
	    	}
	    }
		/// <summary>
		/// Same name as in RelicQuest, but stored under "RelicQuestEvent_Live", so setting one
		/// leaves the other unchanged.
		/// </summary>
		public static float stat_gameClock_startOfObjective {
	    	get {
	    		return StatisticsStorage.instance.GetValue<float>("RelicQuestEvent_Live", "stat_gameClock_startOfObjective");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "stat_gameClock_startOfObjective", value);
	    	}
	    }
		/// <summary>
		/// The end clock for this category, a float.
		/// </summary>
		public static float stat_gameClock_endOfObjective {
	    	get {
	    		return StatisticsStorage.instance.GetValue<float>("RelicQuestEvent_Live", "stat_gameClock_endOfObjective");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "stat_gameClock_endOfObjective", value);
	    	}
	    }
		
		
		/// <summary>
		/// Despite its name, this is a string, so no arithmetic is done on it here.
		/// </summary>
		public static string ParryRate {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("RelicQuestEvent_Live", "ParryRate");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "ParryRate", value);
	    	}
	    }
		
		/// <summary>
		/// An int count. It is kept separately from CountPotionsUsed and from
		/// Battle.stat_countPotionsUsed.
		/// </summary>
		public static int CountPotionsHurried {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "CountPotionsHurried");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "CountPotionsHurried", value);
	    	}
	    }
		/// <summary>
		/// Stored under a key without the "stat_" prefix, unlike the Battle counterpart.
		/// </summary>
		public static int CountPotionsUsed {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "CountPotionsUsed");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "CountPotionsUsed", value);
	    	}
	    }
		
		/// <summary>
		/// The wrath count for this category, separate from Battle.stat_wrathUsed.
		/// </summary>
		public static int stat_wrathUsed {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "stat_wrathUsed");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "stat_wrathUsed", value);
	    	}
	    }
		
		/// <summary>
		/// A string, not an int like the other Count* properties here, so incrementing it takes a
		/// parse and a format step as with stat_BattlesFought.
		/// </summary>
		public static string CountAdvertsWatched {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("RelicQuestEvent_Live", "CountAdvertsWatched");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "CountAdvertsWatched", value);
	    	}
	    }
		/// <summary>
		/// A float health total gained from destructibles.
		/// </summary>
		public static float HealthFromDestructibles {
	    	get {
	    		return StatisticsStorage.instance.GetValue<float>("RelicQuestEvent_Live", "HealthFromDestructibles");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "HealthFromDestructibles", value);
	    	}
	    }
		/// <summary>
		/// An int count of chests opened under this category.
		/// </summary>
		public static int ChestsOpened {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "ChestsOpened");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "ChestsOpened", value);
	    	}
	    }
		/// <summary>
		/// An int count of destructibles destroyed under this category.
		/// </summary>
		public static int DestructiblesDestroyed {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "DestructiblesDestroyed");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "DestructiblesDestroyed", value);
	    	}
	    }
		
		// Level up count
	    public static int stat_countLevelups {
	    	// Distinct from EarnRate.stat_countLevelups because the category argument differs.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "stat_countLevelups");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "stat_countLevelups", value);
	    	}
	    }
		
		/// <summary>
		/// The key is spelled "Blackiron" with a lowercase i, unlike the "BlackIron" keys in
		/// EarnRate and CurrencySink.
		/// </summary>
		public static int BlackironGained {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "BlackironGained");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "BlackironGained", value);
	    	}
	    }
		/// <summary>
		/// The key is spelled "Dragonscale" with a lowercase s, unlike "DragonScale" elsewhere.
		/// </summary>
		public static int DragonscaleGained {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "DragonscaleGained");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "DragonscaleGained", value);
	    	}
	    }
		/// <summary>
		/// Titanite gained, stored as an int.
		/// </summary>
		public static int TitaniteGained {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "TitaniteGained");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "TitaniteGained", value);
	    	}
	    }
		/// <summary>
		/// Hard currency gained, stored as an int.
		/// </summary>
		public static int HardCurrencyGained {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "HardCurrencyGained");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "HardCurrencyGained", value);
	    	}
	    }
		/// <summary>
		/// XP gained, stored as an int.
		/// </summary>
		public static int XPGained {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "XPGained");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "XPGained", value);
	    	}
	    }
		
		// New 'spent' main currencies for GDK - Progression Funnel Event
	    // Type 2 (Black Iron)
	    public static int stat_BlackIron_Spent {
	    	// Same key names as the CurrencySink spent amounts. Callers update each category
	    	// separately, because nothing here copies between them.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "stat_BlackIron_Spent");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "stat_BlackIron_Spent", value);
	    	}
	    }
	    // Type 1 (Dragon scales)
	    public static int stat_DragonScale_Spent {
	    	// DragonScale spent, stored under this category.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "stat_DragonScale_Spent");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "stat_DragonScale_Spent", value);
	    	}
	    }
	    
	    // Type 3 (Tintanite)
	    public static int stat_Titanite_Spent {
	    	// Titanite spent, stored under this category.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "stat_Titanite_Spent");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "stat_Titanite_Spent", value);
	    	}
	    }
	    /// <summary>
	    /// Hard currency spent, stored under this category.
	    /// </summary>
	    public static int stat_HardCurrency_Spent {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "stat_HardCurrency_Spent");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "stat_HardCurrency_Spent", value);
	    	}
	    }
		
		/// <summary>
		/// Inside this class the simple name MissionsCompleted refers to this string property and
		/// hides the nested class, which must be written Statistics.MissionsCompleted here.
		/// </summary>
		public static string MissionsCompleted {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("RelicQuestEvent_Live", "MissionsCompleted");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "MissionsCompleted", value);
	    	}
	    }
		
		// Damage taken
	    public static float stat_sumDamageTaken {
	    	// A float damage total for this category, kept separately from
	    	// Battle.stat_sumDamageTaken.
	    	get {
	    		return StatisticsStorage.instance.GetValue<float>("RelicQuestEvent_Live", "stat_sumDamageTaken");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "stat_sumDamageTaken", value);
	    	}
	    }
		
		/// <summary>
		/// An int count of teleports.
		/// </summary>
		public static int NumberOfTeleports {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "NumberOfTeleports");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "NumberOfTeleports", value);
	    	}
	    }
		
		/// <summary>
		/// The Count*Open ints that follow each count openings of one screen under their own key.
		/// </summary>
		public static int CountCodexOpen {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "CountCodexOpen");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "CountCodexOpen", value);
	    	}
	    }
		/// <summary>
		/// An int count under its own key.
		/// </summary>
		public static int CountShardEvolverOpen {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "CountShardEvolverOpen");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "CountShardEvolverOpen", value);
	    	}
	    }
		/// <summary>
		/// An int count under its own key.
		/// </summary>
		public static int CountShopOpen {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "CountShopOpen");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "CountShopOpen", value);
	    	}
	    }
		/// <summary>
		/// An int count under its own key.
		/// </summary>
		public static int CountPlayerStatsOpen {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "CountPlayerStatsOpen");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "CountPlayerStatsOpen", value);
	    	}
	    }
		/// <summary>
		/// An int count under its own key.
		/// </summary>
		public static int CountHelmetOpen {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "CountHelmetOpen");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "CountHelmetOpen", value);
	    	}
	    }
		/// <summary>
		/// An int count under its own key.
		/// </summary>
		public static int CountSwordOpen {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "CountSwordOpen");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "CountSwordOpen", value);
	    	}
	    }
		/// <summary>
		/// An int count under its own key.
		/// </summary>
		public static int CountArmorOpen {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "CountArmorOpen");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "CountArmorOpen", value);
	    	}
	    }
		/// <summary>
		/// An int count under its own key.
		/// </summary>
		public static int CountMapOpen {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "CountMapOpen");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "CountMapOpen", value);
	    	}
	    }
		/// <summary>
		/// An int count under its own key.
		/// </summary>
		public static int CountPotionOpen {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "CountPotionOpen");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "CountPotionOpen", value);
	    	}
	    }
		/// <summary>
		/// An int count under its own key.
		/// </summary>
		public static int CountRelicQuestsOpen {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "CountRelicQuestsOpen");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "CountRelicQuestsOpen", value);
	    	}
	    }
		/// <summary>
		/// An int count, separate from the string MissionsCompleted and from the per-difficulty
		/// counts in the MissionsCompleted class.
		/// </summary>
		public static int CountMissionsOpen {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "CountMissionsOpen");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "CountMissionsOpen", value);
	    	}
	    }
		/// <summary>
		/// The last screen counter in this category.
		/// </summary>
		public static int CountDailyOpen {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("RelicQuestEvent_Live", "CountDailyOpen");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("RelicQuestEvent_Live", "CountDailyOpen", value);
	    	}
	    }
	}
	
	/// <summary>
	/// The "SessionEvent_Live" category holds currency balances, session length, player level, gear
	/// and shard strings, and a first-start date.
	/// </summary>
	public sealed class SessionEvent_Live {
		public SessionEvent_Live() {}
		
		// Currency
		public static int BlackironAmount {
	    	// Balance keys use the same lowercase spelling as the Gained keys in
	    	// RelicQuestEvent_Live, but sit under a different category.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("SessionEvent_Live", "BlackironAmount");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("SessionEvent_Live", "BlackironAmount", value);
	    	}
	    }
		public static int DragonscaleAmount {
	    	// The Dragonscale balance, stored as an int.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("SessionEvent_Live", "DragonscaleAmount");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("SessionEvent_Live", "DragonscaleAmount", value);
	    	}
	    }
		public static int TitaniteAmount {
	    	// The Titanite balance, stored as an int.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("SessionEvent_Live", "TitaniteAmount");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("SessionEvent_Live", "TitaniteAmount", value);
	    	}
	    }
		public static int HardCurrencyAmount {
	    	// The hard currency balance, stored as an int.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("SessionEvent_Live", "HardCurrencyAmount");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("SessionEvent_Live", "HardCurrencyAmount", value);
	    	}
	    }
		public static float stat_CurrentSessionLength {
	    	// A float. InAppPurchaseEvent_Live stores a key of the same name separately.
	    	get {
	    		return StatisticsStorage.instance.GetValue<float>("SessionEvent_Live", "stat_CurrentSessionLength");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("SessionEvent_Live", "stat_CurrentSessionLength", value);
	    	}
	    }
		public static int stat_playerLevel {
	    	// The player level under this category.
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("SessionEvent_Live", "stat_playerLevel");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("SessionEvent_Live", "stat_playerLevel", value);
	    	}
	    }
		
		// GearLevel
		public static string stat_LastGearLevel {
	    	// The same key text as in RelicQuestEvent_Live and InAppPurchaseEvent_Live, stored
	    	// under "SessionEvent_Live".
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("SessionEvent_Live", "stat_LastGearLevel");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("SessionEvent_Live", "stat_LastGearLevel", value);
	    	}
	    }
	    public static string stat_LastShardIndex {
	    	// The shard index string for this category.
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("SessionEvent_Live", "stat_LastShardIndex");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("SessionEvent_Live", "stat_LastShardIndex", value);
	    	}
	    }
		
		// Engagement
		public static string firstStartGameDate {
	    	// The date is stored as a string in whatever format the caller supplies. This code
	    	// does no parsing.
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("SessionEvent_Live", "firstStartGameDate");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("SessionEvent_Live", "firstStartGameDate", value);
	    	}
	    }
	}
	
	/// <summary>
	/// The "InAppPurchaseEvent_Live" category records the product and cost as strings, plus
	/// progress, level, session length, gear, clock and a connection flag.
	/// </summary>
	public sealed class InAppPurchaseEvent_Live {
		public InAppPurchaseEvent_Live() {}
		
		/// <summary>
		/// The product is recorded as a string.
		/// </summary>
		public static string stat_ProductBought {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("InAppPurchaseEvent_Live", "stat_ProductBought");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("InAppPurchaseEvent_Live", "stat_ProductBought", value);
	    	}
	    }
		/// <summary>
		/// A string, so no numeric comparison or sum is possible without parsing first.
		/// </summary>
		public static string stat_CostOfProduct {
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("InAppPurchaseEvent_Live", "stat_CostOfProduct");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("InAppPurchaseEvent_Live", "stat_CostOfProduct", value);
	    	}
	    }
		/// <summary>
		/// An int, like RelicQuestEvent_Live.stat_gameProgress.
		/// </summary>
		public static int stat_gameProgress {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("InAppPurchaseEvent_Live", "stat_gameProgress");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("InAppPurchaseEvent_Live", "stat_gameProgress", value);
	    	}
	    }
		/// <summary>
		/// The player level under this category.
		/// </summary>
		public static int stat_playerLevel {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("InAppPurchaseEvent_Live", "stat_playerLevel");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("InAppPurchaseEvent_Live", "stat_playerLevel", value);
	    	}
	    }
		public static float stat_CurrentSessionLength {
	    	// A float session length under this category.
	    	get {
	    		return StatisticsStorage.instance.GetValue<float>("InAppPurchaseEvent_Live", "stat_CurrentSessionLength");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("InAppPurchaseEvent_Live", "stat_CurrentSessionLength", value);
	    	}
	    }
		
		// GearLevel
		public static string stat_LastGearLevel {
	    	// The gear level string under this category.
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("InAppPurchaseEvent_Live", "stat_LastGearLevel");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("InAppPurchaseEvent_Live", "stat_LastGearLevel", value);
	    	}
	    }
	    public static string stat_LastShardIndex {
	    	// The shard index string under this category.
	    	get {
	    		return StatisticsStorage.instance.GetValue<string>("InAppPurchaseEvent_Live", "stat_LastShardIndex");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("InAppPurchaseEvent_Live", "stat_LastShardIndex", value);
	    	}
	    }
		public static float stat_gameClock {
	    	// A float clock under this category.
	    	get {
	    		return StatisticsStorage.instance.GetValue<float>("InAppPurchaseEvent_Live", "stat_gameClock");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("InAppPurchaseEvent_Live", "stat_gameClock", value);
	    	}
	    }
		// Facebook Event
		public static bool FacebookConnected {
	    	// Despite the preceding label, this bool is stored under the "InAppPurchaseEvent_Live"
	    	// category string.
	    	get {
	    		return StatisticsStorage.instance.GetValue<bool>("InAppPurchaseEvent_Live", "FacebookConnected");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("InAppPurchaseEvent_Live", "FacebookConnected", value);
	    	}
	    }
	}
	
	/// <summary>
	/// The "TimeSpentInZoneEvent" category holds six float totals, one per zone. Accumulating is
	/// read-then-store: a stored 60.0 plus 2.5 becomes 62.5.
	/// </summary>
	public sealed class TimeSpentInZoneEvent {
		public TimeSpentInZoneEvent() {}
		
		/// <summary>
		/// Each zone has its own key, and no combined total is stored.
		/// </summary>
		public static float stat_mountain {
	    	get {
	    		return StatisticsStorage.instance.GetValue<float>("TimeSpentInZoneEvent", "stat_mountain");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("TimeSpentInZoneEvent", "stat_mountain", value);
	    	}
	    }
		/// <summary>
		/// The forest total as a float.
		/// </summary>
		public static float stat_forest {
	    	get {
	    		return StatisticsStorage.instance.GetValue<float>("TimeSpentInZoneEvent", "stat_forest");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("TimeSpentInZoneEvent", "stat_forest", value);
	    	}
	    }
		/// <summary>
		/// The outer sanctum total, kept apart from the inner sanctum key below.
		/// </summary>
		public static float stat_outerSanctum {
	    	get {
	    		return StatisticsStorage.instance.GetValue<float>("TimeSpentInZoneEvent", "stat_outerSanctum");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("TimeSpentInZoneEvent", "stat_outerSanctum", value);
	    	}
	    }
		/// <summary>
		/// The inner sanctum total as a float.
		/// </summary>
		public static float stat_innerSanctum {
	    	get {
	    		return StatisticsStorage.instance.GetValue<float>("TimeSpentInZoneEvent", "stat_innerSanctum");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("TimeSpentInZoneEvent", "stat_innerSanctum", value);
	    	}
	    }
		/// <summary>
		/// A float total. Battle.stat_isInDungeon is an unrelated bool under another category.
		/// </summary>
		public static float stat_dungeon {
	    	get {
	    		return StatisticsStorage.instance.GetValue<float>("TimeSpentInZoneEvent", "stat_dungeon");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("TimeSpentInZoneEvent", "stat_dungeon", value);
	    	}
	    }
		/// <summary>
		/// The last zone total in this category.
		/// </summary>
		public static float stat_swamp {
	    	get {
	    		return StatisticsStorage.instance.GetValue<float>("TimeSpentInZoneEvent", "stat_swamp");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("TimeSpentInZoneEvent", "stat_swamp", value);
	    	}
	    }
	}
	
	/// <summary>
	/// The "MissionsCompleted" category keeps int counts per difficulty. No total across
	/// difficulties is stored, so a caller sums them, for example 3 + 1 + 0 = 4.
	/// </summary>
	public sealed class MissionsCompleted {
		public MissionsCompleted() {}
		
		/// <summary>
		/// The easy count as an int.
		/// </summary>
		public static int stat_easy {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("MissionsCompleted", "stat_easy");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("MissionsCompleted", "stat_easy", value);
	    	}
	    }
		/// <summary>
		/// The hard count as an int.
		/// </summary>
		public static int stat_hard {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("MissionsCompleted", "stat_hard");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("MissionsCompleted", "stat_hard", value);
	    	}
	    }
		/// <summary>
		/// The epic count as an int.
		/// </summary>
		public static int stat_epic {
	    	get {
	    		return StatisticsStorage.instance.GetValue<int>("MissionsCompleted", "stat_epic");
	    	}
	    	set {
	    		StatisticsStorage.instance.StoreValue("MissionsCompleted", "stat_epic", value);
	    	}
	    }
	}
}
}
