/*
 * Supplies fixed lookup keys as read-only static string properties, and every getter returns a
 * literal spelled exactly like its own property name. The keys sit in two nested static classes of
 * StringKeys. Guardian holds 23 GuardianName_ entries. MainQuest holds twelve standalone messages,
 * numbered Flavor and Title series, and a single end-room entry. Nothing is stored and no call
 * order matters, because each getter evaluates a constant expression with no side effects. A
 * caller reads a value through the full path: StringKeys.MainQuest.Flavor2_3_1 evaluates to
 * "Flavor2_3_1".
 */
using UnityEngine;

namespace Seltalio.data.strings
{
	public static partial class StringKeys
	{
		
		/// <summary>
		/// Static, so it cannot be instantiated, and its members are reached only through
		/// StringKeys.Guardian. Unlike MainQuest it is not declared partial, so every guardian key
		/// must be added inside these braces; declaring a second nested Guardian class in
		/// StringKeys is a duplicate-definition compile error. The entries are kept in ordinal
		/// alphabetical order by the text after the GuardianName_ prefix, running from Alin through
		/// Vikon.
		/// </summary>
		public static class Guardian
		{
			
			/// <summary>
			/// Each key is a get-only property rather than a const field. A const would be copied
			/// into each calling assembly at compile time and could appear in switch case labels
			/// and attribute arguments. This getter runs at call time, cannot be used in those
			/// places, and callers see a changed literal without being recompiled. The literal must
			/// match the property name character for character, because renaming only the
			/// identifier leaves the old text being returned.
			/// </summary>
			public static string GuardianName_Alin
			{
				get {
					// C# string literals are interned, so each call returns the same string
					// instance. The == operator on strings compares values, so an equality check
					// against this key does not rely on that sharing.
					return "GuardianName_Alin";
				}
			}
			
			/// <summary>
			/// Alinbal follows Alin because, when two strings share a prefix, the shorter one sorts
			/// first. Keeping the order makes it quick to see whether a guardian name is already
			/// present, and a repeated property name would not compile.
			/// </summary>
			public static string GuardianName_Alinbal
			{
				get {
					return "GuardianName_Alinbal";
				}
			}
			
			public static string GuardianName_Arden
			{
				get {
					return "GuardianName_Arden";
				}
			}
			
			/// <summary>
			/// Arden and Ardon differ by a single letter. Nothing checks at compile time that a
			/// literal matches its property, so returning "GuardianName_Arden" from this getter
			/// would compile and silently hand out the other guardian's key.
			/// </summary>
			public static string GuardianName_Ardon
			{
				get {
					return "GuardianName_Ardon";
				}
			}
			
			public static string GuardianName_Brilalin
			{
				get {
					return "GuardianName_Brilalin";
				}
			}
			
			public static string GuardianName_Darak
			{
				get {
					return "GuardianName_Darak";
				}
			}
			
			public static string GuardianName_Dargen
			{
				get {
					return "GuardianName_Dargen";
				}
			}
			
			public static string GuardianName_Deamas
			{
				get {
					return "GuardianName_Deamas";
				}
			}
			
			/// <summary>
			/// Earthlord3 is the only guardian value that contains a digit, and the digit is part
			/// of the returned text: "GuardianName_Earthlord3". Ordinal order still places it
			/// between Deamas and Emas, because 'D' sorts before 'E', and after the shared 'E' the
			/// letter 'a' sorts before 'm'.
			/// </summary>
			public static string GuardianName_Earthlord3
			{
				get {
					return "GuardianName_Earthlord3";
				}
			}
			
			public static string GuardianName_Emas
			{
				get {
					return "GuardianName_Emas";
				}
			}
			
			public static string GuardianName_Essil
			{
				get {
					return "GuardianName_Essil";
				}
			}
			
			public static string GuardianName_Feran
			{
				get {
					return "GuardianName_Feran";
				}
			}
			
			public static string GuardianName_Jornad
			{
				get {
					return "GuardianName_Jornad";
				}
			}
			
			public static string GuardianName_Lindos
			{
				get {
					return "GuardianName_Lindos";
				}
			}
			
			public static string GuardianName_Lomor
			{
				get {
					return "GuardianName_Lomor";
				}
			}
			
			public static string GuardianName_Mandrion
			{
				get {
					return "GuardianName_Mandrion";
				}
			}
			
			public static string GuardianName_Mirnyth
			{
				get {
					return "GuardianName_Mirnyth";
				}
			}

			public static string GuardianName_Qadrin
			{
				get {
					return "GuardianName_Qadrin";
				}
			}
			
			public static string GuardianName_Ramos
			{
				get {
					return "GuardianName_Ramos";
				}
			}
			
			public static string GuardianName_Silmar
			{
				get {
					return "GuardianName_Silmar";
				}
			}
			
			public static string GuardianName_Thrando
			{
				get {
					return "GuardianName_Thrando";
				}
			}
			
			public static string GuardianName_Undan
			{
				get {
					return "GuardianName_Undan";
				}
			}
			
			/// <summary>
			/// Vikon is the last entry in alphabetical order, so a new guardian name that sorts
			/// after it belongs below this property to keep the ordering intact.
			/// </summary>
			public static string GuardianName_Vikon
			{
				get {
					return "GuardianName_Vikon";
				}
			}
			
			
		}
		
