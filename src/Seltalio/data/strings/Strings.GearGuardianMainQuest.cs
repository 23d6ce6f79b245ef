/*
 * Exposes text looked up by key as static read-only properties grouped under Strings: sword names
 * for a run of levels in Gear, guardian names in Guardian, and quest labels, flavor lines and
 * titles in MainQuest. Every getter passes one fixed key to Strings.Get and returns whatever that
 * call produces. Each key is spelled exactly like its property name. Nothing is stored in these
 * classes, so each property read is a fresh lookup. The key is an ordinary string literal the
 * compiler does not check, so renaming a property without its key, or the reverse, breaks the
 * pairing silently.
 */
using UnityEngine; 


namespace Seltalio.data.strings
{
	public static partial class Strings
	{
		public static partial class Gear
		{
			/// <summary>
			/// Sword names are keyed SWORD_NAME_LEVEL_ followed by the level number, and the
			/// getters here run without gaps from 14 to 29, one per level. Nothing here turns a
			/// level number into a key, so a name for level 20 is reached only through the
			/// SWORD_NAME_LEVEL_20 property.
			/// </summary>
			public static string SWORD_NAME_LEVEL_14 { get { return Strings.Get("SWORD_NAME_LEVEL_14"); } }
			public static string SWORD_NAME_LEVEL_15 { get { return Strings.Get("SWORD_NAME_LEVEL_15"); } }
			public static string SWORD_NAME_LEVEL_16 { get { return Strings.Get("SWORD_NAME_LEVEL_16"); } }
			public static string SWORD_NAME_LEVEL_17 { get { return Strings.Get("SWORD_NAME_LEVEL_17"); } }
			public static string SWORD_NAME_LEVEL_18 { get { return Strings.Get("SWORD_NAME_LEVEL_18"); } }
			public static string SWORD_NAME_LEVEL_19 { get { return Strings.Get("SWORD_NAME_LEVEL_19"); } }
			public static string SWORD_NAME_LEVEL_20 { get { return Strings.Get("SWORD_NAME_LEVEL_20"); } }
			public static string SWORD_NAME_LEVEL_21 { get { return Strings.Get("SWORD_NAME_LEVEL_21"); } }
			public static string SWORD_NAME_LEVEL_22 { get { return Strings.Get("SWORD_NAME_LEVEL_22"); } }
			public static string SWORD_NAME_LEVEL_23 { get { return Strings.Get("SWORD_NAME_LEVEL_23"); } }
			public static string SWORD_NAME_LEVEL_24 { get { return Strings.Get("SWORD_NAME_LEVEL_24"); } }
			public static string SWORD_NAME_LEVEL_25 { get { return Strings.Get("SWORD_NAME_LEVEL_25"); } }
			public static string SWORD_NAME_LEVEL_26 { get { return Strings.Get("SWORD_NAME_LEVEL_26"); } }
			public static string SWORD_NAME_LEVEL_27 { get { return Strings.Get("SWORD_NAME_LEVEL_27"); } }
			public static string SWORD_NAME_LEVEL_28 { get { return Strings.Get("SWORD_NAME_LEVEL_28"); } }
			/// <summary>
			/// Level 29 is the highest sword level with a getter here. A level 30 name would need a
			/// new property whose key string follows the same SWORD_NAME_LEVEL_ pattern and matches
			/// the property name exactly.
			/// </summary>
			public static string SWORD_NAME_LEVEL_29 { get { return Strings.Get("SWORD_NAME_LEVEL_29"); } }
		}

