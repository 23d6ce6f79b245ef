using UnityEngine;

using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

using Seltalio.Common.Extensions;
using Seltalio.UI;

namespace Seltalio.data.strings
{	
	public static class StringDB
	{
		#region Constants
		
		public const string CATEGORY_KEY_GLOBAL = "Global";
		public const string DEFAULT_LANGUAGE_CODE = "en-us";
		public const string PLURAL_KEY_EXTENSION = "_plural";
		public const string DESCRIPTION_LANGUAGE_KEY = "descriptions";
		
		#endregion
		
		
		/// <summary>
		/// Populates the label text with the given text.
		/// </summary>
		/// <param name="localizedText">The text.</param>
		/// <param name="args">The arguments.</param>
		public static void SetText(this UILabel l, string localizedText, params object[] args)
		{
			// A null text clears the label instead of formatting.
			l.text = localizedText != null ? localizedText.Populate(args) : null;
		}
		
		
		private static string _currentLanguageCode = DEFAULT_LANGUAGE_CODE;

		private static readonly Dictionary<string, Language> _languages = new Dictionary<string, Language>();
		private static Dictionary<string, string> _languageListCache;

		public static event Action OnLanguageChange;

		/// <summary>
		/// Sets the current language_.
		/// </summary>
		/// <param name="languageCode">Language code.</param>
		public static void SetCurrentLanguageCode(string languageCode)
		{
			_currentLanguageCode = languageCode;
			// Every enabled Localize component relabels itself through this event.
			OnLanguageChange.SafeInvoke();
		}

		#region Native Getters

		public static Language currentLanguage
		{
			get
			{
				return GetLanguage(_currentLanguageCode);
			}
		}
		
		private static Language _descriptionLanguage
		{
			get
			{
				return GetLanguage(DESCRIPTION_LANGUAGE_KEY);
			}
		}
		
		#endregion
		
		
		/// <summary>
		/// Returns the asset path for a language code.
		/// </summary>
		public static string GetAssetPathForLanguage(string languageCode)
		{
			return "Assets/Resources/"+Resource.GetFolderForType(Resource.Type.Language)+languageCode+".asset";
		}
		
		
		/// <summary>
		/// Gets the languages.
		/// </summary>
		/// <returns>The languages.</returns>
		public static Dictionary<string, string> GetLanguages(bool refreshCache = false)
		{
			if (_languageListCache == null || refreshCache)
			{
				_languageListCache = new Dictionary<string, string>();
				
				// Reads the file system under Application.dataPath, so this listing depends on the
				// Resources folder existing on disk at runtime.
				foreach( string fp in Directory.GetFileSystemEntries(UnityEngine.Application.dataPath+"/Resources/"+Resource.GetFolderForType(Resource.Type.Language), "*.asset") )
				{
					FileInfo fileInfo = new FileInfo(fp);
					// Strips the extension, e.g. "fr-fr.asset" gives the code "fr-fr".
					var shortFileName = fileInfo.Name.Replace(fileInfo.Extension, string.Empty);
					Language lang = Resource.LoadLanguage(shortFileName);
					
					// The description set shares the folder but is not a player-selectable
					// language.
					if (shortFileName != DESCRIPTION_LANGUAGE_KEY)	// don't use description language
					{
						// Maps language code to the display name stored in the asset.
						_languageListCache.Add(shortFileName, lang.name);
					}
				}
			}
			return _languageListCache;
		}
		
		
		/// <summary>
		/// Clears the cache. This method is useful for unit testing only.
		/// </summary>
		public static void ClearCache()
		{
			_languageListCache = null;
			_languages.Clear();
		}
		
		
		/// <summary>
		/// Gets the language.
		/// </summary>
		/// <returns>The language.</returns>
		/// <param name="languageCode">Language code.</param>
		public static Language GetLanguage(string languageCode)
		{
			Language lang = null;
			
			// Only successful loads are cached, so a missing language is retried on every call and
			// returns null.
			if (!_languages.TryGetValue(languageCode, out lang))
			{
				lang = Resource.LoadLanguage(languageCode);
				if (lang != null)
				{
					_languages[languageCode] = lang;
				}
			}
			
			return lang;
		}


		/// <summary>
		/// Translates the specified key.
		/// </summary>
		/// <param name="key">Key.</param>
		public static string Translate(string key)
		{
			// Throws if the current language code has no asset, because currentLanguage is then
			// null.
			return currentLanguage.Translate(key);
		}
		
