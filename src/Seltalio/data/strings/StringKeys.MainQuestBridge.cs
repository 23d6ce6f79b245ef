/*
 * Supplies fixed string keys as static read-only properties, split into three nested classes: one
 * for Title keys, one for Bridge keys and one for Quest keys. Each getter returns a string literal
 * spelled exactly like its own property. Code that names a key through a property therefore gets a
 * compiler error on a typo rather than a silent mismatch at run time. There are no fields and no
 * shared state, so no call order or setup is needed, and any getter may be read any number of
 * times. Nothing here looks a key up or checks that it exists anywhere; the code only produces the
 * key text.
 */
using System;

namespace Seltalio.data.strings
{
	public static partial class StringKeys
	{
		public static partial class MainQuest
		{
			/// <summary>
			/// Title keys in this class are the word Title followed by three numeric segments
			/// joined by underscores. Here the segments are 5, 1 and 2, and the returned text is
			/// the 10-character literal Title5_1_2.
			/// </summary>
			public static String Title5_1_2
			{
				// Each getter returns a literal instead of reading a field, so no static
				// initialization order applies. C# interns string literals, so every call returns
				// the same string instance.
				get { return "Title5_1_2"; }
			}
			
			public static String Title5_1_3
			{
				get { return "Title5_1_3"; }
			}
			
			public static String Title5_1_4
			{
				get { return "Title5_1_4"; }
			}
			
			public static String Title5_1_5
			{
				get { return "Title5_1_5"; }
			}
			
			/// <summary>
			/// Under segment 5 the declared groups are 5_1 through 5_7. The number of final
			/// segments differs per group: 5_2, 5_3, 5_4 and 5_6 run from 1 to 5, while 5_5 and 5_7
			/// have only 1 and 2.
			/// </summary>
			public static String Title5_2_1
			{
				// Callers receive the literal; the property name only selects it. If a name and
				// its literal were edited apart, every caller would still compile and would
				// quietly get the literal's text.
				get { return "Title5_2_1"; }
			}
			
			public static String Title5_2_2
			{
				get { return "Title5_2_2"; }
			}
			
			public static String Title5_2_3
			{
				get { return "Title5_2_3"; }
			}
			
			public static String Title5_2_4
			{
				get { return "Title5_2_4"; }
			}
			
			public static String Title5_2_5
			{
				get { return "Title5_2_5"; }
			}
			
			/// <summary>
			/// A property is not a constant expression, so none of these keys can appear in a
			/// switch case label, an attribute argument or a default parameter value. Comparisons
			/// against them have to be ordinary runtime comparisons.
			/// </summary>
			public static String Title5_3_1
			{
				get { return "Title5_3_1"; }
			}
			
			public static String Title5_3_2
			{
				get { return "Title5_3_2"; }
			}
			
			public static String Title5_3_3
			{
				get { return "Title5_3_3"; }
			}
			
			public static String Title5_3_4
			{
				get { return "Title5_3_4"; }
			}
			
			public static String Title5_3_5
			{
				get { return "Title5_3_5"; }
			}
			
			/// <summary>
			/// The compiler rejects two properties with the same name in one class, but it does not
			/// check the literal text. Two properties returning identical text would compile
			/// without complaint, and the literals in this file are distinct only because each one
			/// matches its unique name.
			/// </summary>
			public static String Title5_4_1
			{
				get { return "Title5_4_1"; }
			}
			
			public static String Title5_4_2
			{
				get { return "Title5_4_2"; }
			}
			
			public static String Title5_4_3
			{
				get { return "Title5_4_3"; }
			}
			
			public static String Title5_4_4
			{
				get { return "Title5_4_4"; }
			}
			
			public static String Title5_4_5
			{
				get { return "Title5_4_5"; }
			}
			
			/// <summary>
			/// The 5_5 group stops at Title5_5_2. Code that builds names by running the last
			/// segment from 1 to 5 for every group would produce strings such as Title5_5_3, which
			/// match no property here.
			/// </summary>
			public static String Title5_5_1
			{
				get { return "Title5_5_1"; }
			}
			
			public static String Title5_5_2
			{
				get { return "Title5_5_2"; }
			}
			
			public static String Title5_6_1
			{
				get { return "Title5_6_1"; }
			}
			
			public static String Title5_6_2
			{
				get { return "Title5_6_2"; }
			}
			
			public static String Title5_6_3
			{
				get { return "Title5_6_3"; }
			}
			
			public static String Title5_6_4
			{
				get { return "Title5_6_4"; }
			}
			
			public static String Title5_6_5
			{
				get { return "Title5_6_5"; }
			}
			
			/// <summary>
			/// Title5_7_2 is the highest segment-5 key in this class. The segment-6 keys follow it.
			/// </summary>
			public static String Title5_7_1
			{
				get { return "Title5_7_1"; }
			}
			
			public static String Title5_7_2
			{
				get { return "Title5_7_2"; }
			}
			
