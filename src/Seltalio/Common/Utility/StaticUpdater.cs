using System;
using Seltalio.Common.Extensions;
using UnityEngine;

namespace Seltalio.Common.Utility
{
	/// <summary>
	/// Frame events and a coroutine host for code that is not a component. The instance is the
	/// first StaticUpdater found in the scene, or one made on its own GameObject that survives
	/// scene loads.
	/// </summary>
	public class StaticUpdater : MonoBehaviour
	{
		private static StaticUpdater _instance;

		public static StaticUpdater instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType<StaticUpdater>();
					if (_instance == null)
					{
						var go = new GameObject("StaticUpdater");
						DontDestroyOnLoad(go);
						_instance = go.AddComponent<StaticUpdater>();
					}
				}
				return _instance;
			}
		}

		/// <summary>
		/// Raised every frame with the frame's game-time delta.
		/// </summary>
		public event Action<float> onUpdate;

		public event Action<float> onLateUpdate;

		/// <summary>
		/// Raised with true when the application goes to the background and false when it returns.
		/// </summary>
		public event Action<bool> onApplicationPause;

		private void Awake()
		{
			if (_instance == null)
			{
				_instance = this;
			}
		}

		private void OnDestroy()
		{
			if (_instance == this)
			{
				_instance = null;
			}
		}

		private void Update()
		{
			onUpdate.SafeInvoke(Time.deltaTime);
		}

		private void LateUpdate()
		{
			onLateUpdate.SafeInvoke(Time.deltaTime);
		}

		private void OnApplicationPause(bool paused)
		{
			onApplicationPause.SafeInvoke(paused);
		}
	}
}
