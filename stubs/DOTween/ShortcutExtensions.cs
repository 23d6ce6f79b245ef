// Stand-in for DOTween (DG.Tweening): the DO* shortcut tweens the game starts on engine objects
// (Transform scale, local move, punches and shake; Material colour). Each tween has the object as
// its target, so DOTween.Kill(object) finds it.
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Targeted(new TweenerCore<Vector3>(() => target.localScale, v => target.localScale = v, endValue, duration, TweenMath.Lerp), target);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Targeted(new TweenerCore<Vector3>(() => target.localPosition,
				v => target.localPosition = snapping ? TweenMath.Snap(v) : v, endValue, duration, TweenMath.Lerp), target);
		}

		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
		{
			return Targeted(TweenMath.NewPunch(() => target.localScale, v => target.localScale = v, punch, duration, vibrato, elasticity), target);
		}

		/// <summary>Punches the local Euler angles by punch degrees.</summary>
		public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
		{
			return Targeted(TweenMath.NewPunch(() => target.localEulerAngles, v => target.localEulerAngles = v, punch, duration, vibrato, elasticity), target);
		}

		/// <summary>Shakes the local position in its XY plane by up to strength, settling back where it started.</summary>
		public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false)
		{
			Vector3[] offsets = TweenMath.ShakeOffsets(duration, strength, vibrato, randomness);
			TweenerCore<Vector3> tween = new TweenerCore<Vector3>(() => target.localPosition,
				v => target.localPosition = snapping ? TweenMath.Snap(v) : v, default(Vector3), duration,
				(start, end, t) => TweenMath.AddScaled(start, TweenMath.ShakeAt(offsets, t), 1f));
			tween.easeType = Ease.Linear;
			return Targeted(tween, target);
		}

		public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
		{
			return Targeted(new TweenerCore<Color>(() => target.GetColor(property), c => target.SetColor(property, c), endValue, duration, TweenMath.Lerp), target);
		}

		private static Tweener Targeted(Tweener tween, object target)
		{
			tween.target = target;
			return tween;
		}
	}
}
