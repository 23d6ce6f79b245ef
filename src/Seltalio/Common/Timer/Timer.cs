using System;
using System.Collections.Generic;
using Seltalio.Common.Utility;
using UnityEngine;

namespace Seltalio.Common.Timer
{
	/// <summary>
	/// Repeating interval timer: once started it raises intervalElapsed every interval seconds
	/// of game time until Stop is called (one-shot users stop it in their handler). Start begins
	/// a fresh interval. Running timers are ticked by StaticUpdater once a frame.
	/// With leaveActive set the timer also counts the time the application spends in the
	/// background; otherwise that time is skipped.
	/// </summary>
	public class Timer
	{
		private static readonly List<Timer> _running = new List<Timer>();
		private static StaticUpdater _hookedUpdater;
		private static DateTime _pausedAtUtc;

		private readonly bool _leaveActive;
		private string _name;
		private float _elapsed;
		private int _startFrame;

		public float interval;

		public event Action intervalElapsed;

		public Timer() : this(1f)
		{
		}

		public Timer(float interval, bool leaveActive = false)
		{
			this.interval = interval;
			_leaveActive = leaveActive;
			_name = GetType().Name;
		}

		public bool isRunning { get; private set; }

		public void SetName(string name)
		{
			_name = name;
		}

		public void Start()
		{
			Restart();
			_startFrame = Time.frameCount;
			if (!isRunning)
			{
				isRunning = true;
				_running.Add(this);
			}
			HookUpdater();
		}

		public void Stop()
		{
			if (isRunning)
			{
				isRunning = false;
				_running.Remove(this);
			}
		}

		public override string ToString()
		{
			return _name + " (" + interval + " s" + (isRunning ? ", running" : string.Empty) + ")";
		}

		/// <summary>
		/// Runs the action once, delay seconds of game time from now.
		/// </summary>
		public static void ExecuteWithDelay(float delay, Action action)
		{
			var timer = new Timer(delay, false);
			timer.SetName("ExecuteWithDelay");
			timer.intervalElapsed += () =>
			{
				timer.Stop();
				if (action != null)
				{
					action();
				}
			};
			timer.Start();
		}

		/// <summary>
		/// Runs the action during the next frame's update.
		/// </summary>
		public static void ExecuteNextFrame(Action action)
		{
			ExecuteWithDelay(0f, action);
		}

		protected virtual void Restart()
		{
			_elapsed = 0f;
		}

		/// <summary>
		/// Seconds counted since the interval began.
		/// </summary>
		protected virtual float Advance(float frameDelta)
		{
			_elapsed += frameDelta;
			return _elapsed;
		}

		protected virtual void Consume(float seconds)
		{
			_elapsed -= seconds;
		}

		/// <summary>
		/// Called on return from the background with the seconds spent there.
		/// </summary>
		protected virtual void Resumed(float secondsAway, bool leaveActive)
		{
			if (leaveActive)
			{
				_elapsed += secondsAway;
			}
		}

		private void Tick(float frameDelta)
		{
			float counted = Advance(frameDelta);
			if (counted < interval)
			{
				return;
			}
			// One event per frame at most; time beyond a whole number of intervals carries over.
			Consume(interval > 0f ? interval * Mathf.Floor(counted / interval) : counted);
			Action handler = intervalElapsed;
			if (handler != null)
			{
				handler();
			}
		}

		private static void HookUpdater()
		{
			StaticUpdater updater = StaticUpdater.instance;
			if (_hookedUpdater == updater)
			{
				return;
			}
			_hookedUpdater = updater;
			updater.onUpdate += TickAll;
			updater.onApplicationPause += ApplicationPaused;
		}

		private static void TickAll(float frameDelta)
		{
			if (_running.Count == 0)
			{
				return;
			}
			foreach (Timer timer in _running.ToArray())
			{
				// A timer started during this frame counts from the next one.
				if (timer.isRunning && timer._startFrame != Time.frameCount)
				{
					timer.Tick(frameDelta);
				}
			}
		}

		private static void ApplicationPaused(bool paused)
		{
			if (paused)
			{
				_pausedAtUtc = DateTime.UtcNow;
				return;
			}
			if (_pausedAtUtc == default(DateTime))
			{
				return;
			}
			float away = (float)(DateTime.UtcNow - _pausedAtUtc).TotalSeconds;
			_pausedAtUtc = default(DateTime);
			foreach (Timer timer in _running.ToArray())
			{
				timer.Resumed(away, timer._leaveActive);
			}
		}
	}
}
