/*
 * Groups boss and demon name strings in the static nested class Strings.UniqueDemons, each
 * property forwarding its own name as the key to Get. Unlike Strings.UI, this nested class is not
 * partial, so all of its members are declared here.
 */
using System;

namespace Seltalio.data.strings
{
    public static partial class Strings
    {
        public static class UniqueDemons
        {
            /// <summary>
            /// UniqueDemonName is a single key read the same way as the rest; it does no formatting
            /// of its own.
            /// </summary>
            public static String UniqueDemonName { get { return Get("UniqueDemonName"); } }
            /// <summary>
            /// The BossN_M numbers are not contiguous (for example there is no Boss1_1 or Boss2_3),
            /// so code that composes a key from two numbers must not assume every pair has a
            /// property.
            /// </summary>
            public static String Boss1_2 { get { return Get("Boss1_2"); } }
            public static String Boss1_3 { get { return Get("Boss1_3"); } }
            public static String Boss1_4 { get { return Get("Boss1_4"); } }
            public static String Boss1_5 { get { return Get("Boss1_5"); } }
            public static String Boss1_6 { get { return Get("Boss1_6"); } }
            public static String Boss2_1 { get { return Get("Boss2_1"); } }
            public static String Boss2_2 { get { return Get("Boss2_2"); } }
            public static String Boss2_4 { get { return Get("Boss2_4"); } }
            public static String Boss2_5 { get { return Get("Boss2_5"); } }
            public static String Boss2_6 { get { return Get("Boss2_6"); } }
            public static String Boss2_7 { get { return Get("Boss2_7"); } }
            public static String Boss3_1 { get { return Get("Boss3_1"); } }
            public static String Boss3_3 { get { return Get("Boss3_3"); } }
            public static String Boss3_4 { get { return Get("Boss3_4"); } }
            public static String Boss3_5 { get { return Get("Boss3_5"); } }
            public static String Boss3_6 { get { return Get("Boss3_6"); } }
            public static String Boss3_7 { get { return Get("Boss3_7"); } }
            public static String Boss4_1 { get { return Get("Boss4_1"); } }
            public static String Boss4_2 { get { return Get("Boss4_2"); } }
            public static String Boss4_5 { get { return Get("Boss4_5"); } }
            public static String Boss4_6 { get { return Get("Boss4_6"); } }
            public static String Boss4_7 { get { return Get("Boss4_7"); } }
            public static String Boss5_2 { get { return Get("Boss5_2"); } }
            public static String Boss5_4 { get { return Get("Boss5_4"); } }
            public static String Boss5_7 { get { return Get("Boss5_7"); } }
            public static String Boss6_1 { get { return Get("Boss6_1"); } }
            /// <summary>
            /// The Demon keys carry four numeric parts; like the Boss keys, they are fixed
            /// properties, not a pattern that Get fills in.
            /// </summary>
            public static String Demon1_6_2_2 { get { return Get("Demon1_6_2_2"); } }
            public static String Demon3_4_3_2 { get { return Get("Demon3_4_3_2"); } }
            public static String Demon5_4_2_2 { get { return Get("Demon5_4_2_2"); } }
            public static String Demon5_4_2_4 { get { return Get("Demon5_4_2_4"); } }
            /// <summary>
            /// Generic1 to Generic3 are three separate properties; choosing one by index is left to
            /// the caller.
            /// </summary>
            public static String Generic1 { get { return Get("Generic1"); } }
            public static String Generic2 { get { return Get("Generic2"); } }
            public static String Generic3 { get { return Get("Generic3"); } }
        }
    }
}