			/// <summary>
			/// Segment 6 has groups 6_1 through 6_7. Every group except 6_3 runs its last segment
			/// from 1 to 5.
			/// </summary>
			public static String Title6_1_1
			{
				get { return "Title6_1_1"; }
			}
			
			public static String Title6_1_2
			{
				get { return "Title6_1_2"; }
			}
			
			public static String Title6_1_3
			{
				get { return "Title6_1_3"; }
			}
			
			public static String Title6_1_4
			{
				get { return "Title6_1_4"; }
			}
			
			public static String Title6_1_5
			{
				get { return "Title6_1_5"; }
			}
			
			public static String Title6_2_1
			{
				get { return "Title6_2_1"; }
			}
			
			public static String Title6_2_2
			{
				get { return "Title6_2_2"; }
			}
			
			public static String Title6_2_3
			{
				get { return "Title6_2_3"; }
			}
			
			public static String Title6_2_4
			{
				get { return "Title6_2_4"; }
			}
			
			public static String Title6_2_5
			{
				get { return "Title6_2_5"; }
			}
			
			/// <summary>
			/// The 6_3 group holds only two entries, Title6_3_1 and Title6_3_2, unlike its
			/// neighbours 6_2 and 6_4, which hold five each.
			/// </summary>
			public static String Title6_3_1
			{
				get { return "Title6_3_1"; }
			}
			
			public static String Title6_3_2
			{
				get { return "Title6_3_2"; }
			}
			
			public static String Title6_4_1
			{
				get { return "Title6_4_1"; }
			}
			
			public static String Title6_4_2
			{
				get { return "Title6_4_2"; }
			}
			
			public static String Title6_4_3
			{
				get { return "Title6_4_3"; }
			}
			
			public static String Title6_4_4
			{
				get { return "Title6_4_4"; }
			}
			
			public static String Title6_4_5
			{
				get { return "Title6_4_5"; }
			}
			
			public static String Title6_5_1
			{
				get { return "Title6_5_1"; }
			}
			
			public static String Title6_5_2
			{
				get { return "Title6_5_2"; }
			}
			
			public static String Title6_5_3
			{
				get { return "Title6_5_3"; }
			}
			
			public static String Title6_5_4
			{
				get { return "Title6_5_4"; }
			}
			
			public static String Title6_5_5
			{
				get { return "Title6_5_5"; }
			}
			
			public static String Title6_6_1
			{
				get { return "Title6_6_1"; }
			}
			
			public static String Title6_6_2
			{
				get { return "Title6_6_2"; }
			}
			
			public static String Title6_6_3
			{
				get { return "Title6_6_3"; }
			}
			
			public static String Title6_6_4
			{
				get { return "Title6_6_4"; }
			}
			
			public static String Title6_6_5
			{
				get { return "Title6_6_5"; }
			}
			
			/// <summary>
			/// The 6_7 group, from Title6_7_1 to Title6_7_5, is the last numbered Title group in
			/// this class.
			/// </summary>
			public static String Title6_7_1
			{
				get { return "Title6_7_1"; }
			}
			
			public static String Title6_7_2
			{
				get { return "Title6_7_2"; }
			}
			
			public static String Title6_7_3
			{
				get { return "Title6_7_3"; }
			}
			
			public static String Title6_7_4
			{
				get { return "Title6_7_4"; }
			}
			
			public static String Title6_7_5
			{
				get { return "Title6_7_5"; }
			}
			
			/// <summary>
			/// This is the only Title key that does not follow the numeric pattern. Its text
			/// TitleEndRoom1 has no underscore, so splitting it on underscores gives a single
			/// piece, the whole string, instead of the four pieces a key like Title6_7_5 gives.
			/// </summary>
			public static String TitleEndRoom1
			{
				get { return "TitleEndRoom1"; }
			}
		}
		
		/// <summary>
		/// Unlike the two classes around it, this class is not declared partial. Every Bridge key
		/// must be declared inside this one class body, because a second declaration of the same
		/// class would not compile.
		/// </summary>
		public static class MainQuestBridge
		{
			/// <summary>
			/// Bridge keys carry four numeric segments. This one reads as 1, 2, 1 and 2, and its
			/// getter returns the 13-character literal Bridge1_2_1_2: six letters plus seven digits
			/// and underscores.
			/// </summary>
			public static String Bridge1_2_1_2
			{
				// When a key is added by copying a neighbouring property, both the name and the
				// literal must be changed. Otherwise the new property compiles and returns the
				// neighbour's key.
				get { return "Bridge1_2_1_2"; }
			}
			
			public static String Bridge1_2_2_1
			{
				get { return "Bridge1_2_2_1"; }
			}
			
			public static String Bridge1_2_3_1
			{
				get { return "Bridge1_2_3_1"; }
			}
			
			public static String Bridge1_2_3_2
			{
				get { return "Bridge1_2_3_2"; }
			}
			
			public static String Bridge1_2_3_3
			{
				get { return "Bridge1_2_3_3"; }
			}
			
