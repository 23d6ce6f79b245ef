using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using AdNetworks;
using Seltalio.Common.Backend;
using UnityEngine;

namespace Seltalio.Common.Ads
{
	/// <summary>
	/// Mediates between ad networks. Each location takes its networks from a priority list (its own
	/// list, else the list of its ad type); the list's current network caches and shows its ads.
	/// A network that fails to cache FailCountTolerance times in a row, or has shown its daily
	/// maximum, gives way to the next one of the list. Interstitials are held to hourly and daily
	/// limits, and every ad to a minimum interval per type and per location. Impressions and the
	/// current network of each list are kept in a file in the save folder.
	/// </summary>
	public class AdController
	{
		private const string STATE_FILE = "AdState.json";

		private class Impression
		{
			public string provider;
			public AdType adType;
			public string locationID;
			public DateTime timeUtc;
		}

		private class SavedState
		{
			public List<Impression> impressions = new List<Impression>();
			public Dictionary<string, int> providerIndexByList = new Dictionary<string, int>();
		}

		private class CachedAd
		{
			public string provider;
			public string cacheID;
			public DateTime cachedUtc;
		}

		private class PendingRequest
		{
			public string provider;
			public DateTime startedUtc;
		}

		private readonly IAdSettingsProvider _settings;
		private readonly Dictionary<string, AdLocationInfo> _locations = new Dictionary<string, AdLocationInfo>();
		private readonly JsonDotNetConverter _converter;
		private readonly string _statePath;
		private readonly List<IAdEventListener> _listeners = new List<IAdEventListener>();
		private readonly Dictionary<string, CachedAd> _cached = new Dictionary<string, CachedAd>();
		private readonly Dictionary<string, PendingRequest> _pending = new Dictionary<string, PendingRequest>();
		private readonly Dictionary<string, int> _failCounts = new Dictionary<string, int>();
		private readonly HashSet<string> _startedProviders = new HashSet<string>();
		private SavedState _state;

		public AdController(IAdSettingsProvider settings, IEnumerable<AdLocationInfo> adLocations, JsonDotNetConverter converter, string saveFolder)
		{
			_settings = settings;
			_converter = converter;
			_statePath = Path.Combine(saveFolder, STATE_FILE);
			foreach (AdLocationInfo location in adLocations)
			{
				_locations[location.id] = location;
			}
			LoadState();

			string[] providers = _settings.GetAdProvidersToInitialize();
			if (providers != null)
			{
				foreach (string provider in providers)
				{
					StartProvider(provider);
				}
			}
		}

		public void AddEventListener(IAdEventListener listener)
		{
			if (listener != null && !_listeners.Contains(listener))
			{
				_listeners.Add(listener);
			}
		}

		/// <summary>
		/// Asks the location's current network for an ad, unless one is cached or a request is
		/// still within its time-out. A request past its time-out is dropped and counts as a
		/// failure.
		/// </summary>
		public void Cache(string adLocationID)
		{
			AdLocationInfo location = FindLocation(adLocationID);
			if (location == null || IsCached(adLocationID))
			{
				return;
			}

			PendingRequest pending;
			if (_pending.TryGetValue(adLocationID, out pending))
			{
				if (DateTime.UtcNow - pending.startedUtc < _settings.GetCacheTimeoutLimit(pending.provider))
				{
					return;
				}
				_pending.Remove(adLocationID);
				Notify(l => l.CachingTimedOut(location.adType, pending.provider, adLocationID));
				CountFailure(pending.provider, location);
			}

			string provider = CurrentProvider(location);
			if (provider == null)
			{
				Notify(l => l.FailedToCacheAd(location.adType, string.Empty, adLocationID));
				return;
			}
			if (!StartProvider(provider))
			{
				CountFailure(provider, location);
				return;
			}

			string cacheID = _settings.GetCacheID(provider, adLocationID, location.adType);
			var request = new PendingRequest { provider = provider, startedUtc = DateTime.UtcNow };
			_pending[adLocationID] = request;
			Notify(l => l.StartedCachingAd(location.adType, provider, adLocationID));

			AdNetwork.Load(provider, cacheID, location.adType == AdType.Video, loaded =>
			{
				PendingRequest current;
				// An answer to a request that timed out or was replaced is ignored.
				if (!_pending.TryGetValue(adLocationID, out current) || current != request)
				{
					return;
				}
				_pending.Remove(adLocationID);
				if (loaded)
				{
					_cached[adLocationID] = new CachedAd { provider = provider, cacheID = cacheID, cachedUtc = DateTime.UtcNow };
					_failCounts[provider] = 0;
					Notify(l => l.CachedAd(location.adType, provider, adLocationID));
				}
				else
				{
					Notify(l => l.FailedToCacheAd(location.adType, provider, adLocationID));
					CountFailure(provider, location);
				}
			});
		}

