/*
 * Exposes localized quest text as read-only static properties, each of which forwards a fixed key
 * to Get and returns whatever Get gives back. The properties sit in two nested static partial
 * classes, MainQuest and MainQuestBridge, inside the partial Strings class, so callers write paths
 * such as Strings.MainQuest.Title3_1_1. No property stores a value or shares state with another,
 * so they can be read in any order and any number of times. Get is called on every read, so this
 * layer adds no caching of its own.
 */
namespace Seltalio.data.strings {
	public static partial class Strings {
		public static partial class MainQuest {
			/// <summary>
			/// Each property follows one rule: its getter passes a string literal spelled exactly
			/// like the property's own name. For example, reading Strings.MainQuest.Title2_6_1
			/// calls Get("Title2_6_1") and hands back that result unchanged, including a null or
			/// empty string if that is what Get returns. The literal is typed out rather than
			/// produced with nameof. Renaming a property therefore leaves the looked-up key as it
			/// was, and a misspelled literal still compiles; the mistake only shows up in what Get
			/// returns at run time.
			/// </summary>
			public static string Title2_6_1 {
				get { return Get("Title2_6_1"); }
			}
			
			public static string Title2_6_2 {
				get { return Get("Title2_6_2"); }
			}
			
			public static string Title2_6_3 {
				get { return Get("Title2_6_3"); }
			}
			
			public static string Title2_6_4 {
				get { return Get("Title2_6_4"); }
			}
			
			public static string Title2_6_5 {
				get { return Get("Title2_6_5"); }
			}

			/// <summary>
			/// Getters are evaluated on every access rather than once when the type is initialized.
			/// A caller that keeps a returned string in its own variable will not see a different
			/// value that a later call to Get would produce.
			/// </summary>
			public static string Title2_7_1 {
				get { return Get("Title2_7_1"); }
			}
			
			public static string Title2_7_2 {
				get { return Get("Title2_7_2"); }
			}
			
			public static string Title2_7_3 {
				get { return Get("Title2_7_3"); }
			}
			
			public static string Title2_7_4 {
				get { return Get("Title2_7_4"); }
			}
			
			public static string Title2_7_5 {
				get { return Get("Title2_7_5"); }
			}

			/// <summary>
			/// The entries are independent one-line lookups, so their order in the class does not
			/// matter to the code. To add a new text entry, add a property with a fresh name and
			/// pass that same name as the literal. Two properties that pass the same literal would
			/// return the same text.
			/// </summary>
			public static string Title3_1_1 {
				get { return Get("Title3_1_1"); }
			}
			
			public static string Title3_1_2 {
				get { return Get("Title3_1_2"); }
			}
			
			public static string Title3_1_3 {
				get { return Get("Title3_1_3"); }
			}
			
			public static string Title3_1_4 {
				get { return Get("Title3_1_4"); }
			}
			
			public static string Title3_1_5 {
				get { return Get("Title3_1_5"); }
			}
			
			public static string Title3_2_1 {
				get { return Get("Title3_2_1"); }
			}
			
			public static string Title3_2_2 {
				get { return Get("Title3_2_2"); }
			}
			
			public static string Title3_3_1 {
				get { return Get("Title3_3_1"); }
			}
			
			public static string Title3_3_2 {
				get { return Get("Title3_3_2"); }
			}
			
			public static string Title3_3_3 {
				get { return Get("Title3_3_3"); }
			}
			
			public static string Title3_3_4 {
				get { return Get("Title3_3_4"); }
			}
			
			public static string Title3_3_5 {
				get { return Get("Title3_3_5"); }
			}
			
			public static string Title3_4_1 {
				get { return Get("Title3_4_1"); }
			}
			
			public static string Title3_4_2 {
				get { return Get("Title3_4_2"); }
			}
			
			public static string Title3_4_3 {
				get { return Get("Title3_4_3"); }
			}
			
			public static string Title3_4_4 {
				get { return Get("Title3_4_4"); }
			}
			
			public static string Title3_4_5 {
				get { return Get("Title3_4_5"); }
			}
			
			public static string Title3_5_1 {
				get { return Get("Title3_5_1"); }
			}
			
