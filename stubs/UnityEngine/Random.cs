// Stand-in for the Unity engine's Random (UnityEngine.Random): one shared xorshift128 generator. Float
// Range and value include both ends; int Range leaves out max. Seeded from the clock at start.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static uint s_X;
		private static uint s_Y;
		private static uint s_Z;
		private static uint s_W;
		private static int s_Seed;

		static Random()
		{
			InitState(Environment.TickCount);
		}

		// The seed last given (Unity keeps this old property beside InitState).
		public static int seed
		{
			get => s_Seed;
			set => InitState(value);
		}

		public static void InitState(int seed)
		{
			unchecked
			{
				s_Seed = seed;
				s_X = (uint)seed;
				s_Y = s_X * 1812433253u + 1u;
				s_Z = s_Y * 1812433253u + 1u;
				s_W = s_Z * 1812433253u + 1u;
			}
		}

		// 0..1, both ends included.
		public static float value => (NextUInt() & 0x7FFFFFu) / (float)0x7FFFFF;

		public static float Range(float minInclusive, float maxInclusive)
		{
			float t = value;
			return minInclusive + (maxInclusive - minInclusive) * t;
		}

		// min..max-1; min when the two are equal; with max < min, max+1..min.
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive < maxExclusive)
			{
				return (int)(minInclusive + (long)(NextUInt() % (uint)((long)maxExclusive - minInclusive)));
			}
			if (minInclusive > maxExclusive)
			{
				return (int)(minInclusive - (long)(NextUInt() % (uint)((long)minInclusive - maxExclusive)));
			}
			return minInclusive;
		}

		private static uint NextUInt()
		{
			uint t = s_X ^ (s_X << 11);
			s_X = s_Y;
			s_Y = s_Z;
			s_Z = s_W;
			s_W = s_W ^ (s_W >> 19) ^ t ^ (t >> 8);
			return s_W;
		}
	}
}
