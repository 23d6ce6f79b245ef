/*
 * Exposes localized interface text as static string properties. Each property passes a fixed
 * lookup key through the private Get helper to StringDB.Translate and returns the result
 * unchanged. Nothing is stored, so every read of a property triggers a fresh lookup and the text
 * reflects whatever StringDB answers at that moment. Top-level properties sit directly on Strings,
 * while the nested Demon and Gear classes group enemy names and per-level equipment names and
 * reach the same private helper through C# nested-type access. Strings and Gear are declared
 * partial, so further properties can live in other declarations of the same classes.
 */
namespace Seltalio.data.strings
{

	public static partial class Strings
	{
		/// <summary>
		/// This is the single path for every lookup in this class and its nested classes. It adds
		/// no caching, fallback, trimming or null handling of its own, so whatever
		/// StringDB.Translate returns for a key reaches the caller exactly as returned.
		/// </summary>
		private static string Get(string key) {
			// No property calls StringDB directly, so a change to how text is fetched, such as
			// adding a cache keyed by the key string, only has to be made here to affect every
			// property below.
			return StringDB.Translate(key);
		}
		/// <summary>
		/// The key literal here happens to match the property name, but the two are independent.
		/// Renaming the property BUTTON_CONFIRM keeps the key "BUTTON_CONFIRM", and editing the
		/// literal changes which StringDB entry is read without touching any caller.
		/// </summary>
		public static string BUTTON_CONFIRM {
			get {
				return Get("BUTTON_CONFIRM");
			}
		}
		/// <summary>
		/// Key casing is mixed across the class, for example Button_Get next to BUTTON_NO. The
		/// literal is passed exactly as written, so whether a differently cased key would match the
		/// same entry depends entirely on StringDB.
		/// </summary>
		public static string Button_Get {
			get {
				return Get("Button_Get");
			}
		}
		public static string BUTTON_NO {
			get {
				return Get("BUTTON_NO");
			}
		}
		/// <summary>
		/// BUTTON_YES and BUTTON_NO are separate lookups. A dialog that reads both performs two
		/// Translate calls every time it reads them, because neither value is kept between reads.
		/// </summary>
		public static string BUTTON_YES {
			get {
				return Get("BUTTON_YES");
			}
		}
		public static string BUY {
			get {
				return Get("BUY");
			}
		}
		/// <summary>
		/// CLAIM and CLAIM_REWARD are distinct keys, so StringDB can hold different text for each.
		/// Swapping one property for the other changes the displayed text whenever their entries
		/// differ.
		/// </summary>
		public static string CLAIM {
			get {
				return Get("CLAIM");
			}
		}
		public static string CLAIM_REWARD {
			get {
				return Get("CLAIM_REWARD");
			}
		}
		public static string COST_FREE {
			get {
				return Get("COST_FREE");
			}
		}
		/// <summary>
		/// Singular and plural currency names are separate keys, and this class does not choose
		/// between them. The caller decides whether to read CURRENCY_HARD_SINGULAR or this property
		/// for a given count, applying its own plural rule.
		/// </summary>
		public static string CURRENCY_HARD_PLURAL {
			get {
				return Get("CURRENCY_HARD_PLURAL");
			}
		}
		public static string CURRENCY_HARD_SINGULAR {
			get {
				return Get("CURRENCY_HARD_SINGULAR");
			}
		}
		public static string CURRENCY_SOFT_PLURAL {
			get {
				return Get("CURRENCY_SOFT_PLURAL");
			}
		}
		public static string CURRENCY_SOFT_SINGULAR {
			get {
				return Get("CURRENCY_SOFT_SINGULAR");
			}
		}
		/// <summary>
		/// Get performs no string.Format, so properties whose names end in AMOUNT or PROGRESS
		/// return the translated text unformatted. If the text carries a placeholder, filling it is
		/// left to the caller after the lookup.
		/// </summary>
		public static string DAILY_FLIP_AMOUNT {
			get {
				return Get("DAILY_FLIP_AMOUNT");
			}
		}
		/// <summary>
		/// DIFFICULTY_EASY and MISSION_DIFFICULTY_EASY further down are different keys with
		/// independent entries. Editing the text for one leaves the other unchanged.
		/// </summary>
		public static string DIFFICULTY_EASY {
			get {
				return Get("DIFFICULTY_EASY");
			}
		}
		public static string DIFFICULTY_EPIC {
			get {
				return Get("DIFFICULTY_EPIC");
			}
		}
		public static string DIFFICULTY_HARD {
			get {
				return Get("DIFFICULTY_HARD");
			}
		}
		public static string DONE {
			get {
				return Get("DONE");
			}
		}
		public static string DUST {
			get {
				return Get("DUST");
			}
		}
		/// <summary>
		/// Armor text is reached through several unrelated keys: EQUIPMENT_ARMOR_NAME,
		/// Stat_Armor_Name, TAB_ARMOR_TITLE and GEAR_UPGRADE_PREVIEW_ARMOR. Each is looked up on
		/// its own, so a wording change has to be made to each entry that should show it.
		/// </summary>
		public static string EQUIPMENT_ARMOR_NAME {
			get {
				return Get("EQUIPMENT_ARMOR_NAME");
			}
		}
		public static string EQUIPMENT_HELMET_NAME {
			get {
				return Get("EQUIPMENT_HELMET_NAME");
			}
		}
		public static string EQUIPMENT_STAT_ARMOR {
			get {
				return Get("EQUIPMENT_STAT_ARMOR");
			}
		}
		public static string EQUIPMENT_STAT_DAMAGE {
			get {
				return Get("EQUIPMENT_STAT_DAMAGE");
			}
		}
		public static string EQUIPMENT_WEAPON_NAME {
			get {
				return Get("EQUIPMENT_WEAPON_NAME");
			}
		}
		/// <summary>
		/// The forging properties are plain lookups like the rest. None of them takes forging state
		/// into account, so the same key always yields whatever StringDB currently holds for it.
		/// </summary>
		public static string FORGING_COMPLETE {
			get {
				return Get("FORGING_COMPLETE");
			}
		}
		public static string FORGING_PROGRESS {
			get {
				return Get("FORGING_PROGRESS");
			}
		}
		public static string FORGING_STAT_INCREASE {
			get {
				return Get("FORGING_STAT_INCREASE");
			}
		}
		/// <summary>
		/// Armor, helmet and sword each have a FINISHED, a FINISHED_Subtitle and a LEVEL key in
		/// this block. The _Subtitle suffix is part of the key itself, so the title and its
		/// subtitle are two independent lookups.
		/// </summary>
		public static string GEAR_UPGRADE_ARMOR_FINISHED {
			get {
				return Get("GEAR_UPGRADE_ARMOR_FINISHED");
			}
		}
		public static string GEAR_UPGRADE_ARMOR_FINISHED_Subtitle {
			get {
				return Get("GEAR_UPGRADE_ARMOR_FINISHED_Subtitle");
			}
		}
		public static string GEAR_UPGRADE_ARMOR_LEVEL {
			get {
				return Get("GEAR_UPGRADE_ARMOR_LEVEL");
			}
		}
		public static string GEAR_UPGRADE_HELMET_FINISHED {
			get {
				return Get("GEAR_UPGRADE_HELMET_FINISHED");
			}
		}
		public static string GEAR_UPGRADE_HELMET_FINISHED_Subtitle {
			get {
				return Get("GEAR_UPGRADE_HELMET_FINISHED_Subtitle");
			}
		}
		public static string GEAR_UPGRADE_HELMET_LEVEL {
			get {
				return Get("GEAR_UPGRADE_HELMET_LEVEL");
			}
		}
		public static string GEAR_UPGRADE_PREVIEW_ARMOR {
			get {
				return Get("GEAR_UPGRADE_PREVIEW_ARMOR");
			}
		}
		public static string GEAR_UPGRADE_PREVIEW_HELMET {
			get {
				return Get("GEAR_UPGRADE_PREVIEW_HELMET");
			}
		}
		public static string GEAR_UPGRADE_PREVIEW_SWORD {
			get {
				return Get("GEAR_UPGRADE_PREVIEW_SWORD");
			}
		}
		/// <summary>
		/// This key is shared rather than per item, unlike the three PREVIEW keys just above it, so
		/// its text is the same whichever gear type is being previewed.
		/// </summary>
		public static string GEAR_UPGRADE_PREVIEW_TO_LEVEL {
			get {
				return Get("GEAR_UPGRADE_PREVIEW_TO_LEVEL");
			}
		}
		public static string GEAR_UPGRADE_SWORD_FINISHED {
			get {
				return Get("GEAR_UPGRADE_SWORD_FINISHED");
			}
		}
		public static string GEAR_UPGRADE_SWORD_FINISHED_Subtitle {
			get {
				return Get("GEAR_UPGRADE_SWORD_FINISHED_Subtitle");
			}
		}
		public static string GEAR_UPGRADE_SWORD_LEVEL {
			get {
				return Get("GEAR_UPGRADE_SWORD_LEVEL");
			}
		}
		/// <summary>
		/// GET_CURRENCY_AMOUNT, HARD_CURRENCY_NAME and the CURRENCY_HARD keys above are all
		/// separate entries. This class does not derive one from another, so each has to be kept
		/// consistent in StringDB.
		/// </summary>
		public static string GET_CURRENCY_AMOUNT {
			get {
				return Get("GET_CURRENCY_AMOUNT");
			}
		}
		public static string HARD_CURRENCY_NAME {
			get {
				return Get("HARD_CURRENCY_NAME");
			}
		}
		/// <summary>
		/// HeroName, NemesisName and NpcName use the same lookup as any other text. A name change
		/// in the StringDB entry shows up on the next read without any change here.
		/// </summary>
		public static string HeroName {
			get {
				return Get("HeroName");
			}
		}
		public static string IMPROVE_POTION_TITLE {
			get {
				return Get("IMPROVE_POTION_TITLE");
			}
		}
		public static string IMPROVE_POTION_UPGRADE_TO {
			get {
				return Get("IMPROVE_POTION_UPGRADE_TO");
			}
		}
		public static string LEATHER {
			get {
				return Get("LEATHER");
			}
		}
		/// <summary>
		/// Level is a short camel-case key. It is unrelated to the numbered keys in Gear, each of
		/// which resolves to its own complete text.
		/// </summary>
		public static string Level {
			get {
				return Get("Level");
			}
		}
		public static string LEVEL_UP_BONUS {
			get {
				return Get("LEVEL_UP_BONUS");
			}
		}
		/// <summary>
		/// The MATERIAL_UPGRADE keys share a prefix but nothing in this class links them. Adding
		/// another upgrade label means adding a new property with its own literal.
		/// </summary>
		public static string MATERIAL_UPGRADE_BUTTON {
			get {
				return Get("MATERIAL_UPGRADE_BUTTON");
			}
		}
		public static string MATERIAL_UPGRADE_CLAIM {
			get {
				return Get("MATERIAL_UPGRADE_CLAIM");
			}
		}
		public static string MATERIAL_UPGRADE_REQUIRED {
			get {
				return Get("MATERIAL_UPGRADE_REQUIRED");
			}
		}
		public static string MATERIAL_UPGRADE_SPEED_UP {
			get {
				return Get("MATERIAL_UPGRADE_SPEED_UP");
			}
		}
		public static string MATERIALS_NEEDED_PACKAGE {
			get {
				return Get("MATERIALS_NEEDED_PACKAGE");
			}
		}
		public static string MATERIALS_NEEDED_TITLE {
			get {
				return Get("MATERIALS_NEEDED_TITLE");
			}
		}
		public static string METAL {
			get {
				return Get("METAL");
			}
		}
		/// <summary>
		/// MISSION_COMPLETE, MISSION_COMPLETE_Subtitle and MISSION_COMPLETED below are three
		/// distinct keys. Picking the wrong one still returns text, just the text stored under a
		/// different entry.
		/// </summary>
		public static string MISSION_COMPLETE {
			get {
				return Get("MISSION_COMPLETE");
			}
		}
		public static string MISSION_COMPLETE_Subtitle {
			get {
				return Get("MISSION_COMPLETE_Subtitle");
			}
		}
		public static string MISSION_COMPLETED {
			get {
				return Get("MISSION_COMPLETED");
			}
		}
		public static string MISSION_DIFFICULTY_EASY {
			get {
				return Get("MISSION_DIFFICULTY_EASY");
			}
		}
		public static string MISSION_DIFFICULTY_EPIC {
			get {
				return Get("MISSION_DIFFICULTY_EPIC");
			}
		}
		public static string MISSION_DIFFICULTY_HARD {
			get {
				return Get("MISSION_DIFFICULTY_HARD");
			}
		}
		public static string MISSION_NEW {
			get {
				return Get("MISSION_NEW");
			}
		}
		public static string MISSION_POPUP_TITLE {
			get {
				return Get("MISSION_POPUP_TITLE");
			}
		}
		public static string MISSION_PROGRESS {
			get {
				return Get("MISSION_PROGRESS");
			}
		}
		/// <summary>
		/// This key is written entirely in lower case, unlike most keys in the class, and it is
		/// passed through as is.
		/// </summary>
		public static string name_shard_package_medium {
			get {
				return Get("name_shard_package_medium");
			}
		}
		public static string name_shard_package_small {
			get {
				return Get("name_shard_package_small");
			}
		}
		public static string NemesisName {
			get {
				return Get("NemesisName");
			}
		}
		public static string NewUpdatePopup_Title {
			get {
				return Get("NewUpdatePopup_Title");
			}
		}
		public static string NewUpdatePopup_UpdateButtonLabel {
			get {
				return Get("NewUpdatePopup_UpdateButtonLabel");
			}
		}
		public static string NpcName {
			get {
				return Get("NpcName");
			}
		}
		public static string POTION_BREW {
			get {
				return Get("POTION_BREW");
			}
		}
		public static string POTION_BREWING {
			get {
				return Get("POTION_BREWING");
			}
		}
		public static string POTION_BREWING_FINISHED {
			get {
				return Get("POTION_BREWING_FINISHED");
			}
		}
		/// <summary>
		/// POTION_BREWING_FINISHED and this _PLURAL key are separate entries. Choosing between them
		/// for a given count is left to the caller.
		/// </summary>
		public static string POTION_BREWING_FINISHED_PLURAL {
			get {
				return Get("POTION_BREWING_FINISHED_PLURAL");
			}
		}
		public static string POTION_EMPTY {
			get {
				return Get("POTION_EMPTY");
			}
		}
		public static string POTION_IMPROVE {
			get {
				return Get("POTION_IMPROVE");
			}
		}
		public static string POTION_MAXED {
			get {
				return Get("POTION_MAXED");
			}
		}
		public static string POTION_MODULE_TITLE {
			get {
				return Get("POTION_MODULE_TITLE");
			}
		}
		/// <summary>
		/// Each potion tier has a full key and a _SHORT key, for example POTION_NAME_EPIC and
		/// POTION_NAME_EPIC_SHORT. The long and short names are therefore edited independently, and
		/// neither is derived from the other.
		/// </summary>
		public static string POTION_NAME_EPIC {
			get {
				return Get("POTION_NAME_EPIC");
			}
		}
		public static string POTION_NAME_EPIC_SHORT {
			get {
				return Get("POTION_NAME_EPIC_SHORT");
			}
		}
		public static string POTION_NAME_NORMAL {
			get {
				return Get("POTION_NAME_NORMAL");
			}
		}
		public static string POTION_NAME_NORMAL_SHORT {
			get {
				return Get("POTION_NAME_NORMAL_SHORT");
			}
		}
		public static string POTION_NAME_STRONG {
			get {
				return Get("POTION_NAME_STRONG");
			}
		}
		public static string POTION_NAME_STRONG_SHORT {
			get {
				return Get("POTION_NAME_STRONG_SHORT");
			}
		}
		public static string POTION_SPEEDUP {
			get {
				return Get("POTION_SPEEDUP");
			}
		}
		public static string PotionPopup_Subtitle {
			get {
				return Get("PotionPopup_Subtitle");
			}
		}
		/// <summary>
		/// The QUEST_ACTION keys are independent labels. Nothing here ties a label to a quest
		/// state, so any mapping from state to label belongs to the calling code.
		/// </summary>
		public static string QUEST_ACTION_ACCEPT {
			get {
				return Get("QUEST_ACTION_ACCEPT");
			}
		}
		public static string QUEST_ACTION_COMPLETE {
			get {
				return Get("QUEST_ACTION_COMPLETE");
			}
		}
		public static string QUEST_ACTION_MORE {
			get {
				return Get("QUEST_ACTION_MORE");
			}
		}
		public static string QUEST_ACTION_NOT_NOW {
			get {
				return Get("QUEST_ACTION_NOT_NOW");
			}
		}
		public static string QUEST_ACTION_NOT_YET {
			get {
				return Get("QUEST_ACTION_NOT_YET");
			}
		}
		public static string QUEST_ACTION_TO_CAMP {
			get {
				return Get("QUEST_ACTION_TO_CAMP");
			}
		}
		public static string QUEST_COMPLETION_TITLE {
			get {
				return Get("QUEST_COMPLETION_TITLE");
			}
		}
		public static string QUEST_MAIN_COMPLETION_SUBTITLE {
			get {
				return Get("QUEST_MAIN_COMPLETION_SUBTITLE");
			}
		}
		public static string REWARD_BLACKIRON {
			get {
				return Get("REWARD_BLACKIRON");
			}
		}
		public static string REWARD_DRAGONSCALE {
			get {
				return Get("REWARD_DRAGONSCALE");
			}
		}
		public static string REWARD_EXPERIENCE {
			get {
				return Get("REWARD_EXPERIENCE");
			}
		}
		public static string REWARD_HARDCURRENCY {
			get {
				return Get("REWARD_HARDCURRENCY");
			}
		}
		/// <summary>
		/// The trailing digit belongs to the key itself. The three bottle properties are fixed,
		/// separate entries, and this class attaches no meaning to the number.
		/// </summary>
		public static string REWARD_POTIONBOTTLE1 {
			get {
				return Get("REWARD_POTIONBOTTLE1");
			}
		}
		public static string REWARD_POTIONBOTTLE2 {
			get {
				return Get("REWARD_POTIONBOTTLE2");
			}
		}
		public static string REWARD_POTIONBOTTLE3 {
			get {
				return Get("REWARD_POTIONBOTTLE3");
			}
		}
		public static string REWARD_RELIC {
			get {
				return Get("REWARD_RELIC");
			}
		}
		public static string REWARD_SHARD {
			get {
				return Get("REWARD_SHARD");
			}
		}
		public static string REWARD_SHARD_CRAFTER {
			get {
				return Get("REWARD_SHARD_CRAFTER");
			}
		}
		public static string REWARD_SHARD_EVOLVER {
			get {
				return Get("REWARD_SHARD_EVOLVER");
			}
		}
		public static string REWARD_TITANITE {
			get {
				return Get("REWARD_TITANITE");
			}
		}
		public static string SANCTUM_POPUP_PROMPT {
			get {
				return Get("SANCTUM_POPUP_PROMPT");
			}
		}
		/// <summary>
		/// Shard text comes in families of six elements (Chaos, Life, Might, Rage, Stamina and
		/// Wisdom) across long descriptions, short descriptions, effect short names, long names and
		/// short names. A further element would need its own property in each family to be readable
		/// through this class.
		/// </summary>
		public static string Shard_Description_Long_Chaos {
			get {
				return Get("Shard_Description_Long_Chaos");
			}
		}
		public static string Shard_Description_Long_Life {
			get {
				return Get("Shard_Description_Long_Life");
			}
		}
		public static string Shard_Description_Long_Might {
			get {
				return Get("Shard_Description_Long_Might");
			}
		}
		public static string Shard_Description_Long_Rage {
			get {
				return Get("Shard_Description_Long_Rage");
			}
		}
		public static string Shard_Description_Long_Stamina {
			get {
				return Get("Shard_Description_Long_Stamina");
			}
		}
		public static string Shard_Description_Long_Wisdom {
			get {
				return Get("Shard_Description_Long_Wisdom");
			}
		}
		public static string Shard_Description_Short_Chaos {
			get {
				return Get("Shard_Description_Short_Chaos");
			}
		}
		public static string Shard_Description_Short_Life {
			get {
				return Get("Shard_Description_Short_Life");
			}
		}
		public static string Shard_Description_Short_Might {
			get {
				return Get("Shard_Description_Short_Might");
			}
		}
		public static string Shard_Description_Short_Rage {
			get {
				return Get("Shard_Description_Short_Rage");
			}
		}
		public static string Shard_Description_Short_Stamina {
			get {
				return Get("Shard_Description_Short_Stamina");
			}
		}
		public static string Shard_Description_Short_Wisdom {
			get {
				return Get("Shard_Description_Short_Wisdom");
			}
		}
		/// <summary>
		/// This family uses lower-case element names in its keys, such as
		/// "Shard_effect_shortname_chaos", while Shard_ShortName_Chaos below uses capitalised ones.
		/// Each literal has to match its StringDB entry exactly as written.
		/// </summary>
		public static string Shard_effect_shortname_chaos {
			get {
				return Get("Shard_effect_shortname_chaos");
			}
		}
		public static string Shard_effect_shortname_life {
			get {
				return Get("Shard_effect_shortname_life");
			}
		}
		public static string Shard_effect_shortname_might {
			get {
				return Get("Shard_effect_shortname_might");
			}
		}
		public static string Shard_effect_shortname_rage {
			get {
				return Get("Shard_effect_shortname_rage");
			}
		}
		public static string Shard_effect_shortname_stamina {
			get {
				return Get("Shard_effect_shortname_stamina");
			}
		}
		public static string Shard_effect_shortname_wisdom {
			get {
				return Get("Shard_effect_shortname_wisdom");
			}
		}
		/// <summary>
		/// SHARD_ENERGYREGEN_NAME, SHARD_FLATHEALTH_NAME and SHARD_PERCENTHEALTH_NAME follow an
		/// upper-case scheme that is separate from the element-based shard keys around them.
		/// </summary>
		public static string SHARD_ENERGYREGEN_NAME {
			get {
				return Get("SHARD_ENERGYREGEN_NAME");
			}
		}
		public static string shard_evolver_socket_description_feed {
			get {
				return Get("shard_evolver_socket_description_feed");
			}
		}
		public static string shard_evolver_socket_description_master {
			get {
				return Get("shard_evolver_socket_description_master");
			}
		}
		public static string SHARD_FLATHEALTH_NAME {
			get {
				return Get("SHARD_FLATHEALTH_NAME");
			}
		}
		public static string Shard_LongName_Chaos {
			get {
				return Get("Shard_LongName_Chaos");
			}
		}
		public static string Shard_LongName_Life {
			get {
				return Get("Shard_LongName_Life");
			}
		}
		public static string Shard_LongName_Might {
			get {
				return Get("Shard_LongName_Might");
			}
		}
		public static string Shard_LongName_Rage {
			get {
				return Get("Shard_LongName_Rage");
			}
		}
		public static string Shard_LongName_Stamina {
			get {
				return Get("Shard_LongName_Stamina");
			}
		}
		public static string Shard_LongName_Wisdom {
			get {
				return Get("Shard_LongName_Wisdom");
			}
		}
		public static string SHARD_PERCENTHEALTH_NAME {
			get {
				return Get("SHARD_PERCENTHEALTH_NAME");
			}
		}
		public static string Shard_ShortName_Chaos {
			get {
				return Get("Shard_ShortName_Chaos");
			}
		}
		public static string Shard_ShortName_Life {
			get {
				return Get("Shard_ShortName_Life");
			}
		}
		public static string Shard_ShortName_Might {
			get {
				return Get("Shard_ShortName_Might");
			}
		}
		public static string Shard_ShortName_Rage {
			get {
				return Get("Shard_ShortName_Rage");
			}
		}
		public static string Shard_ShortName_Stamina {
			get {
				return Get("Shard_ShortName_Stamina");
			}
		}
		public static string Shard_ShortName_Wisdom {
			get {
				return Get("Shard_ShortName_Wisdom");
			}
		}
		/// <summary>
		/// ShardEvolver_EquippedWarning and ShardEvolvingContentModule_Title use the same Get path.
		/// This class performs no check on any shard, so the warning text is returned whether or
		/// not a shard is equipped.
		/// </summary>
		public static string ShardEvolver_EquippedWarning {
			get {
				return Get("ShardEvolver_EquippedWarning");
			}
		}
		public static string ShardEvolvingContentModule_Title {
			get {
				return Get("ShardEvolvingContentModule_Title");
			}
		}
		public static string Stat_Armor_Name {
			get {
				return Get("Stat_Armor_Name");
			}
		}
		public static string Stat_Helmet_Name {
			get {
				return Get("Stat_Helmet_Name");
			}
		}
		public static string Stat_Sword_Name {
			get {
				return Get("Stat_Sword_Name");
			}
		}
		public static string TAB_ARMOR_TITLE {
			get {
				return Get("TAB_ARMOR_TITLE");
			}
		}
		public static string TAB_POTIONS_TITLE {
			get {
				return Get("TAB_POTIONS_TITLE");
			}
		}
		public static string TAB_WEAPON_TITLE {
			get {
				return Get("TAB_WEAPON_TITLE");
			}
		}
		/// <summary>
		/// The four TITANITE_NEEDED keys are independent lookups. TITANITE_NEEDED_YOU_HAVE returns
		/// only the translated text, and no count is attached to it here.
		/// </summary>
		public static string TITANITE_NEEDED_BUY_BUTTON {
			get {
				return Get("TITANITE_NEEDED_BUY_BUTTON");
			}
		}
		public static string TITANITE_NEEDED_BUY_TITANITE {
			get {
				return Get("TITANITE_NEEDED_BUY_TITANITE");
			}
		}
		public static string TITANITE_NEEDED_TITLE {
			get {
				return Get("TITANITE_NEEDED_TITLE");
			}
		}
		public static string TITANITE_NEEDED_YOU_HAVE {
			get {
				return Get("TITANITE_NEEDED_YOU_HAVE");
			}
		}
		/// <summary>
		/// The room number sits inside the key, so TowerRoom1_Name to TowerRoom3_Name are separate
		/// fixed properties. There is no indexed lookup, and another room would need a property of
		/// its own.
		/// </summary>
		public static string TowerRoom1_Name {
			get {
				return Get("TowerRoom1_Name");
			}
		}
		public static string TowerRoom2_Name {
			get {
				return Get("TowerRoom2_Name");
			}
		}
		public static string TowerRoom3_Name {
			get {
				return Get("TowerRoom3_Name");
			}
		}
		public static string TRAVEL_POPUP_PROMPT {
			get {
				return Get("TRAVEL_POPUP_PROMPT");
			}
		}
		/// <summary>
		/// XP_values goes through the same translation lookup as display text. No parsing is
		/// applied to the string that comes back.
		/// </summary>
		public static string XP_values {
			get {
				return Get("XP_values");
			}
		}
		/// <summary>
		/// AppName is the last top-level property. Its text comes from StringDB like every other
		/// value in this class, rather than from a constant.
		/// </summary>
		public static string AppName {
			get {
				return Get("AppName");
			}
		}

