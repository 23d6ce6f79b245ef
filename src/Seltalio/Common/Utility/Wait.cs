using System;
using System.Collections;
using UnityEngine;

namespace Seltalio.Common.Utility
{
	/// <summary>
	/// A configurable wait for coroutines: Wait.For(seconds) runs out after that many seconds (game
	/// time, or unscaled time with UnscaledSeconds); PauseWhile stops the clock while its condition
	/// holds, While ends the wait early as soon as its condition turns false. didTimeout tells
	/// whether the time ran out; ThenInvoke actions run when the wait ends.
	/// </summary>
	public class Wait
	{
		private readonly float _seconds;
		private bool _unscaled;
		private Func<bool> _pauseCondition;
		private Func<bool> _whileCondition;
		private Action<Wait> _then;

		private Wait(float seconds)
		{
			_seconds = seconds;
		}

		public bool didTimeout { get; private set; }

		public static Wait For(float seconds)
		{
			return new Wait(seconds);
		}

		public Wait UnscaledSeconds()
		{
			_unscaled = true;
			return this;
		}

		public Wait PauseWhile(Func<bool> condition)
		{
			_pauseCondition = condition;
			return this;
		}

		public Wait While(Func<bool> condition)
		{
			_whileCondition = condition;
			return this;
		}

		public Wait ThenInvoke(Action<Wait> action)
		{
			_then += action;
			return this;
		}

		public Coroutine StartCoroutineOn(MonoBehaviour host)
		{
			return host.StartCoroutine(Run());
		}

		public Coroutine StartCoroutine()
		{
			return CoroutineUtil.StartCoroutine(Run());
		}

		private IEnumerator Run()
		{
			didTimeout = false;
			float elapsed = 0f;
			while (_whileCondition == null || _whileCondition())
			{
				if (elapsed >= _seconds)
				{
					didTimeout = true;
					break;
				}
				yield return null;
				if (_pauseCondition == null || !_pauseCondition())
				{
					elapsed += _unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
				}
			}
			if (_then != null)
			{
				_then(this);
			}
		}
	}
}
