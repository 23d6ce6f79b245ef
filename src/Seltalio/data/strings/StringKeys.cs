/*
 * Supplies fixed text keys through static read-only properties, each of whose getters returns one
 * string literal and keeps no state. Callers reach them as StringKeys.Name, or as
 * StringKeys.Demon.Name and StringKeys.Gear.Name for the two nested groups, from any thread and in
 * any order, because no field is read or written. Most returned strings equal the property name,
 * but some Demon entries put a space between the kind and the role, so Demon.FuryBlocker returns
 * "Fury Blocker". In the Demon group each plural key is its singular key followed by "_plural",
 * while elsewhere plural forms use other suffixes such as "_PLURAL" or a SINGULAR/PLURAL pair.
 */
namespace Seltalio.data.strings {
    public static partial class StringKeys {
        /// <summary>
        /// Demon has three kinds, Fury, Reaver and Skulk, each with a base key and the roles
        /// Blocker, ShardKeeper and Wanderer. Each of those has a matching _plural property, which
        /// gives eight properties per kind. Demon is not partial, so the keys shown here are all of
        /// its keys: Primordial, Demon_FullName and TowerRoom_Eel_Name are the entries that have no
        /// plural.
        /// </summary>
        public static class Demon {
            /// <summary>
            /// The value matches the property name exactly. Callers reach it as
            /// StringKeys.Demon.Demon_FullName, since it sits inside the nested class.
            /// </summary>
            public static string Demon_FullName {
                get {
                    return "Demon_FullName";
                }
            }
            
            /// <summary>
            /// This is the base Fury key with no role attached. Its plural, Fury_plural, is
            /// declared further down, after the three role keys.
            /// </summary>
            public static string Fury {
                get {
                    return "Fury";
                }
            }
            
            /// <summary>
            /// The property name has no space, but the returned key does. nameof(Demon.FuryBlocker)
            /// yields "FuryBlocker", which differs from "Fury Blocker", so the name cannot stand in
            /// for the value.
            /// </summary>
            public static string FuryBlocker {
                get {
                    // The space is part of the key. String equality with == is ordinal, so a
                    // caller comparing against "FuryBlocker" or "Fury_Blocker" will not match this
                    // value.
                    return "Fury Blocker";
                }
            }
            
            /// <summary>
            /// This is built from the singular key plus the suffix: "Fury Blocker" + "_plural"
            /// gives "Fury Blocker_plural". The space stays, and the suffix attaches with an
            /// underscore and no extra space.
            /// </summary>
            public static string FuryBlocker_plural {
                get {
                    return "Fury Blocker_plural";
                }
            }
            
            /// <summary>
            /// Only one space is inserted, between the kind and the role. "ShardKeeper" stays one
            /// word, so the value is "Fury ShardKeeper" and not "Fury Shard Keeper".
            /// </summary>
            public static string FuryShardKeeper {
                get {
                    return "Fury ShardKeeper";
                }
            }
            
            /// <summary>
            /// This is the singular "Fury ShardKeeper" with "_plural" appended, following the same
            /// rule as the Blocker pair above.
            /// </summary>
            public static string FuryShardKeeper_plural {
                get {
                    return "Fury ShardKeeper_plural";
                }
            }
            
            /// <summary>
            /// This is the third Fury role key, written with the same single space between kind and
            /// role.
            /// </summary>
            public static string FuryWanderer {
                get {
                    return "Fury Wanderer";
                }
            }
            
            public static string FuryWanderer_plural {
                get {
                    return "Fury Wanderer_plural";
                }
            }
            
            /// <summary>
            /// For the base kind the property name and the value agree, since there is no role and
            /// so no inserted space. "Fury" + "_plural" gives "Fury_plural".
            /// </summary>
            public static string Fury_plural {
                get {
                    return "Fury_plural";
                }
            }
            
            /// <summary>
            /// This key has no space and no kind prefix. It is the one Demon entry outside the
            /// Fury, Reaver and Skulk families that still has a plural.
            /// </summary>
            public static string GenericDemon {
                get {
                    return "GenericDemon";
                }
            }
            
            /// <summary>
            /// This is "GenericDemon" with "_plural" appended, and the property name matches the
            /// value.
            /// </summary>
            public static string GenericDemon_plural {
                get {
                    return "GenericDemon_plural";
                }
            }
            
            /// <summary>
            /// Primordial has no _plural counterpart in Demon, so a caller that needs a plural form
            /// has no key here to use.
            /// </summary>
            public static string Primordial {
                get {
                    return "Primordial";
                }
            }
            
            /// <summary>
            /// The Reaver family repeats the Fury layout exactly: a base key, the three role keys
            /// with a space after the kind, and a _plural for each.
            /// </summary>
            public static string Reaver {
                get {
                    return "Reaver";
                }
            }
            
            /// <summary>
            /// This returns "Reaver Blocker" with a space, unlike the property name. Use the
            /// property itself and not nameof.
            /// </summary>
            public static string ReaverBlocker {
                get {
                    return "Reaver Blocker";
                }
            }
            
            public static string ReaverBlocker_plural {
                get {
                    return "Reaver Blocker_plural";
                }
            }
            
            /// <summary>
            /// The value is "Reaver ShardKeeper", keeping ShardKeeper as one word after the single
            /// space.
            /// </summary>
            public static string ReaverShardKeeper {
                get {
                    return "Reaver ShardKeeper";
                }
            }
            
            public static string ReaverShardKeeper_plural {
                get {
                    return "Reaver ShardKeeper_plural";
                }
            }
            
            public static string ReaverWanderer {
                get {
                    return "Reaver Wanderer";
                }
            }
            
            public static string ReaverWanderer_plural {
                get {
                    return "Reaver Wanderer_plural";
                }
            }
            
            /// <summary>
            /// Like Fury_plural, the base plural has no space, so the value and the property name
            /// are identical.
            /// </summary>
            public static string Reaver_plural {
                get {
                    return "Reaver_plural";
                }
            }
            
            /// <summary>
            /// Skulk is the third family and has the same eight-key layout as Fury and Reaver.
            /// </summary>
            public static string Skulk {
                get {
                    return "Skulk";
                }
            }
            
            /// <summary>
            /// This returns "Skulk Blocker". As with the other role keys, the space is part of the
            /// value.
            /// </summary>
            public static string SkulkBlocker {
                get {
                    return "Skulk Blocker";
                }
            }
            