			public static string Title3_5_2 {
				get { return Get("Title3_5_2"); }
			}
			
			public static string Title3_5_3 {
				get { return Get("Title3_5_3"); }
			}
			
			public static string Title3_5_4 {
				get { return Get("Title3_5_4"); }
			}
			
			public static string Title3_5_5 {
				get { return Get("Title3_5_5"); }
			}
			
			public static string Title3_6_1 {
				get { return Get("Title3_6_1"); }
			}
			
			public static string Title3_6_2 {
				get { return Get("Title3_6_2"); }
			}
			
			public static string Title3_6_3 {
				get { return Get("Title3_6_3"); }
			}
			
			public static string Title3_6_4 {
				get { return Get("Title3_6_4"); }
			}
			
			public static string Title3_6_5 {
				get { return Get("Title3_6_5"); }
			}
			
			public static string Title3_7_1 {
				get { return Get("Title3_7_1"); }
			}
			
			public static string Title3_7_2 {
				get { return Get("Title3_7_2"); }
			}
			
			/// <summary>
			/// No setter is declared on any property, so callers cannot assign these names.
			/// Changing the text means changing whatever Get reads from, not this class.
			/// </summary>
			public static string Title4_1_1 {
				get { return Get("Title4_1_1"); }
			}
			
			public static string Title4_1_2 {
				get { return Get("Title4_1_2"); }
			}
			
			public static string Title4_1_3 {
				get { return Get("Title4_1_3"); }
			}
			
			public static string Title4_1_4 {
				get { return Get("Title4_1_4"); }
			}
			
			public static string Title4_1_5 {
				get { return Get("Title4_1_5"); }
			}
			
			public static string Title4_2_1 {
				get { return Get("Title4_2_1"); }
			}
			
			public static string Title4_2_2 {
				get { return Get("Title4_2_2"); }
			}
			
			public static string Title4_2_3 {
				get { return Get("Title4_2_3"); }
			}
			
			public static string Title4_2_4 {
				get { return Get("Title4_2_4"); }
			}
			
			public static string Title4_2_5 {
				get { return Get("Title4_2_5"); }
			}

			public static string Title4_3_1 {
				get { return Get("Title4_3_1"); }
			}
			
			public static string Title4_3_2 {
				get { return Get("Title4_3_2"); }
			}
			
			public static string Title4_3_3 {
				get { return Get("Title4_3_3"); }
			}
			
			public static string Title4_3_4 {
				get { return Get("Title4_3_4"); }
			}
			
			public static string Title4_3_5 {
				get { return Get("Title4_3_5"); }
			}
			
			public static string Title4_4_1 {
				get { return Get("Title4_4_1"); }
			}
			
			public static string Title4_4_2 {
				get { return Get("Title4_4_2"); }
			}
			
			public static string Title4_5_1 {
				get { return Get("Title4_5_1"); }
			}
			
			public static string Title4_5_2 {
				get { return Get("Title4_5_2"); }
			}
			
			public static string Title4_5_3 {
				get { return Get("Title4_5_3"); }
			}
			
			public static string Title4_5_4 {
				get { return Get("Title4_5_4"); }
			}
			
			public static string Title4_5_5 {
				get { return Get("Title4_5_5"); }
			}
			
			public static string Title4_6_1 {
				get { return Get("Title4_6_1"); }
			}
			
			public static string Title4_6_2 {
				get { return Get("Title4_6_2"); }
			}
			
			public static string Title4_6_3 {
				get { return Get("Title4_6_3"); }
			}
			
			public static string Title4_6_4 {
				get { return Get("Title4_6_4"); }
			}
			
			public static string Title4_6_5 {
				get { return Get("Title4_6_5"); }
			}
			
			public static string Title4_7_1 {
				get { return Get("Title4_7_1"); }
			}
			
			public static string Title4_7_2 {
				get { return Get("Title4_7_2"); }
			}
			
			/// <summary>
			/// Each key is a compile-time constant literal, and each property has a
			/// single-statement getter with no branching. There is no fallback or validation at
			/// this layer, so any handling of an unknown key is left entirely to Get.
			/// </summary>
			public static string Title5_1_1 {
				get { return Get("Title5_1_1"); }
			}
			