		/// <summary>
		/// Groups enemy names under Strings.Demon. As a nested class it can call the outer class's
		/// private Get directly, so these properties share the same lookup path. Unlike Strings and
		/// Gear, Demon is not partial, so all of its members must live in this one declaration.
		/// </summary>
		public static class Demon
		{
			public static string Demon_FullName {
				get {
					return Get("Demon_FullName");
				}
			}
			/// <summary>
			/// Fury keeps the same text in the property name and the key. The variant properties
			/// below do not.
			/// </summary>
			public static string Fury {
				get {
					return Get("Fury");
				}
			}
			/// <summary>
			/// Here the key differs from the property name: FuryBlocker reads "Fury Blocker" with a
			/// space, because a C# identifier cannot contain one. Tracing it,
			/// Strings.Demon.FuryBlocker calls Get("Fury Blocker"), which calls
			/// StringDB.Translate("Fury Blocker"). Renaming the property never alters that key.
			/// </summary>
			public static string FuryBlocker {
				get {
					return Get("Fury Blocker");
				}
			}
			/// <summary>
			/// The plural key combines both separators: a space between base and variant, then an
			/// underscore before plural, giving "Fury Blocker_plural". Dropping either separator
			/// would look up a different key.
			/// </summary>
			public static string FuryBlocker_plural {
				get {
					return Get("Fury Blocker_plural");
				}
			}
			public static string FuryShardKeeper {
				get {
					return Get("Fury ShardKeeper");
				}
			}
			public static string FuryShardKeeper_plural {
				get {
					return Get("Fury ShardKeeper_plural");
				}
			}
			public static string FuryWanderer {
				get {
					return Get("Fury Wanderer");
				}
			}
			public static string FuryWanderer_plural {
				get {
					return Get("Fury Wanderer_plural");
				}
			}
			/// <summary>
			/// The base-type plural uses only the underscore, as "Fury_plural", because there is no
			/// variant word to separate.
			/// </summary>
			public static string Fury_plural {
				get {
					return Get("Fury_plural");
				}
			}
			/// <summary>
			/// GenericDemon and its _plural key form the only pair here without a Blocker,
			/// ShardKeeper or Wanderer variant.
			/// </summary>
			public static string GenericDemon {
				get {
					return Get("GenericDemon");
				}
			}
			public static string GenericDemon_plural {
				get {
					return Get("GenericDemon_plural");
				}
			}
			/// <summary>
			/// Primordial and Demon_FullName have no _plural counterpart in this class, unlike the
			/// Fury, Reaver, Skulk and GenericDemon names.
			/// </summary>
			public static string Primordial {
				get {
					return Get("Primordial");
				}
			}
			/// <summary>
			/// Reaver follows the same pattern as Fury: a base name, Blocker, ShardKeeper and
			/// Wanderer variants, and a _plural key for each, which gives eight properties per
			/// type.
			/// </summary>
			public static string Reaver {
				get {
					return Get("Reaver");
				}
			}
			public static string ReaverBlocker {
				get {
					return Get("Reaver Blocker");
				}
			}
			public static string ReaverBlocker_plural {
				get {
					return Get("Reaver Blocker_plural");
				}
			}
			public static string ReaverShardKeeper {
				get {
					return Get("Reaver ShardKeeper");
				}
			}
			public static string ReaverShardKeeper_plural {
				get {
					return Get("Reaver ShardKeeper_plural");
				}
			}
			public static string ReaverWanderer {
				get {
					return Get("Reaver Wanderer");
				}
			}
			public static string ReaverWanderer_plural {
				get {
					return Get("Reaver Wanderer_plural");
				}
			}
			public static string Reaver_plural {
				get {
					return Get("Reaver_plural");
				}
			}
			/// <summary>
			/// Skulk repeats the eight-property pattern. Its variant keys again use a space, as in
			/// "Skulk Wanderer", and its plural keys use a trailing _plural.
			/// </summary>
			public static string Skulk {
				get {
					return Get("Skulk");
				}
			}
			public static string SkulkBlocker {
				get {
					return Get("Skulk Blocker");
				}
			}
			public static string SkulkBlocker_plural {
				get {
					return Get("Skulk Blocker_plural");
				}
			}
			public static string SkulkShardKeeper {
				get {
					return Get("Skulk ShardKeeper");
				}
			}
			public static string SkulkShardKeeper_plural {
				get {
					return Get("Skulk ShardKeeper_plural");
				}
			}
			public static string SkulkWanderer {
				get {
					return Get("Skulk Wanderer");
				}
			}
			public static string SkulkWanderer_plural {
				get {
					return Get("Skulk Wanderer_plural");
				}
			}
			public static string Skulk_plural {
				get {
					return Get("Skulk_plural");
				}
			}
			/// <summary>
			/// This tower-room name is read as Strings.Demon.TowerRoom_Eel_Name, while
			/// TowerRoom1_Name to TowerRoom3_Name sit on Strings itself. Moving it to another class
			/// would change every caller's path but not its key.
			/// </summary>
			public static string TowerRoom_Eel_Name {
				get {
					return Get("TowerRoom_Eel_Name");
				}
			}
		}