            public static string SkulkBlocker_plural {
                get {
                    return "Skulk Blocker_plural";
                }
            }
            
            public static string SkulkShardKeeper {
                get {
                    return "Skulk ShardKeeper";
                }
            }
            
            public static string SkulkShardKeeper_plural {
                get {
                    return "Skulk ShardKeeper_plural";
                }
            }
            
            /// <summary>
            /// This returns "Skulk Wanderer"; its plural, declared next, appends "_plural" to it.
            /// </summary>
            public static string SkulkWanderer {
                get {
                    return "Skulk Wanderer";
                }
            }
            
            public static string SkulkWanderer_plural {
                get {
                    return "Skulk Wanderer_plural";
                }
            }
            
            /// <summary>
            /// This is "Skulk" + "_plural" and closes the Skulk family.
            /// </summary>
            public static string Skulk_plural {
                get {
                    return "Skulk_plural";
                }
            }
            
            /// <summary>
            /// This key is nested in Demon, whereas TowerRoom1_Name through TowerRoom3_Name sit at
            /// the top level of StringKeys. It is reached as StringKeys.Demon.TowerRoom_Eel_Name,
            /// and it has no plural.
            /// </summary>
            public static string TowerRoom_Eel_Name {
                get {
                    return "TowerRoom_Eel_Name";
                }
            }
        }
        
        /// <summary>
        /// Top-level keys follow. In each of them the returned string equals the property name
        /// character for character.
        /// </summary>
        public static string AppName {
            get {
                return "AppName";
            }
        }
        
        /// <summary>
        /// Casing is not uniform across these keys: BUTTON_CONFIRM is all upper case while
        /// Button_Get, declared next, is mixed. Because ordinal comparison is case-sensitive,
        /// "BUTTON_GET" would not equal Button_Get's value.
        /// </summary>
        public static string BUTTON_CONFIRM {
            get {
                return "BUTTON_CONFIRM";
            }
        }
        
        /// <summary>
        /// The value is mixed case, "Button_Get", unlike its upper-case neighbours.
        /// </summary>
        public static string Button_Get {
            get {
                return "Button_Get";
            }
        }
        
        /// <summary>
        /// BUTTON_NO and BUTTON_YES are two separate keys; neither is derived from the other.
        /// </summary>
        public static string BUTTON_NO {
            get {
                return "BUTTON_NO";
            }
        }
        
        public static string BUTTON_YES {
            get {
                return "BUTTON_YES";
            }
        }
        
        /// <summary>
        /// This returns the single word "BUY" with no prefix.
        /// </summary>
        public static string BUY {
            get {
                return "BUY";
            }
        }
        
        /// <summary>
        /// CLAIM and CLAIM_REWARD are distinct values. Matching on the prefix alone would treat
        /// them as the same.
        /// </summary>
        public static string CLAIM {
            get {
                return "CLAIM";
            }
        }
        
        public static string CLAIM_REWARD {
            get {
                return "CLAIM_REWARD";
            }
        }
        
        /// <summary>
        /// This key has no amount or currency part in its value.
        /// </summary>
        public static string COST_FREE {
            get {
                return "COST_FREE";
            }
        }
        
        /// <summary>
        /// Here both forms carry a suffix, _PLURAL and _SINGULAR, unlike the Demon group where only
        /// the plural is suffixed. A caller picks between the two properties; neither string is
        /// built from the other.
        /// </summary>
        public static string CURRENCY_HARD_PLURAL {
            get {
                return "CURRENCY_HARD_PLURAL";
            }
        }
        
        /// <summary>
        /// This is the singular partner of CURRENCY_HARD_PLURAL and differs from it only in the
        /// final word.
        /// </summary>
        public static string CURRENCY_HARD_SINGULAR {
            get {
                return "CURRENCY_HARD_SINGULAR";
            }
        }
        
        /// <summary>
        /// The soft-currency pair mirrors the hard pair, with the same _PLURAL and _SINGULAR
        /// suffixes.
        /// </summary>
        public static string CURRENCY_SOFT_PLURAL {
            get {
                return "CURRENCY_SOFT_PLURAL";
            }
        }
        
        public static string CURRENCY_SOFT_SINGULAR {
            get {
                return "CURRENCY_SOFT_SINGULAR";
            }
        }
        
        /// <summary>
        /// This returns "DAILY_FLIP_AMOUNT" unchanged.
        /// </summary>
        public static string DAILY_FLIP_AMOUNT {
            get {
                return "DAILY_FLIP_AMOUNT";
            }
        }
        
        /// <summary>
        /// DIFFICULTY_EASY, DIFFICULTY_EPIC and DIFFICULTY_HARD form one set of three.
        /// MISSION_DIFFICULTY_EASY and its partners are a separate set with different values.
        /// </summary>
        public static string DIFFICULTY_EASY {
            get {
                return "DIFFICULTY_EASY";
            }
        }
        
        public static string DIFFICULTY_EPIC {
            get {
                return "DIFFICULTY_EPIC";
            }
        }
        
        public static string DIFFICULTY_HARD {
            get {
                return "DIFFICULTY_HARD";
            }
        }
        
        public static string DONE {
            get {
                return "DONE";
            }
        }
        
        /// <summary>
        /// DUST, LEATHER and METAL are single-word keys with no prefix, so their values are just
        /// those words.
        /// </summary>
        public static string DUST {
            get {
                return "DUST";
            }
        }
        
        /// <summary>
        /// The slot word in this key is ARMOR; the helmet key below uses HELMET. The weapon key,
        /// EQUIPMENT_WEAPON_NAME, uses WEAPON, while the Gear and GEAR_UPGRADE keys use SWORD for
        /// the same slot.
        /// </summary>
        public static string EQUIPMENT_ARMOR_NAME {
            get {
                return "EQUIPMENT_ARMOR_NAME";
            }
        }
        
        public static string EQUIPMENT_HELMET_NAME {
            get {
                return "EQUIPMENT_HELMET_NAME";
            }
        }
        
        /// <summary>
        /// EQUIPMENT_STAT_ARMOR pairs with EQUIPMENT_STAT_DAMAGE, which is declared after the Gear
        /// class rather than next to it.
        /// </summary>
        public static string EQUIPMENT_STAT_ARMOR {
            get {
                return "EQUIPMENT_STAT_ARMOR";
            }
        }
        