			public static string Title5_1_2 {
				get { return Get("Title5_1_2"); }
			}
			
			public static string Title5_1_3 {
				get { return Get("Title5_1_3"); }
			}
			
			public static string Title5_1_4 {
				get { return Get("Title5_1_4"); }
			}
			
			public static string Title5_1_5 {
				get { return Get("Title5_1_5"); }
			}
			
			public static string Title5_2_1 {
				get { return Get("Title5_2_1"); }
			}
			
			public static string Title5_2_2 {
				get { return Get("Title5_2_2"); }
			}
			
			public static string Title5_2_3 {
				get { return Get("Title5_2_3"); }
			}
			
			public static string Title5_2_4 {
				get { return Get("Title5_2_4"); }
			}
			
			public static string Title5_2_5 {
				get { return Get("Title5_2_5"); }
			}
			
			public static string Title5_3_1 {
				get { return Get("Title5_3_1"); }
			}
			
			public static string Title5_3_2 {
				get { return Get("Title5_3_2"); }
			}
			
			public static string Title5_3_3 {
				get { return Get("Title5_3_3"); }
			}
			
			public static string Title5_3_4 {
				get { return Get("Title5_3_4"); }
			}
			
			public static string Title5_3_5 {
				get { return Get("Title5_3_5"); }
			}
			
			public static string Title5_4_1 {
				get { return Get("Title5_4_1"); }
			}
			
			public static string Title5_4_2 {
				get { return Get("Title5_4_2"); }
			}
			
			public static string Title5_4_3 {
				get { return Get("Title5_4_3"); }
			}
			
			public static string Title5_4_4 {
				get { return Get("Title5_4_4"); }
			}
			
			public static string Title5_4_5 {
				get { return Get("Title5_4_5"); }
			}
			
			public static string Title5_5_1 {
				get { return Get("Title5_5_1"); }
			}
			
			public static string Title5_5_2 {
				get { return Get("Title5_5_2"); }
			}
			
			public static string Title5_6_1 {
				get { return Get("Title5_6_1"); }
			}
			
			public static string Title5_6_2 {
				get { return Get("Title5_6_2"); }
			}
			
			public static string Title5_6_3 {
				get { return Get("Title5_6_3"); }
			}
			
			public static string Title5_6_4 {
				get { return Get("Title5_6_4"); }
			}
			
			public static string Title5_6_5 {
				get { return Get("Title5_6_5"); }
			}
			
			public static string Title5_7_1 {
				get { return Get("Title5_7_1"); }
			}
			
			public static string Title5_7_2 {
				get { return Get("Title5_7_2"); }
			}
			
			/// <summary>
			/// Each property is static, so no instance of MainQuest is needed, and the class itself
			/// is static, so none can be created. Any code that can reach the nested class can read
			/// these values directly.
			/// </summary>
			public static string Title6_1_1 {
				get { return Get("Title6_1_1"); }
			}
			
			public static string Title6_1_2 {
				get { return Get("Title6_1_2"); }
			}
			
			public static string Title6_1_3 {
				get { return Get("Title6_1_3"); }
			}
			
			public static string Title6_1_4 {
				get { return Get("Title6_1_4"); }
			}
			
			public static string Title6_1_5 {
				get { return Get("Title6_1_5"); }
			}
			
			public static string Title6_2_1 {
				get { return Get("Title6_2_1"); }
			}
			
			public static string Title6_2_2 {
				get { return Get("Title6_2_2"); }
			}
			
			public static string Title6_2_3 {
				get { return Get("Title6_2_3"); }
			}
			
			public static string Title6_2_4 {
				get { return Get("Title6_2_4"); }
			}
			
			public static string Title6_2_5 {
				get { return Get("Title6_2_5"); }
			}
			
			public static string Title6_3_1 {
				get { return Get("Title6_3_1"); }
			}
			
			public static string Title6_3_2 {
				get { return Get("Title6_3_2"); }
			}
			
