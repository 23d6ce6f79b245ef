/*
 * Supplies a fixed set of text keys, each exposed as a static read-only property whose getter
 * returns a literal spelled exactly like the property's own name. Callers write
 * StringKeys.MainQuestCustom.Quest2_4_3_1 instead of typing the text, so a misspelled member name
 * is a compile error rather than a quietly different string. The members hold no state and need no
 * call order: every getter returns a constant, and C# interns string literals, so repeated reads
 * give back the same string instance. Names follow the pattern Quest plus four
 * underscore-separated numbers, listed in ascending order of those numbers.
 */
using UnityEngine;

namespace Seltalio.data.strings
{
    public static partial class StringKeys
    {
		public static partial class MainQuestCustom
		{
			/// <summary>
			/// Every property keeps one rule: its literal must match its name character for
			/// character, so renaming one side without the other makes the member name misstate the
			/// key it yields. The compiler rejects two members with the same name, but it cannot
			/// catch two different properties returning the same literal, so a copied line needs
			/// its literal checked as well as its name. No getter here returns null or an empty
			/// string.
			/// </summary>
			public static string Quest1_5_3_2 { get { return "Quest1_5_3_2"; } }
			public static string Quest1_5_4_1 { get { return "Quest1_5_4_1"; } }
			public static string Quest1_5_5_1 { get { return "Quest1_5_5_1"; } }
			/// <summary>
			/// Order compares each numeric segment in turn: Quest1_5_5_1 comes before Quest1_6_1_1
			/// because its second segment, 5, is less than 6, whatever the later segments hold.
			/// </summary>
			public static string Quest1_6_1_1 { get { return "Quest1_6_1_1"; } }
			public static string Quest1_6_1_2 { get { return "Quest1_6_1_2"; } }
			public static string Quest1_6_2_1 { get { return "Quest1_6_2_1"; } }
			public static string Quest1_6_2_2 { get { return "Quest1_6_2_2"; } }
			public static string Quest1_6_3_1 { get { return "Quest1_6_3_1"; } }
			public static string Quest1_6_3_2 { get { return "Quest1_6_3_2"; } }
			public static string Quest1_6_3_3 { get { return "Quest1_6_3_3"; } }
			public static string Quest1_6_4_1 { get { return "Quest1_6_4_1"; } }
			public static string Quest1_6_5_1 { get { return "Quest1_6_5_1"; } }
			public static string Quest1_7_1_1 { get { return "Quest1_7_1_1"; } }
			public static string Quest1_7_2_1 { get { return "Quest1_7_2_1"; } }
			/// <summary>
			/// The Quest1 keys above number 14, running from Quest1_5_3_2 through Quest1_7_2_1;
			/// first segment 2 begins here.
			/// </summary>
			public static string Quest2_1_1_1 { get { return "Quest2_1_1_1"; } }
			public static string Quest2_1_1_2 { get { return "Quest2_1_1_2"; } }
			public static string Quest2_1_2_1 { get { return "Quest2_1_2_1"; } }
			public static string Quest2_1_2_2 { get { return "Quest2_1_2_2"; } }
			public static string Quest2_1_2_3 { get { return "Quest2_1_2_3"; } }
			public static string Quest2_1_3_1 { get { return "Quest2_1_3_1"; } }
			public static string Quest2_1_3_2 { get { return "Quest2_1_3_2"; } }
			public static string Quest2_1_4_1 { get { return "Quest2_1_4_1"; } }
			public static string Quest2_1_5_1 { get { return "Quest2_1_5_1"; } }
			/// <summary>
			/// Every segment in this list is a single digit, so numeric order and ordinal string
			/// order agree: comparing Quest2_1_5_1 with Quest2_2_1_1 character by character, the
			/// first difference is the second segment, '1' before '2', which matches the numeric
			/// order.
			/// </summary>
			public static string Quest2_2_1_1 { get { return "Quest2_2_1_1"; } }
			public static string Quest2_2_1_2 { get { return "Quest2_2_1_2"; } }
			public static string Quest2_2_1_3 { get { return "Quest2_2_1_3"; } }
			public static string Quest2_2_2_1 { get { return "Quest2_2_2_1"; } }
			public static string Quest2_2_2_2 { get { return "Quest2_2_2_2"; } }
			public static string Quest2_2_3_1 { get { return "Quest2_2_3_1"; } }
			public static string Quest2_2_3_2 { get { return "Quest2_2_3_2"; } }
			public static string Quest2_2_4_1 { get { return "Quest2_2_4_1"; } }
			public static string Quest2_2_5_1 { get { return "Quest2_2_5_1"; } }
			public static string Quest2_3_1_1 { get { return "Quest2_3_1_1"; } }
			public static string Quest2_3_2_1 { get { return "Quest2_3_2_1"; } }
			public static string Quest2_4_1_1 { get { return "Quest2_4_1_1"; } }
			public static string Quest2_4_1_2 { get { return "Quest2_4_1_2"; } }
			public static string Quest2_4_1_3 { get { return "Quest2_4_1_3"; } }
			public static string Quest2_4_2_1 { get { return "Quest2_4_2_1"; } }
			public static string Quest2_4_2_2 { get { return "Quest2_4_2_2"; } }
			public static string Quest2_4_3_1 { get { return "Quest2_4_3_1"; } }
			public static string Quest2_4_3_2 { get { return "Quest2_4_3_2"; } }
			public static string Quest2_4_4_1 { get { return "Quest2_4_4_1"; } }
			public static string Quest2_4_5_1 { get { return "Quest2_4_5_1"; } }
			public static string Quest2_5_1_1 { get { return "Quest2_5_1_1"; } }
			public static string Quest2_5_1_2 { get { return "Quest2_5_1_2"; } }
			public static string Quest2_5_1_3 { get { return "Quest2_5_1_3"; } }
			public static string Quest2_5_2_1 { get { return "Quest2_5_2_1"; } }
			public static string Quest2_5_2_2 { get { return "Quest2_5_2_2"; } }
			public static string Quest2_5_3_1 { get { return "Quest2_5_3_1"; } }
			public static string Quest2_5_3_2 { get { return "Quest2_5_3_2"; } }
			public static string Quest2_5_3_3 { get { return "Quest2_5_3_3"; } }
			public static string Quest2_5_4_1 { get { return "Quest2_5_4_1"; } }
			public static string Quest2_5_5_1 { get { return "Quest2_5_5_1"; } }
			public static string Quest2_6_1_1 { get { return "Quest2_6_1_1"; } }
			public static string Quest2_6_1_2 { get { return "Quest2_6_1_2"; } }
			public static string Quest2_6_1_3 { get { return "Quest2_6_1_3"; } }
			public static string Quest2_6_2_1 { get { return "Quest2_6_2_1"; } }
			public static string Quest2_6_2_2 { get { return "Quest2_6_2_2"; } }
			public static string Quest2_6_2_3 { get { return "Quest2_6_2_3"; } }
			public static string Quest2_6_3_1 { get { return "Quest2_6_3_1"; } }
			public static string Quest2_6_3_2 { get { return "Quest2_6_3_2"; } }
			public static string Quest2_6_3_3 { get { return "Quest2_6_3_3"; } }
			public static string Quest2_6_4_1 { get { return "Quest2_6_4_1"; } }
			public static string Quest2_6_5_1 { get { return "Quest2_6_5_1"; } }
			public static string Quest2_7_1_1 { get { return "Quest2_7_1_1"; } }
			public static string Quest2_7_1_2 { get { return "Quest2_7_1_2"; } }
			public static string Quest2_7_2_1 { get { return "Quest2_7_2_1"; } }
			public static string Quest2_7_2_2 { get { return "Quest2_7_2_2"; } }
			public static string Quest2_7_3_1 { get { return "Quest2_7_3_1"; } }
			public static string Quest2_7_3_2 { get { return "Quest2_7_3_2"; } }
			public static string Quest2_7_4_1 { get { return "Quest2_7_4_1"; } }
			public static string Quest2_7_5_1 { get { return "Quest2_7_5_1"; } }
			/// <summary>
			/// The 58 Quest2 keys end above; 53 Quest3 keys follow, through Quest3_7_2_1.
			/// </summary>
			public static string Quest3_1_1_1 { get { return "Quest3_1_1_1"; } }
			public static string Quest3_1_1_2 { get { return "Quest3_1_1_2"; } }
			public static string Quest3_1_2_1 { get { return "Quest3_1_2_1"; } }
			public static string Quest3_1_2_2 { get { return "Quest3_1_2_2"; } }
			public static string Quest3_1_2_3 { get { return "Quest3_1_2_3"; } }
			public static string Quest3_1_3_1 { get { return "Quest3_1_3_1"; } }
			public static string Quest3_1_3_2 { get { return "Quest3_1_3_2"; } }
			public static string Quest3_1_3_3 { get { return "Quest3_1_3_3"; } }
			public static string Quest3_1_4_1 { get { return "Quest3_1_4_1"; } }
			public static string Quest3_1_5_1 { get { return "Quest3_1_5_1"; } }
			/// <summary>
			/// Some second-segment groups are short: Quest3_2 has just two keys, Quest3_2_1_1 and
			/// Quest3_2_2_1, each with fourth segment 1.
			/// </summary>
			public static string Quest3_2_1_1 { get { return "Quest3_2_1_1"; } }
			public static string Quest3_2_2_1 { get { return "Quest3_2_2_1"; } }
			public static string Quest3_3_1_1 { get { return "Quest3_3_1_1"; } }
			public static string Quest3_3_1_2 { get { return "Quest3_3_1_2"; } }
			public static string Quest3_3_1_3 { get { return "Quest3_3_1_3"; } }
			public static string Quest3_3_2_1 { get { return "Quest3_3_2_1"; } }
			public static string Quest3_3_2_2 { get { return "Quest3_3_2_2"; } }
			public static string Quest3_3_2_3 { get { return "Quest3_3_2_3"; } }
			public static string Quest3_3_3_1 { get { return "Quest3_3_3_1"; } }
			public static string Quest3_3_3_2 { get { return "Quest3_3_3_2"; } }
			public static string Quest3_3_4_1 { get { return "Quest3_3_4_1"; } }
			public static string Quest3_3_5_1 { get { return "Quest3_3_5_1"; } }
			public static string Quest3_4_1_1 { get { return "Quest3_4_1_1"; } }
			public static string Quest3_4_1_2 { get { return "Quest3_4_1_2"; } }
			public static string Quest3_4_2_1 { get { return "Quest3_4_2_1"; } }
			public static string Quest3_4_2_2 { get { return "Quest3_4_2_2"; } }
			public static string Quest3_4_3_1 { get { return "Quest3_4_3_1"; } }
			public static string Quest3_4_3_2 { get { return "Quest3_4_3_2"; } }
			public static string Quest3_4_4_1 { get { return "Quest3_4_4_1"; } }
			public static string Quest3_4_5_1 { get { return "Quest3_4_5_1"; } }
			public static string Quest3_5_1_1 { get { return "Quest3_5_1_1"; } }
			public static string Quest3_5_1_2 { get { return "Quest3_5_1_2"; } }
			public static string Quest3_5_1_3 { get { return "Quest3_5_1_3"; } }
			public static string Quest3_5_2_1 { get { return "Quest3_5_2_1"; } }
			public static string Quest3_5_2_2 { get { return "Quest3_5_2_2"; } }
			public static string Quest3_5_2_3 { get { return "Quest3_5_2_3"; } }
			public static string Quest3_5_3_1 { get { return "Quest3_5_3_1"; } }
			public static string Quest3_5_3_2 { get { return "Quest3_5_3_2"; } }
			public static string Quest3_5_3_3 { get { return "Quest3_5_3_3"; } }
			public static string Quest3_5_4_1 { get { return "Quest3_5_4_1"; } }
			public static string Quest3_5_5_1 { get { return "Quest3_5_5_1"; } }
			public static string Quest3_6_1_1 { get { return "Quest3_6_1_1"; } }
			public static string Quest3_6_1_2 { get { return "Quest3_6_1_2"; } }
			public static string Quest3_6_1_3 { get { return "Quest3_6_1_3"; } }
			public static string Quest3_6_2_1 { get { return "Quest3_6_2_1"; } }
			public static string Quest3_6_2_2 { get { return "Quest3_6_2_2"; } }
			public static string Quest3_6_2_3 { get { return "Quest3_6_2_3"; } }
			public static string Quest3_6_3_1 { get { return "Quest3_6_3_1"; } }
			public static string Quest3_6_3_2 { get { return "Quest3_6_3_2"; } }
			public static string Quest3_6_4_1 { get { return "Quest3_6_4_1"; } }
			public static string Quest3_6_5_1 { get { return "Quest3_6_5_1"; } }
			public static string Quest3_7_1_1 { get { return "Quest3_7_1_1"; } }
			public static string Quest3_7_2_1 { get { return "Quest3_7_2_1"; } }
			/// <summary>
			/// These are get-only properties, not const fields, so they cannot be used as switch
			/// case labels or attribute arguments. Callers read them at run time rather than having
			/// the text copied into their own compiled code. Quest4 keys start here, 53 of them
			/// through Quest4_7_1_2.
			/// </summary>
			public static string Quest4_1_1_1 { get { return "Quest4_1_1_1"; } }
			public static string Quest4_1_1_2 { get { return "Quest4_1_1_2"; } }
			public static string Quest4_1_2_1 { get { return "Quest4_1_2_1"; } }
			public static string Quest4_1_2_2 { get { return "Quest4_1_2_2"; } }
			public static string Quest4_1_3_1 { get { return "Quest4_1_3_1"; } }
			public static string Quest4_1_3_2 { get { return "Quest4_1_3_2"; } }
			public static string Quest4_1_3_3 { get { return "Quest4_1_3_3"; } }
			public static string Quest4_1_4_1 { get { return "Quest4_1_4_1"; } }
			public static string Quest4_1_5_1 { get { return "Quest4_1_5_1"; } }
			public static string Quest4_2_1_1 { get { return "Quest4_2_1_1"; } }
			public static string Quest4_2_1_2 { get { return "Quest4_2_1_2"; } }
			public static string Quest4_2_2_1 { get { return "Quest4_2_2_1"; } }
			public static string Quest4_2_2_2 { get { return "Quest4_2_2_2"; } }
			public static string Quest4_2_2_3 { get { return "Quest4_2_2_3"; } }
			/// <summary>
			/// The fourth segment is not capped at 3: Quest4_2_2 runs to 4, and Quest5_1_2 and
			/// Quest6_2_2 further down reach 5.
			/// </summary>
			public static string Quest4_2_2_4 { get { return "Quest4_2_2_4"; } }
			public static string Quest4_2_3_1 { get { return "Quest4_2_3_1"; } }
			public static string Quest4_2_3_2 { get { return "Quest4_2_3_2"; } }
			public static string Quest4_2_3_3 { get { return "Quest4_2_3_3"; } }
			public static string Quest4_2_4_1 { get { return "Quest4_2_4_1"; } }
			public static string Quest4_2_5_1 { get { return "Quest4_2_5_1"; } }
			public static string Quest4_3_1_1 { get { return "Quest4_3_1_1"; } }
			public static string Quest4_3_1_2 { get { return "Quest4_3_1_2"; } }
			public static string Quest4_3_1_3 { get { return "Quest4_3_1_3"; } }
			public static string Quest4_3_2_1 { get { return "Quest4_3_2_1"; } }
			public static string Quest4_3_2_2 { get { return "Quest4_3_2_2"; } }
			public static string Quest4_3_2_3 { get { return "Quest4_3_2_3"; } }
			public static string Quest4_3_3_1 { get { return "Quest4_3_3_1"; } }
			public static string Quest4_3_3_2 { get { return "Quest4_3_3_2"; } }
			public static string Quest4_3_4_1 { get { return "Quest4_3_4_1"; } }
			public static string Quest4_3_5_1 { get { return "Quest4_3_5_1"; } }
			public static string Quest4_4_1_1 { get { return "Quest4_4_1_1"; } }
			public static string Quest4_4_1_2 { get { return "Quest4_4_1_2"; } }
			public static string Quest4_5_1_1 { get { return "Quest4_5_1_1"; } }
			public static string Quest4_5_1_2 { get { return "Quest4_5_1_2"; } }
			public static string Quest4_5_1_3 { get { return "Quest4_5_1_3"; } }
			public static string Quest4_5_2_1 { get { return "Quest4_5_2_1"; } }
			public static string Quest4_5_2_2 { get { return "Quest4_5_2_2"; } }
			public static string Quest4_5_3_1 { get { return "Quest4_5_3_1"; } }
			public static string Quest4_5_3_2 { get { return "Quest4_5_3_2"; } }
			public static string Quest4_5_4_1 { get { return "Quest4_5_4_1"; } }
			public static string Quest4_5_5_1 { get { return "Quest4_5_5_1"; } }
			public static string Quest4_6_1_1 { get { return "Quest4_6_1_1"; } }
			public static string Quest4_6_1_2 { get { return "Quest4_6_1_2"; } }
			public static string Quest4_6_2_1 { get { return "Quest4_6_2_1"; } }
			public static string Quest4_6_2_2 { get { return "Quest4_6_2_2"; } }
			public static string Quest4_6_2_3 { get { return "Quest4_6_2_3"; } }
			public static string Quest4_6_3_1 { get { return "Quest4_6_3_1"; } }
			public static string Quest4_6_3_2 { get { return "Quest4_6_3_2"; } }
			public static string Quest4_6_3_3 { get { return "Quest4_6_3_3"; } }
			public static string Quest4_6_4_1 { get { return "Quest4_6_4_1"; } }
			public static string Quest4_6_5_1 { get { return "Quest4_6_5_1"; } }
			public static string Quest4_7_1_1 { get { return "Quest4_7_1_1"; } }
			public static string Quest4_7_1_2 { get { return "Quest4_7_1_2"; } }
			/// <summary>
			/// Quest5 is the largest block, 69 keys from Quest5_1_1_1 through Quest5_7_2_1.
			/// </summary>
			public static string Quest5_1_1_1 { get { return "Quest5_1_1_1"; } }
			public static string Quest5_1_1_2 { get { return "Quest5_1_1_2"; } }
			public static string Quest5_1_1_3 { get { return "Quest5_1_1_3"; } }
			public static string Quest5_1_1_4 { get { return "Quest5_1_1_4"; } }
			public static string Quest5_1_2_1 { get { return "Quest5_1_2_1"; } }
			public static string Quest5_1_2_2 { get { return "Quest5_1_2_2"; } }
			public static string Quest5_1_2_3 { get { return "Quest5_1_2_3"; } }
			public static string Quest5_1_2_4 { get { return "Quest5_1_2_4"; } }
			public static string Quest5_1_2_5 { get { return "Quest5_1_2_5"; } }
			public static string Quest5_1_3_1 { get { return "Quest5_1_3_1"; } }
			public static string Quest5_1_3_2 { get { return "Quest5_1_3_2"; } }
			public static string Quest5_1_3_3 { get { return "Quest5_1_3_3"; } }
			public static string Quest5_1_3_4 { get { return "Quest5_1_3_4"; } }
			public static string Quest5_1_4_1 { get { return "Quest5_1_4_1"; } }
			public static string Quest5_1_5_1 { get { return "Quest5_1_5_1"; } }
			public static string Quest5_2_1_1 { get { return "Quest5_2_1_1"; } }
			public static string Quest5_2_1_2 { get { return "Quest5_2_1_2"; } }
			public static string Quest5_2_1_3 { get { return "Quest5_2_1_3"; } }
			public static string Quest5_2_2_1 { get { return "Quest5_2_2_1"; } }
			public static string Quest5_2_2_2 { get { return "Quest5_2_2_2"; } }
			public static string Quest5_2_2_3 { get { return "Quest5_2_2_3"; } }
			public static string Quest5_2_3_1 { get { return "Quest5_2_3_1"; } }
			public static string Quest5_2_3_2 { get { return "Quest5_2_3_2"; } }
			public static string Quest5_2_3_3 { get { return "Quest5_2_3_3"; } }
			public static string Quest5_2_3_4 { get { return "Quest5_2_3_4"; } }
			public static string Quest5_2_4_1 { get { return "Quest5_2_4_1"; } }
			public static string Quest5_2_5_1 { get { return "Quest5_2_5_1"; } }
			public static string Quest5_3_1_1 { get { return "Quest5_3_1_1"; } }
			public static string Quest5_3_1_2 { get { return "Quest5_3_1_2"; } }
			public static string Quest5_3_1_3 { get { return "Quest5_3_1_3"; } }
			public static string Quest5_3_1_4 { get { return "Quest5_3_1_4"; } }
			public static string Quest5_3_2_1 { get { return "Quest5_3_2_1"; } }
			public static string Quest5_3_2_2 { get { return "Quest5_3_2_2"; } }
			public static string Quest5_3_2_3 { get { return "Quest5_3_2_3"; } }
			public static string Quest5_3_3_1 { get { return "Quest5_3_3_1"; } }
			public static string Quest5_3_3_2 { get { return "Quest5_3_3_2"; } }
			public static string Quest5_3_3_3 { get { return "Quest5_3_3_3"; } }
			public static string Quest5_3_3_4 { get { return "Quest5_3_3_4"; } }
			public static string Quest5_3_4_1 { get { return "Quest5_3_4_1"; } }
			public static string Quest5_3_5_1 { get { return "Quest5_3_5_1"; } }
			public static string Quest5_4_1_1 { get { return "Quest5_4_1_1"; } }
			public static string Quest5_4_1_2 { get { return "Quest5_4_1_2"; } }
			public static string Quest5_4_1_3 { get { return "Quest5_4_1_3"; } }
			public static string Quest5_4_2_1 { get { return "Quest5_4_2_1"; } }
			public static string Quest5_4_2_2 { get { return "Quest5_4_2_2"; } }
			public static string Quest5_4_2_3 { get { return "Quest5_4_2_3"; } }
			public static string Quest5_4_2_4 { get { return "Quest5_4_2_4"; } }
			public static string Quest5_4_3_1 { get { return "Quest5_4_3_1"; } }
			public static string Quest5_4_3_2 { get { return "Quest5_4_3_2"; } }
			public static string Quest5_4_3_3 { get { return "Quest5_4_3_3"; } }
			public static string Quest5_4_4_1 { get { return "Quest5_4_4_1"; } }
			public static string Quest5_4_5_1 { get { return "Quest5_4_5_1"; } }
			/// <summary>
			/// Quest5_5 holds only Quest5_5_1_1 and Quest5_5_2_1, the same short shape as Quest3_2
			/// above.
			/// </summary>
			public static string Quest5_5_1_1 { get { return "Quest5_5_1_1"; } }
			public static string Quest5_5_2_1 { get { return "Quest5_5_2_1"; } }
			public static string Quest5_6_1_1 { get { return "Quest5_6_1_1"; } }
			public static string Quest5_6_1_2 { get { return "Quest5_6_1_2"; } }
			public static string Quest5_6_1_3 { get { return "Quest5_6_1_3"; } }
			public static string Quest5_6_1_4 { get { return "Quest5_6_1_4"; } }
			public static string Quest5_6_2_1 { get { return "Quest5_6_2_1"; } }
			public static string Quest5_6_2_2 { get { return "Quest5_6_2_2"; } }
			public static string Quest5_6_2_3 { get { return "Quest5_6_2_3"; } }
			public static string Quest5_6_3_1 { get { return "Quest5_6_3_1"; } }
			public static string Quest5_6_3_2 { get { return "Quest5_6_3_2"; } }
			public static string Quest5_6_3_3 { get { return "Quest5_6_3_3"; } }
			public static string Quest5_6_3_4 { get { return "Quest5_6_3_4"; } }
			public static string Quest5_6_4_1 { get { return "Quest5_6_4_1"; } }
			public static string Quest5_6_5_1 { get { return "Quest5_6_5_1"; } }
			public static string Quest5_7_1_1 { get { return "Quest5_7_1_1"; } }
			public static string Quest5_7_2_1 { get { return "Quest5_7_2_1"; } }
			/// <summary>
			/// The last block, Quest6, has 61 keys from Quest6_1_1_1 to Quest6_7_1_2. Together with
			/// the blocks above, that makes 308 properties in this declaration, one per line.
			/// </summary>
			public static string Quest6_1_1_1 { get { return "Quest6_1_1_1"; } }
			public static string Quest6_1_1_2 { get { return "Quest6_1_1_2"; } }
			public static string Quest6_1_1_3 { get { return "Quest6_1_1_3"; } }
			public static string Quest6_1_2_1 { get { return "Quest6_1_2_1"; } }
			public static string Quest6_1_2_2 { get { return "Quest6_1_2_2"; } }
			public static string Quest6_1_2_3 { get { return "Quest6_1_2_3"; } }
			public static string Quest6_1_3_1 { get { return "Quest6_1_3_1"; } }
			public static string Quest6_1_3_2 { get { return "Quest6_1_3_2"; } }
			public static string Quest6_1_3_3 { get { return "Quest6_1_3_3"; } }
			public static string Quest6_1_4_1 { get { return "Quest6_1_4_1"; } }
			public static string Quest6_1_5_1 { get { return "Quest6_1_5_1"; } }
			public static string Quest6_2_1_1 { get { return "Quest6_2_1_1"; } }
			public static string Quest6_2_1_2 { get { return "Quest6_2_1_2"; } }
			public static string Quest6_2_1_3 { get { return "Quest6_2_1_3"; } }
			public static string Quest6_2_2_1 { get { return "Quest6_2_2_1"; } }
			public static string Quest6_2_2_2 { get { return "Quest6_2_2_2"; } }
			public static string Quest6_2_2_3 { get { return "Quest6_2_2_3"; } }
			public static string Quest6_2_2_4 { get { return "Quest6_2_2_4"; } }
			public static string Quest6_2_2_5 { get { return "Quest6_2_2_5"; } }
			public static string Quest6_2_3_1 { get { return "Quest6_2_3_1"; } }
			public static string Quest6_2_3_2 { get { return "Quest6_2_3_2"; } }
			public static string Quest6_2_4_1 { get { return "Quest6_2_4_1"; } }
			public static string Quest6_2_5_1 { get { return "Quest6_2_5_1"; } }
			/// <summary>
			/// Quest6_3 also has only two keys, Quest6_3_1_1 and Quest6_3_2_1.
			/// </summary>
			public static string Quest6_3_1_1 { get { return "Quest6_3_1_1"; } }
			public static string Quest6_3_2_1 { get { return "Quest6_3_2_1"; } }
			public static string Quest6_4_1_1 { get { return "Quest6_4_1_1"; } }
			public static string Quest6_4_1_2 { get { return "Quest6_4_1_2"; } }
			public static string Quest6_4_1_3 { get { return "Quest6_4_1_3"; } }
			public static string Quest6_4_2_1 { get { return "Quest6_4_2_1"; } }
			public static string Quest6_4_2_2 { get { return "Quest6_4_2_2"; } }
			public static string Quest6_4_2_3 { get { return "Quest6_4_2_3"; } }
			public static string Quest6_4_3_1 { get { return "Quest6_4_3_1"; } }
			public static string Quest6_4_3_2 { get { return "Quest6_4_3_2"; } }
			public static string Quest6_4_3_3 { get { return "Quest6_4_3_3"; } }
			public static string Quest6_4_4_1 { get { return "Quest6_4_4_1"; } }
			public static string Quest6_4_5_1 { get { return "Quest6_4_5_1"; } }
			public static string Quest6_5_1_1 { get { return "Quest6_5_1_1"; } }
			public static string Quest6_5_1_2 { get { return "Quest6_5_1_2"; } }
			public static string Quest6_5_1_3 { get { return "Quest6_5_1_3"; } }
			public static string Quest6_5_2_1 { get { return "Quest6_5_2_1"; } }
			public static string Quest6_5_2_2 { get { return "Quest6_5_2_2"; } }
			public static string Quest6_5_2_3 { get { return "Quest6_5_2_3"; } }
			public static string Quest6_5_3_1 { get { return "Quest6_5_3_1"; } }
			public static string Quest6_5_3_2 { get { return "Quest6_5_3_2"; } }
			public static string Quest6_5_3_3 { get { return "Quest6_5_3_3"; } }
			public static string Quest6_5_4_1 { get { return "Quest6_5_4_1"; } }
			public static string Quest6_5_5_1 { get { return "Quest6_5_5_1"; } }
			public static string Quest6_6_1_1 { get { return "Quest6_6_1_1"; } }
			public static string Quest6_6_1_2 { get { return "Quest6_6_1_2"; } }
			public static string Quest6_6_1_3 { get { return "Quest6_6_1_3"; } }
			public static string Quest6_6_2_1 { get { return "Quest6_6_2_1"; } }
			public static string Quest6_6_2_2 { get { return "Quest6_6_2_2"; } }
			public static string Quest6_6_2_3 { get { return "Quest6_6_2_3"; } }
			public static string Quest6_6_3_1 { get { return "Quest6_6_3_1"; } }
			public static string Quest6_6_3_2 { get { return "Quest6_6_3_2"; } }
			public static string Quest6_6_3_3 { get { return "Quest6_6_3_3"; } }
			public static string Quest6_6_3_4 { get { return "Quest6_6_3_4"; } }
			public static string Quest6_6_4_1 { get { return "Quest6_6_4_1"; } }
			public static string Quest6_6_5_1 { get { return "Quest6_6_5_1"; } }
			public static string Quest6_7_1_1 { get { return "Quest6_7_1_1"; } }
			/// <summary>
			/// A new key goes at its numeric place in this order, with a literal equal to its name.
			/// Placing it out of order still compiles, but the list can then no longer be scanned
			/// by number.
			/// </summary>
			public static string Quest6_7_1_2 { get { return "Quest6_7_1_2"; } }
		}
    }
}