        /// <summary>
        /// Gear holds three numbered families with different ranges. ARMOR_NAME_LEVEL runs 1 to 18,
        /// HELMET_NAME_LEVEL runs 1 to 30 and SWORD_NAME_LEVEL runs 1 to 29, and none has a level
        /// 0. Gear is not partial, so for example "ARMOR_NAME_LEVEL_19" or "SWORD_NAME_LEVEL_30"
        /// built by concatenation is returned by none of its properties.
        /// </summary>
        public static class Gear {
            /// <summary>
            /// Numbering starts at 1, so a zero-based index must have 1 added before it selects a
            /// property. For example, index 0 corresponds to ARMOR_NAME_LEVEL_1.
            /// </summary>
            public static string ARMOR_NAME_LEVEL_1 {
                get {
                    return "ARMOR_NAME_LEVEL_1";
                }
            }
            
            public static string ARMOR_NAME_LEVEL_2 {
                get {
                    return "ARMOR_NAME_LEVEL_2";
                }
            }
            
            public static string ARMOR_NAME_LEVEL_3 {
                get {
                    return "ARMOR_NAME_LEVEL_3";
                }
            }
            
            public static string ARMOR_NAME_LEVEL_4 {
                get {
                    return "ARMOR_NAME_LEVEL_4";
                }
            }
            
            public static string ARMOR_NAME_LEVEL_5 {
                get {
                    return "ARMOR_NAME_LEVEL_5";
                }
            }
            
            public static string ARMOR_NAME_LEVEL_6 {
                get {
                    return "ARMOR_NAME_LEVEL_6";
                }
            }
            
            public static string ARMOR_NAME_LEVEL_7 {
                get {
                    return "ARMOR_NAME_LEVEL_7";
                }
            }
            
            public static string ARMOR_NAME_LEVEL_8 {
                get {
                    return "ARMOR_NAME_LEVEL_8";
                }
            }
            
            public static string ARMOR_NAME_LEVEL_9 {
                get {
                    return "ARMOR_NAME_LEVEL_9";
                }
            }
            
            /// <summary>
            /// The number is written in plain decimal without zero padding. The tenth armor key is
            /// "ARMOR_NAME_LEVEL_10", not "ARMOR_NAME_LEVEL_010", so its digit count differs from
            /// levels 1 to 9.
            /// </summary>
            public static string ARMOR_NAME_LEVEL_10 {
                get {
                    return "ARMOR_NAME_LEVEL_10";
                }
            }
            
            public static string ARMOR_NAME_LEVEL_11 {
                get {
                    return "ARMOR_NAME_LEVEL_11";
                }
            }
            
            public static string ARMOR_NAME_LEVEL_12 {
                get {
                    return "ARMOR_NAME_LEVEL_12";
                }
            }
            
            public static string ARMOR_NAME_LEVEL_13 {
                get {
                    return "ARMOR_NAME_LEVEL_13";
                }
            }
            
            public static string ARMOR_NAME_LEVEL_14 {
                get {
                    return "ARMOR_NAME_LEVEL_14";
                }
            }
            
            public static string ARMOR_NAME_LEVEL_15 {
                get {
                    return "ARMOR_NAME_LEVEL_15";
                }
            }
            
            public static string ARMOR_NAME_LEVEL_16 {
                get {
                    return "ARMOR_NAME_LEVEL_16";
                }
            }
            
            public static string ARMOR_NAME_LEVEL_17 {
                get {
                    return "ARMOR_NAME_LEVEL_17";
                }
            }
            
            /// <summary>
            /// This is the highest armor level in Gear, which has twelve fewer armor levels than
            /// helmet levels.
            /// </summary>
            public static string ARMOR_NAME_LEVEL_18 {
                get {
                    return "ARMOR_NAME_LEVEL_18";
                }
            }
            
            /// <summary>
            /// The helmet family begins at 1 and uses the same plain decimal suffix as the armor
            /// family.
            /// </summary>
            public static string HELMET_NAME_LEVEL_1 {
                get {
                    return "HELMET_NAME_LEVEL_1";
                }
            }
            
            public static string HELMET_NAME_LEVEL_2 {
                get {
                    return "HELMET_NAME_LEVEL_2";
                }
            }
            
            public static string HELMET_NAME_LEVEL_3 {
                get {
                    return "HELMET_NAME_LEVEL_3";
                }
            }
            
            public static string HELMET_NAME_LEVEL_4 {
                get {
                    return "HELMET_NAME_LEVEL_4";
                }
            }
            
            public static string HELMET_NAME_LEVEL_5 {
                get {
                    return "HELMET_NAME_LEVEL_5";
                }
            }
            
            public static string HELMET_NAME_LEVEL_6 {
                get {
                    return "HELMET_NAME_LEVEL_6";
                }
            }
            
            public static string HELMET_NAME_LEVEL_7 {
                get {
                    return "HELMET_NAME_LEVEL_7";
                }
            }
            
            public static string HELMET_NAME_LEVEL_8 {
                get {
                    return "HELMET_NAME_LEVEL_8";
                }
            }
            
            public static string HELMET_NAME_LEVEL_9 {
                get {
                    return "HELMET_NAME_LEVEL_9";
                }
            }
            
            public static string HELMET_NAME_LEVEL_10 {
                get {
                    return "HELMET_NAME_LEVEL_10";
                }
            }
            
            public static string HELMET_NAME_LEVEL_11 {
                get {
                    return "HELMET_NAME_LEVEL_11";
                }
            }
            
            public static string HELMET_NAME_LEVEL_12 {
                get {
                    return "HELMET_NAME_LEVEL_12";
                }
            }
            
            public static string HELMET_NAME_LEVEL_13 {
                get {
                    return "HELMET_NAME_LEVEL_13";
                }
            }
            
            public static string HELMET_NAME_LEVEL_14 {
                get {
                    return "HELMET_NAME_LEVEL_14";
                }
            }
            
            public static string HELMET_NAME_LEVEL_15 {
                get {
                    return "HELMET_NAME_LEVEL_15";
                }
            }
            
            public static string HELMET_NAME_LEVEL_16 {
                get {
                    return "HELMET_NAME_LEVEL_16";
                }
            }
            
            public static string HELMET_NAME_LEVEL_17 {
                get {
                    return "HELMET_NAME_LEVEL_17";
                }
            }
            
            public static string HELMET_NAME_LEVEL_18 {
                get {
                    return "HELMET_NAME_LEVEL_18";
                }
            }
            
            public static string HELMET_NAME_LEVEL_19 {
                get {
                    return "HELMET_NAME_LEVEL_19";
                }
            }
            
