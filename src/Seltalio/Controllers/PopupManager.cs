using System;
using System.Collections.Generic;
using Seltalio.UI;
using UnityEngine;

namespace Seltalio.Controllers
{
	/// <summary>
	/// Keeps the open popups as a stack under one anchor. Each popup type is built once from
	/// "ui/popups/&lt;TypeName&gt;" and reused after it closes; a type asked for while its instance is
	/// still open gets a second instance.
	/// </summary>
	public class PopupManager
	{
		private readonly GameObject _popupAnchor;
		private readonly Dictionary<Type, List<UIPopupI>> _instances = new Dictionary<Type, List<UIPopupI>>();
		private readonly List<UIPopupI> _stack = new List<UIPopupI>();
		private readonly Dictionary<UIPopupI, Action<UIPopupI>> _closeActions = new Dictionary<UIPopupI, Action<UIPopupI>>();

		/// <summary>
		/// Raised whenever a popup is opened or closed, after the new topmost popup is in front.
		/// </summary>
		public event Action OnTopmostPopupChange;

		public PopupManager(GameObject popupAnchor)
		{
			_popupAnchor = popupAnchor;
		}

		public UIPopupI GetTopmostPopup()
		{
			return _stack.Count > 0 ? _stack[_stack.Count - 1] : null;
		}

		/// <summary>
		/// Order: the current topmost popup is sent to the back (if it allows), the new one gets
		/// its payload, opens and comes to the front, then onOpen runs. onClose runs once, after the
		/// popup has closed and left the stack.
		/// </summary>
		public void ShowPopup<T>(object payload = null, Action<UIPopupI> onOpen = null, Action<UIPopupI> onClose = null) where T : UIPopupI
		{
			T popup = RetrievePopup<T>();

			UIPopupI previous = GetTopmostPopup();
			if (previous != null && previous.isInFront && previous.AllowsSendToBack())
			{
				previous.SendToBack();
			}

			_stack.Add(popup);
			_closeActions[popup] = onClose;
			popup.onClose += HandlePopupClosed;

			popup.gameObject.SetActive(true);
			popup.Setup(payload);
			popup.Open();
			popup.BringToFront();

			if (onOpen != null)
			{
				onOpen(popup);
			}

			NotifyTopmostChange();
		}

		/// <summary>
		/// Closes every open popup, topmost first. Popups opened by close callbacks meanwhile stay
		/// open.
		/// </summary>
		public void CloseAll()
		{
			List<UIPopupI> open = new List<UIPopupI>(_stack);
			for (int i = open.Count - 1; i >= 0; i--)
			{
				if (_stack.Contains(open[i]))
				{
					open[i].Close();
				}
			}
		}

		private T RetrievePopup<T>() where T : UIPopupI
		{
			List<UIPopupI> instances;
			if (!_instances.TryGetValue(typeof(T), out instances))
			{
				instances = new List<UIPopupI>();
				_instances.Add(typeof(T), instances);
			}

			instances.RemoveAll(instance => instance == null);

			foreach (UIPopupI instance in instances)
			{
				if (!_stack.Contains(instance))
				{
					return (T) instance;
				}
			}

			T created = Resource.InstantiateObject<T>(_popupAnchor.transform);
			created.name = "_" + typeof(T).Name;
			instances.Add(created);
			return created;
		}

		private void HandlePopupClosed(UIPopupI popup)
		{
			popup.onClose -= HandlePopupClosed;

			_stack.Remove(popup);

			Action<UIPopupI> closeAction;
			if (_closeActions.TryGetValue(popup, out closeAction))
			{
				_closeActions.Remove(popup);
				if (closeAction != null)
				{
					closeAction(popup);
				}
			}

			// A popup that stayed in front (it refused to go back, or a close callback just opened
			// it) is not brought forward a second time.
			UIPopupI top = GetTopmostPopup();
			if (top != null && !top.isInFront)
			{
				top.BringToFront();
			}

			NotifyTopmostChange();
		}

		private void NotifyTopmostChange()
		{
			if (OnTopmostPopupChange != null)
			{
				OnTopmostPopupChange();
			}
		}
	}
}
