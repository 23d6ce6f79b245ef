using System;
using UnityEngine;

namespace Seltalio.UI
{
	/// <summary>
	/// A popup on PopupManager's stack. The manager sets it up with its payload, opens it and brings
	/// it to the front; a popup opened over it sends it to the back (unless it refuses). It closes
	/// with a result, which the close callbacks read: Accepted only through CloseWithResult,
	/// Dismissed otherwise. A closed popup is deactivated and kept for the next opening.
	/// </summary>
	public abstract class UIPopupI : MonoBehaviour
	{
		public enum Result
		{
			Accepted,
			Dismissed
		}

		private bool _inFront;

		public Result result { get; private set; }

		private bool _open;

		/// <summary>
		/// Raised after the popup has closed and been deactivated; result is final by then.
		/// </summary>
		public event Action<UIPopupI> onClose;

		/// <summary>
		/// Takes the payload the popup was requested with; typed popups override this through
		/// UIPopup&lt;T&gt;.
		/// </summary>
		public virtual void Setup(object payload)
		{
		}

		public virtual void Open()
		{
			gameObject.SetActive(true);
			result = Result.Dismissed;
			_open = true;
		}

		/// <summary>
		/// A popup still in front is sent to the back first, so what BringToFront switched on is
		/// switched off again.
		/// </summary>
		public virtual void Close()
		{
			if (!_open)
			{
				return;
			}

			_open = false;

			if (_inFront)
			{
				SendToBack();
			}

			gameObject.SetActive(false);

			if (onClose != null)
			{
				onClose(this);
			}
		}

		public void CloseWithResult(Result closeResult)
		{
			if (!_open)
			{
				return;
			}

			result = closeResult;
			Close();
		}

		/// <summary>
		/// Called when the popup becomes the topmost one.
		/// </summary>
		public virtual void BringToFront()
		{
			_inFront = true;
		}

		/// <summary>
		/// Called when another popup covers this one, and on closing while in front.
		/// </summary>
		public virtual void SendToBack()
		{
			_inFront = false;
		}

		internal bool isInFront
		{
			get { return _inFront; }
		}

		/// <summary>
		/// False keeps the popup in front even while another popup is opened over it.
		/// </summary>
		public virtual bool AllowsSendToBack()
		{
			return true;
		}

		/// <summary>
		/// True when the popup covers the world completely, so the game camera may stop while it is
		/// on top.
		/// </summary>
		public virtual bool AllowsGameCameraOff()
		{
			return false;
		}

		/// <summary>
		/// Reports that the popup's action was carried out; nothing in the game listens for it.
		/// </summary>
		protected void FirePopupEvent()
		{
		}
	}
}