            /// <summary>
            /// Helmet numbering goes on past 18, the point where the armor family stops.
            /// </summary>
            public static string HELMET_NAME_LEVEL_20 {
                get {
                    return "HELMET_NAME_LEVEL_20";
                }
            }
            
            public static string HELMET_NAME_LEVEL_21 {
                get {
                    return "HELMET_NAME_LEVEL_21";
                }
            }
            
            public static string HELMET_NAME_LEVEL_22 {
                get {
                    return "HELMET_NAME_LEVEL_22";
                }
            }
            
            public static string HELMET_NAME_LEVEL_23 {
                get {
                    return "HELMET_NAME_LEVEL_23";
                }
            }
            
            public static string HELMET_NAME_LEVEL_24 {
                get {
                    return "HELMET_NAME_LEVEL_24";
                }
            }
            
            public static string HELMET_NAME_LEVEL_25 {
                get {
                    return "HELMET_NAME_LEVEL_25";
                }
            }
            
            public static string HELMET_NAME_LEVEL_26 {
                get {
                    return "HELMET_NAME_LEVEL_26";
                }
            }
            
            public static string HELMET_NAME_LEVEL_27 {
                get {
                    return "HELMET_NAME_LEVEL_27";
                }
            }
            
            public static string HELMET_NAME_LEVEL_28 {
                get {
                    return "HELMET_NAME_LEVEL_28";
                }
            }
            
            public static string HELMET_NAME_LEVEL_29 {
                get {
                    return "HELMET_NAME_LEVEL_29";
                }
            }
            
            /// <summary>
            /// Level 30 is the top of the helmet family and the largest number used anywhere in
            /// Gear.
            /// </summary>
            public static string HELMET_NAME_LEVEL_30 {
                get {
                    return "HELMET_NAME_LEVEL_30";
                }
            }
            
            /// <summary>
            /// The sword family starts at 1, like the others, and its slot word is SWORD rather
            /// than WEAPON.
            /// </summary>
            public static string SWORD_NAME_LEVEL_1 {
                get {
                    return "SWORD_NAME_LEVEL_1";
                }
            }
            
            public static string SWORD_NAME_LEVEL_2 {
                get {
                    return "SWORD_NAME_LEVEL_2";
                }
            }
            
            public static string SWORD_NAME_LEVEL_3 {
                get {
                    return "SWORD_NAME_LEVEL_3";
                }
            }
            
            public static string SWORD_NAME_LEVEL_4 {
                get {
                    return "SWORD_NAME_LEVEL_4";
                }
            }
            
            public static string SWORD_NAME_LEVEL_5 {
                get {
                    return "SWORD_NAME_LEVEL_5";
                }
            }
            
            public static string SWORD_NAME_LEVEL_6 {
                get {
                    return "SWORD_NAME_LEVEL_6";
                }
            }
            
            public static string SWORD_NAME_LEVEL_7 {
                get {
                    return "SWORD_NAME_LEVEL_7";
                }
            }
            
            public static string SWORD_NAME_LEVEL_8 {
                get {
                    return "SWORD_NAME_LEVEL_8";
                }
            }
            
            public static string SWORD_NAME_LEVEL_9 {
                get {
                    return "SWORD_NAME_LEVEL_9";
                }
            }
            
            public static string SWORD_NAME_LEVEL_10 {
                get {
                    return "SWORD_NAME_LEVEL_10";
                }
            }
            
            public static string SWORD_NAME_LEVEL_11 {
                get {
                    return "SWORD_NAME_LEVEL_11";
                }
            }
            
            public static string SWORD_NAME_LEVEL_12 {
                get {
                    return "SWORD_NAME_LEVEL_12";
                }
            }
            
            public static string SWORD_NAME_LEVEL_13 {
                get {
                    return "SWORD_NAME_LEVEL_13";
                }
            }
            
            public static string SWORD_NAME_LEVEL_14 {
                get {
                    return "SWORD_NAME_LEVEL_14";
                }
            }
            
            public static string SWORD_NAME_LEVEL_15 {
                get {
                    return "SWORD_NAME_LEVEL_15";
                }
            }
            
            public static string SWORD_NAME_LEVEL_16 {
                get {
                    return "SWORD_NAME_LEVEL_16";
                }
            }
            
            public static string SWORD_NAME_LEVEL_17 {
                get {
                    return "SWORD_NAME_LEVEL_17";
                }
            }
            
            public static string SWORD_NAME_LEVEL_18 {
                get {
                    return "SWORD_NAME_LEVEL_18";
                }
            }
            
            public static string SWORD_NAME_LEVEL_19 {
                get {
                    return "SWORD_NAME_LEVEL_19";
                }
            }
            
            /// <summary>
            /// Levels 19 and above exist for swords and helmets but not for armor.
            /// </summary>
            public static string SWORD_NAME_LEVEL_20 {
                get {
                    return "SWORD_NAME_LEVEL_20";
                }
            }
            
            public static string SWORD_NAME_LEVEL_21 {
                get {
                    return "SWORD_NAME_LEVEL_21";
                }
            }
            
            public static string SWORD_NAME_LEVEL_22 {
                get {
                    return "SWORD_NAME_LEVEL_22";
                }
            }
            
            public static string SWORD_NAME_LEVEL_23 {
                get {
                    return "SWORD_NAME_LEVEL_23";
                }
            }
            
            public static string SWORD_NAME_LEVEL_24 {
                get {
                    return "SWORD_NAME_LEVEL_24";
                }
            }
            
            public static string SWORD_NAME_LEVEL_25 {
                get {
                    return "SWORD_NAME_LEVEL_25";
                }
            }
            
            public static string SWORD_NAME_LEVEL_26 {
                get {
                    return "SWORD_NAME_LEVEL_26";
                }
            }
            
            public static string SWORD_NAME_LEVEL_27 {
                get {
                    return "SWORD_NAME_LEVEL_27";
                }
            }
            
            public static string SWORD_NAME_LEVEL_28 {
                get {
                    return "SWORD_NAME_LEVEL_28";
                }
            }
            
            /// <summary>
            /// Level 29 is the last sword key, one short of the helmet family's 30.
            /// </summary>
            public static string SWORD_NAME_LEVEL_29 {
                get {
                    return "SWORD_NAME_LEVEL_29";
                }
            }
        }
        
