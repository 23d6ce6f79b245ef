// Stand-in for DOTween (DG.Tweening): Tweener, a tween of one value read and written through a
// getter and a setter. The start value is read from the getter the first time the tween writes
// (unless From or ChangeStartValue gave one), and kept for every later loop and restart.
using System;

namespace DG.Tweening
{
	public abstract class Tweener : Tween
	{
		internal bool startedUp;

		internal Tweener()
		{
		}

		internal override bool Started
		{
			get { return startedUp; }
		}

		/// <summary>Sets the value the tween starts from instead of the one it would read.</summary>
		public abstract Tweener ChangeStartValue(object newStartValue);

		/// <summary>Turns the tween round: it jumps now to its end value and plays back to the current one.</summary>
		internal abstract void SetFrom();
	}

	/// <summary>
	/// The one tweener class: evaluate gives the value for (start value, end value, eased fraction),
	/// a plain interpolation for To tweens and an offset curve for punches and shakes.
	/// </summary>
	internal sealed class TweenerCore<T> : Tweener
	{
		private readonly DOGetter<T> _getter;
		private readonly DOSetter<T> _setter;
		private readonly Func<T, T, float, T> _evaluate;
		private T _startValue;
		private T _endValue;

		internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> evaluate)
		{
			_getter = getter;
			_setter = setter;
			_endValue = endValue;
			_evaluate = evaluate;
			this.duration = duration > 0f ? duration : 0f;
		}

		internal override void Render(float time, bool backwards)
		{
			if (!startedUp)
			{
				_startValue = _getter();
				startedUp = true;
			}
			_setter(_evaluate(_startValue, _endValue, EaseCurves.Evaluate(easeType, time, duration)));
		}

		internal override void RenderRewind()
		{
			if (startedUp)
			{
				_setter(_evaluate(_startValue, _endValue, 0f));
			}
		}

		public override Tweener ChangeStartValue(object newStartValue)
		{
			_startValue = (T)newStartValue;
			startedUp = true;
			return this;
		}

		internal override void SetFrom()
		{
			T current = _getter();
			_startValue = _endValue;
			_endValue = current;
			startedUp = true;
			_setter(_evaluate(_startValue, _endValue, 0f));
		}
	}
}
