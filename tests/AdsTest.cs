using System;
using System.Collections.Generic;
using Seltalio.Common;
using Seltalio.Common.Ads;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;
using Xunit;

public class AdsTest
{
	const string MapFeature = "49806987-7efc-4a00-ad8a-02b9f809dd2d";
	const string OnlineSettings = "{\"adSettings\": {\"interstitialAllowed\": true, \"interstitialInstallGraceHours\": 24, \"interstitialCooldownMinutes\": 10, \"minimumShowInterval\": 60}}";

	[Fact]
	public void VideosMuteTheGameAndRewardAndInterstitialsWaitForTheInstallGraceAndTheirCooldown()
	{
		Isolated.Run(typeof(AdsTest), nameof(Ads));
	}

	class Watcher : AdEventListenerAdapter
	{
		public readonly List<bool> soundDuringVideos = new List<bool>();
		public int interstitials;

		public override void ShowedAd(AdType adType, string providerID, string adLocationID)
		{
			if (adType == AdType.Video)
			{
				soundDuringVideos.Add(Settings.soundEnabled);
			}
			else
			{
				interstitials++;
			}
		}
	}

	static void Ads()
	{
		using (LocalWeb web = new LocalWeb())
		{
			web.Answer("/default/OnlineData.json", OnlineSettings);
			Config.webBaseAddress = web.address;
			Screens.BootIntoExplore(MapFeature);
			List<string> errors = Screens.ErrorsFrom("AdManager", "Seltalio.Common.Ads", "Seltalio.UI");
			Assert.True(EngineHost.RunUntil(() => AdManager.didInit, 120));
			Watcher watcher = new Watcher();
			AdManager.AddEventListener(watcher);

			// A rewarded video mutes the game while it plays, then hands out the reward.
			bool rewarded = false;
			Assert.True(AdManager.AdAvailable(AdLocations.dailyVideo));
			AdManager.Show(AdLocations.dailyVideo, () => rewarded = true);
			EngineHost.Run(2);
			Assert.True(rewarded);
			Assert.Equal(new[] { false }, watcher.soundDuringVideos);
			Assert.True(Settings.soundEnabled);

			// A second video within the minimum interval does not show, and its callback is not kept
			// for the next ad.
			bool stale = false;
			AdManager.Show(AdLocations.afterDeathVideo, () => stale = true);
			EngineHost.Run(2);
			Assert.Single(watcher.soundDuringVideos);

			// Within a day of the install no interstitial shows.
			Assert.False(AdManager.MayShowInterstitial());
			Hero.playerProfile.dataStore.SetValue(DataKey.FirstStartGameDateTime, DateTime.UtcNow.AddDays(-2));
			Assert.True(AdManager.MayShowInterstitial());

			// Opening the map shows one; its time goes into the profile and holds back the next.
			UICamera.SimulateClick(GameObject.Find("MapButton"));
			EngineHost.Run(2);
			Assert.Equal(1, watcher.interstitials);
			Assert.False(stale);
			Assert.Equal(0, Hero.playerProfile.minutesSinceLastInterstitial);
			Assert.False(AdManager.MayShowInterstitial());
			Assert.False(UIController.instance.FadeTextureActive());
			UICamera.SimulateClick(GameObject.Find("CloseButton"));
			EngineHost.Run(2);
			UICamera.SimulateClick(GameObject.Find("MapButton"));
			EngineHost.Run(2);
			Assert.Equal(1, watcher.interstitials);
			Assert.Empty(errors);
		}
	}
}