		public static partial class MainQuest
		{
			/// <summary>
			/// MainQuest is declared partial, so its members may be spread over more than one
			/// declaration of the class. Each property name must be unique across all of those
			/// declarations, or the build fails. The twelve keys before the Flavor region are
			/// standalone messages without numeric suffixes. They follow the same rule as the other
			/// keys, so Act1_Complete yields "Act1_Complete".
			/// </summary>
			public static string Act1_Complete
			{
				get {
					return "Act1_Complete";
				}
			}
			
			
			/// <summary>
			/// Act1_Title does not belong to the numbered Title series further down. Its value
			/// starts with "Act1" rather than "Title", so StartsWith("Title") on the returned
			/// string is false.
			/// </summary>
			public static string Act1_Title
			{
				get {
					return "Act1_Title";
				}
			}
			
			
			/// <summary>
			/// The value keeps the lower-case t of the property name. Default string equality in
			/// .NET is ordinal and case-sensitive, so "Combat_tutorial" and "Combat_Tutorial" are
			/// different values. Change the identifier and the literal together, or change neither.
			/// </summary>
			public static string Combat_tutorial
			{
				get {
					return "Combat_tutorial";
				}
			}
			
			
			/// <summary>
			/// LoremIpsum_Description and LoremIpsum_Title share the LoremIpsum_ prefix and differ
			/// only after it. Each returns its own name like every other key in this class.
			/// </summary>
			public static string LoremIpsum_Description
			{
				get {
					return "LoremIpsum_Description";
				}
			}
			
			
			public static string LoremIpsum_Title
			{
				get {
					return "LoremIpsum_Title";
				}
			}
			
			
			/// <summary>
			/// MainQuest_Capped, MainQuest_RecoverRelic and MainQuest_Return are the three values
			/// here that begin with "MainQuest_". That prefix is part of the returned text and is
			/// independent of the class path StringKeys.MainQuest, which only happens to share the
			/// word.
			/// </summary>
			public static string MainQuest_Capped
			{
				get {
					return "MainQuest_Capped";
				}
			}
			
			
			public static string MainQuest_RecoverRelic
			{
				get {
					return "MainQuest_RecoverRelic";
				}
			}
			
			
			public static string MainQuest_Return
			{
				get {
					return "MainQuest_Return";
				}
			}
			
			
			/// <summary>
			/// ObjectiveReminder_Title ends in "_Title" but, like Act1_Title, does not start with
			/// "Title". It therefore sits outside the numbered Title series in both its shape and
			/// where it is declared.
			/// </summary>
			public static string ObjectiveReminder_Title
			{
				get {
					return "ObjectiveReminder_Title";
				}
			}
			
			
			/// <summary>
			/// RelicAcquired and YouRecoveredRelic are unrelated values. Neither string is built
			/// from the other, so a caller that needs both must reference both properties.
			/// </summary>
			public static string RelicAcquired
			{
				get {
					return "RelicAcquired";
				}
			}
			
			
			/// <summary>
			/// YouRecoveredRelic and YouRecoveredRelic_plural differ only by a suffix:
			/// "YouRecoveredRelic" + "_plural" equals the second value exactly, lower-case p
			/// included. Nothing in this class chooses between the singular and plural forms; the
			/// caller makes that choice.
			/// </summary>
			public static string YouRecoveredRelic
			{
				get {
					return "YouRecoveredRelic";
				}
			}
			
			
			public static string YouRecoveredRelic_plural
			{
				get {
					return "YouRecoveredRelic_plural";
				}
			}
			
			#region Flavor
			
			/// <summary>
			/// Flavor keys have the shape Flavor{a}_{b}_{c}, where each of the three numbers is a
			/// single digit and the value repeats the name. Series 1 has uneven groups: 1_1 holds
			/// only _1, groups 1_2 to 1_6 run from _1 to _5, and 1_7 stops at _2, for 28 keys in
			/// total. A string composed outside these ranges, such as "Flavor1_1_2", matches no
			/// property here.
			/// </summary>
			public static string Flavor1_1_1
			{
				get {
					return "Flavor1_1_1";
				}
			}
			
			
			public static string Flavor1_2_1
			{
				get {
					return "Flavor1_2_1";
				}
			}
			
			
			public static string Flavor1_2_2
			{
				get {
					return "Flavor1_2_2";
				}
			}
			
			
			public static string Flavor1_2_3
			{
				get {
					return "Flavor1_2_3";
				}
			}
			