			/// <summary>
			/// The Bridge keys starting with segment 1 cover second segments 2 through 6. In that
			/// range the final segment never goes above 3, as in the 1_2_3, 1_3_3 and 1_6_3 groups.
			/// </summary>
			public static String Bridge1_3_1_1
			{
				get { return "Bridge1_3_1_1"; }
			}
			
			public static String Bridge1_3_1_2
			{
				get { return "Bridge1_3_1_2"; }
			}
			
			public static String Bridge1_3_2_1
			{
				get { return "Bridge1_3_2_1"; }
			}
			
			public static String Bridge1_3_2_2
			{
				get { return "Bridge1_3_2_2"; }
			}
			
			public static String Bridge1_3_3_1
			{
				get { return "Bridge1_3_3_1"; }
			}
			
			public static String Bridge1_3_3_2
			{
				get { return "Bridge1_3_3_2"; }
			}
			
			public static String Bridge1_3_3_3
			{
				get { return "Bridge1_3_3_3"; }
			}
			
			public static String Bridge1_4_1_1
			{
				get { return "Bridge1_4_1_1"; }
			}
			
			public static String Bridge1_4_2_1
			{
				get { return "Bridge1_4_2_1"; }
			}
			
			public static String Bridge1_4_2_2
			{
				get { return "Bridge1_4_2_2"; }
			}
			
			public static String Bridge1_4_3_1
			{
				get { return "Bridge1_4_3_1"; }
			}
			
			public static String Bridge1_4_3_2
			{
				get { return "Bridge1_4_3_2"; }
			}
			
			public static String Bridge1_4_4_1
			{
				get { return "Bridge1_4_4_1"; }
			}
			
			public static String Bridge1_5_1_1
			{
				get { return "Bridge1_5_1_1"; }
			}
			
			public static String Bridge1_5_1_2
			{
				get { return "Bridge1_5_1_2"; }
			}
			
			public static String Bridge1_5_2_1
			{
				get { return "Bridge1_5_2_1"; }
			}
			
			public static String Bridge1_5_3_1
			{
				get { return "Bridge1_5_3_1"; }
			}
			
			public static String Bridge1_6_1_1
			{
				get { return "Bridge1_6_1_1"; }
			}
			
			public static String Bridge1_6_1_2
			{
				get { return "Bridge1_6_1_2"; }
			}
			
			public static String Bridge1_6_2_1
			{
				get { return "Bridge1_6_2_1"; }
			}
			
			public static String Bridge1_6_3_1
			{
				get { return "Bridge1_6_3_1"; }
			}
			
			public static String Bridge1_6_3_2
			{
				get { return "Bridge1_6_3_2"; }
			}
			
			public static String Bridge1_6_3_3
			{
				get { return "Bridge1_6_3_3"; }
			}
			
			public static String Bridge1_6_4_1
			{
				get { return "Bridge1_6_4_1"; }
			}
			
			/// <summary>
			/// The Bridge keys under segment 2 declare second segments 2_1, 2_2, 2_4, 2_5, 2_6 and
			/// 2_7. The segments therefore name keys rather than index a dense table, and code must
			/// not compute a position from them.
			/// </summary>
			public static String Bridge2_1_1_1
			{
				get { return "Bridge2_1_1_1"; }
			}
			
			public static String Bridge2_1_2_1
			{
				get { return "Bridge2_1_2_1"; }
			}
			
			public static String Bridge2_1_2_2
			{
				get { return "Bridge2_1_2_2"; }
			}
			
			public static String Bridge2_1_3_1
			{
				get { return "Bridge2_1_3_1"; }
			}
			
			public static String Bridge2_2_1_1
			{
				get { return "Bridge2_2_1_1"; }
			}
			
			public static String Bridge2_2_1_2
			{
				get { return "Bridge2_2_1_2"; }
			}
			
			public static String Bridge2_2_2_1
			{
				get { return "Bridge2_2_2_1"; }
			}
			
			public static String Bridge2_2_2_2
			{
				get { return "Bridge2_2_2_2"; }
			}
			
			public static String Bridge2_2_3_1
			{
				get { return "Bridge2_2_3_1"; }
			}
			
			public static String Bridge2_2_3_2
			{
				get { return "Bridge2_2_3_2"; }
			}
			
			public static String Bridge2_4_1_1
			{
				get { return "Bridge2_4_1_1"; }
			}
			
			public static String Bridge2_4_1_2
			{
				get { return "Bridge2_4_1_2"; }
			}
			
			public static String Bridge2_4_1_3
			{
				get { return "Bridge2_4_1_3"; }
			}
			
			public static String Bridge2_4_2_1
			{
				get { return "Bridge2_4_2_1"; }
			}
			
			public static String Bridge2_4_2_2
			{
				get { return "Bridge2_4_2_2"; }
			}
			
			public static String Bridge2_4_3_1
			{
				get { return "Bridge2_4_3_1"; }
			}
			