		/// <summary>
		/// Unlike Gear and MainQuest, Guardian is not declared partial, so all of its members must
		/// stay in this one declaration; a second declaration of Strings.Guardian would fail to
		/// compile. It holds 23 name getters listed alphabetically, and that order has no effect on
		/// behavior because each one is read by name.
		/// </summary>
		public static class Guardian
		{
			/// <summary>
			/// Guardian keys carry the GuardianName_ prefix inside the key itself, so property name
			/// and key are the same string; for example, GuardianName_Alin asks Strings.Get for
			/// GuardianName_Alin.
			/// </summary>
			public static string GuardianName_Alin { get { return Strings.Get("GuardianName_Alin"); } }
			public static string GuardianName_Alinbal { get { return Strings.Get("GuardianName_Alinbal"); } }
			public static string GuardianName_Arden { get { return Strings.Get("GuardianName_Arden"); } }
			public static string GuardianName_Ardon { get { return Strings.Get("GuardianName_Ardon"); } }
			public static string GuardianName_Brilalin { get { return Strings.Get("GuardianName_Brilalin"); } }
			public static string GuardianName_Darak { get { return Strings.Get("GuardianName_Darak"); } }
			public static string GuardianName_Dargen { get { return Strings.Get("GuardianName_Dargen"); } }
			public static string GuardianName_Deamas { get { return Strings.Get("GuardianName_Deamas"); } }
			public static string GuardianName_Earthlord3 { get { return Strings.Get("GuardianName_Earthlord3"); } }
			public static string GuardianName_Emas { get { return Strings.Get("GuardianName_Emas"); } }
			public static string GuardianName_Essil { get { return Strings.Get("GuardianName_Essil"); } }
			public static string GuardianName_Feran { get { return Strings.Get("GuardianName_Feran"); } }
			public static string GuardianName_Jornad { get { return Strings.Get("GuardianName_Jornad"); } }
			public static string GuardianName_Lindos { get { return Strings.Get("GuardianName_Lindos"); } }
			public static string GuardianName_Lomor { get { return Strings.Get("GuardianName_Lomor"); } }
			public static string GuardianName_Mandrion { get { return Strings.Get("GuardianName_Mandrion"); } }
			public static string GuardianName_Mirnyth { get { return Strings.Get("GuardianName_Mirnyth"); } }
			public static string GuardianName_Qadrin { get { return Strings.Get("GuardianName_Qadrin"); } }
			public static string GuardianName_Ramos { get { return Strings.Get("GuardianName_Ramos"); } }
			public static string GuardianName_Silmar { get { return Strings.Get("GuardianName_Silmar"); } }
			public static string GuardianName_Thrando { get { return Strings.Get("GuardianName_Thrando"); } }
			public static string GuardianName_Undan { get { return Strings.Get("GuardianName_Undan"); } }
			/// <summary>
			/// Adding a guardian means adding a getter here with a matching GuardianName_ key.
			/// These getters do no check of their own on what Strings.Get returns, for a missing
			/// key or otherwise.
			/// </summary>
			public static string GuardianName_Vikon { get { return Strings.Get("GuardianName_Vikon"); } }
		}