		/// <summary>
		/// Translates the specified key and language.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="languageKey">Language.</param>
		public static string Translate(string key, string languageKey)
		{
			Language lang = GetLanguage(languageKey);
			return lang.Translate(key);
		}
		
		
		/// <summary>
		/// Determines if a key has translation in all languages.
		/// </summary>
		/// <returns>If the key has translation in all languages.</returns>
		/// <param name="key">Translation key.</param>
		public static bool HasTranslation(string key)
		{
			Dictionary<string, string> languages = GetLanguages();
			
			foreach (var pair in languages)
			{
				// A missing key comes back as the key itself, which is not empty, so this only
				// fails for empty translations or keys.
				if (string.IsNullOrEmpty(Translate(key, pair.Key)))
				{
					return false;
				}
			}
			
			return true;
		}
		
		
		/// <summary>
		/// Translates the specified term, taking the plural form into account.
		/// </summary>
		/// <returns>The translate.</returns>
		/// <param name="key">Key.</param>
		/// <param name="count">Count.</param>
		/// <param name="args">Arguments.</param>
		public static string Translate(string key, int count, params object[] args)
		{
			// Any count but 1, zero included, uses the plural term key+"_plural", e.g. "coin"
			// becomes "coin_plural"; without one it falls back to the singular.
			if (count != 1)
			{
				// try to find plural form
				string pkey = key+PLURAL_KEY_EXTENSION;
				TermData term = currentLanguage.GetTerm(pkey);
				
				if (term != null)
				{
					return term.value.Populate(args);
				}
			}
			
			// else, return the word as is
			return Translate(key).Populate(args);
		}
		
		
		public static void Editor_SaveTextAssets()
		{
		}

		
		static Dictionary<string, TermData> LoadLanguageTextAsset(string language, string category)
		{
			// The path ends in "/", so it names the language folder itself rather than a file in
			// it.
			TextAsset asset = (TextAsset) Resources.Load("text/"+language+"/", typeof(TextAsset)); // For text assets in the "Resources/Text/[language]/"
			
			return ReadTextAsset(asset, category);
		}
		
		static Dictionary<string, TermData> ReadTextAsset(TextAsset asset, string category)
		{
			string text = Encoding.UTF8.GetString(asset.bytes);
			// Normalise line endings first so ReadLine sees one line per entry.
			text = text.Replace("\r\n", "\n");
			
			StringReader reader = new StringReader(text);
			string line;
			Dictionary<string,TermData> dictionary = new Dictionary<string,TermData>();
			while ((line = reader.ReadLine()) != null)
			{
				string key;
				string value;
				if (!TextAsset_ReadLine(line, out key, out value)) continue;
				
				if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
				{
					// A later line with the same key overwrites the earlier one; lines with an
					// empty key or value are skipped.
					dictionary[key] = new TermData { value = value, key = key, category = category };
				}
			}
			
			return dictionary;
		}
		
		static bool TextAsset_ReadLine(string line, out string key, out string value)
		{
			key = string.Empty;
			value = string.Empty;
			
			// Splits at the first "=", so values may themselves contain "=", e.g. "a=b=c" gives
			// key "a" and value "b=c".
			int idx = line.IndexOf("=");
			if (idx < 0) 
			{
				return false;
			}
			
			key   = line.Substring(0, idx).Trim();
			value = line.Substring(idx+1).Trim();
			// Encoded "<\n>" markers become real line breaks in DecodeString below.
			value = value.Replace("\r\n", "\n").Replace("\n", "\\n");
			value = DecodeString(value);
			
			ValidateFullTerm(ref key);
			return true;
		}
		
		
		/// <summary>
		/// Fixes and tries to extract the category from a term.
		/// Also makes sure the category contains one "/" character at most.
		/// </summary>
		public static void ValidateFullTerm(ref string Term)
		{			
			// Backslashes count as category separators too.
			Term = Term.Replace('\\', '/');
			
			int idx = Term.IndexOf('/');
			if (idx < 0) 
			{
				return;
			}
			
			int lastIdx;
			// Keeps only the first "/" and removes every later one, e.g. "A/B/C" becomes "A/BC".
			while ((lastIdx = Term.LastIndexOf('/')) != idx) 
			{
				Term = Term.Remove(lastIdx, 1);
			}
		}
		
		
		public static string EncodeString(string str)
		{
			if (string.IsNullOrEmpty(str))
			{
				return string.Empty;
			}
			
			// Line breaks become "<\n>" so a value fits on one line; DecodeString turns them back
			// into "\r\n", not the original break type.
			return str.Replace("\r\n", "<\\n>").Replace("\r", "<\\n>").Replace("\n", "<\\n>");
		}

		public static string DecodeString(string str)
		{
			if (string.IsNullOrEmpty(str))
			{
				return string.Empty;
			}
			
			return	str.Replace("<\\n>", "\r\n");
		}
	}
}