			public static string Flavor1_2_4
			{
				get {
					return "Flavor1_2_4";
				}
			}
			
			
			public static string Flavor1_2_5
			{
				get {
					return "Flavor1_2_5";
				}
			}
			
			
			public static string Flavor1_3_1
			{
				get {
					return "Flavor1_3_1";
				}
			}
			
			
			public static string Flavor1_3_2
			{
				get {
					return "Flavor1_3_2";
				}
			}
			
			
			public static string Flavor1_3_3
			{
				get {
					return "Flavor1_3_3";
				}
			}
			
			
			public static string Flavor1_3_4
			{
				get {
					return "Flavor1_3_4";
				}
			}
			
			
			public static string Flavor1_3_5
			{
				get {
					return "Flavor1_3_5";
				}
			}
			
			
			public static string Flavor1_4_1
			{
				get {
					return "Flavor1_4_1";
				}
			}
			
			
			public static string Flavor1_4_2
			{
				get {
					return "Flavor1_4_2";
				}
			}
			
			
			public static string Flavor1_4_3
			{
				get {
					return "Flavor1_4_3";
				}
			}
			
			
			public static string Flavor1_4_4
			{
				get {
					return "Flavor1_4_4";
				}
			}
			
			
			public static string Flavor1_4_5
			{
				get {
					return "Flavor1_4_5";
				}
			}
			
			
			public static string Flavor1_5_1
			{
				get {
					return "Flavor1_5_1";
				}
			}
			
			
			public static string Flavor1_5_2
			{
				get {
					return "Flavor1_5_2";
				}
			}
			
			
			public static string Flavor1_5_3
			{
				get {
					return "Flavor1_5_3";
				}
			}
			
			
			public static string Flavor1_5_4
			{
				get {
					return "Flavor1_5_4";
				}
			}
			
			
			public static string Flavor1_5_5
			{
				get {
					return "Flavor1_5_5";
				}
			}
			
			
			public static string Flavor1_6_1
			{
				get {
					return "Flavor1_6_1";
				}
			}
			
			
			public static string Flavor1_6_2
			{
				get {
					return "Flavor1_6_2";
				}
			}
			
			
			public static string Flavor1_6_3
			{
				get {
					return "Flavor1_6_3";
				}
			}
			
			
			public static string Flavor1_6_4
			{
				get {
					return "Flavor1_6_4";
				}
			}
			
			
			public static string Flavor1_6_5
			{
				get {
					return "Flavor1_6_5";
				}
			}
			
			
			public static string Flavor1_7_1
			{
				get {
					return "Flavor1_7_1";
				}
			}
			
			
			/// <summary>
			/// Flavor1_7_2 ends series 1, so group 1_7 has two keys, while the matching group in
			/// series 2 has five.
			/// </summary>
			public static string Flavor1_7_2
			{
				get {
					return "Flavor1_7_2";
				}
			}

			
			/// <summary>
			/// Series 2 has 32 keys. Groups 2_1, 2_2 and 2_4 to 2_7 each run from _1 to _5, and 2_3
			/// has only _1 and _2. Worked case: "Flavor" + 2 + "_" + 3 + "_" + 2 gives
			/// "Flavor2_3_2", which is declared below. The same expression with a last number of 3
			/// gives "Flavor2_3_3", which is not declared.
			/// </summary>
			public static string Flavor2_1_1
			{
				get {
					return "Flavor2_1_1";
				}
			}
			
			
			public static string Flavor2_1_2
			{
				get {
					return "Flavor2_1_2";
				}
			}
			
			
			public static string Flavor2_1_3
			{
				get {
					return "Flavor2_1_3";
				}
			}
			
			
			public static string Flavor2_1_4
			{
				get {
					return "Flavor2_1_4";
				}
			}
			
			
			public static string Flavor2_1_5
			{
				get {
					return "Flavor2_1_5";
				}
			}
			
			
			public static string Flavor2_2_1
			{
				get {
					return "Flavor2_2_1";
				}
			}
			
			
			public static string Flavor2_2_2
			{
				get {
					return "Flavor2_2_2";
				}
			}
			
			
			public static string Flavor2_2_3
			{
				get {
					return "Flavor2_2_3";
				}
			}
			
			
			public static string Flavor2_2_4
			{
				get {
					return "Flavor2_2_4";
				}
			}
			
			
			public static string Flavor2_2_5
			{
				get {
					return "Flavor2_2_5";
				}
			}
			
			
			public static string Flavor2_3_1
			{
				get {
					return "Flavor2_3_1";
				}
			}
			
			
			public static string Flavor2_3_2
			{
				get {
					return "Flavor2_3_2";
				}
			}
			
			
			public static string Flavor2_4_1
			{
				get {
					return "Flavor2_4_1";
				}
			}
			
			
			public static string Flavor2_4_2
			{
				get {
					return "Flavor2_4_2";
				}
			}
			
			
			public static string Flavor2_4_3
			{
				get {
					return "Flavor2_4_3";
				}
			}
			
			
			public static string Flavor2_4_4
			{
				get {
					return "Flavor2_4_4";
				}
			}
			
			
			public static string Flavor2_4_5
			{
				get {
					return "Flavor2_4_5";
				}
			}
			
			
			public static string Flavor2_5_1
			{
				get {
					return "Flavor2_5_1";
				}
			}
			
			
			public static string Flavor2_5_2
			{
				get {
					return "Flavor2_5_2";
				}
			}
			
			
			public static string Flavor2_5_3
			{
				get {
					return "Flavor2_5_3";
				}
			}
			
			
			public static string Flavor2_5_4
			{
				get {
					return "Flavor2_5_4";
				}
			}
			
			
			public static string Flavor2_5_5
			{
				get {
					return "Flavor2_5_5";
				}
			}
			
			
			public static string Flavor2_6_1
			{
				get {
					return "Flavor2_6_1";
				}
			}
			
			
			public static string Flavor2_6_2
			{
				get {
					return "Flavor2_6_2";
				}
			}
			
			
			public static string Flavor2_6_3
			{
				get {
					return "Flavor2_6_3";
				}
			}
			
			
			public static string Flavor2_6_4
			{
				get {
					return "Flavor2_6_4";
				}
			}
			
			
			public static string Flavor2_6_5
			{
				get {
					return "Flavor2_6_5";
				}
			}
			
			
			public static string Flavor2_7_1
			{
				get {
					return "Flavor2_7_1";
				}
			}
			
			
			public static string Flavor2_7_2
			{
				get {
					return "Flavor2_7_2";
				}
			}
			
			
			public static string Flavor2_7_3
			{
				get {
					return "Flavor2_7_3";
				}
			}
			
			
			public static string Flavor2_7_4
			{
				get {
					return "Flavor2_7_4";
				}
			}
			
			
			public static string Flavor2_7_5
			{
				get {
					return "Flavor2_7_5";
				}
			}

			
			/// <summary>
			/// Series 3 has 29 keys. Groups 3_1 and 3_3 to 3_6 run from _1 to _5, and 3_2 and 3_7
			/// stop at _2. Its short groups are not the same as those in series 2, so a rule that
			/// assumes equal group sizes in every series would produce undeclared strings such as
			/// "Flavor3_2_3".
			/// </summary>
			public static string Flavor3_1_1
			{
				get {
					return "Flavor3_1_1";
				}
			}
			
			
			public static string Flavor3_1_2
			{
				get {
					return "Flavor3_1_2";
				}
			}
			
			
			public static string Flavor3_1_3
			{
				get {
					return "Flavor3_1_3";
				}
			}
			
			
			public static string Flavor3_1_4
			{
				get {
					return "Flavor3_1_4";
				}
			}
			
			
			public static string Flavor3_1_5
			{
				get {
					return "Flavor3_1_5";
				}
			}
			
			
			/// <summary>
			/// Group 3_2 holds only two keys, and Flavor3_3_1 follows directly after Flavor3_2_2.
			/// </summary>
			public static string Flavor3_2_1
			{
				get {
					return "Flavor3_2_1";
				}
			}
			
			
			public static string Flavor3_2_2
			{
				get {
					return "Flavor3_2_2";
				}
			}
			
			
			public static string Flavor3_3_1
			{
				get {
					return "Flavor3_3_1";
				}
			}
			
			
			public static string Flavor3_3_2
			{
				get {
					return "Flavor3_3_2";
				}
			}
			
			
			public static string Flavor3_3_3
			{
				get {
					return "Flavor3_3_3";
				}
			}
			
			
			public static string Flavor3_3_4
			{
				get {
					return "Flavor3_3_4";
				}
			}
			
			
			public static string Flavor3_3_5
			{
				get {
					return "Flavor3_3_5";
				}
			}
			
			
			public static string Flavor3_4_1
			{
				get {
					return "Flavor3_4_1";
				}
			}
			
			
			public static string Flavor3_4_2
			{
				get {
					return "Flavor3_4_2";
				}
			}
			
			
			public static string Flavor3_4_3
			{
				get {
					return "Flavor3_4_3";
				}
			}
			
			
			public static string Flavor3_4_4
			{
				get {
					return "Flavor3_4_4";
				}
			}
			
			
			public static string Flavor3_4_5
			{
				get {
					return "Flavor3_4_5";
				}
			}
			
			
			public static string Flavor3_5_1
			{
				get {
					return "Flavor3_5_1";
				}
			}
			
			
			public static string Flavor3_5_2
			{
				get {
					return "Flavor3_5_2";
				}
			}
			
			
			public static string Flavor3_5_3
			{
				get {
					return "Flavor3_5_3";
				}
			}
			
			
			public static string Flavor3_5_4
			{
				get {
					return "Flavor3_5_4";
				}
			}
			
			
			public static string Flavor3_5_5
			{
				get {
					return "Flavor3_5_5";
				}
			}
			
			
			public static string Flavor3_6_1
			{
				get {
					return "Flavor3_6_1";
				}
			}
			
			
			public static string Flavor3_6_2
			{
				get {
					return "Flavor3_6_2";
				}
			}
			
			
			public static string Flavor3_6_3
			{
				get {
					return "Flavor3_6_3";
				}
			}
			
			
			public static string Flavor3_6_4
			{
				get {
					return "Flavor3_6_4";
				}
			}
			
			
			public static string Flavor3_6_5
			{
				get {
					return "Flavor3_6_5";
				}
			}
			
			
			public static string Flavor3_7_1
			{
				get {
					return "Flavor3_7_1";
				}
			}

			
			
