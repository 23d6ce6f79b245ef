using System.Collections.Generic;

/// <summary>
/// Helpers for a key list and a value list kept side by side (serialized dictionaries).
/// </summary>
public static class TupleFunctions<TKey, TValue>
{
	/// <summary>
	/// Replaces the value of an existing key, or appends the pair.
	/// </summary>
	public static void Add(ref List<TKey> keys, ref List<TValue> values, TKey key, TValue value)
	{
		int index = keys.IndexOf(key);
		if (index >= 0)
		{
			values[index] = value;
			return;
		}
		keys.Add(key);
		values.Add(value);
	}
}