			public static string Title6_4_1 {
				get { return Get("Title6_4_1"); }
			}
			
			public static string Title6_4_2 {
				get { return Get("Title6_4_2"); }
			}
			
			public static string Title6_4_3 {
				get { return Get("Title6_4_3"); }
			}
			
			public static string Title6_4_4 {
				get { return Get("Title6_4_4"); }
			}

			public static string Title6_4_5 {
				get { return Get("Title6_4_5"); }
			}
			
			public static string Title6_5_1 {
				get { return Get("Title6_5_1"); }
			}
			
			public static string Title6_5_2 {
				get { return Get("Title6_5_2"); }
			}
			
			public static string Title6_5_3 {
				get { return Get("Title6_5_3"); }
			}
			
			public static string Title6_5_4 {
				get { return Get("Title6_5_4"); }
			}

			public static string Title6_5_5 {
				get { return Get("Title6_5_5"); }
			}
			
			public static string Title6_6_1 {
				get { return Get("Title6_6_1"); }
			}
			
			public static string Title6_6_2 {
				get { return Get("Title6_6_2"); }
			}
			
			public static string Title6_6_3 {
				get { return Get("Title6_6_3"); }
			}
			
			public static string Title6_6_4 {
				get { return Get("Title6_6_4"); }
			}
			
			public static string Title6_6_5 {
				get { return Get("Title6_6_5"); }
			}
			
			public static string Title6_7_1 {
				get { return Get("Title6_7_1"); }
			}
			
			public static string Title6_7_2 {
				get { return Get("Title6_7_2"); }
			}
			
			public static string Title6_7_3 {
				get { return Get("Title6_7_3"); }
			}
			
			public static string Title6_7_4 {
				get { return Get("Title6_7_4"); }
			}
			
			public static string Title6_7_5 {
				get { return Get("Title6_7_5"); }
			}
			
			/// <summary>
			/// This entry follows a different naming pattern from the numbered Title keys, yet its
			/// getter works the same way. The literal passed to Get still matches the property name
			/// exactly.
			/// </summary>
			public static string TitleEndRoom1 {
				get { return Get("TitleEndRoom1"); }
			}
		}
		
		
		public static partial class MainQuestBridge {
			/// <summary>
			/// MainQuestBridge is a second nested static partial class inside Strings, built on the
			/// same pattern as MainQuest. Each key here has four underscore-separated numbers after
			/// the prefix, where the Title keys have three. The literal passed to Get is again
			/// identical to the property name, so Strings.MainQuestBridge.Bridge1_2_1_2 yields the
			/// result of Get("Bridge1_2_1_2").
			/// </summary>
			public static string Bridge1_2_1_2 {
				get { return Get("Bridge1_2_1_2"); }
			}
			
			public static string Bridge1_2_2_1 {
				get { return Get("Bridge1_2_2_1"); }
			}
			
			public static string Bridge1_2_3_1 {
				get { return Get("Bridge1_2_3_1"); }
			}
			
			public static string Bridge1_2_3_2 {
				get { return Get("Bridge1_2_3_2"); }
			}
			
			public static string Bridge1_2_3_3 {
				get { return Get("Bridge1_2_3_3"); }
			}
			
			public static string Bridge1_3_1_1 {
				get { return Get("Bridge1_3_1_1"); }
			}
			
			public static string Bridge1_3_1_2 {
				get { return Get("Bridge1_3_1_2"); }
			}
			
			public static string Bridge1_3_2_1 {
				get { return Get("Bridge1_3_2_1"); }
			}
			
			public static string Bridge1_3_2_2 {
				get { return Get("Bridge1_3_2_2"); }
			}
			
			public static string Bridge1_3_3_1 {
				get { return Get("Bridge1_3_3_1"); }
			}
			
			public static string Bridge1_3_3_2 {
				get { return Get("Bridge1_3_3_2"); }
			}
			
			public static string Bridge1_3_3_3 {
				get { return Get("Bridge1_3_3_3"); }
			}
			
			public static string Bridge1_4_1_1 {
				get { return Get("Bridge1_4_1_1"); }
			}
			