		/// <summary>
		/// True when an ad is cached for the location and has not outlived its network's time
		/// limit (an outlived one is dropped).
		/// </summary>
		public bool IsCached(string adLocationID)
		{
			CachedAd cached;
			if (!_cached.TryGetValue(adLocationID, out cached))
			{
				return false;
			}
			AdLocationInfo location = FindLocation(adLocationID);
			if (location == null || DateTime.UtcNow - cached.cachedUtc > _settings.GetTimeLimitForAdProvider(cached.provider, location.adType))
			{
				_cached.Remove(adLocationID);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Shows the ad cached for the location, if the limits allow it. The cached ad is used up
		/// either way once the network is asked to show it.
		/// </summary>
		public void Show(string adLocationID)
		{
			AdLocationInfo location = FindLocation(adLocationID);
			if (location == null)
			{
				return;
			}
			AdType adType = location.adType;
			DateTime now = DateTime.UtcNow;
			PruneImpressions(now);

			if (adType == AdType.Interstitial)
			{
				int hourly = _settings.GetMaxInterstitialImpressionsPerHour();
				if (CountImpressions(i => i.adType == AdType.Interstitial && now - i.timeUtc < TimeSpan.FromHours(1)) >= hourly)
				{
					Notify(l => l.ReachedHourlyInterstitialLimit(hourly));
					Notify(l => l.FailedToShowAd(adType, string.Empty, adLocationID));
					return;
				}
				int daily = _settings.GetMaxInterstitialImpressionsPerDay();
				if (CountImpressions(i => i.adType == AdType.Interstitial) >= daily)
				{
					Notify(l => l.ReachedDailyInterstitialLimit(daily));
					Notify(l => l.FailedToShowAd(adType, string.Empty, adLocationID));
					return;
				}
			}

			if (ShownWithin(i => i.adType == adType, _settings.GetMinimumShowInterval(adType), now) ||
			    ShownWithin(i => i.locationID == adLocationID, _settings.GetMinimumShowIntervalForLocation(adLocationID), now) ||
			    !IsCached(adLocationID))
			{
				Notify(l => l.FailedToShowAd(adType, string.Empty, adLocationID));
				return;
			}

			CachedAd cached = _cached[adLocationID];
			_cached.Remove(adLocationID);
			string provider = cached.provider;
			bool video = adType == AdType.Video;

			bool started = AdNetwork.Show(provider, cached.cacheID, video,
				() =>
				{
					_state.impressions.Add(new Impression { provider = provider, adType = adType, locationID = adLocationID, timeUtc = DateTime.UtcNow });
					SaveState();
					Notify(l => l.ShowedAd(adType, provider, adLocationID));
				},
				watchedToEnd =>
				{
					if (video && watchedToEnd)
					{
						Notify(l => l.FinishedWatchingVideo(provider, adLocationID));
					}
					Notify(l => l.DismissedAd(adType, provider, adLocationID));
				});

			if (!started)
			{
				Notify(l => l.FailedToShowAd(adType, provider, adLocationID));
			}
		}

		/// <summary>
		/// Moves the location's priority list on to its next network (round the list).
		/// </summary>
		public void ChangeToNextProvider(AdLocationInfo adLocation)
		{
			string listID = ListID(adLocation);
			List<AdProviderInfo> list = SortedList(listID);
			if (list.Count == 0)
			{
				return;
			}
			int index = (ProviderIndex(listID) + 1) % list.Count;
			_state.providerIndexByList[listID] = index;
			SaveState();
			Notify(l => l.ChangedProvider(adLocation.adType, list[index].providerID, listID));
		}

		public string GetInfo()
		{
			DateTime now = DateTime.UtcNow;
			PruneImpressions(now);
			var info = new StringBuilder();
			foreach (AdLocationInfo location in _locations.Values)
			{
				string listID = ListID(location);
				info.Append(location.id).Append(" (").Append(location.adType).Append(")");
				info.Append(" list: ").Append(listID ?? "none");
				info.Append(" provider: ").Append(CurrentProvider(location) ?? "none");
				info.Append(IsCached(location.id) ? " cached" : (_pending.ContainsKey(location.id) ? " caching" : " not cached"));
				info.Append('\n');
			}
			info.Append("Interstitials shown: ")
				.Append(CountImpressions(i => i.adType == AdType.Interstitial && now - i.timeUtc < TimeSpan.FromHours(1))).Append(" this hour, ")
				.Append(CountImpressions(i => i.adType == AdType.Interstitial)).Append(" today\n");
			info.Append("Videos shown today: ").Append(CountImpressions(i => i.adType == AdType.Video)).Append('\n');
			return info.ToString();
		}

		private AdLocationInfo FindLocation(string adLocationID)
		{
			AdLocationInfo location;
			if (adLocationID == null || !_locations.TryGetValue(adLocationID, out location))
			{
				Debug.LogError("Unknown ad location " + adLocationID);
				return null;
			}
			return location;
		}

		private string ListID(AdLocationInfo location)
		{
			return _settings.GetListID(location.id) ?? _settings.GetListID(location.adType);
		}

		private List<AdProviderInfo> SortedList(string listID)
		{
			var list = new List<AdProviderInfo>();
			if (listID == null)
			{
				return list;
			}
			IList<AdProviderInfo> priorities = _settings.GetPriorityList(listID);
			if (priorities != null)
			{
				foreach (AdProviderInfo info in priorities)
				{
					if (info != null && !string.IsNullOrEmpty(info.providerID))
					{
						list.Add(info);
					}
				}
			}
			// Lower priority first; among equals the heavier weight first.
			list.Sort((a, b) => a.priority != b.priority ? a.priority.CompareTo(b.priority) : b.weight.CompareTo(a.weight));
			return list;
		}

		private int ProviderIndex(string listID)
		{
			int index;
			return _state.providerIndexByList.TryGetValue(listID, out index) ? index : 0;
		}

		/// <summary>
		/// The list's current network, or the next after it that has not reached its daily
		/// maximum; null when none is left.
		/// </summary>
		private string CurrentProvider(AdLocationInfo location)
		{
			string listID = ListID(location);
			List<AdProviderInfo> list = SortedList(listID);
			if (list.Count == 0)
			{
				return null;
			}
			PruneImpressions(DateTime.UtcNow);
			int start = ProviderIndex(listID);
			for (int n = 0; n < list.Count; n++)
			{
				string provider = list[(start + n) % list.Count].providerID;
				if (CountImpressions(i => i.provider == provider) < _settings.GetMaxImpressionForProvider(provider))
				{
					return provider;
				}
			}
			return null;
		}

		private bool StartProvider(string provider)
		{
			if (string.IsNullOrEmpty(provider))
			{
				return false;
			}
			if (_startedProviders.Contains(provider))
			{
				return true;
			}
			AdProviderConfiguration configuration = _settings.GetConfigurationForProvider(provider);
			string appID = configuration == null ? null :
				(Application.platform == RuntimePlatform.IPhonePlayer ? configuration.iOSAppID : configuration.androidAppID);
			if (AdNetwork.Initialize(provider, appID))
			{
				_startedProviders.Add(provider);
				return true;
			}
			Notify(l => l.FailedToInitAdProvider(provider));
			return false;
		}

		private void CountFailure(string provider, AdLocationInfo location)
		{
			int count;
			_failCounts.TryGetValue(provider, out count);
			count++;
			if (count >= _settings.GetFailCountTolerance())
			{
				count = 0;
				if (CurrentProvider(location) == provider)
				{
					ChangeToNextProvider(location);
				}
			}
			_failCounts[provider] = count;
		}

		private int CountImpressions(Predicate<Impression> match)
		{
			return _state.impressions.FindAll(match).Count;
		}

		private bool ShownWithin(Predicate<Impression> match, TimeSpan interval, DateTime now)
		{
			foreach (Impression impression in _state.impressions)
			{
				if (match(impression) && now - impression.timeUtc < interval)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Only the last day's impressions count for any limit.
		/// </summary>
		private void PruneImpressions(DateTime now)
		{
			_state.impressions.RemoveAll(i => now - i.timeUtc >= TimeSpan.FromDays(1));
		}

		private void Notify(Action<IAdEventListener> send)
		{
			foreach (IAdEventListener listener in _listeners.ToArray())
			{
				send(listener);
			}
		}

		private void LoadState()
		{
			_state = null;
			try
			{
				if (File.Exists(_statePath))
				{
					_state = _converter.Deserialize<SavedState>(File.ReadAllText(_statePath));
				}
			}
			catch (Exception e)
			{
				Debug.LogWarning("Could not read the ad state: " + e.Message);
			}
			if (_state == null)
			{
				_state = new SavedState();
			}
			if (_state.impressions == null)
			{
				_state.impressions = new List<Impression>();
			}
			if (_state.providerIndexByList == null)
			{
				_state.providerIndexByList = new Dictionary<string, int>();
			}
		}

		private void SaveState()
		{
			try
			{
				string folder = Path.GetDirectoryName(_statePath);
				if (!string.IsNullOrEmpty(folder))
				{
					Directory.CreateDirectory(folder);
				}
				File.WriteAllText(_statePath, _converter.Serialize(_state));
			}
			catch (Exception e)
			{
				Debug.LogWarning("Could not save the ad state: " + e.Message);
			}
		}
	}
}
