// Stand-in for DOTween (DG.Tweening): the easing curves the game picks, with their formulas.
// A tween with no ease set uses OutQuad, as DOTween does by default.
using System;

namespace DG.Tweening
{
	public enum Ease
	{
		Linear,
		InSine,
		OutSine,
		InOutSine,
		OutQuad,
		InCubic,
		InQuart,
		InCirc,
		OutCirc
	}

	internal static class EaseCurves
	{
		/// <summary>Maps elapsed time (0..duration) to the eased fraction of the change (0..1).</summary>
		public static float Evaluate(Ease ease, float time, float duration)
		{
			if (duration <= 0f)
			{
				return 1f;
			}
			double t = time / duration;
			if (t <= 0)
			{
				return 0f;
			}
			if (t >= 1)
			{
				return 1f;
			}
			switch (ease)
			{
			case Ease.Linear:
				return (float)t;
			case Ease.InSine:
				return (float)(1 - Math.Cos(t * Math.PI / 2));
			case Ease.OutSine:
				return (float)Math.Sin(t * Math.PI / 2);
			case Ease.InOutSine:
				return (float)(-(Math.Cos(Math.PI * t) - 1) / 2);
			case Ease.InCubic:
				return (float)(t * t * t);
			case Ease.InQuart:
				return (float)(t * t * t * t);
			case Ease.InCirc:
				return (float)(1 - Math.Sqrt(1 - t * t));
			case Ease.OutCirc:
				return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
			default:
				return (float)(t * (2 - t));
			}
		}
	}
}