			public static String Bridge2_5_1_1
			{
				get { return "Bridge2_5_1_1"; }
			}
			
			public static String Bridge2_5_1_2
			{
				get { return "Bridge2_5_1_2"; }
			}
			
			public static String Bridge2_5_2_1
			{
				get { return "Bridge2_5_2_1"; }
			}
			
			public static String Bridge2_5_3_1
			{
				get { return "Bridge2_5_3_1"; }
			}
			
			public static String Bridge2_5_3_2
			{
				get { return "Bridge2_5_3_2"; }
			}
			
			public static String Bridge2_6_1_1
			{
				get { return "Bridge2_6_1_1"; }
			}
			
			public static String Bridge2_6_1_2
			{
				get { return "Bridge2_6_1_2"; }
			}
			
			public static String Bridge2_6_2_1
			{
				get { return "Bridge2_6_2_1"; }
			}
			
			public static String Bridge2_6_2_2
			{
				get { return "Bridge2_6_2_2"; }
			}
			
			public static String Bridge2_6_2_3
			{
				get { return "Bridge2_6_2_3"; }
			}
			
			public static String Bridge2_6_3_1
			{
				get { return "Bridge2_6_3_1"; }
			}
			
			public static String Bridge2_6_3_2
			{
				get { return "Bridge2_6_3_2"; }
			}
			
			public static String Bridge2_6_3_3
			{
				get { return "Bridge2_6_3_3"; }
			}
			
			public static String Bridge2_7_1_1
			{
				get { return "Bridge2_7_1_1"; }
			}
			
			public static String Bridge2_7_2_1
			{
				get { return "Bridge2_7_2_1"; }
			}
			
			public static String Bridge2_7_3_1
			{
				get { return "Bridge2_7_3_1"; }
			}
			
			/// <summary>
			/// The Bridge keys under segment 3 declare second segments 3_1, 3_3, 3_4, 3_5 and 3_6.
			/// Most third-level groups hold two or three entries.
			/// </summary>
			public static String Bridge3_1_1_1
			{
				get { return "Bridge3_1_1_1"; }
			}
			
			public static String Bridge3_1_1_2
			{
				get { return "Bridge3_1_1_2"; }
			}
			
			public static String Bridge3_1_2_1
			{
				get { return "Bridge3_1_2_1"; }
			}
			
			public static String Bridge3_1_2_2
			{
				get { return "Bridge3_1_2_2"; }
			}
			
			public static String Bridge3_1_3_1
			{
				get { return "Bridge3_1_3_1"; }
			}
			
			public static String Bridge3_1_3_2
			{
				get { return "Bridge3_1_3_2"; }
			}
			
			public static String Bridge3_1_3_3
			{
				get { return "Bridge3_1_3_3"; }
			}
			
			public static String Bridge3_3_1_1
			{
				get { return "Bridge3_3_1_1"; }
			}
			
			public static String Bridge3_3_1_2
			{
				get { return "Bridge3_3_1_2"; }
			}
			
			public static String Bridge3_3_2_1
			{
				get { return "Bridge3_3_2_1"; }
			}
			
			public static String Bridge3_3_2_2
			{
				get { return "Bridge3_3_2_2"; }
			}
			
			public static String Bridge3_3_3_1
			{
				get { return "Bridge3_3_3_1"; }
			}
			
			public static String Bridge3_3_3_2
			{
				get { return "Bridge3_3_3_2"; }
			}
			
			public static String Bridge3_4_1_1
			{
				get { return "Bridge3_4_1_1"; }
			}
			
			public static String Bridge3_4_2_1
			{
				get { return "Bridge3_4_2_1"; }
			}
			
			public static String Bridge3_4_3_1
			{
				get { return "Bridge3_4_3_1"; }
			}
			
			public static String Bridge3_4_3_2
			{
				get { return "Bridge3_4_3_2"; }
			}
			
			public static String Bridge3_5_1_1
			{
				get { return "Bridge3_5_1_1"; }
			}
			
			public static String Bridge3_5_1_2
			{
				get { return "Bridge3_5_1_2"; }
			}
			
			public static String Bridge3_5_2_1
			{
				get { return "Bridge3_5_2_1"; }
			}
			
			public static String Bridge3_5_2_2
			{
				get { return "Bridge3_5_2_2"; }
			}
			
			public static String Bridge3_5_3_1
			{
				get { return "Bridge3_5_3_1"; }
			}
			
			public static String Bridge3_5_3_2
			{
				get { return "Bridge3_5_3_2"; }
			}
			
			public static String Bridge3_5_3_3
			{
				get { return "Bridge3_5_3_3"; }
			}
			
			public static String Bridge3_6_1_1
			{
				get { return "Bridge3_6_1_1"; }
			}
			
			public static String Bridge3_6_1_2
			{
				get { return "Bridge3_6_1_2"; }
			}
			
			public static String Bridge3_6_2_1
			{
				get { return "Bridge3_6_2_1"; }
			}
			
