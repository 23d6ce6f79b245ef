using System;
using Seltalio.Common.Extensions;
using UnityEngine;

namespace Seltalio.Common.Utility
{
	/// <summary>
	/// The app's focus, pause and quit, for code that is not a component: the first subscription
	/// (or read of hasFocus) puts a listener object in the scene that survives scene loads.
	/// </summary>
	public static class ApplicationState
	{
		private static Listener _listener;
		private static bool _hasFocus = true;
		private static Action _quit;
		private static Action _paused;
		private static Action _resumed;

		public static bool hasFocus
		{
			get
			{
				EnsureListener();
				return _hasFocus;
			}
		}

		public static event Action quit
		{
			add { EnsureListener(); _quit += value; }
			remove { _quit -= value; }
		}

		/// <summary>
		/// The app went to the background.
		/// </summary>
		public static event Action paused
		{
			add { EnsureListener(); _paused += value; }
			remove { _paused -= value; }
		}

		/// <summary>
		/// The app came back from the background.
		/// </summary>
		public static event Action resumed
		{
			add { EnsureListener(); _resumed += value; }
			remove { _resumed -= value; }
		}

		private static void EnsureListener()
		{
			if (_listener == null)
			{
				GameObject go = new GameObject("ApplicationState");
				UnityEngine.Object.DontDestroyOnLoad(go);
				_listener = go.AddComponent<Listener>();
			}
		}

		private sealed class Listener : MonoBehaviour
		{
			private void OnApplicationFocus(bool focus)
			{
				_hasFocus = focus;
			}

			private void OnApplicationPause(bool pause)
			{
				(pause ? _paused : _resumed).SafeInvoke();
			}

			private void OnApplicationQuit()
			{
				_quit.SafeInvoke();
			}
		}
	}
}
