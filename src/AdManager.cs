/*
 * Static front end over one ad controller. Init builds the controller from a settings provider,
 * attaches three listeners, requests every known video and interstitial location, and starts a
 * timer that requests them again after 180 seconds. Show stores a completion callback in the
 * private handler and asks the controller to play a location. The handler then pauses backend
 * updates and fades to black. On dismissal it recaches the location, clears the callback and
 * restores the UI. Several members return false, log or do nothing when Init has not run or the
 * controller is null.
 */
using System;

using UnityEngine;

using Seltalio.Common.Backend;
using Seltalio.Common.Ads;
using Seltalio.Common.Extensions;
using Seltalio.Common.Timer;

using Seltalio.data;

public static class AdManager
{
    /// <summary>
    /// Listens to controller events next to the other two listeners. It holds the callback for the
    /// ad being shown, and onCachedAd, which may carry several subscribers.
    /// </summary>
    private class EventHandler : AdEventListenerAdapter
    {
        public Action onFinishedWatching;
        public Action<string, AdType> onCachedAd;

        public override void ShowedAd(AdType adType, string providerID, string adLocationID)
        {
            base.ShowedAd(adType, providerID, adLocationID);

            // Backend updates stay paused and the screen stays black until DismissedAd resumes
            // them.
            UIController.instance.PauseBackendUpdates();
            UIController.instance.FadeToColor(Color.black, 0.0f, true);
        }

        public override void FinishedWatchingVideo(string providerID, string adLocationID)
        {
            base.FinishedWatchingVideo(providerID, adLocationID);
            // Videos run their callback only here, on completion. If a video is dismissed without
            // finishing, DismissedAd clears the callback without running it, so it never runs.
            onFinishedWatching.SafeInvoke();
            onFinishedWatching = null;
        }

        public override void DismissedAd(AdType adType, string providerID, string adLocationID)
        {
            base.DismissedAd(adType, providerID, adLocationID);

            // Interstitials get no finish event, so their callback runs on dismissal and the watch
            // time is recorded on the profile.
            if (adType == AdType.Interstitial)
            {
                onFinishedWatching.SafeInvoke();
                Hero.playerProfile.SetInterstitialWatchedTime();
            }

            // Requesting the same location again right away lets it be shown again without waiting
            // for the retry timer.
            _adController.Cache(adLocationID);
            onFinishedWatching = null;

            UIController.instance.ResumeBackendUpdates();
            UIController.instance.FadeToUI(0.0f, true);
        }

        public override void CachedAd(AdType adType, string providerID, string adLocationID)
        {
            onCachedAd.SafeInvoke(adLocationID, adType);
        }
    }

    /// <summary>
    /// Seconds before the timer in Init requests all locations again.
    /// </summary>
    private const float CACHE_RETRY_SECONDS = 180f;
    private static AdController _adController;
    private static EventHandler _adEventHandler;
    private static Timer _retryTimer;

    public static AdController adController
    {
        get
        {
            return _adController;
        }
    }

    public static bool didInit { get; private set; }

    public static void Init(IAdSettingsProvider adSettingsProvider)
    {
        // A second Init returns without replacing the existing controller, handler or timer.
        if(didInit)
        {
            Debug.LogError("Attempted to init AdManager multiple times.");
            return;
        }

        // Init controller jazz.
        _adController = new AdController(adSettingsProvider, AdLocations.adLocations, new JsonDotNetConverter(), Seltalio.data.PlayerProfile.GetSaveDataFolder() + "/" + "AdSystem");
        // The listeners are attached before any Cache call, so CachedAd events from the first
        // requests can reach them. The handler is also kept in a field for Show and the cached-ad
        // subscriptions.
        _adController.AddEventListener(new AdEventListener());
        _adController.AddEventListener(new AdEventLogger());
        _adEventHandler = new EventHandler();
        _adController.AddEventListener(_adEventHandler);

        // Cache.
        CacheInterstitials();
        CacheVideos();
        _retryTimer = new Timer(CACHE_RETRY_SECONDS, false);
        _retryTimer.intervalElapsed += () => { CacheInterstitials(); CacheVideos(); };
        _retryTimer.Start();

        // didInit is set only after the controller, handler and timer all exist, so members that
        // check it can use them.
        didInit = true;
    }

