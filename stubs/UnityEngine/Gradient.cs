// Stand-in for the Unity engine's Gradient (UnityEngine): colour keys and alpha keys over time 0..1,
// each blended linearly between neighbouring keys and held past the first and last. A new Gradient
// is opaque white.
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
	[Serializable]
	[JsonObject(MemberSerialization.OptIn)]
	public class Gradient
	{
		private GradientColorKey[] m_ColorKeys =
		{
			new GradientColorKey(Color.white, 0f),
			new GradientColorKey(Color.white, 1f)
		};

		private GradientAlphaKey[] m_AlphaKeys =
		{
			new GradientAlphaKey(1f, 0f),
			new GradientAlphaKey(1f, 1f)
		};

		public Color Evaluate(float time)
		{
			Color c = EvaluateColor(time);
			c.a = EvaluateAlpha(time);
			return c;
		}

		private Color EvaluateColor(float time)
		{
			GradientColorKey[] keys = m_ColorKeys;
			if (keys.Length == 0)
			{
				return Color.white;
			}
			if (time <= keys[0].time)
			{
				return keys[0].color;
			}
			for (int i = 1; i < keys.Length; i++)
			{
				if (time <= keys[i].time)
				{
					float span = keys[i].time - keys[i - 1].time;
					float t = span > 0f ? (time - keys[i - 1].time) / span : 1f;
					return Color.LerpUnclamped(keys[i - 1].color, keys[i].color, t);
				}
			}
			return keys[keys.Length - 1].color;
		}

		private float EvaluateAlpha(float time)
		{
			GradientAlphaKey[] keys = m_AlphaKeys;
			if (keys.Length == 0)
			{
				return 1f;
			}
			if (time <= keys[0].time)
			{
				return keys[0].alpha;
			}
			for (int i = 1; i < keys.Length; i++)
			{
				if (time <= keys[i].time)
				{
					float span = keys[i].time - keys[i - 1].time;
					float t = span > 0f ? (time - keys[i - 1].time) / span : 1f;
					return keys[i - 1].alpha + (keys[i].alpha - keys[i - 1].alpha) * t;
				}
			}
			return keys[keys.Length - 1].alpha;
		}
	}
}
