using System;
using System.Collections.Generic;
using Seltalio.Common.Utility;

namespace Seltalio.Common.Extensions
{
	public static class CollectionExtensions
	{
		/// <summary>
		/// A random element; the default value for an empty list.
		/// </summary>
		public static T GetRandomElement<T>(this IList<T> list)
		{
			if (list == null || list.Count == 0)
			{
				return default(T);
			}
			return list[KRandom.Range(0, list.Count)];
		}

		/// <summary>
		/// Puts the elements in a random order, in place (Fisher-Yates).
		/// </summary>
		public static void Shuffle<T>(this IList<T> list)
		{
			for (int i = list.Count - 1; i > 0; i--)
			{
				int j = KRandom.Range(0, i + 1);
				T swap = list[i];
				list[i] = list[j];
				list[j] = swap;
			}
		}

		public static bool ValidIndex<T>(this IList<T> list, int index)
		{
			return list != null && index >= 0 && index < list.Count;
		}

		/// <summary>
		/// Adds the item unless the list already holds it; true when it was added.
		/// </summary>
		public static bool AddDistinct<T>(this List<T> list, T item)
		{
			if (list.Contains(item))
			{
				return false;
			}
			list.Add(item);
			return true;
		}

		/// <summary>
		/// The pairs as a list, a form that serializers without dictionary support can write.
		/// </summary>
		public static List<KeyValuePair<TKey, TValue>> ToKeyValueList<TKey, TValue>(this Dictionary<TKey, TValue> dictionary)
		{
			return new List<KeyValuePair<TKey, TValue>>(dictionary);
		}

		/// <summary>
		/// Gives every member of the key enum an empty list, so values can be added by key
		/// without checking.
		/// </summary>
		public static void CreateValueLists<TKey, TValue>(this Dictionary<TKey, List<TValue>> dictionary) where TKey : struct, Enum
		{
			foreach (TKey key in Enum.GetValues(typeof(TKey)))
			{
				if (!dictionary.ContainsKey(key))
				{
					dictionary.Add(key, new List<TValue>());
				}
			}
		}
	}
}
