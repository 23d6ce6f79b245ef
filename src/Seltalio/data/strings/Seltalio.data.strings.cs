/*
 * Exposes lookup keys as static read-only string properties, grouped into two nested static
 * classes of Strings. Each getter passes a string literal that spells its own property name to Get
 * and returns Get's result unchanged. Callers can then write Strings.MainQuestCustom.Quest1_2_1_1
 * in place of a raw key. Nothing is stored here and no call order is required: every property read
 * is a fresh, independent call to Get.
 */
namespace Seltalio.data.strings
{
	public static partial class Strings
	{
	    public static partial class MainQuestBridge
	    {
	        /// <summary>
	        /// The getter runs on every read; no value is cached in this class. Reading
	        /// Bridge5_4_2_1 twice calls Get twice with the same key. Whether the two results match
	        /// depends only on Get. There is no setter, so an assignment to any property here fails
	        /// to compile.
	        /// </summary>
	        public static string Bridge5_4_2_1
	        {
	            // The string literal, not the property name, is what reaches Get. The compiler
	            // does not tie the two together, so a rename that changes only the identifier
	            // still sends the old key. The reverse also holds: a changed literal sends a new
	            // key under an unchanged name.
	            get { return Get("Bridge5_4_2_1"); }
	        }
	        public static string Bridge5_4_2_2
	        {
	            get { return Get("Bridge5_4_2_2"); }
	        }
	        public static string Bridge5_4_2_3
	        {
	            get { return Get("Bridge5_4_2_3"); }
	        }
	        public static string Bridge5_4_3_1
	        {
	            get { return Get("Bridge5_4_3_1"); }
	        }
	        public static string Bridge5_4_3_2
	        {
	            get { return Get("Bridge5_4_3_2"); }
	        }
	        /// <summary>
	        /// Each key is copied exactly from the property name, with the prefix and every numeric
	        /// segment and underscore kept. For example, Bridge5_6_1_1 sends "Bridge5_6_1_1", not
	        /// "Bridge5_6_1" or "5_6_1_1". A new entry must repeat its name character for character
	        /// inside the quotes.
	        /// </summary>
	        public static string Bridge5_6_1_1
	        {
	            get { return Get("Bridge5_6_1_1"); }
	        }
	        public static string Bridge5_6_1_2
	        {
	            get { return Get("Bridge5_6_1_2"); }
	        }
	        public static string Bridge5_6_1_3
	        {
	            get { return Get("Bridge5_6_1_3"); }
	        }
	        public static string Bridge5_6_2_1
	        {
	            get { return Get("Bridge5_6_2_1"); }
	        }
	        public static string Bridge5_6_2_2
	        {
	            get { return Get("Bridge5_6_2_2"); }
	        }
	        public static string Bridge5_6_3_1
	        {
	            get { return Get("Bridge5_6_3_1"); }
	        }
	        public static string Bridge5_6_3_2
	        {
	            get { return Get("Bridge5_6_3_2"); }
	        }
	        public static string Bridge5_6_3_3
	        {
	            get { return Get("Bridge5_6_3_3"); }
	        }
	        /// <summary>
	        /// Entries with the Bridge6 prefix start here in the same nested class as the Bridge5
	        /// entries. Nothing in this code groups or validates the numeric segments, so they are
	        /// only part of the key text passed to Get.
	        /// </summary>
	        public static string Bridge6_1_1_1
	        {
	            get { return Get("Bridge6_1_1_1"); }
	        }
	        public static string Bridge6_1_1_2
	        {
	            get { return Get("Bridge6_1_1_2"); }
	        }
	        public static string Bridge6_1_2_1
	        {
	            get { return Get("Bridge6_1_2_1"); }
	        }
	        public static string Bridge6_1_2_2
	        {
	            get { return Get("Bridge6_1_2_2"); }
	        }
	        public static string Bridge6_1_3_1
	        {
	            get { return Get("Bridge6_1_3_1"); }
	        }
	        public static string Bridge6_1_3_2
	        {
	            get { return Get("Bridge6_1_3_2"); }
	        }
	        public static string Bridge6_2_1_1
	        {
	            get { return Get("Bridge6_2_1_1"); }
	        }
	        public static string Bridge6_2_1_2
	        {
	            get { return Get("Bridge6_2_1_2"); }
	        }
	        public static string Bridge6_2_2_1
	        {
	            get { return Get("Bridge6_2_2_1"); }
	        }
	        public static string Bridge6_2_2_2
	        {
	            get { return Get("Bridge6_2_2_2"); }
	        }
	        public static string Bridge6_2_2_3
	        {
	            get { return Get("Bridge6_2_2_3"); }
	        }
	        public static string Bridge6_2_2_4
	        {
	            get { return Get("Bridge6_2_2_4"); }
	        }
	        public static string Bridge6_2_3_1
	        {
	            get { return Get("Bridge6_2_3_1"); }
	        }
	        public static string Bridge6_2_3_2
	        {
	            get { return Get("Bridge6_2_3_2"); }
	        }
	        /// <summary>
	        /// This entry sits between the 6_2 and 6_4 groups, while the rest of its 6_6 group
	        /// comes later. Declaration order inside a class has no effect on member lookup, and
	        /// each property works on its own, so moving it changes no behaviour.
	        /// </summary>
	        public static string Bridge6_6_1_1
	        {
	            get { return Get("Bridge6_6_1_1"); }
	        }
	        public static string Bridge6_4_1_1
	        {
	            get { return Get("Bridge6_4_1_1"); }
	        }
	        public static string Bridge6_4_1_2
	        {
	            get { return Get("Bridge6_4_1_2"); }
	        }
	        public static string Bridge6_4_2_1
	        {
	            get { return Get("Bridge6_4_2_1"); }
	        }
	        public static string Bridge6_4_2_2
	        {
	            get { return Get("Bridge6_4_2_2"); }
	        }
	        public static string Bridge6_4_3_1
	        {
	            get { return Get("Bridge6_4_3_1"); }
	        }
	        public static string Bridge6_4_3_2
	        {
	            get { return Get("Bridge6_4_3_2"); }
	        }
	        public static string Bridge6_4_3_3
	        {
	            get { return Get("Bridge6_4_3_3"); }
	        }
	        public static string Bridge6_5_1_1
	        {
	            get { return Get("Bridge6_5_1_1"); }
	        }
	        public static string Bridge6_5_1_2
	        {
	            get { return Get("Bridge6_5_1_2"); }
	        }
	        public static string Bridge6_5_2_1
	        {
	            get { return Get("Bridge6_5_2_1"); }
	        }
	        public static string Bridge6_5_2_2
	        {
	            get { return Get("Bridge6_5_2_2"); }
	        }
	        public static string Bridge6_5_3_1
	        {
	            get { return Get("Bridge6_5_3_1"); }
	        }
	        public static string Bridge6_5_3_2
	        {
	            get { return Get("Bridge6_5_3_2"); }
	        }
	        public static string Bridge6_5_3_3
	        {
	            get { return Get("Bridge6_5_3_3"); }
	        }
	        /// <summary>
	        /// Resumes the 6_6 group. Its first member was declared earlier, and both spots resolve
	        /// the same way because each getter is self-contained.
	        /// </summary>
	        public static string Bridge6_6_1_2
	        {
	            get { return Get("Bridge6_6_1_2"); }
	        }
	        public static string Bridge6_6_2_1
	        {
	            get { return Get("Bridge6_6_2_1"); }
	        }
	        public static string Bridge6_6_2_2
	        {
	            get { return Get("Bridge6_6_2_2"); }
	        }
	        public static string Bridge6_6_3_1
	        {
	            get { return Get("Bridge6_6_3_1"); }
	        }
	        public static string Bridge6_6_3_2
	        {
	            get { return Get("Bridge6_6_3_2"); }
	        }
	        public static string Bridge6_6_3_3
	        {
	            get { return Get("Bridge6_6_3_3"); }
	        }
	        /// <summary>
	        /// This subgroup runs to a fourth trailing number. The code sets no upper bound on any
	        /// segment, so any count of entries per subgroup compiles as long as each property name
	        /// is unique within the class.
	        /// </summary>
	        public static string Bridge6_7_1_1
	        {
	            get { return Get("Bridge6_7_1_1"); }
	        }
	        public static string Bridge6_7_1_2
	        {
	            get { return Get("Bridge6_7_1_2"); }
	        }
	        public static string Bridge6_7_1_3
	        {
	            get { return Get("Bridge6_7_1_3"); }
	        }
	        public static string Bridge6_7_1_4
	        {
	            get { return Get("Bridge6_7_1_4"); }
	        }
	        public static string Bridge6_7_2_1
	        {
	            get { return Get("Bridge6_7_2_1"); }
	        }
	        public static string Bridge6_7_2_2
	        {
	            get { return Get("Bridge6_7_2_2"); }
	        }
	        public static string Bridge6_7_3_1
	        {
	            get { return Get("Bridge6_7_3_1"); }
	        }
	        public static string Bridge6_7_3_2
	        {
	            get { return Get("Bridge6_7_3_2"); }
	        }
	        public static string Bridge6_7_3_3
	        {
	            // Last entry of MainQuestBridge. A new Bridge key is added as another property of
	            // this same shape; no list or registration elsewhere in this code has to change
	            // with it.
	            get { return Get("Bridge6_7_3_3"); }
	        }
	    }
	    public static partial class MainQuestCustom
		{
			/// <summary>
			/// Unlike its neighbours, this key is all upper case with underscores, and it is passed
			/// to Get exactly as written. Any case sensitivity in matching it is decided by Get,
			/// not by this property.
			/// </summary>
			public static string BROKEN_STRING
			{
				get { return Get("BROKEN_STRING"); }
			}

