// Stand-in for DOTween (DG.Tweening): the chained settings the game puts on a tween (SetEase,
// SetLoops, OnComplete, From). Each returns the tween it was called on. Settings are for tweens not
// yet put into a sequence.
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null && t.active)
			{
				t.easeType = ease;
			}
			return t;
		}

		/// <summary>loops -1 repeats forever; 0 counts as 1.</summary>
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			if (t != null && t.active && t.parent == null)
			{
				t.loops = loops == 0 ? 1 : (loops < 0 ? -1 : loops);
				t.loopType = loopType;
			}
			return t;
		}

		/// <summary>The target that DOTween.Kill(target) finds the tween by.</summary>
		public static T SetTarget<T>(this T t, object target) where T : Tween
		{
			if (t != null && t.active)
			{
				t.target = target;
			}
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active)
			{
				t.onComplete = action;
			}
			return t;
		}

		/// <summary>Plays from the given end value to the current one, jumping to the given value now.</summary>
		public static T From<T>(this T t) where T : Tweener
		{
			if (t != null && t.active && !t.startedUp)
			{
				t.SetFrom();
			}
			return t;
		}
	}
}
