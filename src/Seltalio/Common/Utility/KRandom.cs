using System;

namespace Seltalio.Common.Utility
{
	/// <summary>
	/// Random numbers for game rules. Like UnityEngine.Random, the int Range excludes its maximum
	/// and the float Range includes it.
	/// </summary>
	public static class KRandom
	{
		private static readonly Random _random = new Random();

		public static int Range(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			lock (_random)
			{
				return _random.Next(min, max);
			}
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * Value();
		}

		/// <summary>
		/// An int in [min, max) drawn from a triangular distribution that peaks at mode.
		/// </summary>
		public static int RangeTriangle(int min, int max, int mode)
		{
			if (max <= min + 1)
			{
				return min;
			}
			double low = min;
			double high = max;
			double peak = Math.Max(low, Math.Min(high, mode + 0.5));
			double u = Value();
			double split = (peak - low) / (high - low);
			double x = u < split
				? low + Math.Sqrt(u * (high - low) * (peak - low))
				: high - Math.Sqrt((1.0 - u) * (high - low) * (high - peak));
			int result = (int)Math.Floor(x);
			return Math.Max(min, Math.Min(max - 1, result));
		}

		private static float Value()
		{
			lock (_random)
			{
				return (float)_random.NextDouble();
			}
		}
	}
}