			/// <summary>
			/// Keys in MainQuestCustom start with Quest, and those in MainQuestBridge start with
			/// Bridge. Because of this, a key from one nested class cannot equal a key from the
			/// other. Within one class, the compiler rejects a repeated property name but not a
			/// repeated literal. A miscopied literal would let two properties send the same key
			/// without any error.
			/// </summary>
			public static string Quest1_1_1_1
			{
				// Get is called with no class qualifier and no instance. It is resolved by name
				// lookup from this nested static class outward, so every getter here shares that
				// one Get.
				get { return Get("Quest1_1_1_1"); }
			}

			public static string Quest1_2_1_1
			{
				get { return Get("Quest1_2_1_1"); }
			}

			public static string Quest1_2_1_2
			{
				get { return Get("Quest1_2_1_2"); }
			}

			public static string Quest1_2_1_3
			{
				get { return Get("Quest1_2_1_3"); }
			}

			public static string Quest1_2_2_1
			{
				get { return Get("Quest1_2_2_1"); }
			}

			public static string Quest1_2_2_2
			{
				get { return Get("Quest1_2_2_2"); }
			}

			public static string Quest1_2_3_1
			{
				get { return Get("Quest1_2_3_1"); }
			}

			public static string Quest1_2_3_2
			{
				get { return Get("Quest1_2_3_2"); }
			}