			public static string Flavor3_7_2
			{
				get {
					return "Flavor3_7_2";
				}
			}
			
			
			/// <summary>
			/// Series 4 has 29 keys. Groups 4_1 to 4_3, 4_5 and 4_6 run from _1 to _5, and 4_4 and
			/// 4_7 hold only _1 and _2. The short groups therefore fall in different places than in
			/// series 3.
			/// </summary>
			public static string Flavor4_1_1
			{
				get {
					return "Flavor4_1_1";
				}
			}
			
			
			public static string Flavor4_1_2
			{
				get {
					return "Flavor4_1_2";
				}
			}
			
			
			public static string Flavor4_1_3
			{
				get {
					return "Flavor4_1_3";
				}
			}
			
			
			public static string Flavor4_1_4
			{
				get {
					return "Flavor4_1_4";
				}
			}
			
			
			public static string Flavor4_1_5
			{
				get {
					return "Flavor4_1_5";
				}
			}
			
			
			public static string Flavor4_2_1
			{
				get {
					return "Flavor4_2_1";
				}
			}
			
			
			public static string Flavor4_2_2
			{
				get {
					return "Flavor4_2_2";
				}
			}
			
			
			public static string Flavor4_2_3
			{
				get {
					return "Flavor4_2_3";
				}
			}
			
			
			public static string Flavor4_2_4
			{
				get {
					return "Flavor4_2_4";
				}
			}
			
			
			public static string Flavor4_2_5
			{
				get {
					return "Flavor4_2_5";
				}
			}
			
			
			public static string Flavor4_3_1
			{
				get {
					return "Flavor4_3_1";
				}
			}
			
			
			public static string Flavor4_3_2
			{
				get {
					return "Flavor4_3_2";
				}
			}
			
			
			public static string Flavor4_3_3
			{
				get {
					return "Flavor4_3_3";
				}
			}
			
			
			public static string Flavor4_3_4
			{
				get {
					return "Flavor4_3_4";
				}
			}
			
			
			public static string Flavor4_3_5
			{
				get {
					return "Flavor4_3_5";
				}
			}
			
			
			/// <summary>
			/// Group 4_4 is one of the two-key groups in series 4, so the next property after
			/// Flavor4_4_2 is Flavor4_5_1.
			/// </summary>
			public static string Flavor4_4_1
			{
				get {
					return "Flavor4_4_1";
				}
			}
			
			
			public static string Flavor4_4_2
			{
				get {
					return "Flavor4_4_2";
				}
			}
			
			
			public static string Flavor4_5_1
			{
				get {
					return "Flavor4_5_1";
				}
			}
			
			
			public static string Flavor4_5_2
			{
				get {
					return "Flavor4_5_2";
				}
			}
			
			
			public static string Flavor4_5_3
			{
				get {
					return "Flavor4_5_3";
				}
			}
			
			
			public static string Flavor4_5_4
			{
				get {
					return "Flavor4_5_4";
				}
			}
			
			
			public static string Flavor4_5_5
			{
				get {
					return "Flavor4_5_5";
				}
			}
			
			
			public static string Flavor4_6_1
			{
				get {
					return "Flavor4_6_1";
				}
			}
			
			
			public static string Flavor4_6_2
			{
				get {
					return "Flavor4_6_2";
				}
			}
			
			
			public static string Flavor4_6_3
			{
				get {
					return "Flavor4_6_3";
				}
			}
			
			
			public static string Flavor4_6_4
			{
				get {
					return "Flavor4_6_4";
				}
			}
			
			
			public static string Flavor4_6_5
			{
				get {
					return "Flavor4_6_5";
				}
			}
			
			
			public static string Flavor4_7_1
			{
				get {
					return "Flavor4_7_1";
				}
			}
			
			
			public static string Flavor4_7_2
			{
				get {
					return "Flavor4_7_2";
				}
			}

			
			/// <summary>
			/// Series 5 has 29 keys. Groups 5_1 to 5_4 and 5_6 run from _1 to _5, and 5_5 and 5_7
			/// stop at _2.
			/// </summary>
			public static string Flavor5_1_1
			{
				get {
					return "Flavor5_1_1";
				}
			}
			
			
			public static string Flavor5_1_2
			{
				get {
					return "Flavor5_1_2";
				}
			}
			
			
			public static string Flavor5_1_3
			{
				get {
					return "Flavor5_1_3";
				}
			}
			
			
			public static string Flavor5_1_4
			{
				get {
					return "Flavor5_1_4";
				}
			}
			
			
			public static string Flavor5_1_5
			{
				get {
					return "Flavor5_1_5";
				}
			}
			
			
			public static string Flavor5_2_1
			{
				get {
					return "Flavor5_2_1";
				}
			}
			
			
			public static string Flavor5_2_2
			{
				get {
					return "Flavor5_2_2";
				}
			}
			
			
			public static string Flavor5_2_3
			{
				get {
					return "Flavor5_2_3";
				}
			}
			
			
			public static string Flavor5_2_4
			{
				get {
					return "Flavor5_2_4";
				}
			}
			
			
			public static string Flavor5_2_5
			{
				get {
					return "Flavor5_2_5";
				}
			}
			
			
			public static string Flavor5_3_1
			{
				get {
					return "Flavor5_3_1";
				}
			}
			
			
			public static string Flavor5_3_2
			{
				get {
					return "Flavor5_3_2";
				}
			}
			
			
			public static string Flavor5_3_3
			{
				get {
					return "Flavor5_3_3";
				}
			}
			
			
			public static string Flavor5_3_4
			{
				get {
					return "Flavor5_3_4";
				}
			}
			
			
			public static string Flavor5_3_5
			{
				get {
					return "Flavor5_3_5";
				}
			}
			
			
			public static string Flavor5_4_1
			{
				get {
					return "Flavor5_4_1";
				}
			}
			
			
			public static string Flavor5_4_2
			{
				get {
					return "Flavor5_4_2";
				}
			}
			
			
			public static string Flavor5_4_3
			{
				get {
					return "Flavor5_4_3";
				}
			}
			
			
			public static string Flavor5_4_4
			{
				get {
					return "Flavor5_4_4";
				}
			}
			
			
			public static string Flavor5_4_5
			{
				get {
					return "Flavor5_4_5";
				}
			}
			
			
			public static string Flavor5_5_1
			{
				get {
					return "Flavor5_5_1";
				}
			}
			
			
			public static string Flavor5_5_2
			{
				get {
					return "Flavor5_5_2";
				}
			}
			
			
			public static string Flavor5_6_1
			{
				get {
					return "Flavor5_6_1";
				}
			}
			
			
			public static string Flavor5_6_2
			{
				get {
					return "Flavor5_6_2";
				}
			}
			
			
			public static string Flavor5_6_3
			{
				get {
					return "Flavor5_6_3";
				}
			}
			
			
			public static string Flavor5_6_4
			{
				get {
					return "Flavor5_6_4";
				}
			}
			
			
			public static string Flavor5_6_5
			{
				get {
					return "Flavor5_6_5";
				}
			}
			
			
			public static string Flavor5_7_1
			{
				get {
					return "Flavor5_7_1";
				}
			}
			
			
			public static string Flavor5_7_2
			{
				get {
					return "Flavor5_7_2";
				}
			}

			
			/// <summary>
			/// Series 6 has 32 keys. Groups 6_1, 6_2 and 6_4 to 6_7 run from _1 to _5, and 6_3 has
			/// only _1 and _2. Across the six series the Flavor region holds 28 + 32 + 29 + 29 + 29
			/// + 32 = 179 keys.
			/// </summary>
			public static string Flavor6_1_1
			{
				get {
					return "Flavor6_1_1";
				}
			}
			
			
			public static string Flavor6_1_2
			{
				get {
					return "Flavor6_1_2";
				}
			}
			
			
			public static string Flavor6_1_3
			{
				get {
					return "Flavor6_1_3";
				}
			}
			
			
			public static string Flavor6_1_4
			{
				get {
					return "Flavor6_1_4";
				}
			}
			
			
			public static string Flavor6_1_5
			{
				get {
					return "Flavor6_1_5";
				}
			}
			
			
			public static string Flavor6_2_1
			{
				get {
					return "Flavor6_2_1";
				}
			}
			
			
			public static string Flavor6_2_2
			{
				get {
					return "Flavor6_2_2";
				}
			}
			
			
			public static string Flavor6_2_3
			{
				get {
					return "Flavor6_2_3";
				}
			}
			
			
			public static string Flavor6_2_4
			{
				get {
					return "Flavor6_2_4";
				}
			}
			
			
			public static string Flavor6_2_5
			{
				get {
					return "Flavor6_2_5";
				}
			}
			
			
			public static string Flavor6_3_1
			{
				get {
					return "Flavor6_3_1";
				}
			}
			
			
			public static string Flavor6_3_2
			{
				get {
					return "Flavor6_3_2";
				}
			}
			
			
			public static string Flavor6_4_1
			{
				get {
					return "Flavor6_4_1";
				}
			}
			
			
			public static string Flavor6_4_2
			{
				get {
					return "Flavor6_4_2";
				}
			}
			
			
			public static string Flavor6_4_3
			{
				get {
					return "Flavor6_4_3";
				}
			}
			
			
			public static string Flavor6_4_4
			{
				get {
					return "Flavor6_4_4";
				}
			}
			
			
			public static string Flavor6_4_5
			{
				get {
					return "Flavor6_4_5";
				}
			}
			
			
			public static string Flavor6_5_1
			{
				get {
					return "Flavor6_5_1";
				}
			}
			
			
			public static string Flavor6_5_2
			{
				get {
					return "Flavor6_5_2";
				}
			}
			
			
			public static string Flavor6_5_3
			{
				get {
					return "Flavor6_5_3";
				}
			}
			
			
			public static string Flavor6_5_4
			{
				get {
					return "Flavor6_5_4";
				}
			}
			
			
			public static string Flavor6_5_5
			{
				get {
					return "Flavor6_5_5";
				}
			}
			
			
			public static string Flavor6_6_1
			{
				get {
					return "Flavor6_6_1";
				}
			}
			
			
			public static string Flavor6_6_2
			{
				get {
					return "Flavor6_6_2";
				}
			}
			
			
			public static string Flavor6_6_3
			{
				get {
					return "Flavor6_6_3";
				}
			}
			
			
			public static string Flavor6_6_4
			{
				get {
					return "Flavor6_6_4";
				}
			}
			
			
			public static string Flavor6_6_5
			{
				get {
					return "Flavor6_6_5";
				}
			}
			
			
			public static string Flavor6_7_1
			{
				get {
					return "Flavor6_7_1";
				}
			}
			
			
			public static string Flavor6_7_2
			{
				get {
					return "Flavor6_7_2";
				}
			}
			
			
			public static string Flavor6_7_3
			{
				get {
					return "Flavor6_7_3";
				}
			}
			
			
			public static string Flavor6_7_4
			{
				get {
					return "Flavor6_7_4";
				}
			}
			
			
			public static string Flavor6_7_5
			{
				get {
					return "Flavor6_7_5";
				}
			}
			