        /// <summary>
        /// This is the damage-stat key that pairs with EQUIPMENT_STAT_ARMOR, declared before Gear.
        /// </summary>
        public static string EQUIPMENT_STAT_DAMAGE {
            get {
                return "EQUIPMENT_STAT_DAMAGE";
            }
        }
        
        /// <summary>
        /// The slot word here is WEAPON, whereas GEAR_UPGRADE_PREVIEW_SWORD and Stat_Sword_Name use
        /// SWORD for what the shown keys treat as the same slot family.
        /// </summary>
        public static string EQUIPMENT_WEAPON_NAME {
            get {
                return "EQUIPMENT_WEAPON_NAME";
            }
        }
        
        /// <summary>
        /// FORGING_COMPLETE, FORGING_PROGRESS and FORGING_STAT_INCREASE share a prefix but are
        /// independent values.
        /// </summary>
        public static string FORGING_COMPLETE {
            get {
                return "FORGING_COMPLETE";
            }
        }
        
        public static string FORGING_PROGRESS {
            get {
                return "FORGING_PROGRESS";
            }
        }
        
        public static string FORGING_STAT_INCREASE {
            get {
                return "FORGING_STAT_INCREASE";
            }
        }
        
        /// <summary>
        /// Each of ARMOR, HELMET and SWORD has three upgrade keys: _FINISHED, _FINISHED_Subtitle
        /// and _LEVEL.
        /// </summary>
        public static string GEAR_UPGRADE_ARMOR_FINISHED {
            get {
                return "GEAR_UPGRADE_ARMOR_FINISHED";
            }
        }
        
        /// <summary>
        /// The suffix is "_Subtitle" in mixed case, not "_SUBTITLE". Under case-sensitive
        /// comparison an all-upper-case variant would not match this value.
        /// </summary>
        public static string GEAR_UPGRADE_ARMOR_FINISHED_Subtitle {
            get {
                return "GEAR_UPGRADE_ARMOR_FINISHED_Subtitle";
            }
        }
        
        public static string GEAR_UPGRADE_ARMOR_LEVEL {
            get {
                return "GEAR_UPGRADE_ARMOR_LEVEL";
            }
        }
        
        public static string GEAR_UPGRADE_HELMET_FINISHED {
            get {
                return "GEAR_UPGRADE_HELMET_FINISHED";
            }
        }
        
        public static string GEAR_UPGRADE_HELMET_FINISHED_Subtitle {
            get {
                return "GEAR_UPGRADE_HELMET_FINISHED_Subtitle";
            }
        }
        
        public static string GEAR_UPGRADE_HELMET_LEVEL {
            get {
                return "GEAR_UPGRADE_HELMET_LEVEL";
            }
        }
        
        /// <summary>
        /// There is one preview key per slot (ARMOR, HELMET, SWORD), plus a single
        /// GEAR_UPGRADE_PREVIEW_TO_LEVEL that all three share.
        /// </summary>
        public static string GEAR_UPGRADE_PREVIEW_ARMOR {
            get {
                return "GEAR_UPGRADE_PREVIEW_ARMOR";
            }
        }
        
        public static string GEAR_UPGRADE_PREVIEW_HELMET {
            get {
                return "GEAR_UPGRADE_PREVIEW_HELMET";
            }
        }
        
        public static string GEAR_UPGRADE_PREVIEW_SWORD {
            get {
                return "GEAR_UPGRADE_PREVIEW_SWORD";
            }
        }
        
        /// <summary>
        /// This key names no slot, unlike the three preview keys above it.
        /// </summary>
        public static string GEAR_UPGRADE_PREVIEW_TO_LEVEL {
            get {
                return "GEAR_UPGRADE_PREVIEW_TO_LEVEL";
            }
        }
        
        public static string GEAR_UPGRADE_SWORD_FINISHED {
            get {
                return "GEAR_UPGRADE_SWORD_FINISHED";
            }
        }
        
        public static string GEAR_UPGRADE_SWORD_FINISHED_Subtitle {
            get {
                return "GEAR_UPGRADE_SWORD_FINISHED_Subtitle";
            }
        }
        
        public static string GEAR_UPGRADE_SWORD_LEVEL {
            get {
                return "GEAR_UPGRADE_SWORD_LEVEL";
            }
        }
        
        /// <summary>
        /// GET_CURRENCY_AMOUNT contains no hard or soft marker.
        /// </summary>
        public static string GET_CURRENCY_AMOUNT {
            get {
                return "GET_CURRENCY_AMOUNT";
            }
        }
        
        /// <summary>
        /// The word order here is HARD_CURRENCY, whereas the counted forms above use CURRENCY_HARD.
        /// These are different strings that are not interchangeable.
        /// </summary>
        public static string HARD_CURRENCY_NAME {
            get {
                return "HARD_CURRENCY_NAME";
            }
        }
        
        /// <summary>
        /// HeroName, NemesisName and NpcName all use the same mixed-case Name suffix.
        /// </summary>
        public static string HeroName {
            get {
                return "HeroName";
            }
        }
        
        /// <summary>
        /// IMPROVE_POTION_TITLE and POTION_IMPROVE put the same two words in opposite order and are
        /// distinct keys.
        /// </summary>
        public static string IMPROVE_POTION_TITLE {
            get {
                return "IMPROVE_POTION_TITLE";
            }
        }
        
        public static string IMPROVE_POTION_UPGRADE_TO {
            get {
                return "IMPROVE_POTION_UPGRADE_TO";
            }
        }
        
        public static string LEATHER {
            get {
                return "LEATHER";
            }
        }
        
        /// <summary>
        /// Level is mixed case and distinct from LEVEL_UP_BONUS, which is declared next.
        /// </summary>
        public static string Level {
            get {
                return "Level";
            }
        }
        
        public static string LEVEL_UP_BONUS {
            get {
                return "LEVEL_UP_BONUS";
            }
        }
        
        /// <summary>
        /// The four MATERIAL_UPGRADE keys use the singular MATERIAL, while the two keys beginning
        /// at MATERIALS_NEEDED_PACKAGE use the plural MATERIALS.
        /// </summary>
        public static string MATERIAL_UPGRADE_BUTTON {
            get {
                return "MATERIAL_UPGRADE_BUTTON";
            }
        }
        
        public static string MATERIAL_UPGRADE_CLAIM {
            get {
                return "MATERIAL_UPGRADE_CLAIM";
            }
        }
        
        public static string MATERIAL_UPGRADE_REQUIRED {
            get {
                return "MATERIAL_UPGRADE_REQUIRED";
            }
        }
        