			public static string Quest1_2_3_3
			{
				get { return Get("Quest1_2_3_3"); }
			}

			public static string Quest1_2_4_1
			{
				get { return Get("Quest1_2_4_1"); }
			}

			public static string Quest1_2_5_1
			{
				get { return Get("Quest1_2_5_1"); }
			}

			public static string Quest1_3_1_1
			{
				get { return Get("Quest1_3_1_1"); }
			}

			public static string Quest1_3_1_2
			{
				get { return Get("Quest1_3_1_2"); }
			}

			public static string Quest1_3_1_3
			{
				get { return Get("Quest1_3_1_3"); }
			}

			public static string Quest1_3_2_1
			{
				get { return Get("Quest1_3_2_1"); }
			}

			public static string Quest1_3_2_2
			{
				get { return Get("Quest1_3_2_2"); }
			}

			public static string Quest1_3_2_3
			{
				get { return Get("Quest1_3_2_3"); }
			}

			public static string Quest1_3_3_1
			{
				get { return Get("Quest1_3_3_1"); }
			}

			public static string Quest1_3_3_2
			{
				get { return Get("Quest1_3_3_2"); }
			}

			public static string Quest1_3_3_3
			{
				get { return Get("Quest1_3_3_3"); }
			}

			public static string Quest1_3_4_1
			{
				get { return Get("Quest1_3_4_1"); }
			}