			public static string Bridge1_4_2_1 {
				get { return Get("Bridge1_4_2_1"); }
			}
			
			public static string Bridge1_4_2_2 {
				get { return Get("Bridge1_4_2_2"); }
			}
			
			public static string Bridge1_4_3_1 {
				get { return Get("Bridge1_4_3_1"); }
			}
			
			public static string Bridge1_4_3_2 {
				get { return Get("Bridge1_4_3_2"); }
			}
			
			public static string Bridge1_4_4_1 {
				get { return Get("Bridge1_4_4_1"); }
			}
			
			public static string Bridge1_5_1_1 {
				get { return Get("Bridge1_5_1_1"); }
			}
			
			public static string Bridge1_5_1_2 {
				get { return Get("Bridge1_5_1_2"); }
			}
			
			public static string Bridge1_5_2_1 {
				get { return Get("Bridge1_5_2_1"); }
			}
			
			public static string Bridge1_5_3_1 {
				get { return Get("Bridge1_5_3_1"); }
			}
			
			public static string Bridge1_6_1_1 {
				get { return Get("Bridge1_6_1_1"); }
			}
			
			public static string Bridge1_6_1_2 {
				get { return Get("Bridge1_6_1_2"); }
			}
			
			public static string Bridge1_6_2_1 {
				get { return Get("Bridge1_6_2_1"); }
			}
			
			public static string Bridge1_6_3_1 {
				get { return Get("Bridge1_6_3_1"); }
			}
			
			public static string Bridge1_6_3_2 {
				get { return Get("Bridge1_6_3_2"); }
			}
			
			public static string Bridge1_6_3_3 {
				get { return Get("Bridge1_6_3_3"); }
			}
			
			public static string Bridge1_6_4_1 {
				get { return Get("Bridge1_6_4_1"); }
			}
			
			/// <summary>
			/// Get is called without a qualifier here, just as in MainQuest, so both nested classes
			/// route their lookups through the same Get name. Keys from the two classes do not
			/// collide as long as their prefixes differ, as they do in every literal below.
			/// </summary>
			public static string Bridge2_1_1_1 {
				get { return Get("Bridge2_1_1_1"); }
			}
			
			public static string Bridge2_1_2_1 {
				get { return Get("Bridge2_1_2_1"); }
			}
			
			public static string Bridge2_1_2_2 {
				get { return Get("Bridge2_1_2_2"); }
			}
			
			public static string Bridge2_1_3_1 {
				get { return Get("Bridge2_1_3_1"); }
			}
			
			public static string Bridge2_2_1_1 {
				get { return Get("Bridge2_2_1_1"); }
			}
			
			public static string Bridge2_2_1_2 {
				get { return Get("Bridge2_2_1_2"); }
			}
			
			public static string Bridge2_2_2_1 {
				get { return Get("Bridge2_2_2_1"); }
			}
			
			public static string Bridge2_2_2_2 {
				get { return Get("Bridge2_2_2_2"); }
			}
			
			public static string Bridge2_2_3_1 {
				get { return Get("Bridge2_2_3_1"); }
			}
			
			public static string Bridge2_2_3_2 {
				get { return Get("Bridge2_2_3_2"); }
			}
			
			public static string Bridge2_4_1_1 {
				get { return Get("Bridge2_4_1_1"); }
			}
			
			public static string Bridge2_4_1_2 {
				get { return Get("Bridge2_4_1_2"); }
			}
			
			public static string Bridge2_4_1_3 {
				get { return Get("Bridge2_4_1_3"); }
			}
			
			public static string Bridge2_4_2_1 {
				get { return Get("Bridge2_4_2_1"); }
			}
			
			public static string Bridge2_4_2_2 {
				get { return Get("Bridge2_4_2_2"); }
			}
			
			public static string Bridge2_4_3_1 {
				get { return Get("Bridge2_4_3_1"); }
			}
			
			public static string Bridge2_5_1_1 {
				get { return Get("Bridge2_5_1_1"); }
			}
			
			public static string Bridge2_5_1_2 {
				get { return Get("Bridge2_5_1_2"); }
			}
			