			#endregion
			
			#region End Quest
			
			/// <summary>
			/// FlavorEndRoom1 shares the Flavor prefix but not the numbered shape, because it
			/// contains no underscore. StartsWith("Flavor") is true for its value. Split('_')
			/// returns one piece for it, but three pieces ("Flavor6", "7", "5") for "Flavor6_7_5".
			/// </summary>
			public static string FlavorEndRoom1
			{
				get {
					return "FlavorEndRoom1";
				}
			}
			
			#endregion
			#region Title
			
			/// <summary>
			/// Title keys use the same {a}_{b}_{c} numbering as the Flavor keys. In series 1 to 4,
			/// every Flavor key except Flavor1_1_1 has a Title key with the same numbers, and every
			/// Title key has a matching Flavor key. Series 1 therefore starts at 1_2_1. Groups 1_2
			/// to 1_6 run from _1 to _5 and 1_7 stops at _2, giving 27 keys.
			/// </summary>
			public static string Title1_2_1
			{
				get {
					return "Title1_2_1";
				}
			}
			
			
			public static string Title1_2_2
			{
				get {
					return "Title1_2_2";
				}
			}
			
			
			public static string Title1_2_3
			{
				get {
					return "Title1_2_3";
				}
			}
			
			
			public static string Title1_2_4
			{
				get {
					return "Title1_2_4";
				}
			}
			
			
			public static string Title1_2_5
			{
				get {
					return "Title1_2_5";
				}
			}
			
			
			public static string Title1_3_1
			{
				get {
					return "Title1_3_1";
				}
			}
			
			
			public static string Title1_3_2
			{
				get {
					return "Title1_3_2";
				}
			}
			
			
			public static string Title1_3_3
			{
				get {
					return "Title1_3_3";
				}
			}
			
			
			public static string Title1_3_4
			{
				get {
					return "Title1_3_4";
				}
			}
			
			
			public static string Title1_3_5
			{
				get {
					return "Title1_3_5";
				}
			}
			
			
			public static string Title1_4_1
			{
				get {
					return "Title1_4_1";
				}
			}
			
			
			public static string Title1_4_2
			{
				get {
					return "Title1_4_2";
				}
			}
			
			
			public static string Title1_4_3
			{
				get {
					return "Title1_4_3";
				}
			}
			
			
			public static string Title1_4_4
			{
				get {
					return "Title1_4_4";
				}
			}
			
			
			public static string Title1_4_5
			{
				get {
					return "Title1_4_5";
				}
			}
			
			
			public static string Title1_5_1
			{
				get {
					return "Title1_5_1";
				}
			}
			
			
			public static string Title1_5_2
			{
				get {
					return "Title1_5_2";
				}
			}
			
			
			public static string Title1_5_3
			{
				get {
					return "Title1_5_3";
				}
			}
			
			
			public static string Title1_5_4
			{
				get {
					return "Title1_5_4";
				}
			}
			
			
			public static string Title1_5_5
			{
				get {
					return "Title1_5_5";
				}
			}
			
			
			public static string Title1_6_1
			{
				get {
					return "Title1_6_1";
				}
			}
			
			
			public static string Title1_6_2
			{
				get {
					return "Title1_6_2";
				}
			}
			
			
			public static string Title1_6_3
			{
				get {
					return "Title1_6_3";
				}
			}
			