			public static string Quest1_3_5_1
			{
				get { return Get("Quest1_3_5_1"); }
			}

			public static string Quest1_4_1_1
			{
				get { return Get("Quest1_4_1_1"); }
			}

			public static string Quest1_4_1_2
			{
				get { return Get("Quest1_4_1_2"); }
			}

			public static string Quest1_4_2_1
			{
				get { return Get("Quest1_4_2_1"); }
			}

			public static string Quest1_4_2_2
			{
				get { return Get("Quest1_4_2_2"); }
			}

			public static string Quest1_4_2_3
			{
				get { return Get("Quest1_4_2_3"); }
			}

			public static string Quest1_4_3_1
			{
				get { return Get("Quest1_4_3_1"); }
			}

			public static string Quest1_4_3_2
			{
				get { return Get("Quest1_4_3_2"); }
			}

			public static string Quest1_4_3_3
			{
				get { return Get("Quest1_4_3_3"); }
			}

			public static string Quest1_4_4_1
			{
				get { return Get("Quest1_4_4_1"); }
			}

			public static string Quest1_4_5_1
			{
				get { return Get("Quest1_4_5_1"); }
			}

			public static string Quest1_5_1_1
			{
				get { return Get("Quest1_5_1_1"); }
			}

			public static string Quest1_5_1_2
			{
				get { return Get("Quest1_5_1_2"); }
			}

			public static string Quest1_5_1_3
			{
				get { return Get("Quest1_5_1_3"); }
			}

			public static string Quest1_5_2_1
			{
				get { return Get("Quest1_5_2_1"); }
			}

			public static string Quest1_5_2_2
			{
				get { return Get("Quest1_5_2_2"); }
			}

			public static string Quest1_5_3_1
			{
				get { return Get("Quest1_5_3_1"); }
			}

			public static string Quest1_5_3_2
			{
				get { return Get("Quest1_5_3_2"); }
			}

			public static string Quest1_5_4_1
			{
				get { return Get("Quest1_5_4_1"); }
			}

			public static string Quest1_5_5_1
			{
				get { return Get("Quest1_5_5_1"); }
			}

			public static string Quest1_6_1_1
			{
				get { return Get("Quest1_6_1_1"); }
			}

			public static string Quest1_6_1_2
			{
				get { return Get("Quest1_6_1_2"); }
			}

			public static string Quest1_6_2_1
			{
				get { return Get("Quest1_6_2_1"); }
			}

			public static string Quest1_6_2_2
			{
				get { return Get("Quest1_6_2_2"); }
			}

			public static string Quest1_6_3_1
			{
				get { return Get("Quest1_6_3_1"); }
			}

			public static string Quest1_6_3_2
			{
				get { return Get("Quest1_6_3_2"); }
			}

			public static string Quest1_6_3_3
			{
				get { return Get("Quest1_6_3_3"); }
			}

			public static string Quest1_6_4_1
			{
				get { return Get("Quest1_6_4_1"); }
			}

			public static string Quest1_6_5_1
			{
				get { return Get("Quest1_6_5_1"); }
			}

			public static string Quest1_7_1_1
			{
				get { return Get("Quest1_7_1_1"); }
			}

			public static string Quest1_7_2_1
			{
				get { return Get("Quest1_7_2_1"); }
			}

			/// <summary>
			/// The Quest2 entries continue the same pattern in the same class. The prefix digit is
			/// only key text, and no code here reads or compares it.
			/// </summary>
			public static string Quest2_1_1_1
			{
				get { return Get("Quest2_1_1_1"); }
			}

			public static string Quest2_1_1_2
			{
				get { return Get("Quest2_1_1_2"); }
			}

			public static string Quest2_1_2_1
			{
				get { return Get("Quest2_1_2_1"); }
			}

			public static string Quest2_1_2_2
			{
				get { return Get("Quest2_1_2_2"); }
			}

			public static string Quest2_1_2_3
			{
				get { return Get("Quest2_1_2_3"); }
			}

			public static string Quest2_1_3_1
			{
				get { return Get("Quest2_1_3_1"); }
			}

