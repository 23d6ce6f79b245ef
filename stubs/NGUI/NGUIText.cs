// Stand-in for NGUI's NGUIText: the shared text state a label loads before measuring, colour
// markup encoding/parsing ([RRGGBB], [-], [b], [size=..] ...) and a plain text measure
// (each character half the font size wide, each line the font size plus line spacing high).
using System.Globalization;
using System.Text;
using UnityEngine;

public static class NGUIText
{
	/// <summary>Width of one character relative to the font size.</summary>
	public const float characterWidthRatio = 0.5f;

	public static int fontSize = 16;
	public static float fontScale = 1f;
	public static float spacingX;
	public static float spacingY;
	public static int maxLines;
	public static int rectWidth = 1000000;
	public static int rectHeight = 1000000;
	public static int regionWidth = 1000000;
	public static bool encoding = true;
	public static float finalSize;
	public static float finalLineHeight;

	public static void Update()
	{
		finalSize = fontSize * fontScale;
		finalLineHeight = finalSize + spacingY;
	}

	public static Vector2 CalculatePrintedSize(string text)
	{
		Update();
		if (string.IsNullOrEmpty(text))
		{
			return Vector2.zero;
		}
		string visible = encoding ? StripSymbols(text) : text;
		float charWidth = finalSize * characterWidthRatio + spacingX;
		int charsPerLine = charWidth > 0f && regionWidth < 1000000 ? Mathf.Max(1, Mathf.FloorToInt((regionWidth + spacingX) / charWidth)) : int.MaxValue;
		string[] lines = visible.Split('\n');
		int lineCount = 0;
		int widest = 0;
		foreach (string line in lines)
		{
			int length = line.Length;
			if (length > charsPerLine)
			{
				lineCount += (length + charsPerLine - 1) / charsPerLine;
				widest = Mathf.Max(widest, charsPerLine);
			}
			else
			{
				lineCount++;
				widest = Mathf.Max(widest, length);
			}
		}
		if (maxLines > 0 && lineCount > maxLines)
		{
			lineCount = maxLines;
		}
		float w = widest > 0 ? widest * charWidth - spacingX : 0f;
		float h = lineCount * finalLineHeight - spacingY;
		return new Vector2(w, h);
	}

	/// <summary>Same measure as CalculatePrintedSize, for the label state loaded by UILabel.UpdateNGUIText.</summary>
	public static Vector2 CalculatePrintedSize2(string text)
	{
		return CalculatePrintedSize(text);
	}

	public static string EncodeColor(Color c)
	{
		return EncodeColor24(c);
	}

	public static string EncodeColor(string text, Color c)
	{
		return "[" + EncodeColor24(c) + "]" + text + "[-]";
	}

	public static string EncodeColor24(Color c)
	{
		return ToByte(c.r).ToString("X2") + ToByte(c.g).ToString("X2") + ToByte(c.b).ToString("X2");
	}

	/// <summary>
	/// Reads a markup tag starting at text[index] ('['). Returns true and moves index past it when
	/// it is one of: [RRGGBB] [RRGGBBAA] [-] [b] [i] [u] [s] [c] [sub] [sup] [url=..] [size=..] and
	/// their [/..] closers.
	/// </summary>
	public static bool ParseSymbol(string text, ref int index)
	{
		if (text == null || index < 0 || index >= text.Length || text[index] != '[')
		{
			return false;
		}
		int close = text.IndexOf(']', index + 1);
		if (close < 0)
		{
			return false;
		}
		string tag = text.Substring(index + 1, close - index - 1);
		if (!IsSymbol(tag))
		{
			return false;
		}
		index = close + 1;
		return true;
	}

	public static string StripSymbols(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return text;
		}
		StringBuilder sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length;)
		{
			if (text[i] == '[')
			{
				int at = i;
				if (ParseSymbol(text, ref at))
				{
					i = at;
					continue;
				}
			}
			sb.Append(text[i]);
			i++;
		}
		return sb.ToString();
	}

	private static bool IsSymbol(string tag)
	{
		switch (tag)
		{
			case "-":
			case "b":
			case "/b":
			case "i":
			case "/i":
			case "u":
			case "/u":
			case "s":
			case "/s":
			case "c":
			case "/c":
			case "sub":
			case "/sub":
			case "sup":
			case "/sup":
			case "/url":
			case "/size":
				return true;
		}
		if (tag.StartsWith("url=") || tag.StartsWith("size="))
		{
			return true;
		}
		if (tag.Length != 6 && tag.Length != 8)
		{
			return false;
		}
		int ignored;
		for (int i = 0; i < tag.Length; i += 2)
		{
			if (!TryHex(tag, i, out ignored))
			{
				return false;
			}
		}
		return true;
	}

	private static bool TryHex(string text, int offset, out int value)
	{
		value = 0;
		if (text == null || offset < 0 || offset + 2 > text.Length)
		{
			return false;
		}
		return int.TryParse(text.Substring(offset, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value);
	}

	private static int ToByte(float v)
	{
		return Mathf.Clamp(Mathf.RoundToInt(v * 255f), 0, 255);
	}
}