        public static string MATERIAL_UPGRADE_SPEED_UP {
            get {
                return "MATERIAL_UPGRADE_SPEED_UP";
            }
        }
        
        /// <summary>
        /// The prefix here is MATERIALS with an S, unlike the MATERIAL_UPGRADE keys just above.
        /// </summary>
        public static string MATERIALS_NEEDED_PACKAGE {
            get {
                return "MATERIALS_NEEDED_PACKAGE";
            }
        }
        
        public static string MATERIALS_NEEDED_TITLE {
            get {
                return "MATERIALS_NEEDED_TITLE";
            }
        }
        
        public static string METAL {
            get {
                return "METAL";
            }
        }
        
        /// <summary>
        /// MISSION_COMPLETE and MISSION_COMPLETED, declared two properties later, differ only by a
        /// final D. They are separate keys.
        /// </summary>
        public static string MISSION_COMPLETE {
            get {
                return "MISSION_COMPLETE";
            }
        }
        
        /// <summary>
        /// The mixed-case "_Subtitle" suffix appears here as well as on the gear upgrade keys.
        /// </summary>
        public static string MISSION_COMPLETE_Subtitle {
            get {
                return "MISSION_COMPLETE_Subtitle";
            }
        }
        
        public static string MISSION_COMPLETED {
            get {
                return "MISSION_COMPLETED";
            }
        }
        
        /// <summary>
        /// These three keys mirror the DIFFICULTY_ set with a MISSION_ prefix, so
        /// "MISSION_DIFFICULTY_EASY" and "DIFFICULTY_EASY" are two different values.
        /// </summary>
        public static string MISSION_DIFFICULTY_EASY {
            get {
                return "MISSION_DIFFICULTY_EASY";
            }
        }
        
        public static string MISSION_DIFFICULTY_EPIC {
            get {
                return "MISSION_DIFFICULTY_EPIC";
            }
        }
        
        public static string MISSION_DIFFICULTY_HARD {
            get {
                return "MISSION_DIFFICULTY_HARD";
            }
        }
        
        /// <summary>
        /// MISSION_NEW, MISSION_POPUP_TITLE and MISSION_PROGRESS complete the MISSION_ prefix
        /// group.
        /// </summary>
        public static string MISSION_NEW {
            get {
                return "MISSION_NEW";
            }
        }
        
        public static string MISSION_POPUP_TITLE {
            get {
                return "MISSION_POPUP_TITLE";
            }
        }
        
        public static string MISSION_PROGRESS {
            get {
                return "MISSION_PROGRESS";
            }
        }
        
        /// <summary>
        /// These two keys are all lower case, unlike most top-level keys, and the shown sizes are
        /// medium and small.
        /// </summary>
        public static string name_shard_package_medium {
            get {
                return "name_shard_package_medium";
            }
        }
        
        public static string name_shard_package_small {
            get {
                return "name_shard_package_small";
            }
        }
        
        public static string NemesisName {
            get {
                return "NemesisName";
            }
        }
        
        /// <summary>
        /// The two NewUpdatePopup keys use mixed case and separate the parts with an underscore.
        /// </summary>
        public static string NewUpdatePopup_Title {
            get {
                return "NewUpdatePopup_Title";
            }
        }
        
        public static string NewUpdatePopup_UpdateButtonLabel {
            get {
                return "NewUpdatePopup_UpdateButtonLabel";
            }
        }
        
        public static string NpcName {
            get {
                return "NpcName";
            }
        }
        
        /// <summary>
        /// POTION_BREW, POTION_BREWING and POTION_BREWING_FINISHED share growing prefixes. Any
        /// prefix match on "POTION_BREW" would therefore select all of them.
        /// </summary>
        public static string POTION_BREW {
            get {
                return "POTION_BREW";
            }
        }
        
        public static string POTION_BREWING {
            get {
                return "POTION_BREWING";
            }
        }
        
        public static string POTION_BREWING_FINISHED {
            get {
                return "POTION_BREWING_FINISHED";
            }
        }
        
        /// <summary>
        /// The plural form appends "_PLURAL" in upper case, whereas the Demon group uses lower-case
        /// "_plural". The singular partner has no suffix.
        /// </summary>
        public static string POTION_BREWING_FINISHED_PLURAL {
            get {
                return "POTION_BREWING_FINISHED_PLURAL";
            }
        }
        
        /// <summary>
        /// POTION_EMPTY and POTION_MAXED are separate keys with no shared suffix.
        /// </summary>
        public static string POTION_EMPTY {
            get {
                return "POTION_EMPTY";
            }
        }
        
        public static string POTION_IMPROVE {
            get {
                return "POTION_IMPROVE";
            }
        }
        
        public static string POTION_MAXED {
            get {
                return "POTION_MAXED";
            }
        }
        
        /// <summary>
        /// This returns "POTION_MODULE_TITLE" unchanged.
        /// </summary>
        public static string POTION_MODULE_TITLE {
            get {
                return "POTION_MODULE_TITLE";
            }
        }
        
        /// <summary>
        /// Each potion tier (EPIC, NORMAL, STRONG) has a full-name key and a matching key ending in
        /// "_SHORT".
        /// </summary>
        public static string POTION_NAME_EPIC {
            get {
                return "POTION_NAME_EPIC";
            }
        }
        
        /// <summary>
        /// The short form is the full-name key plus "_SHORT". For example, "POTION_NAME_EPIC"
        /// becomes "POTION_NAME_EPIC_SHORT".
        /// </summary>
        public static string POTION_NAME_EPIC_SHORT {
            get {
                return "POTION_NAME_EPIC_SHORT";
            }
        }
        
        public static string POTION_NAME_NORMAL {
            get {
                return "POTION_NAME_NORMAL";
            }
        }
        
        public static string POTION_NAME_NORMAL_SHORT {
            get {
                return "POTION_NAME_NORMAL_SHORT";
            }
        }
        
        public static string POTION_NAME_STRONG {
            get {
                return "POTION_NAME_STRONG";
            }
        }
        
        public static string POTION_NAME_STRONG_SHORT {
            get {
                return "POTION_NAME_STRONG_SHORT";
            }
        }
        
        /// <summary>
        /// SPEEDUP is written as one word here, while MATERIAL_UPGRADE_SPEED_UP splits it with an
        /// underscore.
        /// </summary>
        public static string POTION_SPEEDUP {
            get {
                return "POTION_SPEEDUP";
            }
        }
        