		public static partial class MainQuest
		{
			/// <summary>
			/// MainQuest is partial, so further members can be declared under the same class name
			/// alongside these. Its getters mix several kinds of text: Act1 labels, MainQuest_
			/// status lines, relic messages, numbered Flavor and Title lines, and a few single
			/// keys, all following the same one-call pattern.
			/// </summary>
			public static string Act1_Complete { get { return Strings.Get("Act1_Complete"); } }
			public static string Act1_Title { get { return Strings.Get("Act1_Title"); } }
			/// <summary>
			/// The key copies the property name's mixed case exactly, Combat_tutorial with a
			/// lower-case t. Changing the case in one place and not the other produces a different
			/// key string.
			/// </summary>
			public static string Combat_tutorial { get { return Strings.Get("Combat_tutorial"); } }
			public static string LoremIpsum_Description { get { return Strings.Get("LoremIpsum_Description"); } }
			public static string LoremIpsum_Title { get { return Strings.Get("LoremIpsum_Title"); } }
			public static string MainQuest_Capped { get { return Strings.Get("MainQuest_Capped"); } }
			public static string MainQuest_RecoverRelic { get { return Strings.Get("MainQuest_RecoverRelic"); } }
			public static string MainQuest_Return { get { return Strings.Get("MainQuest_Return"); } }
			public static string ObjectiveReminder_Title { get { return Strings.Get("ObjectiveReminder_Title"); } }
			public static string RelicAcquired { get { return Strings.Get("RelicAcquired"); } }
			/// <summary>
			/// Singular and plural relic messages are separate keys. Neither getter takes a count,
			/// so choosing between YouRecoveredRelic and YouRecoveredRelic_plural for a given
			/// number is left to the caller.
			/// </summary>
			public static string YouRecoveredRelic { get { return Strings.Get("YouRecoveredRelic"); } }
			public static string YouRecoveredRelic_plural { get { return Strings.Get("YouRecoveredRelic_plural"); } }
			/// <summary>
			/// Flavor keys follow FlavorA_B_C with three numbers: the first runs 1 to 6, the second
			/// 1 to 7, and the third at most 1 to 5. Not every combination exists; under Flavor1,
			/// group 1 holds only Flavor1_1_1. A combination not listed here, such as Flavor1_1_2,
			/// has no getter to go through.
			/// </summary>
			public static string Flavor1_1_1 { get { return Strings.Get("Flavor1_1_1"); } }
			public static string Flavor1_2_1 { get { return Strings.Get("Flavor1_2_1"); } }
			public static string Flavor1_2_2 { get { return Strings.Get("Flavor1_2_2"); } }
			public static string Flavor1_2_3 { get { return Strings.Get("Flavor1_2_3"); } }
			public static string Flavor1_2_4 { get { return Strings.Get("Flavor1_2_4"); } }
			public static string Flavor1_2_5 { get { return Strings.Get("Flavor1_2_5"); } }
			public static string Flavor1_3_1 { get { return Strings.Get("Flavor1_3_1"); } }
			public static string Flavor1_3_2 { get { return Strings.Get("Flavor1_3_2"); } }
			public static string Flavor1_3_3 { get { return Strings.Get("Flavor1_3_3"); } }
			public static string Flavor1_3_4 { get { return Strings.Get("Flavor1_3_4"); } }
			public static string Flavor1_3_5 { get { return Strings.Get("Flavor1_3_5"); } }
			public static string Flavor1_4_1 { get { return Strings.Get("Flavor1_4_1"); } }
			public static string Flavor1_4_2 { get { return Strings.Get("Flavor1_4_2"); } }
			public static string Flavor1_4_3 { get { return Strings.Get("Flavor1_4_3"); } }
			public static string Flavor1_4_4 { get { return Strings.Get("Flavor1_4_4"); } }
			public static string Flavor1_4_5 { get { return Strings.Get("Flavor1_4_5"); } }
			public static string Flavor1_5_1 { get { return Strings.Get("Flavor1_5_1"); } }
			public static string Flavor1_5_2 { get { return Strings.Get("Flavor1_5_2"); } }
			public static string Flavor1_5_3 { get { return Strings.Get("Flavor1_5_3"); } }
			public static string Flavor1_5_4 { get { return Strings.Get("Flavor1_5_4"); } }
			public static string Flavor1_5_5 { get { return Strings.Get("Flavor1_5_5"); } }
			public static string Flavor1_6_1 { get { return Strings.Get("Flavor1_6_1"); } }
			public static string Flavor1_6_2 { get { return Strings.Get("Flavor1_6_2"); } }
			public static string Flavor1_6_3 { get { return Strings.Get("Flavor1_6_3"); } }
			public static string Flavor1_6_4 { get { return Strings.Get("Flavor1_6_4"); } }
			public static string Flavor1_6_5 { get { return Strings.Get("Flavor1_6_5"); } }
			/// <summary>
			/// Flavor1 ends with only two entries in group 7. That gives 28 Flavor1 getters in all:
			/// 1 in group 1, five each in groups 2 to 6, and 2 in group 7.
			/// </summary>
			public static string Flavor1_7_1 { get { return Strings.Get("Flavor1_7_1"); } }
			public static string Flavor1_7_2 { get { return Strings.Get("Flavor1_7_2"); } }
			/// <summary>
			/// Flavor2 starts with a full group of five at second number 1, unlike Flavor1. Its
			/// only short group is 3, and group 7 has all five entries, for 5+5+2+5+5+5+5 = 32
			/// getters.
			/// </summary>
			public static string Flavor2_1_1 { get { return Strings.Get("Flavor2_1_1"); } }
			public static string Flavor2_1_2 { get { return Strings.Get("Flavor2_1_2"); } }
			public static string Flavor2_1_3 { get { return Strings.Get("Flavor2_1_3"); } }
			public static string Flavor2_1_4 { get { return Strings.Get("Flavor2_1_4"); } }
			public static string Flavor2_1_5 { get { return Strings.Get("Flavor2_1_5"); } }
			public static string Flavor2_2_1 { get { return Strings.Get("Flavor2_2_1"); } }
			public static string Flavor2_2_2 { get { return Strings.Get("Flavor2_2_2"); } }
			public static string Flavor2_2_3 { get { return Strings.Get("Flavor2_2_3"); } }
			public static string Flavor2_2_4 { get { return Strings.Get("Flavor2_2_4"); } }
			public static string Flavor2_2_5 { get { return Strings.Get("Flavor2_2_5"); } }
			/// <summary>
			/// Group 3 stops at its second entry, so Flavor2_3_3 through Flavor2_3_5 are not
			/// declared.
			/// </summary>
			public static string Flavor2_3_1 { get { return Strings.Get("Flavor2_3_1"); } }
			public static string Flavor2_3_2 { get { return Strings.Get("Flavor2_3_2"); } }
			public static string Flavor2_4_1 { get { return Strings.Get("Flavor2_4_1"); } }
			public static string Flavor2_4_2 { get { return Strings.Get("Flavor2_4_2"); } }
			public static string Flavor2_4_3 { get { return Strings.Get("Flavor2_4_3"); } }
			public static string Flavor2_4_4 { get { return Strings.Get("Flavor2_4_4"); } }
			public static string Flavor2_4_5 { get { return Strings.Get("Flavor2_4_5"); } }
			public static string Flavor2_5_1 { get { return Strings.Get("Flavor2_5_1"); } }
			public static string Flavor2_5_2 { get { return Strings.Get("Flavor2_5_2"); } }
			public static string Flavor2_5_3 { get { return Strings.Get("Flavor2_5_3"); } }
			public static string Flavor2_5_4 { get { return Strings.Get("Flavor2_5_4"); } }
			public static string Flavor2_5_5 { get { return Strings.Get("Flavor2_5_5"); } }
			public static string Flavor2_6_1 { get { return Strings.Get("Flavor2_6_1"); } }
			public static string Flavor2_6_2 { get { return Strings.Get("Flavor2_6_2"); } }
			public static string Flavor2_6_3 { get { return Strings.Get("Flavor2_6_3"); } }
			public static string Flavor2_6_4 { get { return Strings.Get("Flavor2_6_4"); } }
			public static string Flavor2_6_5 { get { return Strings.Get("Flavor2_6_5"); } }
			public static string Flavor2_7_1 { get { return Strings.Get("Flavor2_7_1"); } }
			public static string Flavor2_7_2 { get { return Strings.Get("Flavor2_7_2"); } }
			public static string Flavor2_7_3 { get { return Strings.Get("Flavor2_7_3"); } }
			public static string Flavor2_7_4 { get { return Strings.Get("Flavor2_7_4"); } }
			public static string Flavor2_7_5 { get { return Strings.Get("Flavor2_7_5"); } }
			/// <summary>
			/// Flavor3 has two short groups, 2 and 7, each holding only _1 and _2, with five
			/// entries in every other group, for 29 getters.
			/// </summary>
			public static string Flavor3_1_1 { get { return Strings.Get("Flavor3_1_1"); } }
			public static string Flavor3_1_2 { get { return Strings.Get("Flavor3_1_2"); } }
			public static string Flavor3_1_3 { get { return Strings.Get("Flavor3_1_3"); } }
			public static string Flavor3_1_4 { get { return Strings.Get("Flavor3_1_4"); } }
			public static string Flavor3_1_5 { get { return Strings.Get("Flavor3_1_5"); } }
			public static string Flavor3_2_1 { get { return Strings.Get("Flavor3_2_1"); } }
			public static string Flavor3_2_2 { get { return Strings.Get("Flavor3_2_2"); } }
			public static string Flavor3_3_1 { get { return Strings.Get("Flavor3_3_1"); } }
			public static string Flavor3_3_2 { get { return Strings.Get("Flavor3_3_2"); } }
			public static string Flavor3_3_3 { get { return Strings.Get("Flavor3_3_3"); } }
			public static string Flavor3_3_4 { get { return Strings.Get("Flavor3_3_4"); } }
			public static string Flavor3_3_5 { get { return Strings.Get("Flavor3_3_5"); } }
			public static string Flavor3_4_1 { get { return Strings.Get("Flavor3_4_1"); } }
			public static string Flavor3_4_2 { get { return Strings.Get("Flavor3_4_2"); } }
			public static string Flavor3_4_3 { get { return Strings.Get("Flavor3_4_3"); } }
			public static string Flavor3_4_4 { get { return Strings.Get("Flavor3_4_4"); } }
			public static string Flavor3_4_5 { get { return Strings.Get("Flavor3_4_5"); } }
			public static string Flavor3_5_1 { get { return Strings.Get("Flavor3_5_1"); } }
			public static string Flavor3_5_2 { get { return Strings.Get("Flavor3_5_2"); } }
			public static string Flavor3_5_3 { get { return Strings.Get("Flavor3_5_3"); } }
			public static string Flavor3_5_4 { get { return Strings.Get("Flavor3_5_4"); } }
			public static string Flavor3_5_5 { get { return Strings.Get("Flavor3_5_5"); } }
			public static string Flavor3_6_1 { get { return Strings.Get("Flavor3_6_1"); } }
			public static string Flavor3_6_2 { get { return Strings.Get("Flavor3_6_2"); } }
			public static string Flavor3_6_3 { get { return Strings.Get("Flavor3_6_3"); } }
			public static string Flavor3_6_4 { get { return Strings.Get("Flavor3_6_4"); } }
			public static string Flavor3_6_5 { get { return Strings.Get("Flavor3_6_5"); } }
			public static string Flavor3_7_1 { get { return Strings.Get("Flavor3_7_1"); } }
			public static string Flavor3_7_2 { get { return Strings.Get("Flavor3_7_2"); } }
			/// <summary>
			/// Flavor4 has the same shape but with groups 4 and 7 short, so 5+5+5+2+5+5+2 gives 29
			/// getters.
			/// </summary>
			public static string Flavor4_1_1 { get { return Strings.Get("Flavor4_1_1"); } }
			public static string Flavor4_1_2 { get { return Strings.Get("Flavor4_1_2"); } }
			public static string Flavor4_1_3 { get { return Strings.Get("Flavor4_1_3"); } }
			public static string Flavor4_1_4 { get { return Strings.Get("Flavor4_1_4"); } }
			public static string Flavor4_1_5 { get { return Strings.Get("Flavor4_1_5"); } }
			public static string Flavor4_2_1 { get { return Strings.Get("Flavor4_2_1"); } }
			public static string Flavor4_2_2 { get { return Strings.Get("Flavor4_2_2"); } }
			public static string Flavor4_2_3 { get { return Strings.Get("Flavor4_2_3"); } }
			public static string Flavor4_2_4 { get { return Strings.Get("Flavor4_2_4"); } }
			public static string Flavor4_2_5 { get { return Strings.Get("Flavor4_2_5"); } }
			public static string Flavor4_3_1 { get { return Strings.Get("Flavor4_3_1"); } }
			public static string Flavor4_3_2 { get { return Strings.Get("Flavor4_3_2"); } }
			public static string Flavor4_3_3 { get { return Strings.Get("Flavor4_3_3"); } }
			public static string Flavor4_3_4 { get { return Strings.Get("Flavor4_3_4"); } }
			public static string Flavor4_3_5 { get { return Strings.Get("Flavor4_3_5"); } }
			public static string Flavor4_4_1 { get { return Strings.Get("Flavor4_4_1"); } }
			public static string Flavor4_4_2 { get { return Strings.Get("Flavor4_4_2"); } }
			public static string Flavor4_5_1 { get { return Strings.Get("Flavor4_5_1"); } }
			public static string Flavor4_5_2 { get { return Strings.Get("Flavor4_5_2"); } }
			public static string Flavor4_5_3 { get { return Strings.Get("Flavor4_5_3"); } }
			public static string Flavor4_5_4 { get { return Strings.Get("Flavor4_5_4"); } }
			public static string Flavor4_5_5 { get { return Strings.Get("Flavor4_5_5"); } }
			public static string Flavor4_6_1 { get { return Strings.Get("Flavor4_6_1"); } }
			public static string Flavor4_6_2 { get { return Strings.Get("Flavor4_6_2"); } }
			public static string Flavor4_6_3 { get { return Strings.Get("Flavor4_6_3"); } }
			public static string Flavor4_6_4 { get { return Strings.Get("Flavor4_6_4"); } }
			public static string Flavor4_6_5 { get { return Strings.Get("Flavor4_6_5"); } }
			public static string Flavor4_7_1 { get { return Strings.Get("Flavor4_7_1"); } }
			public static string Flavor4_7_2 { get { return Strings.Get("Flavor4_7_2"); } }
			/// <summary>
			/// In Flavor5 the short groups are 5 and 7, again totalling 29 getters; Flavor5_5_3 and
			/// above do not exist.
			/// </summary>
			public static string Flavor5_1_1 { get { return Strings.Get("Flavor5_1_1"); } }
			public static string Flavor5_1_2 { get { return Strings.Get("Flavor5_1_2"); } }
			public static string Flavor5_1_3 { get { return Strings.Get("Flavor5_1_3"); } }
			public static string Flavor5_1_4 { get { return Strings.Get("Flavor5_1_4"); } }
			public static string Flavor5_1_5 { get { return Strings.Get("Flavor5_1_5"); } }
			public static string Flavor5_2_1 { get { return Strings.Get("Flavor5_2_1"); } }
			public static string Flavor5_2_2 { get { return Strings.Get("Flavor5_2_2"); } }
			public static string Flavor5_2_3 { get { return Strings.Get("Flavor5_2_3"); } }
			public static string Flavor5_2_4 { get { return Strings.Get("Flavor5_2_4"); } }
			public static string Flavor5_2_5 { get { return Strings.Get("Flavor5_2_5"); } }
			public static string Flavor5_3_1 { get { return Strings.Get("Flavor5_3_1"); } }
			public static string Flavor5_3_2 { get { return Strings.Get("Flavor5_3_2"); } }
			public static string Flavor5_3_3 { get { return Strings.Get("Flavor5_3_3"); } }
			public static string Flavor5_3_4 { get { return Strings.Get("Flavor5_3_4"); } }
			public static string Flavor5_3_5 { get { return Strings.Get("Flavor5_3_5"); } }
			public static string Flavor5_4_1 { get { return Strings.Get("Flavor5_4_1"); } }
			public static string Flavor5_4_2 { get { return Strings.Get("Flavor5_4_2"); } }
			public static string Flavor5_4_3 { get { return Strings.Get("Flavor5_4_3"); } }
			public static string Flavor5_4_4 { get { return Strings.Get("Flavor5_4_4"); } }
			public static string Flavor5_4_5 { get { return Strings.Get("Flavor5_4_5"); } }
			public static string Flavor5_5_1 { get { return Strings.Get("Flavor5_5_1"); } }
			public static string Flavor5_5_2 { get { return Strings.Get("Flavor5_5_2"); } }
			public static string Flavor5_6_1 { get { return Strings.Get("Flavor5_6_1"); } }
			public static string Flavor5_6_2 { get { return Strings.Get("Flavor5_6_2"); } }
			public static string Flavor5_6_3 { get { return Strings.Get("Flavor5_6_3"); } }
			public static string Flavor5_6_4 { get { return Strings.Get("Flavor5_6_4"); } }
			public static string Flavor5_6_5 { get { return Strings.Get("Flavor5_6_5"); } }
			public static string Flavor5_7_1 { get { return Strings.Get("Flavor5_7_1"); } }
			public static string Flavor5_7_2 { get { return Strings.Get("Flavor5_7_2"); } }
			/// <summary>
			/// Flavor6 has the same shape as Flavor2: only group 3 is short, and group 7 runs to
			/// Flavor6_7_5. That gives 32 getters, the last numbered flavor keys in this class.
			/// </summary>
			public static string Flavor6_1_1 { get { return Strings.Get("Flavor6_1_1"); } }
			public static string Flavor6_1_2 { get { return Strings.Get("Flavor6_1_2"); } }
			public static string Flavor6_1_3 { get { return Strings.Get("Flavor6_1_3"); } }
			public static string Flavor6_1_4 { get { return Strings.Get("Flavor6_1_4"); } }
			public static string Flavor6_1_5 { get { return Strings.Get("Flavor6_1_5"); } }
			public static string Flavor6_2_1 { get { return Strings.Get("Flavor6_2_1"); } }
			public static string Flavor6_2_2 { get { return Strings.Get("Flavor6_2_2"); } }
			public static string Flavor6_2_3 { get { return Strings.Get("Flavor6_2_3"); } }
			public static string Flavor6_2_4 { get { return Strings.Get("Flavor6_2_4"); } }
			public static string Flavor6_2_5 { get { return Strings.Get("Flavor6_2_5"); } }
			public static string Flavor6_3_1 { get { return Strings.Get("Flavor6_3_1"); } }
			public static string Flavor6_3_2 { get { return Strings.Get("Flavor6_3_2"); } }
			public static string Flavor6_4_1 { get { return Strings.Get("Flavor6_4_1"); } }
			public static string Flavor6_4_2 { get { return Strings.Get("Flavor6_4_2"); } }
			public static string Flavor6_4_3 { get { return Strings.Get("Flavor6_4_3"); } }
			public static string Flavor6_4_4 { get { return Strings.Get("Flavor6_4_4"); } }
			public static string Flavor6_4_5 { get { return Strings.Get("Flavor6_4_5"); } }
			public static string Flavor6_5_1 { get { return Strings.Get("Flavor6_5_1"); } }
			public static string Flavor6_5_2 { get { return Strings.Get("Flavor6_5_2"); } }
			public static string Flavor6_5_3 { get { return Strings.Get("Flavor6_5_3"); } }
			public static string Flavor6_5_4 { get { return Strings.Get("Flavor6_5_4"); } }
			public static string Flavor6_5_5 { get { return Strings.Get("Flavor6_5_5"); } }
			public static string Flavor6_6_1 { get { return Strings.Get("Flavor6_6_1"); } }
			public static string Flavor6_6_2 { get { return Strings.Get("Flavor6_6_2"); } }
			public static string Flavor6_6_3 { get { return Strings.Get("Flavor6_6_3"); } }
			public static string Flavor6_6_4 { get { return Strings.Get("Flavor6_6_4"); } }
			public static string Flavor6_6_5 { get { return Strings.Get("Flavor6_6_5"); } }
			public static string Flavor6_7_1 { get { return Strings.Get("Flavor6_7_1"); } }
			public static string Flavor6_7_2 { get { return Strings.Get("Flavor6_7_2"); } }
			public static string Flavor6_7_3 { get { return Strings.Get("Flavor6_7_3"); } }
			public static string Flavor6_7_4 { get { return Strings.Get("Flavor6_7_4"); } }
			public static string Flavor6_7_5 { get { return Strings.Get("Flavor6_7_5"); } }
			/// <summary>
			/// FlavorEndRoom1 is the one flavor key outside the three-number pattern, so no
			/// FlavorA_B_C combination reaches it; it is read only by its own name.
			/// </summary>
			public static string FlavorEndRoom1 { get { return Strings.Get("FlavorEndRoom1"); } }
			/// <summary>
			/// Title keys use the same three-number scheme as the flavor keys and match them index
			/// for index, but cover fewer of them. They start at Title1_2_1, so no title matches
			/// Flavor1_1_1. They stop after group 5 of the second set, so there are no titles for
			/// Flavor2_6, Flavor2_7 or any flavor key from Flavor3 on.
			/// </summary>
			public static string Title1_2_1 { get { return Strings.Get("Title1_2_1"); } }
			public static string Title1_2_2 { get { return Strings.Get("Title1_2_2"); } }
			public static string Title1_2_3 { get { return Strings.Get("Title1_2_3"); } }
			public static string Title1_2_4 { get { return Strings.Get("Title1_2_4"); } }
			public static string Title1_2_5 { get { return Strings.Get("Title1_2_5"); } }
			public static string Title1_3_1 { get { return Strings.Get("Title1_3_1"); } }
			public static string Title1_3_2 { get { return Strings.Get("Title1_3_2"); } }
			public static string Title1_3_3 { get { return Strings.Get("Title1_3_3"); } }
			public static string Title1_3_4 { get { return Strings.Get("Title1_3_4"); } }
			public static string Title1_3_5 { get { return Strings.Get("Title1_3_5"); } }
			public static string Title1_4_1 { get { return Strings.Get("Title1_4_1"); } }
			public static string Title1_4_2 { get { return Strings.Get("Title1_4_2"); } }
			public static string Title1_4_3 { get { return Strings.Get("Title1_4_3"); } }
			public static string Title1_4_4 { get { return Strings.Get("Title1_4_4"); } }
			public static string Title1_4_5 { get { return Strings.Get("Title1_4_5"); } }
			public static string Title1_5_1 { get { return Strings.Get("Title1_5_1"); } }
			public static string Title1_5_2 { get { return Strings.Get("Title1_5_2"); } }
			public static string Title1_5_3 { get { return Strings.Get("Title1_5_3"); } }
			public static string Title1_5_4 { get { return Strings.Get("Title1_5_4"); } }
			public static string Title1_5_5 { get { return Strings.Get("Title1_5_5"); } }
			public static string Title1_6_1 { get { return Strings.Get("Title1_6_1"); } }
			public static string Title1_6_2 { get { return Strings.Get("Title1_6_2"); } }
			public static string Title1_6_3 { get { return Strings.Get("Title1_6_3"); } }
			public static string Title1_6_4 { get { return Strings.Get("Title1_6_4"); } }
			public static string Title1_6_5 { get { return Strings.Get("Title1_6_5"); } }
			/// <summary>
			/// As with Flavor1, group 7 under Title1 has just two entries. That gives 27 Title1
			/// getters: five each for groups 2 to 6 plus these two.
			/// </summary>
			public static string Title1_7_1 { get { return Strings.Get("Title1_7_1"); } }
			public static string Title1_7_2 { get { return Strings.Get("Title1_7_2"); } }
			/// <summary>
			/// Title2 covers groups 1 to 5 only, with five, five, two, five and five entries, for
			/// 22 getters. Title2_5_5 is the last title key declared.
			/// </summary>
			public static string Title2_1_1 { get { return Strings.Get("Title2_1_1"); } }
			public static string Title2_1_2 { get { return Strings.Get("Title2_1_2"); } }
			public static string Title2_1_3 { get { return Strings.Get("Title2_1_3"); } }
			public static string Title2_1_4 { get { return Strings.Get("Title2_1_4"); } }
			public static string Title2_1_5 { get { return Strings.Get("Title2_1_5"); } }
			public static string Title2_2_1 { get { return Strings.Get("Title2_2_1"); } }
			public static string Title2_2_2 { get { return Strings.Get("Title2_2_2"); } }
			public static string Title2_2_3 { get { return Strings.Get("Title2_2_3"); } }
			public static string Title2_2_4 { get { return Strings.Get("Title2_2_4"); } }
			public static string Title2_2_5 { get { return Strings.Get("Title2_2_5"); } }
			/// <summary>
			/// Title2_3 mirrors the short Flavor2_3 group and holds only _1 and _2, so every
			/// Flavor2_3 line has a matching title.
			/// </summary>
			public static string Title2_3_1 { get { return Strings.Get("Title2_3_1"); } }
			public static string Title2_3_2 { get { return Strings.Get("Title2_3_2"); } }
			public static string Title2_4_1 { get { return Strings.Get("Title2_4_1"); } }
			public static string Title2_4_2 { get { return Strings.Get("Title2_4_2"); } }
			public static string Title2_4_3 { get { return Strings.Get("Title2_4_3"); } }
			public static string Title2_4_4 { get { return Strings.Get("Title2_4_4"); } }
			public static string Title2_4_5 { get { return Strings.Get("Title2_4_5"); } }
			public static string Title2_5_1 { get { return Strings.Get("Title2_5_1"); } }
			public static string Title2_5_2 { get { return Strings.Get("Title2_5_2"); } }
			public static string Title2_5_3 { get { return Strings.Get("Title2_5_3"); } }
			public static string Title2_5_4 { get { return Strings.Get("Title2_5_4"); } }
			public static string Title2_5_5 { get { return Strings.Get("Title2_5_5"); } }
		}
	}
}