			public static string Bridge2_5_2_1 {
				get { return Get("Bridge2_5_2_1"); }
			}
			
			public static string Bridge2_5_3_1 {
				get { return Get("Bridge2_5_3_1"); }
			}
			
			public static string Bridge2_5_3_2 {
				get { return Get("Bridge2_5_3_2"); }
			}
			
			public static string Bridge2_6_1_1 {
				get { return Get("Bridge2_6_1_1"); }
			}
			
			public static string Bridge2_6_1_2 {
				get { return Get("Bridge2_6_1_2"); }
			}
			
			public static string Bridge2_6_2_1 {
				get { return Get("Bridge2_6_2_1"); }
			}
			
			public static string Bridge2_6_2_2 {
				get { return Get("Bridge2_6_2_2"); }
			}
			
			public static string Bridge2_6_2_3 {
				get { return Get("Bridge2_6_2_3"); }
			}
			
			public static string Bridge2_6_3_1 {
				get { return Get("Bridge2_6_3_1"); }
			}
			
			public static string Bridge2_6_3_2 {
				get { return Get("Bridge2_6_3_2"); }
			}
			
			public static string Bridge2_6_3_3 {
				get { return Get("Bridge2_6_3_3"); }
			}
			
			public static string Bridge2_7_1_1 {
				get { return Get("Bridge2_7_1_1"); }
			}
			
			public static string Bridge2_7_2_1 {
				get { return Get("Bridge2_7_2_1"); }
			}
			
			public static string Bridge2_7_3_1 {
				get { return Get("Bridge2_7_3_1"); }
			}
			
			/// <summary>
			/// Properties in this class are independent and order-insensitive too, so entries can
			/// be inserted anywhere. The only thing that must hold is that each literal names the
			/// key the caller expects.
			/// </summary>
			public static string Bridge3_1_1_1 {
				get { return Get("Bridge3_1_1_1"); }
			}
			
			public static string Bridge3_1_1_2 {
				get { return Get("Bridge3_1_1_2"); }
			}
			
			public static string Bridge3_1_2_1 {
				get { return Get("Bridge3_1_2_1"); }
			}
			
			public static string Bridge3_1_2_2 {
				get { return Get("Bridge3_1_2_2"); }
			}
			
			public static string Bridge3_1_3_1 {
				get { return Get("Bridge3_1_3_1"); }
			}
			
			public static string Bridge3_1_3_2 {
				get { return Get("Bridge3_1_3_2"); }
			}
			
			public static string Bridge3_1_3_3 {
				get { return Get("Bridge3_1_3_3"); }
			}
			
			public static string Bridge3_3_1_1 {
				get { return Get("Bridge3_3_1_1"); }
			}
			
			public static string Bridge3_3_1_2 {
				get { return Get("Bridge3_3_1_2"); }
			}
			
			public static string Bridge3_3_2_1 {
				get { return Get("Bridge3_3_2_1"); }
			}
			
			public static string Bridge3_3_2_2 {
				get { return Get("Bridge3_3_2_2"); }
			}
			
			public static string Bridge3_3_3_1 {
				get { return Get("Bridge3_3_3_1"); }
			}
			
			public static string Bridge3_3_3_2 {
				get { return Get("Bridge3_3_3_2"); }
			}
			
			public static string Bridge3_4_1_1 {
				get { return Get("Bridge3_4_1_1"); }
			}
			
			public static string Bridge3_4_2_1 {
				get { return Get("Bridge3_4_2_1"); }
			}
			
			public static string Bridge3_4_3_1 {
				get { return Get("Bridge3_4_3_1"); }
			}
			
			public static string Bridge3_4_3_2 {
				get { return Get("Bridge3_4_3_2"); }
			}
			
			public static string Bridge3_5_1_1 {
				get { return Get("Bridge3_5_1_1"); }
			}
			
			public static string Bridge3_5_1_2 {
				get { return Get("Bridge3_5_1_2"); }
			}
			
			public static string Bridge3_5_2_1 {
				get { return Get("Bridge3_5_2_1"); }
			}
			
			public static string Bridge3_5_2_2 {
				get { return Get("Bridge3_5_2_2"); }
			}
			