			public static string Quest2_1_3_2
			{
				get { return Get("Quest2_1_3_2"); }
			}

			public static string Quest2_1_4_1
			{
				get { return Get("Quest2_1_4_1"); }
			}

			public static string Quest2_1_5_1
			{
				get { return Get("Quest2_1_5_1"); }
			}

			public static string Quest2_2_1_1
			{
				get { return Get("Quest2_2_1_1"); }
			}

			public static string Quest2_2_1_2
			{
				get { return Get("Quest2_2_1_2"); }
			}

			public static string Quest2_2_1_3
			{
				get { return Get("Quest2_2_1_3"); }
			}

			public static string Quest2_2_2_1
			{
				get { return Get("Quest2_2_2_1"); }
			}

			public static string Quest2_2_2_2
			{
				get { return Get("Quest2_2_2_2"); }
			}

			public static string Quest2_2_3_1
			{
				get { return Get("Quest2_2_3_1"); }
			}

			public static string Quest2_2_3_2
			{
				get { return Get("Quest2_2_3_2"); }
			}

			public static string Quest2_2_4_1
			{
				get { return Get("Quest2_2_4_1"); }
			}

			public static string Quest2_2_5_1
			{
				get { return Get("Quest2_2_5_1"); }
			}

			public static string Quest2_3_1_1
			{
				get { return Get("Quest2_3_1_1"); }
			}

			public static string Quest2_3_2_1
			{
				get { return Get("Quest2_3_2_1"); }
			}

			public static string Quest2_4_1_1
			{
				get { return Get("Quest2_4_1_1"); }
			}

			public static string Quest2_4_1_2
			{
				get { return Get("Quest2_4_1_2"); }
			}

			public static string Quest2_4_1_3
			{
				get { return Get("Quest2_4_1_3"); }
			}

			public static string Quest2_4_2_1
			{
				get { return Get("Quest2_4_2_1"); }
			}

			public static string Quest2_4_2_2
			{
				get { return Get("Quest2_4_2_2"); }
			}

			public static string Quest2_4_3_1
			{
				get { return Get("Quest2_4_3_1"); }
			}

			public static string Quest2_4_3_2
			{
				get { return Get("Quest2_4_3_2"); }
			}

			public static string Quest2_4_4_1
			{
				get { return Get("Quest2_4_4_1"); }
			}

			public static string Quest2_4_5_1
			{
				get { return Get("Quest2_4_5_1"); }
			}

			public static string Quest2_5_1_1
			{
				get { return Get("Quest2_5_1_1"); }
			}

			public static string Quest2_5_1_2
			{
				get { return Get("Quest2_5_1_2"); }
			}

			public static string Quest2_5_1_3
			{
				get { return Get("Quest2_5_1_3"); }
			}

			public static string Quest2_5_2_1
			{
				get { return Get("Quest2_5_2_1"); }
			}

			public static string Quest2_5_2_2
			{
				get { return Get("Quest2_5_2_2"); }
			}

			public static string Quest2_5_3_1
			{
				get { return Get("Quest2_5_3_1"); }
			}

			public static string Quest2_5_3_2
			{
				get { return Get("Quest2_5_3_2"); }
			}

			public static string Quest2_5_3_3
			{
				get { return Get("Quest2_5_3_3"); }
			}

			public static string Quest2_5_4_1
			{
				get { return Get("Quest2_5_4_1"); }
			}

			public static string Quest2_5_5_1
			{
				get { return Get("Quest2_5_5_1"); }
			}

			public static string Quest2_6_1_1
			{
				get { return Get("Quest2_6_1_1"); }
			}

			public static string Quest2_6_1_2
			{
				get { return Get("Quest2_6_1_2"); }
			}

			public static string Quest2_6_1_3
			{
				get { return Get("Quest2_6_1_3"); }
			}

			public static string Quest2_6_2_1
			{
				get { return Get("Quest2_6_2_1"); }
			}

			public static string Quest2_6_2_2
			{
				get { return Get("Quest2_6_2_2"); }
			}

			public static string Quest2_6_2_3
			{
				get { return Get("Quest2_6_2_3"); }
			}

			public static string Quest2_6_3_1
			{
				get { return Get("Quest2_6_3_1"); }
			}

