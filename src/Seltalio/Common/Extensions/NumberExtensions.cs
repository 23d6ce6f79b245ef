using System;
using Seltalio.Common.Utility;
using UnityEngine;

namespace Seltalio.Common.Extensions
{
	public static class NumberExtensions
	{
		public static int RoundToInt(this float value)
		{
			return Mathf.RoundToInt(value);
		}

		public static int FloorToInt(this float value)
		{
			return Mathf.FloorToInt(value);
		}

		/// <summary>
		/// Rounded to the nearest whole number (halves to even, as Mathf.Round), kept a float.
		/// </summary>
		public static float Round(this float value)
		{
			return Mathf.Round(value);
		}

		public static float Floor(this float value)
		{
			return Mathf.Floor(value);
		}

		public static int Clamp(this int value, int min, int max)
		{
			return Mathf.Clamp(value, min, max);
		}

		public static float Pow(this float value, float exponent)
		{
			return Mathf.Pow(value, exponent);
		}

		public static float Pow(this int value, float exponent)
		{
			return Mathf.Pow(value, exponent);
		}

		/// <summary>
		/// Rounded to the nearest multiple: 46f.MRound(5) is 45. A multiple of 0 or less leaves
		/// the value as it is.
		/// </summary>
		public static float MRound(this float value, float multiple)
		{
			if (multiple <= 0f)
			{
				return value;
			}
			return Mathf.Round(value / multiple) * multiple;
		}

		public static int MRoundToInt(this float value, float multiple)
		{
			return Mathf.RoundToInt(value.MRound(multiple));
		}

		/// <summary>
		/// The value moved by a random fraction of itself: 100f.Variance(0.1f) lies in [90, 110].
		/// </summary>
		public static float Variance(this float value, float variance)
		{
			return value * (1f + KRandom.Range(-variance, variance));
		}

		/// <summary>
		/// True with the given probability (0 never, 1 always).
		/// </summary>
		public static bool Chance(this float probability)
		{
			return KRandom.Range(0f, 1f) < probability;
		}

		/// <summary>
		/// A random number from 0 to sides - 1.
		/// </summary>
		public static int Roll(this int sides)
		{
			return KRandom.Range(0, sides);
		}
	}
}
