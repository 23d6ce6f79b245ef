namespace Seltalio.data
{
	using System;
	using System.Collections;
	using Seltalio.Common.HTTP;
	using UnityEngine;

	public static partial class GoogleDataSync
	{
		/// <summary>
		/// Downloads one sheet as tab-separated text and hands it to importAction. _syncCount holds
		/// the downloads still running and _progress the share of the started ones that are done.
		/// </summary>
		static IEnumerator SyncInternal(string name, string docKey, string sheetGid, Action<string> importAction)
		{
			if (_syncCount == 0)
			{
				_totalAmountOfSyncs = 0f;
				_progress = 0f;
			}
			_syncCount++;
			_totalAmountOfSyncs++;
			_info = "Downloading " + name;

			IRequest request = WebClient.CreateGet(new Uri(string.Format(BASE_URL, docKey, sheetGid)));
			yield return request.SendAsync();

			if (request.isSuccessful)
			{
				_info = "Importing " + name;
				try
				{
					if (importAction != null)
					{
						importAction(request.response.ToString());
					}
					_info = "Synced " + name;
				}
				catch (Exception e)
				{
					_info = "Could not import " + name;
					Debug.LogError("Importing the " + name + " sheet failed: " + e);
				}
			}
			else
			{
				_info = "Could not download " + name;
				Debug.LogError("Downloading the " + name + " sheet failed");
			}

			_syncCount--;
			_progress = 1f - _syncCount / Mathf.Max(1f, _totalAmountOfSyncs);
		}
	}
}
