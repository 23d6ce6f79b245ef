using System;

namespace Seltalio.Common.Timer
{
	/// <summary>
	/// A Timer that counts wall-clock time, so slow motion and a paused time scale do not delay
	/// it. Without leaveActive the time spent in the background is left out.
	/// </summary>
	public class RealTimer : Timer
	{
		private DateTime _intervalStartUtc;

		public RealTimer(float interval, bool leaveActive = false) : base(interval, leaveActive)
		{
		}

		protected override void Restart()
		{
			_intervalStartUtc = DateTime.UtcNow;
		}

		protected override float Advance(float frameDelta)
		{
			return (float)(DateTime.UtcNow - _intervalStartUtc).TotalSeconds;
		}

		protected override void Consume(float seconds)
		{
			_intervalStartUtc = _intervalStartUtc.AddSeconds(seconds);
		}

		protected override void Resumed(float secondsAway, bool leaveActive)
		{
			if (!leaveActive)
			{
				_intervalStartUtc = _intervalStartUtc.AddSeconds(secondsAway);
			}
		}
	}
}