			public static String Bridge3_6_2_2
			{
				get { return "Bridge3_6_2_2"; }
			}
			
			public static String Bridge3_6_3_1
			{
				get { return "Bridge3_6_3_1"; }
			}
			
			public static String Bridge3_6_3_2
			{
				get { return "Bridge3_6_3_2"; }
			}
			
			/// <summary>
			/// The Bridge keys under segment 4 declare second segments 4_1, 4_2, 4_3, 4_5 and 4_6.
			/// Only 4_2_2 reaches a third entry, and 4_3_3 has a single one.
			/// </summary>
			public static String Bridge4_1_1_1
			{
				get { return "Bridge4_1_1_1"; }
			}
			
			public static String Bridge4_1_1_2
			{
				get { return "Bridge4_1_1_2"; }
			}
			
			public static String Bridge4_1_2_1
			{
				get { return "Bridge4_1_2_1"; }
			}
			
			public static String Bridge4_1_2_2
			{
				get { return "Bridge4_1_2_2"; }
			}
			
			public static String Bridge4_1_3_1
			{
				get { return "Bridge4_1_3_1"; }
			}
			
			public static String Bridge4_1_3_2
			{
				get { return "Bridge4_1_3_2"; }
			}
			
			public static String Bridge4_2_1_1
			{
				get { return "Bridge4_2_1_1"; }
			}
			
			public static String Bridge4_2_1_2
			{
				get { return "Bridge4_2_1_2"; }
			}
			
			public static String Bridge4_2_2_1
			{
				get { return "Bridge4_2_2_1"; }
			}
			
			public static String Bridge4_2_2_2
			{
				get { return "Bridge4_2_2_2"; }
			}
			
			public static String Bridge4_2_2_3
			{
				get { return "Bridge4_2_2_3"; }
			}
			
			public static String Bridge4_2_3_1
			{
				get { return "Bridge4_2_3_1"; }
			}
			
			public static String Bridge4_2_3_2
			{
				get { return "Bridge4_2_3_2"; }
			}
			
			public static String Bridge4_3_1_1
			{
				get { return "Bridge4_3_1_1"; }
			}
			
			public static String Bridge4_3_1_2
			{
				get { return "Bridge4_3_1_2"; }
			}
			
			public static String Bridge4_3_2_1
			{
				get { return "Bridge4_3_2_1"; }
			}
			
			public static String Bridge4_3_2_2
			{
				get { return "Bridge4_3_2_2"; }
			}
			
			public static String Bridge4_3_3_1
			{
				get { return "Bridge4_3_3_1"; }
			}
			
			public static String Bridge4_5_1_1
			{
				get { return "Bridge4_5_1_1"; }
			}
			
			public static String Bridge4_5_1_2
			{
				get { return "Bridge4_5_1_2"; }
			}
			
			public static String Bridge4_5_2_1
			{
				get { return "Bridge4_5_2_1"; }
			}
			
			public static String Bridge4_5_2_2
			{
				get { return "Bridge4_5_2_2"; }
			}
			
			public static String Bridge4_5_3_1
			{
				get { return "Bridge4_5_3_1"; }
			}
			
			public static String Bridge4_5_3_2
			{
				get { return "Bridge4_5_3_2"; }
			}
			
			public static String Bridge4_6_1_1
			{
				get { return "Bridge4_6_1_1"; }
			}
			
			public static String Bridge4_6_1_2
			{
				get { return "Bridge4_6_1_2"; }
			}
			
			public static String Bridge4_6_2_1
			{
				get { return "Bridge4_6_2_1"; }
			}
			
			public static String Bridge4_6_2_2
			{
				get { return "Bridge4_6_2_2"; }
			}
			
			public static String Bridge4_6_3_1
			{
				get { return "Bridge4_6_3_1"; }
			}
			
			public static String Bridge4_6_3_2
			{
				get { return "Bridge4_6_3_2"; }
			}
			
			/// <summary>
			/// The Bridge keys under segment 5 declare 5_1, 5_2, 5_3, 5_4 and 5_6. The 5_1_2 and
			/// 5_1_3 groups each run to a fourth entry.
			/// </summary>
			public static String Bridge5_1_1_1
			{
				get { return "Bridge5_1_1_1"; }
			}
			
			public static String Bridge5_1_1_2
			{
				get { return "Bridge5_1_1_2"; }
			}
			
			public static String Bridge5_1_1_3
			{
				get { return "Bridge5_1_1_3"; }
			}
			
			public static String Bridge5_1_2_1
			{
				get { return "Bridge5_1_2_1"; }
			}
			
			public static String Bridge5_1_2_2
			{
				get { return "Bridge5_1_2_2"; }
			}
			
			public static String Bridge5_1_2_3
			{
				get { return "Bridge5_1_2_3"; }
			}
			
			public static String Bridge5_1_2_4
			{
				get { return "Bridge5_1_2_4"; }
			}
			
