/*
 * Debug screen that builds one play button per ad location, mirrors ad events into a text console
 * and offers buttons to switch or recache ad providers. Init registers a nested listener with
 * AdManager and fills the grid; only after that can event lines reach the console. Show replaces
 * the console text with AdManager.GetInfo and Hide clears it. The listener holds a back reference
 * to the screen and appends one line per event through ConsoleAdd, so event lines pile up under
 * the info dump until the screen is hidden or the dump is run again.
 */
using Seltalio.Common.Ads;
using UnityEngine;

[DebugModule("Ad debugging")]
public class AdDebugScreen : UIDebugScreen
{
	[SerializeField] private UILabel _console;
	[SerializeField] private GameObject _adPrefab;
	[SerializeField] private UIGrid _adGrid;

	public override void Init(object preparePayload = null)
	{
		base.Init(preparePayload);
		// The listener is registered before any button exists, so cache or show events started
		// from those buttons are already captured.
		AdManager.AddEventListener(new EventHandler(this));

		for (int i = 0; i < AdLocations.allAdLocations.Count; i++)
		{
			// Copying the element into a local inside the loop gives each click delegate its own
			// location; a delegate capturing i would read the shared loop variable after the loop
			// ends, when it equals Count and is out of range.
			var loc = AdLocations.allAdLocations[i];
			var adButton = Object.Instantiate(_adPrefab);
			// Setting transform.parent keeps the world transform, so the local scale is reset to
			// one on the next line to cancel any scaling taken on from the grid.
			adButton.transform.parent = _adGrid.transform;
			adButton.transform.localScale = Vector3.one;
			// The newline splits the label into a "play" line and a line holding the location id.
			adButton.GetComponentInChildren<UILabel>().text = "play \n " + loc.id;
			// The click trigger is added at runtime, so the prefab needs no click handler of its
			// own; SetActive(true) below makes the clone visible even if the prefab is stored
			// inactive.
			var trigger = adButton.AddComponent<UIEventTrigger>();
			trigger.onClick.Add(new EventDelegate(delegate { AdManager.Show(loc); }));
			adButton.SetActive(true);
		}
	}

	public override void Show(object preparePayload = null)
	{
		base.Show(preparePayload);
		// Showing overwrites whatever the console held with a fresh info dump.
		DumpInfoClicked();
	}

	public override void Hide()
	{
		base.Hide();
		ClearConsole();
	}

	public void DumpInfoClicked()
	{
		// Assigning rather than appending discards all earlier event lines.
		_console.text = AdManager.GetInfo();
	}

	public void ClearConsole()
	{
		_console.text = string.Empty;
	}

	public void ChangeVideoProvider()
	{
		// Caching runs after the switch, so it happens under whichever provider the switch
		// selected.
		AdManager.ChangeVideoProvider();
		AdManager.CacheVideos();
	}

	public void ChangeInterstitialProvider()
	{
		AdManager.ChangeInterstitialProvider();
		AdManager.CacheInterstitials();
	}
	
	public void CacheAllLocations()
	{
		AdManager.CacheVideos();
		AdManager.CacheInterstitials();
	}

	private void ConsoleAdd(string str)
	{
		// Each call adds the text plus a newline, so lines accumulate until Hide or
		// DumpInfoClicked replaces the whole text.
		var old = _console.text;
		_console.text = old + str + "\n";
	}

	/// <summary>
	/// Every override calls the base implementation first and then writes one line to the owning
	/// screen, in the form "ShowedAd: &lt;type&gt; Provider: &lt;id&gt; Location:&lt;location&gt;".
	/// </summary>
	private class EventHandler : AdEventListenerAdapter
	{
		private AdDebugScreen _debugScreen;

		public EventHandler(AdDebugScreen debugScreen)
		{
			_debugScreen = debugScreen;
		}

