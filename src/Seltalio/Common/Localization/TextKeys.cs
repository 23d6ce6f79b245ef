/*
 * A static registry of localization text keys; the static constructor gathers the declared keys
 * into a list, and lookups search that list by key string.
 */
using System.Collections.Generic;
using System.Linq;

namespace Seltalio.Common.Localization
{
	public static class TextKeys
	{
		public static TextKey Title 		= new TextKey("Title");
		public static TextKey fury 			= new TextKey("fury");

		private static readonly List<TextKey> Keys = new List<TextKey>();
		static TextKeys()
		{
			Keys.Add(Title);
			Keys.Add(fury);
		}

		public static string[] GetKeys()
		{
			return (from t in Keys select t.key).ToArray();
		}
		
		public static bool ContainsKey(string key)
		{
			return Keys.Any(t=>t.key == key);
		}
		
		public static TextKey GetKey(string key)
		{
			// Returns null when no key matches.
			return Keys.FirstOrDefault(t=>t.key == key);
		}
	}
}