			public static string Bridge3_5_3_1 {
				get { return Get("Bridge3_5_3_1"); }
			}
			
			public static string Bridge3_5_3_2 {
				get { return Get("Bridge3_5_3_2"); }
			}
			
			public static string Bridge3_5_3_3 {
				get { return Get("Bridge3_5_3_3"); }
			}
			
			public static string Bridge3_6_1_1 {
				get { return Get("Bridge3_6_1_1"); }
			}
			
			public static string Bridge3_6_1_2 {
				get { return Get("Bridge3_6_1_2"); }
			}
			
			public static string Bridge3_6_2_1 {
				get { return Get("Bridge3_6_2_1"); }
			}
			
			public static string Bridge3_6_2_2 {
				get { return Get("Bridge3_6_2_2"); }
			}
			
			public static string Bridge3_6_3_1 {
				get { return Get("Bridge3_6_3_1"); }
			}
			
			public static string Bridge3_6_3_2 {
				get { return Get("Bridge3_6_3_2"); }
			}
			
			/// <summary>
			/// Because the class is declared partial, more Bridge properties can live in another
			/// part of the same class. A new property there must not reuse a name already declared
			/// here, or the class will not compile.
			/// </summary>
			public static string Bridge4_1_1_1 {
				get { return Get("Bridge4_1_1_1"); }
			}
			
			public static string Bridge4_1_1_2 {
				get { return Get("Bridge4_1_1_2"); }
			}
			
			public static string Bridge4_1_2_1 {
				get { return Get("Bridge4_1_2_1"); }
			}
			
			public static string Bridge4_1_2_2 {
				get { return Get("Bridge4_1_2_2"); }
			}
			
			public static string Bridge4_1_3_1 {
				get { return Get("Bridge4_1_3_1"); }
			}
			
			public static string Bridge4_1_3_2 {
				get { return Get("Bridge4_1_3_2"); }
			}
			
			public static string Bridge4_2_1_1 {
				get { return Get("Bridge4_2_1_1"); }
			}
			
			public static string Bridge4_2_1_2 {
				get { return Get("Bridge4_2_1_2"); }
			}
			
			public static string Bridge4_2_2_1 {
				get { return Get("Bridge4_2_2_1"); }
			}
			
			public static string Bridge4_2_2_2 {
				get { return Get("Bridge4_2_2_2"); }
			}
			
			public static string Bridge4_2_2_3 {
				get { return Get("Bridge4_2_2_3"); }
			}
			
			public static string Bridge4_2_3_1 {
				get { return Get("Bridge4_2_3_1"); }
			}
			
			public static string Bridge4_2_3_2 {
				get { return Get("Bridge4_2_3_2"); }
			}
			
			public static string Bridge4_3_1_1 {
				get { return Get("Bridge4_3_1_1"); }
			}
			
			public static string Bridge4_3_1_2 {
				get { return Get("Bridge4_3_1_2"); }
			}
			
			public static string Bridge4_3_2_1 {
				get { return Get("Bridge4_3_2_1"); }
			}
			
			public static string Bridge4_3_2_2 {
				get { return Get("Bridge4_3_2_2"); }
			}
			
			public static string Bridge4_3_3_1 {
				get { return Get("Bridge4_3_3_1"); }
			}
			
			public static string Bridge4_5_1_1 {
				get { return Get("Bridge4_5_1_1"); }
			}
			
			public static string Bridge4_5_1_2 {
				get { return Get("Bridge4_5_1_2"); }
			}
			
			public static string Bridge4_5_2_1 {
				get { return Get("Bridge4_5_2_1"); }
			}
			
			public static string Bridge4_5_2_2 {
				get { return Get("Bridge4_5_2_2"); }
			}
			
			public static string Bridge4_5_3_1 {
				get { return Get("Bridge4_5_3_1"); }
			}
			
			public static string Bridge4_5_3_2 {
				get { return Get("Bridge4_5_3_2"); }
			}
			
			public static string Bridge4_6_1_1 {
				get { return Get("Bridge4_6_1_1"); }
			}
			
