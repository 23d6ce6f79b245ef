/*
 * Builds a name from one start syllable, zero or one middle syllable and one end syllable, each
 * drawn in that order from a PRNG seeded with the given seed.
 */
using System.Text;

/// <summary>
/// Made-up place names built from syllables; the same seed always gives the same name.
/// </summary>
public static class NameGen
{
	private static readonly string[] _starts = { "Ar", "Bel", "Cor", "Dra", "El", "Fen", "Gor", "Hal", "Is", "Kar", "Lor", "Mor", "Nar", "Or", "Rav", "Sil", "Tor", "Ul", "Val", "Zar" };
	private static readonly string[] _middles = { "a", "e", "i", "o", "u", "ae", "ia", "or", "an", "en" };
	private static readonly string[] _ends = { "dor", "gard", "heim", "mar", "nor", "rath", "spire", "thal", "vale", "wyn" };

	public static string GetRandomName(int seed)
	{
		var prng = new PRNG(seed);
		var name = new StringBuilder();
		name.Append(Pick(_starts, prng));
		// Next01 is below 1, so this is 0 or 1: a draw of 0.7 gives 1.4, truncated to one middle.
		int middles = (int)(prng.Next01() * 2);
		for (int i = 0; i < middles; i++)
		{
			name.Append(Pick(_middles, prng));
		}
		name.Append(Pick(_ends, prng));
		return name.ToString();
	}

	private static string Pick(string[] parts, PRNG prng)
	{
		// Since Next01 is below 1, the index stays under parts.Length: 0.99 × 20 = 19.8 truncates
		// to 19, the last start.
		return parts[(int)(prng.Next01() * parts.Length)];
	}
}
