using System;

namespace Seltalio.UI
{
	/// <summary>
	/// A part of a screen that opens over it (a slide-in page) and is closed by the back step before
	/// the screen itself. The owning screen shows it and starts TransitionIn; GoBack starts
	/// TransitionOut. With TransitionType.None both transitions end at once; with Override the
	/// subclass animates and reports the end through TransitionInFinished/TransitionOutFinished.
	/// </summary>
	public class UIScreenSection : UIModule
	{
		/// <summary>
		/// Set by subclasses while their transition animation runs; cleared when a transition
		/// finishes.
		/// </summary>
		protected bool _transitioning;

		public event Action onTransitionInStarted;
		public event Action onTransitionInFinished;
		public event Action onTransitionOutStarted;
		public event Action onTransitionOutFinished;

		public virtual void TransitionIn(TransitionType transType)
		{
			if (onTransitionInStarted != null)
			{
				onTransitionInStarted();
			}

			if (transType != TransitionType.Override)
			{
				TransitionInFinished();
			}
		}

		public virtual void TransitionOut(TransitionType transType)
		{
			if (onTransitionOutStarted != null)
			{
				onTransitionOutStarted();
			}

			if (transType != TransitionType.Override)
			{
				TransitionOutFinished();
			}
		}

		protected void TransitionInFinished()
		{
			_transitioning = false;

			if (onTransitionInFinished != null)
			{
				onTransitionInFinished();
			}
		}

		protected void TransitionOutFinished()
		{
			_transitioning = false;

			if (onTransitionOutFinished != null)
			{
				onTransitionOutFinished();
			}
		}
	}
}
