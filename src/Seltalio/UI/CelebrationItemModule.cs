using System;
using UnityEngine;

namespace Seltalio.UI
{
	/// <summary>
	/// One item of the celebration sequence. The subclass animates it in, reports Begin, then Idle
	/// once it waits for the player; a tap on the input trap sets _skip, after which it animates out
	/// and reports ShowNext (the popup starts the next item) and Finish (the popup removes it).
	/// Taps before Idle are ignored.
	/// </summary>
	public abstract class CelebrationItemModule : UIModule
	{
		/// <summary>
		/// Full-screen collider that catches the tap ending the item.
		/// </summary>
		[SerializeField]
		protected GameObject inputTrap;

		/// <summary>
		/// Becomes true on the first tap after the item reported Idle.
		/// </summary>
		protected bool _skip;

		private bool _idle;

		public event Action<CelebrationItemModule> OnBegin;
		public event Action<CelebrationItemModule> OnShowNext;
		public event Action<CelebrationItemModule> OnFinish;

		/// <summary>
		/// The menu lights the popup switches to while this item shows.
		/// </summary>
		public virtual UIController.LightType lightType
		{
			get { return UIController.LightType.General; }
		}

		public override void Init(object preparePayload = null)
		{
			base.Init(preparePayload);

			if (inputTrap != null)
			{
				UIEventListener.Get(inputTrap).onClick += ReceiveInput;
			}
		}

		public override void Show(object preparePayload = null)
		{
			_skip = false;
			_idle = false;
			base.Show(preparePayload);
		}

		/// <summary>
		/// A tap on the trap; the base turns it into a skip once the item is idle.
		/// </summary>
		protected virtual void ReceiveInput(GameObject obj)
		{
			if (_idle)
			{
				_skip = true;
			}
		}

		protected void NotifyBegin()
		{
			if (OnBegin != null)
			{
				OnBegin(this);
			}
		}

		protected void NotifyIdle()
		{
			_idle = true;
		}

		protected void NotifyShowNext()
		{
			if (OnShowNext != null)
			{
				OnShowNext(this);
			}
		}

		protected void NotifyFinish()
		{
			if (OnFinish != null)
			{
				OnFinish(this);
			}
		}
	}
}