			public static String Bridge5_1_3_1
			{
				get { return "Bridge5_1_3_1"; }
			}
			
			public static String Bridge5_1_3_2
			{
				get { return "Bridge5_1_3_2"; }
			}
			
			public static String Bridge5_1_3_3
			{
				get { return "Bridge5_1_3_3"; }
			}
			
			public static String Bridge5_1_3_4
			{
				get { return "Bridge5_1_3_4"; }
			}
			
			public static String Bridge5_2_1_1
			{
				get { return "Bridge5_2_1_1"; }
			}
			
			public static String Bridge5_2_1_2
			{
				get { return "Bridge5_2_1_2"; }
			}
			
			public static String Bridge5_2_2_1
			{
				get { return "Bridge5_2_2_1"; }
			}
			
			public static String Bridge5_2_2_2
			{
				get { return "Bridge5_2_2_2"; }
			}
			
			public static String Bridge5_2_3_1
			{
				get { return "Bridge5_2_3_1"; }
			}
			
			public static String Bridge5_2_3_2
			{
				get { return "Bridge5_2_3_2"; }
			}
			
			public static String Bridge5_2_3_3
			{
				get { return "Bridge5_2_3_3"; }
			}
			
			public static String Bridge5_3_1_1
			{
				get { return "Bridge5_3_1_1"; }
			}
			
			public static String Bridge5_3_1_2
			{
				get { return "Bridge5_3_1_2"; }
			}
			
			public static String Bridge5_3_1_3
			{
				get { return "Bridge5_3_1_3"; }
			}
			
			public static String Bridge5_3_2_1
			{
				get { return "Bridge5_3_2_1"; }
			}
			
			public static String Bridge5_3_2_2
			{
				get { return "Bridge5_3_2_2"; }
			}
			
			public static String Bridge5_3_3_1
			{
				get { return "Bridge5_3_3_1"; }
			}
			
			public static String Bridge5_3_3_2
			{
				get { return "Bridge5_3_3_2"; }
			}
			
			public static String Bridge5_3_3_3
			{
				get { return "Bridge5_3_3_3"; }
			}
			
			public static String Bridge5_4_1_1
			{
				get { return "Bridge5_4_1_1"; }
			}
			
			public static String Bridge5_4_1_2
			{
				get { return "Bridge5_4_1_2"; }
			}
			
			public static String Bridge5_4_2_1
			{
				get { return "Bridge5_4_2_1"; }
			}
			
			public static String Bridge5_4_2_2
			{
				get { return "Bridge5_4_2_2"; }
			}
			
			public static String Bridge5_4_2_3
			{
				get { return "Bridge5_4_2_3"; }
			}
			
			public static String Bridge5_4_3_1
			{
				get { return "Bridge5_4_3_1"; }
			}
			
			public static String Bridge5_4_3_2
			{
				get { return "Bridge5_4_3_2"; }
			}
			
			public static String Bridge5_6_1_1
			{
				get { return "Bridge5_6_1_1"; }
			}
			
			public static String Bridge5_6_1_2
			{
				get { return "Bridge5_6_1_2"; }
			}
			
			public static String Bridge5_6_1_3
			{
				get { return "Bridge5_6_1_3"; }
			}
			
			public static String Bridge5_6_2_1
			{
				get { return "Bridge5_6_2_1"; }
			}
			
			public static String Bridge5_6_2_2
			{
				get { return "Bridge5_6_2_2"; }
			}
			
			public static String Bridge5_6_3_1
			{
				get { return "Bridge5_6_3_1"; }
			}
			
			public static String Bridge5_6_3_2
			{
				get { return "Bridge5_6_3_2"; }
			}
			
			public static String Bridge5_6_3_3
			{
				get { return "Bridge5_6_3_3"; }
			}
			
			/// <summary>
			/// The Bridge keys under segment 6 declare 6_1, 6_2, 6_4, 6_5, 6_6 and 6_7. The 6_2_2
			/// group runs to a fourth entry, Bridge6_2_2_4.
			/// </summary>
			public static String Bridge6_1_1_1
			{
				get { return "Bridge6_1_1_1"; }
			}
			
			public static String Bridge6_1_1_2
			{
				get { return "Bridge6_1_1_2"; }
			}
			
			public static String Bridge6_1_2_1
			{
				get { return "Bridge6_1_2_1"; }
			}
			
			public static String Bridge6_1_2_2
			{
				get { return "Bridge6_1_2_2"; }
			}
			
			public static String Bridge6_1_3_1
			{
				get { return "Bridge6_1_3_1"; }
			}
			
			public static String Bridge6_1_3_2
			{
				get { return "Bridge6_1_3_2"; }
			}
			
			public static String Bridge6_2_1_1
			{
				get { return "Bridge6_2_1_1"; }
			}
			
			public static String Bridge6_2_1_2
			{
				get { return "Bridge6_2_1_2"; }
			}
			
