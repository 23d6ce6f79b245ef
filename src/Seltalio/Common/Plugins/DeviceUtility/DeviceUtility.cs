using System;
using System.Diagnostics;
using System.Globalization;
using UnityEngine;

namespace Seltalio.Common.Plugins.DeviceUtility
{
	/// <summary>
	/// Device facts and services that a native plug-in gives on a phone. Here they come from the
	/// .NET runtime; the native exit popup is not shown and answers with its cancel button, and
	/// text for the clipboard goes to the log.
	/// </summary>
	public static class DeviceUtility
	{
		private const string DEVICE_ID_KEY = "DeviceUtility.DeviceIdentifier";

		/// <summary>
		/// The folder for the player's save files.
		/// </summary>
		public static string GetUserDataPath()
		{
			return Application.persistentDataPath;
		}

		/// <summary>
		/// A random id made on first use and kept in PlayerPrefs.
		/// </summary>
		public static string GetDeviceIdentifier()
		{
			string id = PlayerPrefs.GetString(DEVICE_ID_KEY, string.Empty);
			if (string.IsNullOrEmpty(id))
			{
				id = Guid.NewGuid().ToString("N");
				PlayerPrefs.SetString(DEVICE_ID_KEY, id);
				PlayerPrefs.Save();
			}
			return id;
		}

		public static string GetLocale()
		{
			return CultureInfo.CurrentCulture.Name;
		}

		public static string GetBundleVersion()
		{
			return Application.version;
		}

		public static void SetDeviceClipBoard(string text)
		{
			UnityEngine.Debug.Log("Copied to the clipboard:\n" + text);
		}

		/// <summary>
		/// Megabytes the runtime can still use, or 0 when unknown.
		/// </summary>
		public static int GetDeviceFreeMemory()
		{
			long available = GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
			if (available <= 0)
			{
				return 0;
			}
			long used;
			using (Process process = Process.GetCurrentProcess())
			{
				used = process.WorkingSet64;
			}
			return (int)Math.Max(0L, (available - used) / (1024L * 1024L));
		}

		/// <summary>
		/// Asks the player to pick a button; onButton receives the text of the chosen button.
		/// </summary>
		public static void ShowNativePopup(string title, string message, string cancelButton, string otherButton, Action<string> onButton)
		{
			UnityEngine.Debug.Log("Native popup \"" + title + "\": " + message + " [" + cancelButton + "] [" + otherButton + "] -> " + cancelButton);
			if (onButton != null)
			{
				onButton(cancelButton);
			}
		}
	}
}