			public static string Quest2_6_3_2
			{
				get { return Get("Quest2_6_3_2"); }
			}

			public static string Quest2_6_3_3
			{
				get { return Get("Quest2_6_3_3"); }
			}

			public static string Quest2_6_4_1
			{
				get { return Get("Quest2_6_4_1"); }
			}

			public static string Quest2_6_5_1
			{
				get { return Get("Quest2_6_5_1"); }
			}

			public static string Quest2_7_1_1
			{
				get { return Get("Quest2_7_1_1"); }
			}

			public static string Quest2_7_1_2
			{
				get { return Get("Quest2_7_1_2"); }
			}

			public static string Quest2_7_2_1
			{
				get { return Get("Quest2_7_2_1"); }
			}

			public static string Quest2_7_2_2
			{
				get { return Get("Quest2_7_2_2"); }
			}

			public static string Quest2_7_3_1
			{
				get { return Get("Quest2_7_3_1"); }
			}

			public static string Quest2_7_3_2
			{
				get { return Get("Quest2_7_3_2"); }
			}

			public static string Quest2_7_4_1
			{
				get { return Get("Quest2_7_4_1"); }
			}

			public static string Quest2_7_5_1
			{
				get { return Get("Quest2_7_5_1"); }
			}

			/// <summary>
			/// Quest3 entries begin. A getter here is an expression-free forwarding call, so any
			/// failure when reading one of these properties can only come from inside Get.
			/// </summary>
			public static string Quest3_1_1_1
			{
				get { return Get("Quest3_1_1_1"); }
			}

			public static string Quest3_1_1_2
			{
				get { return Get("Quest3_1_1_2"); }
			}

			public static string Quest3_1_2_1
			{
				get { return Get("Quest3_1_2_1"); }
			}

			public static string Quest3_1_2_2
			{
				get { return Get("Quest3_1_2_2"); }
			}

			public static string Quest3_1_2_3
			{
				get { return Get("Quest3_1_2_3"); }
			}

			public static string Quest3_1_3_1
			{
				get { return Get("Quest3_1_3_1"); }
			}

			public static string Quest3_1_3_2
			{
				get { return Get("Quest3_1_3_2"); }
			}

			public static string Quest3_1_3_3
			{
				get { return Get("Quest3_1_3_3"); }
			}

			public static string Quest3_1_4_1
			{
				get { return Get("Quest3_1_4_1"); }
			}

			public static string Quest3_1_5_1
			{
				get { return Get("Quest3_1_5_1"); }
			}

			public static string Quest3_2_1_1
			{
				get { return Get("Quest3_2_1_1"); }
			}

			public static string Quest3_2_2_1
			{
				get { return Get("Quest3_2_2_1"); }
			}

			public static string Quest3_3_1_1
			{
				get { return Get("Quest3_3_1_1"); }
			}

			public static string Quest3_3_1_2
			{
				get { return Get("Quest3_3_1_2"); }
			}

			public static string Quest3_3_1_3
			{
				get { return Get("Quest3_3_1_3"); }
			}

			public static string Quest3_3_2_1
			{
				get { return Get("Quest3_3_2_1"); }
			}

			public static string Quest3_3_2_2
			{
				get { return Get("Quest3_3_2_2"); }
			}

			public static string Quest3_3_2_3
			{
				get { return Get("Quest3_3_2_3"); }
			}

			public static string Quest3_3_3_1
			{
				get { return Get("Quest3_3_3_1"); }
			}

			public static string Quest3_3_3_2
			{
				get { return Get("Quest3_3_3_2"); }
			}

			public static string Quest3_3_4_1
			{
				get { return Get("Quest3_3_4_1"); }
			}

			public static string Quest3_3_5_1
			{
				get { return Get("Quest3_3_5_1"); }
			}

			public static string Quest3_4_1_1
			{
				get { return Get("Quest3_4_1_1"); }
			}

			public static string Quest3_4_1_2
			{
				get { return Get("Quest3_4_1_2"); }
			}

			public static string Quest3_4_2_1
			{
				get { return Get("Quest3_4_2_1"); }
			}