        /// <summary>
        /// The name is mixed case with a "_Subtitle" suffix, like the mission and gear subtitle
        /// keys.
        /// </summary>
        public static string PotionPopup_Subtitle {
            get {
                return "PotionPopup_Subtitle";
            }
        }
        
        /// <summary>
        /// Six QUEST_ACTION_ keys follow: ACCEPT, COMPLETE, MORE, NOT_NOW, NOT_YET and TO_CAMP.
        /// </summary>
        public static string QUEST_ACTION_ACCEPT {
            get {
                return "QUEST_ACTION_ACCEPT";
            }
        }
        
        public static string QUEST_ACTION_COMPLETE {
            get {
                return "QUEST_ACTION_COMPLETE";
            }
        }
        
        public static string QUEST_ACTION_MORE {
            get {
                return "QUEST_ACTION_MORE";
            }
        }
        
        public static string QUEST_ACTION_NOT_NOW {
            get {
                return "QUEST_ACTION_NOT_NOW";
            }
        }
        
        /// <summary>
        /// NOT_YET and NOT_NOW, declared just above, differ only in the last word.
        /// </summary>
        public static string QUEST_ACTION_NOT_YET {
            get {
                return "QUEST_ACTION_NOT_YET";
            }
        }
        
        public static string QUEST_ACTION_TO_CAMP {
            get {
                return "QUEST_ACTION_TO_CAMP";
            }
        }
        
        /// <summary>
        /// QUEST_COMPLETION_TITLE and QUEST_MAIN_COMPLETION_SUBTITLE use an upper-case SUBTITLE,
        /// unlike the mixed-case "_Subtitle" keys.
        /// </summary>
        public static string QUEST_COMPLETION_TITLE {
            get {
                return "QUEST_COMPLETION_TITLE";
            }
        }
        
        public static string QUEST_MAIN_COMPLETION_SUBTITLE {
            get {
                return "QUEST_MAIN_COMPLETION_SUBTITLE";
            }
        }
        
        /// <summary>
        /// The REWARD_ keys use a single run-together word after the prefix, such as BLACKIRON and
        /// DRAGONSCALE.
        /// </summary>
        public static string REWARD_BLACKIRON {
            get {
                return "REWARD_BLACKIRON";
            }
        }
        
        public static string REWARD_DRAGONSCALE {
            get {
                return "REWARD_DRAGONSCALE";
            }
        }
        
        public static string REWARD_EXPERIENCE {
            get {
                return "REWARD_EXPERIENCE";
            }
        }
        
        public static string REWARD_HARDCURRENCY {
            get {
                return "REWARD_HARDCURRENCY";
            }
        }
        
        /// <summary>
        /// The bottle number is attached directly, with no underscore, running 1 to 3. This differs
        /// from the Gear keys, which put "_LEVEL_" before the number.
        /// </summary>
        public static string REWARD_POTIONBOTTLE1 {
            get {
                return "REWARD_POTIONBOTTLE1";
            }
        }
        
        public static string REWARD_POTIONBOTTLE2 {
            get {
                return "REWARD_POTIONBOTTLE2";
            }
        }
        
        public static string REWARD_POTIONBOTTLE3 {
            get {
                return "REWARD_POTIONBOTTLE3";
            }
        }
        
        public static string REWARD_RELIC {
            get {
                return "REWARD_RELIC";
            }
        }
        
        /// <summary>
        /// REWARD_SHARD, REWARD_SHARD_CRAFTER and REWARD_SHARD_EVOLVER share a prefix and are
        /// distinct values.
        /// </summary>
        public static string REWARD_SHARD {
            get {
                return "REWARD_SHARD";
            }
        }
        
        public static string REWARD_SHARD_CRAFTER {
            get {
                return "REWARD_SHARD_CRAFTER";
            }
        }
        
        public static string REWARD_SHARD_EVOLVER {
            get {
                return "REWARD_SHARD_EVOLVER";
            }
        }
        
        public static string REWARD_TITANITE {
            get {
                return "REWARD_TITANITE";
            }
        }
        
        /// <summary>
        /// SANCTUM_POPUP_PROMPT and TRAVEL_POPUP_PROMPT follow the same _POPUP_PROMPT pattern.
        /// </summary>
        public static string SANCTUM_POPUP_PROMPT {
            get {
                return "SANCTUM_POPUP_PROMPT";
            }
        }
        
        /// <summary>
        /// The six shard types are Chaos, Life, Might, Rage, Stamina and Wisdom. Each has
        /// Description_Long, Description_Short, LongName, ShortName and effect_shortname keys.
        /// </summary>
        public static string Shard_Description_Long_Chaos {
            get {
                return "Shard_Description_Long_Chaos";
            }
        }
        
        public static string Shard_Description_Long_Life {
            get {
                return "Shard_Description_Long_Life";
            }
        }
        
        public static string Shard_Description_Long_Might {
            get {
                return "Shard_Description_Long_Might";
            }
        }
        
        public static string Shard_Description_Long_Rage {
            get {
                return "Shard_Description_Long_Rage";
            }
        }
        
        public static string Shard_Description_Long_Stamina {
            get {
                return "Shard_Description_Long_Stamina";
            }
        }
        
        public static string Shard_Description_Long_Wisdom {
            get {
                return "Shard_Description_Long_Wisdom";
            }
        }
        
        /// <summary>
        /// The Short descriptions mirror the Long ones, with the type name capitalised.
        /// </summary>
        public static string Shard_Description_Short_Chaos {
            get {
                return "Shard_Description_Short_Chaos";
            }
        }
        
        public static string Shard_Description_Short_Life {
            get {
                return "Shard_Description_Short_Life";
            }
        }
        
        public static string Shard_Description_Short_Might {
            get {
                return "Shard_Description_Short_Might";
            }
        }
        
        public static string Shard_Description_Short_Rage {
            get {
                return "Shard_Description_Short_Rage";
            }
        }
        
        public static string Shard_Description_Short_Stamina {
            get {
                return "Shard_Description_Short_Stamina";
            }
        }
        
        public static string Shard_Description_Short_Wisdom {
            get {
                return "Shard_Description_Short_Wisdom";
            }
        }
        
        /// <summary>
        /// In this family the type name is lower case, "chaos" rather than "Chaos", and so is
        /// "effect_shortname". A key built from a capitalised type name would not match.
        /// </summary>
        public static string Shard_effect_shortname_chaos {
            get {
                return "Shard_effect_shortname_chaos";
            }
        }
        
