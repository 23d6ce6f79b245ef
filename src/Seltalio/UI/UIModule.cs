using UnityEngine;

namespace Seltalio.UI
{
	/// <summary>
	/// Base of every piece of interface built from a prefab (screens, sections, panels, bars).
	/// ModuleFactory creates it and calls Init once with the prepare payload; Show and Hide switch
	/// it on and off. Listeners are attached once at Init and removed when the module is destroyed.
	/// </summary>
	public class UIModule : MonoBehaviour
	{
		private bool _listenersAttached;

		/// <summary>
		/// A module stays as the prefab left it (usually visible) after Init; only Show and Hide
		/// change that.
		/// </summary>
		public virtual void Init(object preparePayload = null)
		{
			if (!_listenersAttached)
			{
				_listenersAttached = true;
				AttachListeners();
			}

			HandlePrepare(preparePayload);
		}

		/// <summary>
		/// Activates the module and prepares it again; a null payload keeps what the last prepare
		/// set up.
		/// </summary>
		public virtual void Show(object preparePayload = null)
		{
			gameObject.SetActive(true);
			HandlePrepare(preparePayload);
		}

		public virtual void Hide()
		{
			gameObject.SetActive(false);
		}

		protected virtual void HandlePrepare(object arg)
		{
		}

		protected virtual void AttachListeners()
		{
		}

		protected virtual void RemoveListeners()
		{
		}

		protected virtual void OnDestroy()
		{
			if (_listenersAttached)
			{
				_listenersAttached = false;
				RemoveListeners();
			}
		}
	}
}