			public static string Title1_6_4
			{
				get {
					return "Title1_6_4";
				}
			}
			
			
			public static string Title1_6_5
			{
				get {
					return "Title1_6_5";
				}
			}
			
			
			public static string Title1_7_1
			{
				get {
					return "Title1_7_1";
				}
			}
			
			
			public static string Title1_7_2
			{
				get {
					return "Title1_7_2";
				}
			}
			
			
			/// <summary>
			/// Title series 2 matches Flavor series 2 group for group, including the two-key group
			/// 2_3, for 32 keys. Adding a Flavor key in series 1 to 4 without a matching Title key
			/// breaks the one-to-one pairing kept here.
			/// </summary>
			public static string Title2_1_1
			{
				get {
					return "Title2_1_1";
				}
			}
			
			
			public static string Title2_1_2
			{
				get {
					return "Title2_1_2";
				}
			}
			
			
			public static string Title2_1_3
			{
				get {
					return "Title2_1_3";
				}
			}
			
			
			public static string Title2_1_4
			{
				get {
					return "Title2_1_4";
				}
			}
			
			
			public static string Title2_1_5
			{
				get {
					return "Title2_1_5";
				}
			}
			
			
			public static string Title2_2_1
			{
				get {
					return "Title2_2_1";
				}
			}
			
			
			public static string Title2_2_2
			{
				get {
					return "Title2_2_2";
				}
			}
			
			
			public static string Title2_2_3
			{
				get {
					return "Title2_2_3";
				}
			}
			
			
			public static string Title2_2_4
			{
				get {
					return "Title2_2_4";
				}
			}
			
			
			public static string Title2_2_5
			{
				get {
					return "Title2_2_5";
				}
			}
			
			
			public static string Title2_3_1
			{
				get {
					return "Title2_3_1";
				}
			}
			
			
			public static string Title2_3_2
			{
				get {
					return "Title2_3_2";
				}
			}
			
			
			public static string Title2_4_1
			{
				get {
					return "Title2_4_1";
				}
			}
			
			
			public static string Title2_4_2
			{
				get {
					return "Title2_4_2";
				}
			}
			
			
			public static string Title2_4_3
			{
				get {
					return "Title2_4_3";
				}
			}
			
			
			public static string Title2_4_4
			{
				get {
					return "Title2_4_4";
				}
			}
			
			
			public static string Title2_4_5
			{
				get {
					return "Title2_4_5";
				}
			}
			
			
			public static string Title2_5_1
			{
				get {
					return "Title2_5_1";
				}
			}
			
			
			public static string Title2_5_2
			{
				get {
					return "Title2_5_2";
				}
			}
			
			
			public static string Title2_5_3
			{
				get {
					return "Title2_5_3";
				}
			}
			
			
			public static string Title2_5_4
			{
				get {
					return "Title2_5_4";
				}
			}
			
			
			public static string Title2_5_5
			{
				get {
					return "Title2_5_5";
				}
			}
			
			
			public static string Title2_6_1
			{
				get {
					return "Title2_6_1";
				}
			}
			
			
			public static string Title2_6_2
			{
				get {
					return "Title2_6_2";
				}
			}
			
			
			public static string Title2_6_3
			{
				get {
					return "Title2_6_3";
				}
			}

			
			public static string Title2_6_4
			{
				get {
					return "Title2_6_4";
				}
			}
			
			
			public static string Title2_6_5
			{
				get {
					return "Title2_6_5";
				}
			}
			
			
			public static string Title2_7_1
			{
				get {
					return "Title2_7_1";
				}
			}
			
			
			public static string Title2_7_2
			{
				get {
					return "Title2_7_2";
				}
			}
			
			
			public static string Title2_7_3
			{
				get {
					return "Title2_7_3";
				}
			}
			
			
			public static string Title2_7_4
			{
				get {
					return "Title2_7_4";
				}
			}
			
			
			public static string Title2_7_5
			{
				get {
					return "Title2_7_5";
				}
			}
			
			
			/// <summary>
			/// Title series 3 has 29 keys, and 3_2 and 3_7 are its two-key groups, in the same
			/// places as in Flavor series 3.
			/// </summary>
			public static string Title3_1_1
			{
				get {
					return "Title3_1_1";
				}
			}

			
			public static string Title3_1_2
			{
				get {
					return "Title3_1_2";
				}
			}
			

			
			public static string Title3_1_3
			{
				get {
					return "Title3_1_3";
				}
			}
			
			
			public static string Title3_1_4
			{
				get {
					return "Title3_1_4";
				}
			}
			
			
			public static string Title3_1_5
			{
				get {
					return "Title3_1_5";
				}
			}
			
			
			public static string Title3_2_1
			{
				get {
					return "Title3_2_1";
				}
			}
			
			
			public static string Title3_2_2
			{
				get {
					return "Title3_2_2";
				}
			}
			
			
			public static string Title3_3_1
			{
				get {
					return "Title3_3_1";
				}
			}
			
			
			public static string Title3_3_2
			{
				get {
					return "Title3_3_2";
				}
			}
			
			
			public static string Title3_3_3
			{
				get {
					return "Title3_3_3";
				}
			}
			
			
			public static string Title3_3_4
			{
				get {
					return "Title3_3_4";
				}
			}
			
			
			public static string Title3_3_5
			{
				get {
					return "Title3_3_5";
				}
			}
			
			
			public static string Title3_4_1
			{
				get {
					return "Title3_4_1";
				}
			}
			
			
			public static string Title3_4_2
			{
				get {
					return "Title3_4_2";
				}
			}
			
			
			public static string Title3_4_3
			{
				get {
					return "Title3_4_3";
				}
			}
			
			
			public static string Title3_4_4
			{
				get {
					return "Title3_4_4";
				}
			}
			
			
			public static string Title3_4_5
			{
				get {
					return "Title3_4_5";
				}
			}
			
			
			public static string Title3_5_1
			{
				get {
					return "Title3_5_1";
				}
			}
			
			
			public static string Title3_5_2
			{
				get {
					return "Title3_5_2";
				}
			}
			
			
			public static string Title3_5_3
			{
				get {
					return "Title3_5_3";
				}
			}
			
			
			public static string Title3_5_4
			{
				get {
					return "Title3_5_4";
				}
			}
			
			
			public static string Title3_5_5
			{
				get {
					return "Title3_5_5";
				}
			}
			
			
			public static string Title3_6_1
			{
				get {
					return "Title3_6_1";
				}
			}
			
			
			public static string Title3_6_2
			{
				get {
					return "Title3_6_2";
				}
			}
			
			
			public static string Title3_6_3
			{
				get {
					return "Title3_6_3";
				}
			}
			
			
			public static string Title3_6_4
			{
				get {
					return "Title3_6_4";
				}
			}
			
			
			public static string Title3_6_5
			{
				get {
					return "Title3_6_5";
				}
			}
			
			
			public static string Title3_7_1
			{
				get {
					return "Title3_7_1";
				}
			}
			
			
			public static string Title3_7_2
			{
				get {
					return "Title3_7_2";
				}
			}
			
			
			/// <summary>
			/// Title series 4 has 29 keys, and 4_4 and 4_7 are its two-key groups, exactly as in
			/// Flavor series 4.
			/// </summary>
			public static string Title4_1_1
			{
				get {
					return "Title4_1_1";
				}
			}
			
			
			public static string Title4_1_2
			{
				get {
					return "Title4_1_2";
				}
			}
			
			
			public static string Title4_1_3
			{
				get {
					return "Title4_1_3";
				}
			}
			
			
			public static string Title4_1_4
			{
				get {
					return "Title4_1_4";
				}
			}
			
			
			public static string Title4_1_5
			{
				get {
					return "Title4_1_5";
				}
			}
			
			
			public static string Title4_2_1
			{
				get {
					return "Title4_2_1";
				}
			}
			
			
			public static string Title4_2_2
			{
				get {
					return "Title4_2_2";
				}
			}
			
			
			public static string Title4_2_3
			{
				get {
					return "Title4_2_3";
				}
			}
			
			
			public static string Title4_2_4
			{
				get {
					return "Title4_2_4";
				}
			}
			
			
			public static string Title4_2_5
			{
				get {
					return "Title4_2_5";
				}
			}
			
			
			public static string Title4_3_1
			{
				get {
					return "Title4_3_1";
				}
			}
			
			
			public static string Title4_3_2
			{
				get {
					return "Title4_3_2";
				}
			}
			
			
			public static string Title4_3_3
			{
				get {
					return "Title4_3_3";
				}
			}
			
			
			public static string Title4_3_4
			{
				get {
					return "Title4_3_4";
				}
			}
			
			
			public static string Title4_3_5
			{
				get {
					return "Title4_3_5";
				}
			}
			
			
			public static string Title4_4_1
			{
				get {
					return "Title4_4_1";
				}
			}
			
			
			public static string Title4_4_2
			{
				get {
					return "Title4_4_2";
				}
			}
			
			
			public static string Title4_5_1
			{
				get {
					return "Title4_5_1";
				}
			}
			

