using System;
using UnityEngine;

namespace Seltalio.Tweening
{
	/// <summary>
	/// Duration and easing of a TweenBase, set in the inspector of the component that builds the
	/// tween.
	/// </summary>
	[Serializable]
	public class TweenConfiguration
	{
		public enum Easing
		{
			Linear,
			EaseIn,
			EaseOut,
			EaseInOut
		}

		public float duration = 0.2f;
		public Easing easing = Easing.EaseOut;

		/// <summary>
		/// Maps linear progress 0..1 to eased progress 0..1.
		/// </summary>
		public float Evaluate(float t)
		{
			t = Mathf.Clamp01(t);
			switch (easing)
			{
				case Easing.EaseIn:
					return t * t;
				case Easing.EaseOut:
					return 1f - (1f - t) * (1f - t);
				case Easing.EaseInOut:
					return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
				default:
					return t;
			}
		}
	}
}