		public static partial class Gear {
			/// <summary>
			/// Armor names run from ARMOR_NAME_LEVEL_1 to ARMOR_NAME_LEVEL_18 as separate fixed
			/// properties. No method here takes a level number, so a caller mapping a numeric level
			/// to text has to select the matching property itself.
			/// </summary>
			public static string ARMOR_NAME_LEVEL_1 {
				get {
					return Get("ARMOR_NAME_LEVEL_1");
				}
			}
			public static string ARMOR_NAME_LEVEL_2 {
				get {
					return Get("ARMOR_NAME_LEVEL_2");
				}
			}
			public static string ARMOR_NAME_LEVEL_3 {
				get {
					return Get("ARMOR_NAME_LEVEL_3");
				}
			}
			public static string ARMOR_NAME_LEVEL_4 {
				get {
					return Get("ARMOR_NAME_LEVEL_4");
				}
			}
			public static string ARMOR_NAME_LEVEL_5 {
				get {
					return Get("ARMOR_NAME_LEVEL_5");
				}
			}
			public static string ARMOR_NAME_LEVEL_6 {
				get {
					return Get("ARMOR_NAME_LEVEL_6");
				}
			}
			public static string ARMOR_NAME_LEVEL_7 {
				get {
					return Get("ARMOR_NAME_LEVEL_7");
				}
			}
			public static string ARMOR_NAME_LEVEL_8 {
				get {
					return Get("ARMOR_NAME_LEVEL_8");
				}
			}
			public static string ARMOR_NAME_LEVEL_9 {
				get {
					return Get("ARMOR_NAME_LEVEL_9");
				}
			}
			/// <summary>
			/// Digits in these keys are not zero-padded, so this key is "ARMOR_NAME_LEVEL_10".
			/// Sorted as plain text, it falls between the keys for levels 1 and 2.
			/// </summary>
			public static string ARMOR_NAME_LEVEL_10 {
				get {
					return Get("ARMOR_NAME_LEVEL_10");
				}
			}
			public static string ARMOR_NAME_LEVEL_11 {
				get {
					return Get("ARMOR_NAME_LEVEL_11");
				}
			}
			public static string ARMOR_NAME_LEVEL_12 {
				get {
					return Get("ARMOR_NAME_LEVEL_12");
				}
			}
			public static string ARMOR_NAME_LEVEL_13 {
				get {
					return Get("ARMOR_NAME_LEVEL_13");
				}
			}
			public static string ARMOR_NAME_LEVEL_14 {
				get {
					return Get("ARMOR_NAME_LEVEL_14");
				}
			}
			public static string ARMOR_NAME_LEVEL_15 {
				get {
					return Get("ARMOR_NAME_LEVEL_15");
				}
			}
			public static string ARMOR_NAME_LEVEL_16 {
				get {
					return Get("ARMOR_NAME_LEVEL_16");
				}
			}
			public static string ARMOR_NAME_LEVEL_17 {
				get {
					return Get("ARMOR_NAME_LEVEL_17");
				}
			}
			/// <summary>
			/// ARMOR_NAME_LEVEL_18 is the last armor entry. There is no property for armor level 19
			/// or above.
			/// </summary>
			public static string ARMOR_NAME_LEVEL_18 {
				get {
					return Get("ARMOR_NAME_LEVEL_18");
				}
			}
			/// <summary>
			/// Helmet names span levels 1 to 30, more than armor's 18 or sword's 13. A request for
			/// helmet level 19 has a property to read, while the same level for armor does not.
			/// </summary>
			public static string HELMET_NAME_LEVEL_1 {
				get {
					return Get("HELMET_NAME_LEVEL_1");
				}
			}
			public static string HELMET_NAME_LEVEL_2 {
				get {
					return Get("HELMET_NAME_LEVEL_2");
				}
			}
			public static string HELMET_NAME_LEVEL_3 {
				get {
					return Get("HELMET_NAME_LEVEL_3");
				}
			}
			public static string HELMET_NAME_LEVEL_4 {
				get {
					return Get("HELMET_NAME_LEVEL_4");
				}
			}
			public static string HELMET_NAME_LEVEL_5 {
				get {
					return Get("HELMET_NAME_LEVEL_5");
				}
			}
			public static string HELMET_NAME_LEVEL_6 {
				get {
					return Get("HELMET_NAME_LEVEL_6");
				}
			}
			public static string HELMET_NAME_LEVEL_7 {
				get {
					return Get("HELMET_NAME_LEVEL_7");
				}
			}
			public static string HELMET_NAME_LEVEL_8 {
				get {
					return Get("HELMET_NAME_LEVEL_8");
				}
			}
			public static string HELMET_NAME_LEVEL_9 {
				get {
					return Get("HELMET_NAME_LEVEL_9");
				}
			}
			public static string HELMET_NAME_LEVEL_10 {
				get {
					return Get("HELMET_NAME_LEVEL_10");
				}
			}
			public static string HELMET_NAME_LEVEL_11 {
				get {
					return Get("HELMET_NAME_LEVEL_11");
				}
			}
			public static string HELMET_NAME_LEVEL_12 {
				get {
					return Get("HELMET_NAME_LEVEL_12");
				}
			}
			public static string HELMET_NAME_LEVEL_13 {
				get {
					return Get("HELMET_NAME_LEVEL_13");
				}
			}
			public static string HELMET_NAME_LEVEL_14 {
				get {
					return Get("HELMET_NAME_LEVEL_14");
				}
			}
			public static string HELMET_NAME_LEVEL_15 {
				get {
					return Get("HELMET_NAME_LEVEL_15");
				}
			}
			public static string HELMET_NAME_LEVEL_16 {
				get {
					return Get("HELMET_NAME_LEVEL_16");
				}
			}
			public static string HELMET_NAME_LEVEL_17 {
				get {
					return Get("HELMET_NAME_LEVEL_17");
				}
			}
			public static string HELMET_NAME_LEVEL_18 {
				get {
					return Get("HELMET_NAME_LEVEL_18");
				}
			}
			public static string HELMET_NAME_LEVEL_19 {
				get {
					return Get("HELMET_NAME_LEVEL_19");
				}
			}
			/// <summary>
			/// HELMET_NAME_LEVEL_20 follows the same scheme. The number in the property name and
			/// the number in the key must stay identical for the two to line up.
			/// </summary>
			public static string HELMET_NAME_LEVEL_20 {
				get {
					return Get("HELMET_NAME_LEVEL_20");
				}
			}
			public static string HELMET_NAME_LEVEL_21 {
				get {
					return Get("HELMET_NAME_LEVEL_21");
				}
			}
			public static string HELMET_NAME_LEVEL_22 {
				get {
					return Get("HELMET_NAME_LEVEL_22");
				}
			}
			public static string HELMET_NAME_LEVEL_23 {
				get {
					return Get("HELMET_NAME_LEVEL_23");
				}
			}
			public static string HELMET_NAME_LEVEL_24 {
				get {
					return Get("HELMET_NAME_LEVEL_24");
				}
			}
			public static string HELMET_NAME_LEVEL_25 {
				get {
					return Get("HELMET_NAME_LEVEL_25");
				}
			}
			public static string HELMET_NAME_LEVEL_26 {
				get {
					return Get("HELMET_NAME_LEVEL_26");
				}
			}
			public static string HELMET_NAME_LEVEL_27 {
				get {
					return Get("HELMET_NAME_LEVEL_27");
				}
			}
			public static string HELMET_NAME_LEVEL_28 {
				get {
					return Get("HELMET_NAME_LEVEL_28");
				}
			}
			public static string HELMET_NAME_LEVEL_29 {
				get {
					return Get("HELMET_NAME_LEVEL_29");
				}
			}
			/// <summary>
			/// HELMET_NAME_LEVEL_30 is the highest numbered key in the class.
			/// </summary>
			public static string HELMET_NAME_LEVEL_30 {
				get {
					return Get("HELMET_NAME_LEVEL_30");
				}
			}
			/// <summary>
			/// Sword names use the SWORD prefix, matching GEAR_UPGRADE_PREVIEW_SWORD and
			/// Stat_Sword_Name, while EQUIPMENT_WEAPON_NAME and TAB_WEAPON_TITLE say WEAPON.
			/// Finding all sword text in StringDB means searching for both spellings.
			/// </summary>
			public static string SWORD_NAME_LEVEL_1 {
				get {
					return Get("SWORD_NAME_LEVEL_1");
				}
			}
			public static string SWORD_NAME_LEVEL_2 {
				get {
					return Get("SWORD_NAME_LEVEL_2");
				}
			}
			public static string SWORD_NAME_LEVEL_3 {
				get {
					return Get("SWORD_NAME_LEVEL_3");
				}
			}
			public static string SWORD_NAME_LEVEL_4 {
				get {
					return Get("SWORD_NAME_LEVEL_4");
				}
			}
			public static string SWORD_NAME_LEVEL_5 {
				get {
					return Get("SWORD_NAME_LEVEL_5");
				}
			}
			public static string SWORD_NAME_LEVEL_6 {
				get {
					return Get("SWORD_NAME_LEVEL_6");
				}
			}
			public static string SWORD_NAME_LEVEL_7 {
				get {
					return Get("SWORD_NAME_LEVEL_7");
				}
			}
			public static string SWORD_NAME_LEVEL_8 {
				get {
					return Get("SWORD_NAME_LEVEL_8");
				}
			}
			public static string SWORD_NAME_LEVEL_9 {
				get {
					return Get("SWORD_NAME_LEVEL_9");
				}
			}
			public static string SWORD_NAME_LEVEL_10 {
				get {
					return Get("SWORD_NAME_LEVEL_10");
				}
			}
			public static string SWORD_NAME_LEVEL_11 {
				get {
					return Get("SWORD_NAME_LEVEL_11");
				}
			}
			public static string SWORD_NAME_LEVEL_12 {
				get {
					return Get("SWORD_NAME_LEVEL_12");
				}
			}
			/// <summary>
			/// SWORD_NAME_LEVEL_13 is the last sword entry. Because the three gear series stop at
			/// different levels, a level range cannot be assumed to be shared across gear types.
			/// </summary>
			public static string SWORD_NAME_LEVEL_13 {
				get {
					return Get("SWORD_NAME_LEVEL_13");
				}
			}
		}
	}

}