			public static string Bridge4_6_1_2 {
				get { return Get("Bridge4_6_1_2"); }
			}
			
			public static string Bridge4_6_2_1 {
				get { return Get("Bridge4_6_2_1"); }
			}
			
			public static string Bridge4_6_2_2 {
				get { return Get("Bridge4_6_2_2"); }
			}
			
			public static string Bridge4_6_3_1 {
				get { return Get("Bridge4_6_3_1"); }
			}
			
			public static string Bridge4_6_3_2 {
				get { return Get("Bridge4_6_3_2"); }
			}
			
			/// <summary>
			/// Some numeric groups in this section have four trailing entries (for example
			/// Bridge5_1_2_1 through Bridge5_1_2_4) where most have two or three. The code treats
			/// each entry the same way regardless of how many share a prefix.
			/// </summary>
			public static string Bridge5_1_1_1 {
				get { return Get("Bridge5_1_1_1"); }
			}
			
			public static string Bridge5_1_1_2 {
				get { return Get("Bridge5_1_1_2"); }
			}
			
			public static string Bridge5_1_1_3 {
				get { return Get("Bridge5_1_1_3"); }
			}
			
			public static string Bridge5_1_2_1 {
				get { return Get("Bridge5_1_2_1"); }
			}
			
			public static string Bridge5_1_2_2 {
				get { return Get("Bridge5_1_2_2"); }
			}
			
			public static string Bridge5_1_2_3 {
				get { return Get("Bridge5_1_2_3"); }
			}
			
			public static string Bridge5_1_2_4 {
				get { return Get("Bridge5_1_2_4"); }
			}
			
			public static string Bridge5_1_3_1 {
				get { return Get("Bridge5_1_3_1"); }
			}
			
			public static string Bridge5_1_3_2 {
				get { return Get("Bridge5_1_3_2"); }
			}
			
			public static string Bridge5_1_3_3 {
				get { return Get("Bridge5_1_3_3"); }
			}
			
			public static string Bridge5_1_3_4 {
				get { return Get("Bridge5_1_3_4"); }
			}
			
			public static string Bridge5_2_1_1 {
				get { return Get("Bridge5_2_1_1"); }
			}
			
			public static string Bridge5_2_1_2 {
				get { return Get("Bridge5_2_1_2"); }
			}
			
			public static string Bridge5_2_2_1 {
				get { return Get("Bridge5_2_2_1"); }
			}
			
			public static string Bridge5_2_2_2 {
				get { return Get("Bridge5_2_2_2"); }
			}
			
			public static string Bridge5_2_3_1 {
				get { return Get("Bridge5_2_3_1"); }
			}
			
			public static string Bridge5_2_3_2 {
				get { return Get("Bridge5_2_3_2"); }
			}
			
			public static string Bridge5_2_3_3 {
				get { return Get("Bridge5_2_3_3"); }
			}
			
			public static string Bridge5_3_1_1 {
				get { return Get("Bridge5_3_1_1"); }
			}
			
			public static string Bridge5_3_1_2 {
				get { return Get("Bridge5_3_1_2"); }
			}
			
			public static string Bridge5_3_1_3 {
				get { return Get("Bridge5_3_1_3"); }
			}
			
			public static string Bridge5_3_2_1 {
				get { return Get("Bridge5_3_2_1"); }
			}
			
			public static string Bridge5_3_2_2 {
				get { return Get("Bridge5_3_2_2"); }
			}
			
			public static string Bridge5_3_3_1 {
				get { return Get("Bridge5_3_3_1"); }
			}
			
			public static string Bridge5_3_3_2 {
				get { return Get("Bridge5_3_3_2"); }
			}
			
			public static string Bridge5_3_3_3 {
				get { return Get("Bridge5_3_3_3"); }
			}
			
			public static string Bridge5_4_1_1 {
				get { return Get("Bridge5_4_1_1"); }
			}
			
			/// <summary>
			/// The class ends with this pair of entries; each getter still calls Get on every read
			/// and returns its result unchanged.
			/// </summary>
			public static string Bridge5_4_1_2 {
				get { return Get("Bridge5_4_1_2"); }
			}
		}
	}
}