			public static string Quest3_4_2_2
			{
				get { return Get("Quest3_4_2_2"); }
			}

			public static string Quest3_4_3_1
			{
				get { return Get("Quest3_4_3_1"); }
			}

			public static string Quest3_4_3_2
			{
				get { return Get("Quest3_4_3_2"); }
			}

			public static string Quest3_4_4_1
			{
				get { return Get("Quest3_4_4_1"); }
			}

			public static string Quest3_4_5_1
			{
				get { return Get("Quest3_4_5_1"); }
			}

			public static string Quest3_5_1_1
			{
				get { return Get("Quest3_5_1_1"); }
			}

			public static string Quest3_5_1_2
			{
				get { return Get("Quest3_5_1_2"); }
			}

			public static string Quest3_5_1_3
			{
				get { return Get("Quest3_5_1_3"); }
			}

			public static string Quest3_5_2_1
			{
				get { return Get("Quest3_5_2_1"); }
			}

			public static string Quest3_5_2_2
			{
				get { return Get("Quest3_5_2_2"); }
			}

			public static string Quest3_5_2_3
			{
				get { return Get("Quest3_5_2_3"); }
			}

			public static string Quest3_5_3_1
			{
				get { return Get("Quest3_5_3_1"); }
			}

			public static string Quest3_5_3_2
			{
				get { return Get("Quest3_5_3_2"); }
			}

			public static string Quest3_5_3_3
			{
				get { return Get("Quest3_5_3_3"); }
			}

			public static string Quest3_5_4_1
			{
				get { return Get("Quest3_5_4_1"); }
			}

			public static string Quest3_5_5_1
			{
				get { return Get("Quest3_5_5_1"); }
			}

			public static string Quest3_6_1_1
			{
				get { return Get("Quest3_6_1_1"); }
			}

			public static string Quest3_6_1_2
			{
				get { return Get("Quest3_6_1_2"); }
			}

			public static string Quest3_6_1_3
			{
				get { return Get("Quest3_6_1_3"); }
			}

			public static string Quest3_6_2_1
			{
				get { return Get("Quest3_6_2_1"); }
			}

			public static string Quest3_6_2_2
			{
				get { return Get("Quest3_6_2_2"); }
			}

			public static string Quest3_6_2_3
			{
				get { return Get("Quest3_6_2_3"); }
			}

			public static string Quest3_6_3_1
			{
				get { return Get("Quest3_6_3_1"); }
			}

			public static string Quest3_6_3_2
			{
				get { return Get("Quest3_6_3_2"); }
			}

			public static string Quest3_6_4_1
			{
				get { return Get("Quest3_6_4_1"); }
			}

			public static string Quest3_6_5_1
			{
				get { return Get("Quest3_6_5_1"); }
			}

			public static string Quest3_7_1_1
			{
				get { return Get("Quest3_7_1_1"); }
			}

			public static string Quest3_7_2_1
			{
				get { return Get("Quest3_7_2_1"); }
			}

			/// <summary>
			/// Quest4 entries begin. Subgroups vary in size, for example 4_2_2 runs to a fourth
			/// trailing number while 4_1_4 has one. That is allowed because each property is
			/// declared on its own.
			/// </summary>
			public static string Quest4_1_1_1
			{
				get { return Get("Quest4_1_1_1"); }
			}

			public static string Quest4_1_1_2
			{
				get { return Get("Quest4_1_1_2"); }
			}

			public static string Quest4_1_2_1
			{
				get { return Get("Quest4_1_2_1"); }
			}

			public static string Quest4_1_2_2
			{
				get { return Get("Quest4_1_2_2"); }
			}

			public static string Quest4_1_3_1
			{
				get { return Get("Quest4_1_3_1"); }
			}

			public static string Quest4_1_3_2
			{
				get { return Get("Quest4_1_3_2"); }
			}

			public static string Quest4_1_3_3
			{
				get { return Get("Quest4_1_3_3"); }
			}

			public static string Quest4_1_4_1
			{
				get { return Get("Quest4_1_4_1"); }
			}

			public static string Quest4_1_5_1
			{
				get { return Get("Quest4_1_5_1"); }
			}

