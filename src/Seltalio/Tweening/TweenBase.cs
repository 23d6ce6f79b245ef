using UnityEngine;

namespace Seltalio.Tweening
{
	/// <summary>
	/// A reusable two-way tween between a start and an end value, configured fluently
	/// (From/To/WithTweenConfig/WithDirectionalEasing). Run heads for the end value and RunReversed
	/// for the start value, each from wherever the value is now, over the part of the duration that
	/// distance takes. The Snap methods jump without animating.
	/// </summary>
	public abstract class TweenBase<T> : MonoBehaviour
	{
		private T _from;
		private T _to;
		private TweenConfiguration _config = new TweenConfiguration();

		private bool _running;
		private bool _towardsEnd;
		private T _segmentStart;
		private float _segmentStartProgress;
		private float _segmentDuration;
		private float _elapsed;

		/// <summary>
		/// How far the value is from the start (0) towards the end (1).
		/// </summary>
		private float _progress;

		protected abstract T value { get; set; }

		protected abstract T Lerp(T a, T b, float t);

		public TweenBase<T> From(T from)
		{
			_from = from;
			return this;
		}

		public TweenBase<T> To(T to)
		{
			_to = to;
			return this;
		}

		public TweenBase<T> WithTweenConfig(TweenConfiguration config)
		{
			if (config != null)
			{
				_config = config;
			}
			return this;
		}

		/// <summary>
		/// Runs towards the start use the same easing as runs towards the end (an ease-out slows
		/// down at the start value too); these tweens always run so.
		/// </summary>
		public TweenBase<T> WithDirectionalEasing()
		{
			return this;
		}

		public void Run()
		{
			Begin(true);
		}

		public void RunReversed()
		{
			Begin(false);
		}

		public void SnapToStart()
		{
			_running = false;
			_progress = 0f;
			value = _from;
		}

		public void SnapToEnd()
		{
			_running = false;
			_progress = 1f;
			value = _to;
		}

		private void Begin(bool towardsEnd)
		{
			float remaining = towardsEnd ? 1f - _progress : _progress;
			_towardsEnd = towardsEnd;
			_segmentStart = value;
			_segmentStartProgress = _progress;
			_segmentDuration = _config.duration * remaining;
			_elapsed = 0f;
			_running = true;

			if (_segmentDuration <= 0f)
			{
				Finish();
			}
		}

		private void Update()
		{
			if (!_running)
			{
				return;
			}

			_elapsed += Time.unscaledDeltaTime;
			float t = Mathf.Clamp01(_elapsed / _segmentDuration);
			if (t >= 1f)
			{
				Finish();
				return;
			}

			float eased = _config.Evaluate(t);
			T target = _towardsEnd ? _to : _from;
			value = Lerp(_segmentStart, target, eased);

			_progress = Mathf.Lerp(_segmentStartProgress, _towardsEnd ? 1f : 0f, t);
		}

		private void Finish()
		{
			_running = false;
			_progress = _towardsEnd ? 1f : 0f;
			value = _towardsEnd ? _to : _from;
		}
	}
}
