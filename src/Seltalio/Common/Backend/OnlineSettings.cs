using System;
using System.Collections;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Seltalio.Common.HTTP;
using Seltalio.Common.Utility;
using UnityEngine;

namespace Seltalio.Common.Backend
{
	/// <summary>
	/// Settings of type T published as a JSON file in a storage container
	/// ({uri}/{containerName}/{T's name}.json, with the access signature as query). The last
	/// download is kept under the persistent data path, so data starts from it (or from the
	/// default data) and DownloadIfExpired fetches a new copy only when the kept one is older
	/// than EXPIRY_HOURS.
	/// </summary>
	public class OnlineSettings<T> where T : class, new()
	{
		private const double EXPIRY_HOURS = 1.0;

		private const string CACHE_FOLDER = "OnlineSettings";

		private readonly Uri _uri;
		private readonly string _containerName;
		private DateTime _downloadedUtc = DateTime.MinValue;

		public OnlineSettings(Uri uri, string containerName, T defaultData, string sas)
		{
			_uri = uri;
			_containerName = containerName;
			data = defaultData ?? new T();
			LoadCache();
		}

		public T data { get; private set; }

		/// <summary>
		/// Raised on the main thread after new settings were downloaded.
		/// </summary>
		public event Action downloaded;

		public IEnumerator DownloadIfExpired()
		{
			if ((DateTime.UtcNow - _downloadedUtc).TotalHours < EXPIRY_HOURS)
			{
				yield break;
			}

			IRequest request = WebClient.CreateGet(blobUri);
			yield return request.SendAsync();
			if (!request.isSuccessful)
			{
				yield break;
			}

			string json = request.response.ToString();
			T fresh;
			try
			{
				fresh = JsonConvert.DeserializeObject<T>(json, JsonUtil.JsonSettings.defaultSettings);
			}
			catch (JsonException e)
			{
				Debug.LogWarning("Online settings " + blobUri + " are not valid JSON: " + e.Message);
				yield break;
			}
			if (fresh == null)
			{
				yield break;
			}

			data = fresh;
			_downloadedUtc = DateTime.UtcNow;
			SaveCache(json);

			Action handler = downloaded;
			if (handler != null)
			{
				handler();
			}
		}

		private Uri blobUri
		{
			get
			{
				return new Uri(_uri, _containerName + "/" + typeof(T).Name + ".json");
			}
		}

		private string cachePath
		{
			get { return Path.Combine(Application.persistentDataPath, CACHE_FOLDER, _containerName + "_" + typeof(T).Name + ".json"); }
		}

		private void LoadCache()
		{
			try
			{
				if (!File.Exists(cachePath))
				{
					return;
				}
				T cached = JsonConvert.DeserializeObject<T>(File.ReadAllText(cachePath, Encoding.UTF8), JsonUtil.JsonSettings.defaultSettings);
				if (cached != null)
				{
					data = cached;
					_downloadedUtc = File.GetLastWriteTimeUtc(cachePath);
				}
			}
			catch (Exception e)
			{
				if (!(e is IOException || e is JsonException || e is UnauthorizedAccessException))
				{
					throw;
				}
				Debug.LogWarning("Cannot read the kept online settings: " + e.Message);
			}
		}

		private void SaveCache(string json)
		{
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(cachePath));
				File.WriteAllText(cachePath, json, Encoding.UTF8);
			}
			catch (IOException e)
			{
				Debug.LogWarning("Cannot keep the online settings: " + e.Message);
			}
		}
	}
}