        public static string Shard_effect_shortname_life {
            get {
                return "Shard_effect_shortname_life";
            }
        }
        
        public static string Shard_effect_shortname_might {
            get {
                return "Shard_effect_shortname_might";
            }
        }
        
        public static string Shard_effect_shortname_rage {
            get {
                return "Shard_effect_shortname_rage";
            }
        }
        
        public static string Shard_effect_shortname_stamina {
            get {
                return "Shard_effect_shortname_stamina";
            }
        }
        
        public static string Shard_effect_shortname_wisdom {
            get {
                return "Shard_effect_shortname_wisdom";
            }
        }
        
        /// <summary>
        /// SHARD_ENERGYREGEN_NAME, SHARD_FLATHEALTH_NAME and SHARD_PERCENTHEALTH_NAME are all upper
        /// case and are interleaved with the mixed-case Shard_ keys.
        /// </summary>
        public static string SHARD_ENERGYREGEN_NAME {
            get {
                return "SHARD_ENERGYREGEN_NAME";
            }
        }
        
        /// <summary>
        /// Both shard_evolver_socket keys are entirely lower case.
        /// </summary>
        public static string shard_evolver_socket_description_feed {
            get {
                return "shard_evolver_socket_description_feed";
            }
        }
        
        public static string shard_evolver_socket_description_master {
            get {
                return "shard_evolver_socket_description_master";
            }
        }
        
        public static string SHARD_FLATHEALTH_NAME {
            get {
                return "SHARD_FLATHEALTH_NAME";
            }
        }
        
        /// <summary>
        /// Shard_LongName_Chaos is a different key from Shard_Description_Long_Chaos, even though
        /// both contain "Long".
        /// </summary>
        public static string Shard_LongName_Chaos {
            get {
                return "Shard_LongName_Chaos";
            }
        }
        
        public static string Shard_LongName_Life {
            get {
                return "Shard_LongName_Life";
            }
        }
        
        public static string Shard_LongName_Might {
            get {
                return "Shard_LongName_Might";
            }
        }
        
        public static string Shard_LongName_Rage {
            get {
                return "Shard_LongName_Rage";
            }
        }
        
        public static string Shard_LongName_Stamina {
            get {
                return "Shard_LongName_Stamina";
            }
        }
        
        public static string Shard_LongName_Wisdom {
            get {
                return "Shard_LongName_Wisdom";
            }
        }
        
        public static string SHARD_PERCENTHEALTH_NAME {
            get {
                return "SHARD_PERCENTHEALTH_NAME";
            }
        }
        
        /// <summary>
        /// The ShortName keys mirror the LongName keys for the same six types.
        /// </summary>
        public static string Shard_ShortName_Chaos {
            get {
                return "Shard_ShortName_Chaos";
            }
        }
        
        public static string Shard_ShortName_Life {
            get {
                return "Shard_ShortName_Life";
            }
        }
        
        public static string Shard_ShortName_Might {
            get {
                return "Shard_ShortName_Might";
            }
        }
        
        public static string Shard_ShortName_Rage {
            get {
                return "Shard_ShortName_Rage";
            }
        }
        
        public static string Shard_ShortName_Stamina {
            get {
                return "Shard_ShortName_Stamina";
            }
        }
        
        public static string Shard_ShortName_Wisdom {
            get {
                return "Shard_ShortName_Wisdom";
            }
        }
        
        /// <summary>
        /// This key and ShardEvolvingContentModule_Title use mixed case with no underscore inside
        /// the first word.
        /// </summary>
        public static string ShardEvolver_EquippedWarning {
            get {
                return "ShardEvolver_EquippedWarning";
            }
        }
        
        public static string ShardEvolvingContentModule_Title {
            get {
                return "ShardEvolvingContentModule_Title";
            }
        }
        
        /// <summary>
        /// The Stat_ keys use the slot words Armor, Helmet and Sword in mixed case.
        /// </summary>
        public static string Stat_Armor_Name {
            get {
                return "Stat_Armor_Name";
            }
        }
        
        public static string Stat_Helmet_Name {
            get {
                return "Stat_Helmet_Name";
            }
        }
        
        public static string Stat_Sword_Name {
            get {
                return "Stat_Sword_Name";
            }
        }
        
        /// <summary>
        /// The TAB_ keys use the slot words ARMOR and WEAPON, plus POTIONS in the plural.
        /// </summary>
        public static string TAB_ARMOR_TITLE {
            get {
                return "TAB_ARMOR_TITLE";
            }
        }
        
        public static string TAB_POTIONS_TITLE {
            get {
                return "TAB_POTIONS_TITLE";
            }
        }
        
        public static string TAB_WEAPON_TITLE {
            get {
                return "TAB_WEAPON_TITLE";
            }
        }
        
        /// <summary>
        /// There are four TITANITE_NEEDED_ keys: BUY_BUTTON, BUY_TITANITE, TITLE and YOU_HAVE.
        /// </summary>
        public static string TITANITE_NEEDED_BUY_BUTTON {
            get {
                return "TITANITE_NEEDED_BUY_BUTTON";
            }
        }
        
        public static string TITANITE_NEEDED_BUY_TITANITE {
            get {
                return "TITANITE_NEEDED_BUY_TITANITE";
            }
        }
        
        public static string TITANITE_NEEDED_TITLE {
            get {
                return "TITANITE_NEEDED_TITLE";
            }
        }
        
        public static string TITANITE_NEEDED_YOU_HAVE {
            get {
                return "TITANITE_NEEDED_YOU_HAVE";
            }
        }
        
        /// <summary>
        /// The room number is attached directly to "TowerRoom", and the rooms run 1 to 3. The eel
        /// room key is separate and lives in the Demon class.
        /// </summary>
        public static string TowerRoom1_Name {
            get {
                return "TowerRoom1_Name";
            }
        }
        
        public static string TowerRoom2_Name {
            get {
                return "TowerRoom2_Name";
            }
        }
        
        public static string TowerRoom3_Name {
            get {
                return "TowerRoom3_Name";
            }
        }
        
        public static string TRAVEL_POPUP_PROMPT {
            get {
                return "TRAVEL_POPUP_PROMPT";
            }
        }
        
        /// <summary>
        /// This is the last key, mixed case with a lower-case "values" suffix.
        /// </summary>
        public static string XP_values {
            get {
                return "XP_values";
            }
        }
    }
}
