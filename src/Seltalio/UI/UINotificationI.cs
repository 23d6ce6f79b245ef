using System;
using UnityEngine;

namespace Seltalio.UI
{
	/// <summary>
	/// A notification NotificationManager reuses for every queued item of one kind: it is set up with
	/// the item's payload, shown, and reports through onFinishNotification when it is done, which
	/// lets the manager show the next item.
	/// </summary>
	public abstract class UINotificationI : MonoBehaviour
	{
		private bool _showing;

		/// <summary>
		/// Raised once per Show, when the notification finishes.
		/// </summary>
		public event Action onFinishNotification;

		/// <summary>
		/// Set by the manager for each item; a tap on the notification runs it.
		/// </summary>
		public Action onClickNotification;

		/// <summary>
		/// Run by the notification once it is fully on screen.
		/// </summary>
		public Action onNotificationFullyRevealed;

		public abstract void Setup(object payload);

		public virtual void Show()
		{
			_showing = true;
			gameObject.SetActive(true);
		}

		/// <summary>
		/// Ends the notification; keepActivated leaves it on screen to finish its own fade-out.
		/// Late calls after the end only deactivate it.
		/// </summary>
		public virtual void Finish(bool keepActivated)
		{
			if (!keepActivated)
			{
				gameObject.SetActive(false);
			}

			if (!_showing)
			{
				return;
			}

			_showing = false;

			if (onFinishNotification != null)
			{
				onFinishNotification();
			}
		}
	}
}