			public static String Bridge6_2_2_1
			{
				get { return "Bridge6_2_2_1"; }
			}
			
			public static String Bridge6_2_2_2
			{
				get { return "Bridge6_2_2_2"; }
			}
			
			public static String Bridge6_2_2_3
			{
				get { return "Bridge6_2_2_3"; }
			}
			
			public static String Bridge6_2_2_4
			{
				get { return "Bridge6_2_2_4"; }
			}
			
			public static String Bridge6_2_3_1
			{
				get { return "Bridge6_2_3_1"; }
			}
			
			public static String Bridge6_2_3_2
			{
				get { return "Bridge6_2_3_2"; }
			}
			
			/// <summary>
			/// Declaration order has no effect on what any getter returns. This 6_6 key sits
			/// between the 6_2 and 6_4 groups without any change in behaviour, and it is still
			/// reached only by its name.
			/// </summary>
			public static String Bridge6_6_1_1
			{
				get { return "Bridge6_6_1_1"; }
			}
			
			public static String Bridge6_4_1_1
			{
				get { return "Bridge6_4_1_1"; }
			}
			
			public static String Bridge6_4_1_2
			{
				get { return "Bridge6_4_1_2"; }
			}
			
			public static String Bridge6_4_2_1
			{
				get { return "Bridge6_4_2_1"; }
			}
			
			public static String Bridge6_4_2_2
			{
				get { return "Bridge6_4_2_2"; }
			}
			
			public static String Bridge6_4_3_1
			{
				get { return "Bridge6_4_3_1"; }
			}
			
			public static String Bridge6_4_3_2
			{
				get { return "Bridge6_4_3_2"; }
			}
			
			public static String Bridge6_4_3_3
			{
				get { return "Bridge6_4_3_3"; }
			}
			
			public static String Bridge6_5_1_1
			{
				get { return "Bridge6_5_1_1"; }
			}
			
			public static String Bridge6_5_1_2
			{
				get { return "Bridge6_5_1_2"; }
			}
			
			public static String Bridge6_5_2_1
			{
				get { return "Bridge6_5_2_1"; }
			}
			
			public static String Bridge6_5_2_2
			{
				get { return "Bridge6_5_2_2"; }
			}
			
			public static String Bridge6_5_3_1
			{
				get { return "Bridge6_5_3_1"; }
			}
			
			public static String Bridge6_5_3_2
			{
				get { return "Bridge6_5_3_2"; }
			}
			
			public static String Bridge6_5_3_3
			{
				get { return "Bridge6_5_3_3"; }
			}
			
			/// <summary>
			/// This key continues the 6_6_1 group that begins with Bridge6_6_1_1, which is declared
			/// earlier in the class.
			/// </summary>
			public static String Bridge6_6_1_2
			{
				get { return "Bridge6_6_1_2"; }
			}
			
			public static String Bridge6_6_2_1
			{
				get { return "Bridge6_6_2_1"; }
			}
			
			public static String Bridge6_6_2_2
			{
				get { return "Bridge6_6_2_2"; }
			}
			
			public static String Bridge6_6_3_1
			{
				get { return "Bridge6_6_3_1"; }
			}
			
			public static String Bridge6_6_3_2
			{
				get { return "Bridge6_6_3_2"; }
			}
			
			public static String Bridge6_6_3_3
			{
				get { return "Bridge6_6_3_3"; }
			}
			
			public static String Bridge6_7_1_1
			{
				get { return "Bridge6_7_1_1"; }
			}
			
			public static String Bridge6_7_1_2
			{
				get { return "Bridge6_7_1_2"; }
			}
			
			public static String Bridge6_7_1_3
			{
				get { return "Bridge6_7_1_3"; }
			}
			
			/// <summary>
			/// Four is the highest final segment among the Bridge keys. It is reached here and in
			/// the 5_1_2, 5_1_3 and 6_2_2 groups.
			/// </summary>
			public static String Bridge6_7_1_4
			{
				get { return "Bridge6_7_1_4"; }
			}
			
			public static String Bridge6_7_2_1
			{
				get { return "Bridge6_7_2_1"; }
			}
			
			public static String Bridge6_7_2_2
			{
				get { return "Bridge6_7_2_2"; }
			}
			
			public static String Bridge6_7_3_1
			{
				get { return "Bridge6_7_3_1"; }
			}
			
			public static String Bridge6_7_3_2
			{
				get { return "Bridge6_7_3_2"; }
			}
			
			public static String Bridge6_7_3_3
			{
				// Bridge6_7_3_3 is the last Bridge key. Its getter behaves like every other getter
				// here and returns its own name unchanged.
				get { return "Bridge6_7_3_3"; }
			}
		}
		
		public static partial class MainQuestCustom
		{
			/// <summary>
			/// This key alone uses capital letters with an underscore between words and has no
			/// numeric segments. Its getter still follows the file's rule and returns its own name,
			/// the 13-character text BROKEN_STRING.
			/// </summary>
			public static String BROKEN_STRING
			{
				get { return "BROKEN_STRING"; }
			}
			