		public override void ShowedAd(AdType adType, string providerID, string adLocationID)
		{
			base.ShowedAd(adType, providerID, adLocationID);
			_debugScreen.ConsoleAdd("ShowedAd: " + adType + " Provider: " + providerID + " Location:" + adLocationID);
		}
		public override void CachedAd(AdType adType, string providerID, string adLocationID)
		{
			base.CachedAd(adType, providerID, adLocationID);
			_debugScreen.ConsoleAdd("CachedAd: " + adType + " Provider: " + providerID + " Location:" + adLocationID);
		}
		public override void DismissedAd(AdType adType, string providerID, string adLocationID)
		{
			base.DismissedAd(adType, providerID, adLocationID);
			_debugScreen.ConsoleAdd("DismissedAd: " + adType + " Provider: " + providerID + " Location:" + adLocationID);
		}
		public override void StartedCachingAd(AdType adType, string providerID, string adLocationID)
		{
			base.StartedCachingAd(adType, providerID, adLocationID);
			_debugScreen.ConsoleAdd("StartedCachingAd: " + adType + " Provider: " + providerID + " Location:" + adLocationID);
		}
		public override void FinishedWatchingVideo(string providerID, string adLocationID)
		{
			base.FinishedWatchingVideo(providerID, adLocationID);
			_debugScreen.ConsoleAdd("FinishedWatchingVideo: Provider: " + providerID + " Location:" + adLocationID);
		}
		public override void FailedToCacheAd(AdType adType, string providerID, string adLocationID)
		{
			base.FailedToCacheAd(adType, providerID, adLocationID);
			_debugScreen.ConsoleAdd("FailedToCacheAd: " + adType + " Provider: " + providerID + " Location:" + adLocationID);
		}
		public override void FailedToShowAd(AdType adType, string providerID, string adLocationID)
		{
			base.FailedToShowAd(adType, providerID, adLocationID);
			_debugScreen.ConsoleAdd("FailedToShowAd: " + adType + " Provider: " + providerID + " Location:" + adLocationID);
		}
		public override void FailedToInitAdProvider(string providerID)
		{
			base.FailedToInitAdProvider(providerID);
			_debugScreen.ConsoleAdd("FailedToInitAdProvider: Provider: " + providerID);
		}
		public override void CachingTimedOut(AdType adType, string providerID, string adLocationID)
		{
			base.CachingTimedOut(adType, providerID, adLocationID);
			_debugScreen.ConsoleAdd("CachingTimedOut: " + adType + " Provider: " + providerID + " Location:" + adLocationID);
		}
		public override void ClickedAd(AdType adType, string providerID, string adLocationID)
		{
			base.ClickedAd(adType, providerID, adLocationID);
			_debugScreen.ConsoleAdd("ClickedAd: " + adType + " Provider: " + providerID + " Location:" + adLocationID);
		}
		public override void ReachedDailyInterstitialLimit(int limit)
		{
			// The limit value goes to the base call but is left out of the console line.
			base.ReachedDailyInterstitialLimit(limit);
			_debugScreen.ConsoleAdd("ReachedDailyInterstitialLimit");
		}
		public override void ReachedHourlyInterstitialLimit(int limit)
		{
			base.ReachedHourlyInterstitialLimit(limit);
			_debugScreen.ConsoleAdd("ReachedHourlyInterstitialLimit");
		}
		public override void ChangedProvider(AdType adType, string newProvider, string listID)
		{
			base.ChangedProvider(adType, newProvider, listID);
			// This line prints the list id where the other callbacks print a location.
			_debugScreen.ConsoleAdd("ChangedProvider: " + adType + " Provider: " + newProvider + " listId:" + listID);
		}
		protected override void AdFailed(AdType adType, string providerID, string adLocationID)
		{
			base.AdFailed(adType, providerID, adLocationID);
			_debugScreen.ConsoleAdd("AdFailed: " + adType + " Provider: " + providerID + " Location:" + adLocationID);
		}
	}
}