			public static string Quest4_2_1_1
			{
				get { return Get("Quest4_2_1_1"); }
			}

			public static string Quest4_2_1_2
			{
				get { return Get("Quest4_2_1_2"); }
			}

			public static string Quest4_2_2_1
			{
				get { return Get("Quest4_2_2_1"); }
			}

			public static string Quest4_2_2_2
			{
				get { return Get("Quest4_2_2_2"); }
			}

			public static string Quest4_2_2_3
			{
				get { return Get("Quest4_2_2_3"); }
			}

			/// <summary>
			/// This is one of the few keys in this class whose last segment reaches 4. It is passed
			/// as "Quest4_2_2_4" exactly, in the same way as the others.
			/// </summary>
			public static string Quest4_2_2_4
			{
				get { return Get("Quest4_2_2_4"); }
			}

			public static string Quest4_2_3_1
			{
				get { return Get("Quest4_2_3_1"); }
			}

			public static string Quest4_2_3_2
			{
				get { return Get("Quest4_2_3_2"); }
			}

			public static string Quest4_2_3_3
			{
				get { return Get("Quest4_2_3_3"); }
			}

			public static string Quest4_2_4_1
			{
				get { return Get("Quest4_2_4_1"); }
			}

			public static string Quest4_2_5_1
			{
				get { return Get("Quest4_2_5_1"); }
			}

			public static string Quest4_3_1_1
			{
				get { return Get("Quest4_3_1_1"); }
			}

			public static string Quest4_3_1_2
			{
				get { return Get("Quest4_3_1_2"); }
			}

			public static string Quest4_3_1_3
			{
				get { return Get("Quest4_3_1_3"); }
			}

			public static string Quest4_3_2_1
			{
				get { return Get("Quest4_3_2_1"); }
			}

			public static string Quest4_3_2_2
			{
				get { return Get("Quest4_3_2_2"); }
			}

			public static string Quest4_3_2_3
			{
				get { return Get("Quest4_3_2_3"); }
			}

			public static string Quest4_3_3_1
			{
				get { return Get("Quest4_3_3_1"); }
			}

			public static string Quest4_3_3_2
			{
				get { return Get("Quest4_3_3_2"); }
			}

			public static string Quest4_3_4_1
			{
				get { return Get("Quest4_3_4_1"); }
			}

			public static string Quest4_3_5_1
			{
				get { return Get("Quest4_3_5_1"); }
			}

			public static string Quest4_4_1_1
			{
				get { return Get("Quest4_4_1_1"); }
			}

			public static string Quest4_4_1_2
			{
				get { return Get("Quest4_4_1_2"); }
			}

			public static string Quest4_5_1_1
			{
				get { return Get("Quest4_5_1_1"); }
			}

			public static string Quest4_5_1_2
			{
				get { return Get("Quest4_5_1_2"); }
			}

			public static string Quest4_5_1_3
			{
				get { return Get("Quest4_5_1_3"); }
			}

			public static string Quest4_5_2_1
			{
				get { return Get("Quest4_5_2_1"); }
			}

			public static string Quest4_5_2_2
			{
				get { return Get("Quest4_5_2_2"); }
			}

			public static string Quest4_5_3_1
			{
				get { return Get("Quest4_5_3_1"); }
			}

			public static string Quest4_5_3_2
			{
				get { return Get("Quest4_5_3_2"); }
			}

			public static string Quest4_5_4_1
			{
				get { return Get("Quest4_5_4_1"); }
			}

			public static string Quest4_5_5_1
			{
				get { return Get("Quest4_5_5_1"); }
			}

			public static string Quest4_6_1_1
			{
				get { return Get("Quest4_6_1_1"); }
			}

			public static string Quest4_6_1_2
			{
				get { return Get("Quest4_6_1_2"); }
			}

			public static string Quest4_6_2_1
			{
				get { return Get("Quest4_6_2_1"); }
			}

			public static string Quest4_6_2_2
			{
				get { return Get("Quest4_6_2_2"); }
			}

			public static string Quest4_6_2_3
			{
				// Last property of MainQuestCustom. It closes both nested classes, which together
				// hold every key this code exposes.
				get { return Get("Quest4_6_2_3"); }
			}
		}
	}
}