    public static void CacheVideos()
    {
        _adController.Cache(AdLocations.shardOreVideo.id);
        _adController.Cache(AdLocations.afterDeathVideo.id);
        _adController.Cache(AdLocations.dailyVideo.id);
        _adController.Cache(AdLocations.potionHurryVideo.id);
    }

    public static void CacheInterstitials()
    {
        _adController.Cache(AdLocations.codexInterstitial.id);
        _adController.Cache(AdLocations.potionInterstitial.id);
        _adController.Cache(AdLocations.mapInterstitial.id);
    }

    /// <summary>
    /// A set forceInterstitialOn returns true with no other check. Otherwise all three checks must
    /// pass, and each is a strict greater-than. For example, with grace 24 and cooldown 10, a
    /// player 30 hours after install whose last interstitial was 10 minutes ago is refused, because
    /// 10 is not greater than 10.
    /// </summary>
    public static bool MayShowInterstitial()
    {
        if (OnlineData.data.forceInterstitialOn)
        {
            return true;
        }

        bool allowed = OnlineData.data.adSettings.interstitialAllowed;
        bool isAfterInstallGrace = Hero.playerProfile.hoursSinceInstall > OnlineData.data.adSettings.interstitialInstallGraceHours;
        bool isAfterInterstitialCooldown = Hero.playerProfile.minutesSinceLastInterstitial > OnlineData.data.adSettings.interstitialCooldownMinutes;
        return allowed && isAfterInstallGrace && isAfterInterstitialCooldown;
    }

    public static bool AdAvailable(AdLocationInfo adLocation)
    {
        return AdAvailable(adLocation.id);
    }
    public static bool AdAvailable(string adLocationId)
    {
        if (!didInit) return false;

        // Availability here means only that the controller reports a cached ad for the location.
        bool withinLimit = _adController.IsCached(adLocationId);
        return withinLimit;
    }

    public static void Show(AdLocationInfo adLocation, Action onFinishedWatching = null)
    {
        if (!didInit)
        {
            Debug.LogError("Tried to show Ad while AdSystem was uninitialized.");
            return;
        }

        // Only one pending callback is kept. A second Show before the first ad ends replaces it,
        // and passing null clears it.
        _adEventHandler.onFinishedWatching = onFinishedWatching;
        _adController.Show(adLocation.id);
    }

    public static void AddEventListener(IAdEventListener listener)
    {
        // This checks the controller for null rather than didInit, unlike the cached-ad
        // subscription methods.
        if (_adController != null)
            _adController.AddEventListener(listener);
    }
    public static void AddOnCachedAdListener(Action<string, AdType> listener)
    {
        if (!didInit) return;
        _adEventHandler.onCachedAd += listener;
    }
    public static void RemoveOnCachedAdListener(Action<string, AdType> listener)
    {
        if (!didInit) return;
        // Removing a listener that was never added leaves the delegate unchanged.
        if (_adEventHandler.onCachedAd != null)
            _adEventHandler.onCachedAd -= listener;
    }

    public static string GetInfo()
    {
        if (_adController != null)
            return _adController.GetInfo();

        return "AdController not initialized.";
    }

    /// <summary>
    /// Provider switching is keyed to the daily video location here and to the codex interstitial
    /// location in ChangeInterstitialProvider.
    /// </summary>
    public static void ChangeVideoProvider()
    {
        if (_adController != null)
            _adController.ChangeToNextProvider(AdLocations.dailyVideo);
    }

    public static void ChangeInterstitialProvider()
    {
        if (_adController != null)
            _adController.ChangeToNextProvider(AdLocations.codexInterstitial);
    }

}
