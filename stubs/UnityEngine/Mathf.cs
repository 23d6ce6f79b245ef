// Stand-in for the Unity engine's Mathf (UnityEngine): float maths with Unity's rules (Lerp clamps t,
// Sign(0) is 1, rounding to even, angles in degrees for the *Angle helpers) and a gradient PerlinNoise.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float NaN = float.NaN;
		public const float Deg2Rad = PI * 2f / 360f;
		public const float Rad2Deg = 1f / Deg2Rad;
		public const float Epsilon = float.Epsilon;

		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Tan(float f) => (float)Math.Tan(f);
		public static float Acos(float f) => (float)Math.Acos(f);
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
		public static float Abs(float f) => Math.Abs(f);
		public static int Abs(int value) => Math.Abs(value);
		public static float Pow(float f, float p) => (float)Math.Pow(f, p);

		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;

		public static float Sign(float f) => f >= 0f ? 1f : -1f;

		public static float Floor(float f) => (float)Math.Floor(f);
		public static float Ceil(float f) => (float)Math.Ceiling(f);
		public static float Round(float f) => (float)Math.Round(f);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);
		public static int RoundToInt(float f) => (int)Math.Round(f);

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
			{
				return min;
			}
			return value > max ? max : value;
		}

		public static int Clamp(int value, int min, int max)
		{
			if (value < min)
			{
				return min;
			}
			return value > max ? max : value;
		}

		public static float Clamp01(float value)
		{
			if (value < 0f)
			{
				return 0f;
			}
			return value > 1f ? 1f : value;
		}

		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Math.Abs(target - current) <= maxDelta)
			{
				return target;
			}
			return current + Sign(target - current) * maxDelta;
		}

		public static float MoveTowardsAngle(float current, float target, float maxDelta)
		{
			float delta = DeltaAngle(current, target);
			if (-maxDelta < delta && delta < maxDelta)
			{
				return target;
			}
			return MoveTowards(current, current + delta, maxDelta);
		}

		// Hermite ease between from and to; t is clamped to 0..1.
		public static float SmoothStep(float from, float to, float t)
		{
			t = Clamp01(t);
			t = -2f * t * t * t + 3f * t * t;
			return to * t + from * (1f - t);
		}

		// Vector3.SmoothDamp's spring on one angle in degrees, along the shortest way round.
		public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime)
		{
			Vector3 velocity = new Vector3(currentVelocity, 0f, 0f);
			float output = Vector3.SmoothDamp(new Vector3(current, 0f, 0f), new Vector3(current + DeltaAngle(current, target), 0f, 0f), ref velocity, smoothTime).x;
			currentVelocity = velocity.x;
			return output;
		}

		// Shortest signed difference from current to target in degrees, -180..180.
		public static float DeltaAngle(float current, float target)
		{
			float delta = Repeat(target - current, 360f);
			if (delta > 180f)
			{
				delta -= 360f;
			}
			return delta;
		}

		public static float Repeat(float t, float length)
		{
			return Clamp(t - (float)Math.Floor(t / length) * length, 0f, length);
		}

		public static bool Approximately(float a, float b)
		{
			return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f);
		}

		// 2D gradient noise on an integer lattice, about 0..1, varying smoothly and equal to 0.5 at lattice points.
		public static float PerlinNoise(float x, float y)
		{
			// The lattice hash and gradients belong to this stub, so values do not match Unity's
			// PerlinNoise point for point; the final Clamp01 also keeps results inside 0..1, while
			// Unity's may fall slightly below 0 or above 1.
			int xi = (int)Math.Floor(x);
			int yi = (int)Math.Floor(y);
			float xf = x - xi;
			float yf = y - yi;
			float u = Fade(xf);
			float v = Fade(yf);
			float n00 = Grad(Hash(xi, yi), xf, yf);
			float n10 = Grad(Hash(xi + 1, yi), xf - 1f, yf);
			float n01 = Grad(Hash(xi, yi + 1), xf, yf - 1f);
			float n11 = Grad(Hash(xi + 1, yi + 1), xf - 1f, yf - 1f);
			float nx0 = n00 + (n10 - n00) * u;
			float nx1 = n01 + (n11 - n01) * u;
			float n = nx0 + (nx1 - nx0) * v;
			// n lies within about -0.71..0.71 for unit-length gradients.
			return Clamp01(0.5f + n * 0.7f);
		}

		private static float Fade(float t) => t * t * t * (t * (t * 6f - 15f) + 10f);

		private static int Hash(int x, int y)
		{
			unchecked
			{
				uint h = (uint)x * 0x8DA6B343u ^ (uint)y * 0xD8163841u;
				h ^= h >> 15;
				h *= 0x2C1B3C6Du;
				h ^= h >> 12;
				h *= 0x297A2D39u;
				h ^= h >> 15;
				return (int)(h & 7u);
			}
		}

		// Eight unit gradients, 45 degrees apart.
		private static float Grad(int hash, float x, float y)
		{
			const float d = 0.70710678f;
			switch (hash)
			{
				case 0: return x;
				case 1: return -x;
				case 2: return y;
				case 3: return -y;
				case 4: return (x + y) * d;
				case 5: return (x - y) * d;
				case 6: return (-x + y) * d;
				default: return (-x - y) * d;
			}
		}
	}
}
