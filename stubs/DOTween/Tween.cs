// Stand-in for DOTween (DG.Tweening): Tween, the base of every tweener and sequence. A tween plays
// on its own from the frame after it is made, advanced by the hidden updater object with the
// engine's scaled Time.deltaTime; it runs its loops (a count of -1 loops forever), lands on its end
// value, calls its OnComplete callback and is then killed. A tween put into a sequence is driven by
// that sequence instead and can no longer be played, paused or killed on its own.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal object target;
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease easeType = Ease.OutQuad;
		internal TweenCallback onComplete;
		internal bool active = true;
		internal bool isPlaying = true;
		internal bool isComplete;
		internal Sequence parent;
		internal float fullPosition;
		internal int completedLoops;

		internal Tween()
		{
			TweenManager.Add(this);
		}

		internal float FullDuration
		{
			get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
		}

		// Inside a sequence an endless loop counts as a single pass.
		internal float NestedDuration
		{
			get { return loops < 0 ? duration : duration * loops; }
		}

		/// <summary>Whether some value has been written since the tween was made or rewound.</summary>
		internal abstract bool Started { get; }

		/// <summary>Writes the state at a time within one pass (0..duration).</summary>
		internal abstract void Render(float time, bool backwards);

		/// <summary>Puts whatever the tween has written back to its start state.</summary>
		internal abstract void RenderRewind();

		internal virtual void BeginLoop(int loopIndex)
		{
		}

		public float Duration(bool includeLoops = true)
		{
			return includeLoops ? FullDuration : duration;
		}

		public bool IsPlaying()
		{
			return active && isPlaying && !isComplete;
		}

		public void Play()
		{
			if (active && parent == null && !isComplete)
			{
				isPlaying = true;
			}
		}

		public void Pause()
		{
			if (active && parent == null)
			{
				isPlaying = false;
			}
		}

		public void Kill(bool complete = false)
		{
			if (!active || parent != null)
			{
				return;
			}
			if (complete)
			{
				Complete();
			}
			if (active)
			{
				Deactivate();
			}
		}

		/// <summary>Jumps to the end and calls OnComplete. A tween looping forever has no end.</summary>
		public void Complete()
		{
			if (!active || parent != null || loops < 0 || isComplete)
			{
				return;
			}
			GotoFull(FullDuration);
		}

		public void Restart(bool includeDelay = true)
		{
			if (!active || parent != null)
			{
				return;
			}
			Rewind();
			isPlaying = true;
		}

		internal virtual void Deactivate()
		{
			active = false;
			isPlaying = false;
			TweenManager.Remove(this);
		}

		internal void Rewind()
		{
			fullPosition = 0f;
			completedLoops = 0;
			isComplete = false;
			RenderRewind();
		}

		internal void Advance(float deltaTime)
		{
			if (IsPlaying())
			{
				GotoFull(fullPosition + deltaTime);
			}
		}

		/// <summary>Moves a free tween to a point of its whole timeline, passing each loop end on the way.</summary>
		internal void GotoFull(float position)
		{
			if (duration <= 0f)
			{
				RenderLoop(0f, 0);
				completedLoops = Math.Max(loops, 1);
				fullPosition = 0f;
				ReachEnd();
				return;
			}
			while (active && !isComplete)
			{
				float loopStart = completedLoops * duration;
				float loopEnd = loopStart + duration;
				if (position < loopEnd)
				{
					fullPosition = position;
					RenderLoop(position - loopStart, completedLoops);
					return;
				}
				RenderLoop(duration, completedLoops);
				completedLoops++;
				fullPosition = loopEnd;
				if (loops >= 0 && completedLoops >= loops)
				{
					ReachEnd();
					return;
				}
				BeginLoop(completedLoops);
			}
		}

		/// <summary>Moves a tween held by a sequence to a point of its own timeline.</summary>
		internal void RenderNested(float position)
		{
			int loopCount = loops < 0 ? 1 : loops;
			float total = duration * loopCount;
			if (position >= total)
			{
				RenderLoop(duration, loopCount - 1);
				if (!isComplete)
				{
					isComplete = true;
					InvokeCallback(onComplete);
				}
				return;
			}
			isComplete = false;
			if (position < 0f)
			{
				position = 0f;
			}
			int loop = (int)(position / duration);
			RenderLoop(position - loop * duration, loop);
		}

		private void RenderLoop(float localTime, int loopIndex)
		{
			bool backwards = loopType == LoopType.Yoyo && loopIndex % 2 == 1;
			Render(backwards ? duration - localTime : localTime, backwards);
		}

		private void ReachEnd()
		{
			isComplete = true;
			isPlaying = false;
			InvokeCallback(onComplete);
			if (active && parent == null)
			{
				Deactivate();
			}
		}

		/// <summary>As DOTween does, an exception in a callback is logged and does not stop the tweens.</summary>
		internal static void InvokeCallback(TweenCallback callback)
		{
			if (callback == null)
			{
				return;
			}
			try
			{
				callback();
			}
			catch (Exception e)
			{
				Debug.LogError("DOTween: a tween callback threw " + e);
			}
		}
	}
}
