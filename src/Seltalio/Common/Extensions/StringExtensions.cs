using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Seltalio.Common.Extensions
{
	public static class StringExtensions
	{
		/// <summary>
		/// Simple markup marks highlighted words with asterisks: "defeat *the Wicca*".
		/// </summary>
		private const string SIMPLE_MARKUP = "*";
		private const string SIMPLE_MARKUP_HIGHLIGHT_COLOR = "[ffcc66]";
		private const string NGUI_COLOR_END = "[-]";

		private static readonly Regex _placeholder = new Regex(@"\{\{|\}\}|\{(\d+)(,-?\d+)?(:[^{}]*)?\}");
		private static readonly Regex _spaces = new Regex(@"[ \t]{2,}");
		private static readonly Regex _spaceBeforePunctuation = new Regex(@"[ \t]+([.,!?:;])");

		/// <summary>
		/// Fills the {0}, {1}, ... placeholders of the text tables with the arguments, as
		/// string.Format does ({0:00} and {1,5} formats included, "{{" gives "{"). A placeholder
		/// with no matching argument is left as it is instead of throwing.
		/// </summary>
		public static string Populate(this string format, params object[] args)
		{
			if (format == null)
			{
				return null;
			}
			if (args == null)
			{
				args = new object[] { null };
			}
			return _placeholder.Replace(format, match =>
			{
				if (match.Value == "{{")
				{
					return "{";
				}
				if (match.Value == "}}")
				{
					return "}";
				}
				int index = int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
				if (index >= args.Length)
				{
					return match.Value;
				}
				return string.Format(CultureInfo.CurrentCulture, "{0" + match.Groups[2].Value + match.Groups[3].Value + "}", args[index]);
			});
		}

		public static bool Contains(this string text, string value, StringComparison comparison)
		{
			if (text == null || value == null)
			{
				return false;
			}
			return text.IndexOf(value, comparison) >= 0;
		}

		public static bool IsNullOrEmpty(this string text)
		{
			return string.IsNullOrEmpty(text);
		}

		/// <summary>
		/// The text of this localization key in the current language (StringDB.Translate).
		/// </summary>
		public static string Translate(this string key)
		{
			return Seltalio.data.strings.StringDB.Translate(key);
		}

		/// <summary>
		/// True when the text equals one of the candidates exactly.
		/// </summary>
		public static bool IsAny(this string text, params string[] candidates)
		{
			if (candidates == null)
			{
				return false;
			}
			foreach (string candidate in candidates)
			{
				if (string.Equals(text, candidate, StringComparison.Ordinal))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// "SWORD upgraded" gives "Sword Upgraded".
		/// </summary>
		public static string ToTitleCase(this string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}
			TextInfo textInfo = CultureInfo.CurrentCulture.TextInfo;
			return textInfo.ToTitleCase(textInfo.ToLower(text));
		}

		/// <summary>
		/// The enum member with this name (case-sensitive), or defaultValue when there is none.
		/// </summary>
		public static T ToEnum<T>(this string text, T defaultValue) where T : struct
		{
			T value;
			if (!string.IsNullOrEmpty(text) && Enum.TryParse(text, false, out value) && Enum.IsDefined(typeof(T), value))
			{
				return value;
			}
			return defaultValue;
		}

		/// <summary>
		/// Removes the stray spaces that empty arguments leave in a translated sentence: runs of
		/// spaces become one, spaces before punctuation and at line ends go.
		/// </summary>
		public static string FilterWhiteSpaces(this string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}
			string result = _spaces.Replace(text, " ");
			result = _spaceBeforePunctuation.Replace(result, "$1");
			string[] lines = result.Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				lines[i] = lines[i].Trim(' ', '\t');
			}
			return string.Join("\n", lines);
		}

		/// <summary>
		/// Turns simple markup into NGUI colour tags: each *highlighted* part gets the highlight
		/// colour when highlight is set; otherwise the asterisks are only removed.
		/// </summary>
		public static string FromSimpleMarkup(this string text, bool highlight)
		{
			if (highlight)
			{
				return ReplaceMarkup(text, SIMPLE_MARKUP, SIMPLE_MARKUP, SIMPLE_MARKUP_HIGHLIGHT_COLOR, NGUI_COLOR_END);
			}
			return text == null ? null : text.Replace(SIMPLE_MARKUP, string.Empty);
		}

		/// <summary>
		/// Replaces markup pairs: openMarkup becomes openReplacement and the closeMarkup after it
		/// becomes closeReplacement. Open and close may be the same mark ("*a* b *c*").
		/// </summary>
		public static string ReplaceMarkup(this string text, string openMarkup, string closeMarkup, string openReplacement, string closeReplacement)
		{
			if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(openMarkup) || string.IsNullOrEmpty(closeMarkup))
			{
				return text;
			}
			var result = new StringBuilder(text.Length);
			bool inside = false;
			int i = 0;
			while (i < text.Length)
			{
				string mark = inside ? closeMarkup : openMarkup;
				if (string.CompareOrdinal(text, i, mark, 0, mark.Length) == 0)
				{
					result.Append(inside ? closeReplacement : openReplacement);
					inside = !inside;
					i += mark.Length;
				}
				else
				{
					result.Append(text[i]);
					i++;
				}
			}
			return result.ToString();
		}
	}
}