			public static string Title4_5_2
			{
				get {
					return "Title4_5_2";
				}
			}
			
			
			public static string Title4_5_3
			{
				get {
					return "Title4_5_3";
				}
			}
			
			
			public static string Title4_5_4
			{
				get {
					return "Title4_5_4";
				}
			}
			
			
			public static string Title4_5_5
			{
				get {
					return "Title4_5_5";
				}
			}
			
			
			public static string Title4_6_1
			{
				get {
					return "Title4_6_1";
				}
			}
			
			
			public static string Title4_6_2
			{
				get {
					return "Title4_6_2";
				}
			}


			public static string Title4_6_3
			{
				get {
					return "Title4_6_3";
				}
			}
			
			
			public static string Title4_6_4
			{
				get {
					return "Title4_6_4";
				}
			}
			
			
			public static string Title4_6_5
			{
				get {
					return "Title4_6_5";
				}
			}
			
			
			public static string Title4_7_1
			{
				get {
					return "Title4_7_1";
				}
			}
			
			
			public static string Title4_7_2
			{
				get {
					return "Title4_7_2";
				}
			}

			/// <summary>
			/// Title5_1_1 is the only Title key in series 5, although Flavor series 5 has 29 keys,
			/// and no series 6 Title key is declared. For example, "Title" + 5 + "_" + 1 + "_" + 2
			/// yields "Title5_1_2", which matches no property here, while "Flavor5_1_2" does.
			/// </summary>
			public static string Title5_1_1
			{
				get {
					return "Title5_1_1";
				}
			}

			
			#endregion
			
			
		}
	}
}