			/// <summary>
			/// Quest keys use four numeric segments, like the Bridge keys. The different prefix
			/// keeps the text distinct even when the digits match, so Quest1_3_1_1 and
			/// Bridge1_3_1_1 are different strings.
			/// </summary>
			public static String Quest1_1_1_1
			{
				get { return "Quest1_1_1_1"; }
			}
			
			public static String Quest1_2_1_1
			{
				get { return "Quest1_2_1_1"; }
			}
			
			public static String Quest1_2_1_2
			{
				get { return "Quest1_2_1_2"; }
			}
			
			public static String Quest1_2_1_3
			{
				get { return "Quest1_2_1_3"; }
			}
			
			public static String Quest1_2_2_1
			{
				get { return "Quest1_2_2_1"; }
			}
			
			public static String Quest1_2_2_2
			{
				get { return "Quest1_2_2_2"; }
			}
			
			public static String Quest1_2_3_1
			{
				get { return "Quest1_2_3_1"; }
			}
			
			public static String Quest1_2_3_2
			{
				get { return "Quest1_2_3_2"; }
			}
			
			public static String Quest1_2_3_3
			{
				get { return "Quest1_2_3_3"; }
			}
			
			public static String Quest1_2_4_1
			{
				get { return "Quest1_2_4_1"; }
			}
			
			/// <summary>
			/// Groups with fourth and fifth third-level segments hold a single entry each, here and
			/// also at 1_3_4, 1_3_5, 1_4_4 and 1_4_5. The groups with third-level segments 1 to 3
			/// hold two or three entries.
			/// </summary>
			public static String Quest1_2_5_1
			{
				get { return "Quest1_2_5_1"; }
			}
			
			public static String Quest1_3_1_1
			{
				get { return "Quest1_3_1_1"; }
			}
			
			public static String Quest1_3_1_2
			{
				get { return "Quest1_3_1_2"; }
			}
			
			public static String Quest1_3_1_3
			{
				get { return "Quest1_3_1_3"; }
			}
			
			public static String Quest1_3_2_1
			{
				get { return "Quest1_3_2_1"; }
			}
			
			public static String Quest1_3_2_2
			{
				get { return "Quest1_3_2_2"; }
			}
			
			public static String Quest1_3_2_3
			{
				get { return "Quest1_3_2_3"; }
			}
			
			public static String Quest1_3_3_1
			{
				get { return "Quest1_3_3_1"; }
			}
			
			public static String Quest1_3_3_2
			{
				get { return "Quest1_3_3_2"; }
			}
			
			public static String Quest1_3_3_3
			{
				get { return "Quest1_3_3_3"; }
			}
			
			public static String Quest1_3_4_1
			{
				get { return "Quest1_3_4_1"; }
			}
			
			public static String Quest1_3_5_1
			{
				get { return "Quest1_3_5_1"; }
			}
			
			/// <summary>
			/// The 1_4 group starts with two entries at 1_4_1, then has three each at 1_4_2 and
			/// 1_4_3.
			/// </summary>
			public static String Quest1_4_1_1
			{
				get { return "Quest1_4_1_1"; }
			}
			
			public static String Quest1_4_1_2
			{
				get { return "Quest1_4_1_2"; }
			}
			
			public static String Quest1_4_2_1
			{
				get { return "Quest1_4_2_1"; }
			}
			
			public static String Quest1_4_2_2
			{
				get { return "Quest1_4_2_2"; }
			}
			
			public static String Quest1_4_2_3
			{
				get { return "Quest1_4_2_3"; }
			}
			
			public static String Quest1_4_3_1
			{
				get { return "Quest1_4_3_1"; }
			}
			
			public static String Quest1_4_3_2
			{
				get { return "Quest1_4_3_2"; }
			}
			
			public static String Quest1_4_3_3
			{
				get { return "Quest1_4_3_3"; }
			}
			
			public static String Quest1_4_4_1
			{
				get { return "Quest1_4_4_1"; }
			}
			
			public static String Quest1_4_5_1
			{
				get { return "Quest1_4_5_1"; }
			}
			
			public static String Quest1_5_1_1
			{
				get { return "Quest1_5_1_1"; }
			}
			
			public static String Quest1_5_1_2
			{
				get { return "Quest1_5_1_2"; }
			}
			
			public static String Quest1_5_1_3
			{
				get { return "Quest1_5_1_3"; }
			}
			
			public static String Quest1_5_2_1
			{
				get { return "Quest1_5_2_1"; }
			}
			
			public static String Quest1_5_2_2
			{
				get { return "Quest1_5_2_2"; }
			}
			
			/// <summary>
			/// Quest1_5_3_1 is the last Quest key. Within 1_5 the groups hold three, two and one
			/// entries in turn.
			/// </summary>
			public static String Quest1_5_3_1
			{
				get { return "Quest1_5_3_1"; }
			}
		}
	}
}
