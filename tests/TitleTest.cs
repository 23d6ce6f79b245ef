/*
 * Tests the title flow that follows Game.Boot, with each scenario run isolated. The saved zone
 * loads behind the title under a loading screen showing a tip, and online data announcing a newer
 * version brings up the update popup. Loading tips stay out of the random pool until their feature
 * unlocks. The Begin button starts the tutorial on a new game, continues a saved game past it, or,
 * when logged on to cloud saves, offers a differing cloud game and loads the chosen one.
 * NewVersion and BeginWithCloudGame set the platform to Android before booting.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Facebook.Unity;
using GameBackend;
using Seltalio.Common;
using Seltalio.data;
using Seltalio.data.strings;
using Seltalio.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TitleTest
{
	[Fact]
	public void TheSavedZoneLoadsBehindTheTitleUnderALoadingScreenWithATip()
	{
		Isolated.Run(typeof(TitleTest), nameof(BootToTitle));
	}

	[Fact]
	public void ANewerVersionOnlineIsAnnouncedOnTheTitle()
	{
		Isolated.Run(typeof(TitleTest), nameof(NewVersion));
	}

	[Fact]
	public void TipsWaitForTheirFeatures()
	{
		Isolated.Run(typeof(TitleTest), nameof(LockedTips));
	}

	[Fact]
	public void BeginContinuesASavedGamePastTheTutorial()
	{
		Isolated.Run(typeof(TitleTest), nameof(Begin));
	}

	[Fact]
	public void BeginStartsANewGameWithTheTutorial()
	{
		Isolated.Run(typeof(TitleTest), nameof(NewGame));
	}

	[Fact]
	public void BeginOffersADifferingCloudGameAndContinuesWithIt()
	{
		Isolated.Run(typeof(TitleTest), nameof(BeginWithCloudGame));
	}

	static void BootToTitle()
	{
		Game.Boot();

		// The first load showed the splash (no zone yet) and a tip of an unlocked feature, and
		// went back to the title.
		Transform loading = Array.Find(Resources.FindObjectsOfTypeAll<LoadingScreen>(), s => s.name == "_LoadingScreen").transform;
		// Searched among all objects, inactive ones included, because the loading screen is hidden
		// by now; the splash stays active since the first load had no zone.
		Assert.False(loading.gameObject.activeSelf);
		Assert.True(loading.Find("Splash").gameObject.activeSelf);
		string tip = loading.Find("Tip").GetComponent<UILabel>().text;
		// Only the first three tips may appear at boot; LockedTips shows Tip4 is held back until
		// its feature unlocks.
		Assert.Contains(tip, new[] { StringDB.Translate("LoadingScreen_Tip1"), StringDB.Translate("LoadingScreen_Tip2"), StringDB.Translate("LoadingScreen_Tip3") });

		Assert.Equal("OuterSanctum", SceneManager.GetActiveScene().name);
		// The hero stands at the position the saved placement holds in OuterSanctum.
		Assert.Equal(new Vector3(251.267f, 12.252f, 92.618f), Hero.ingameModel.transform.position);

		// Back on the title, the splash cross-fades into the title elements.
		Assert.True(GameObject.Find("Prefade Elements") != null);
		// The prefade elements exist right after boot and must be gone once BeginButton appears,
		// within 90 frames.
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("BeginButton") != null, 90));
		Assert.Null(GameObject.Find("Prefade Elements"));
	}

	static void NewVersion()
	{
		using (LocalWeb web = new LocalWeb())
		{
			// The served data lists 1.1.0 as the latest Android version, newer than the 1.0.0 set
			// below, together with the whatsNew text the popup shows.
			web.Answer("/default/OnlineData.json", "{\"updateInfo\":{\"platforms\":{\"android\":{\"latestVersion\":\"1.1.0\",\"updateUrl\":\"https://store.example/app\",\"whatsNew\":\"New zones\"}}}}");
			Config.webBaseAddress = web.address;
			Application.platform = RuntimePlatform.Android;
			Application.version = "1.0.0";
			Game.Boot();
			// Polls at most 40 times, 50 ms apart with one frame each, so about two seconds, for
			// the downloaded data to fill the Android entry; the test goes on even if it never
			// does.
			for (int i = 0; i < 40 && OnlineData.data.updateInfo[RuntimePlatform.Android] == null; i++)
			{
				Thread.Sleep(50);
				EngineHost.Run(1);
			}

			Assert.True(EngineHost.RunUntil(() => UIController.instance.GetTopmostPopup() is NewUpdatePopup, 120));
			UIPopupI popup = UIController.instance.GetTopmostPopup();
			Assert.Equal("New zones", popup.transform.Find("Message").GetComponent<UILabel>().text);

			UICamera.SimulateClick(popup.transform.Find("UpdateButton").gameObject);
			EngineHost.Run(30);
			Assert.Equal(UIPopupI.Result.Accepted, popup.result);
			// Accepting closes the popup, leaving none on top.
			Assert.Null(UIController.instance.GetTopmostPopup());
		}
	}

	static void LockedTips()
	{
		Game.Boot();
		string compassTip = StringDB.Translate("LoadingScreen_Tip4");
		HashSet<string> shown = new HashSet<string>();
		// Sixty random draws are taken; exactly three distinct tips must appear, none of them
		// compassTip.
		for (int i = 0; i < 60; i++)
		{
			shown.Add(Tips.datasource.GetRandomTip());
		}
		Assert.Equal(3, shown.Count);
		Assert.DoesNotContain(compassTip, shown);

		// Unlocking this feature adds compassTip to the pool, so 100 more draws must include it.
		FeatureUnlockSystem.UnlockFeature("987541f4-49bb-4fbd-9107-a404b098ef17");
		for (int i = 0; i < 100; i++)
		{
			shown.Add(Tips.datasource.GetRandomTip());
		}
		Assert.Contains(compassTip, shown);
	}

	static void NewGame()
	{
		Game.Boot();
		// Locked at boot and unlocked after Begin, since the intro movie plays once per profile.
		Assert.False(FeatureUnlockSystem.IsGameFeatureUnlocked("4c51071c-7f68-4f57-8137-241dcbac92df"));

		Screens.Begin();

		// The tutorial flagged as the starting quest becomes current and is stored as the
		// profile's current tutorial id.
		Tutorial first = TutorialManager.tutorials.Find(t => t.isStartingQuest);
		Assert.Same(first, TutorialManager.currentTutorial);
		Assert.Equal(first.tutorialId, Hero.playerProfile.currentTutorialId);
		Assert.Equal(typeof(ExploreScreen), UIController.instance.GetTopScreenType());
		// The intro movie plays once per profile.
		Assert.True(FeatureUnlockSystem.IsGameFeatureUnlocked("4c51071c-7f68-4f57-8137-241dcbac92df"));
	}

	static void Begin()
	{
		Game.Boot();
		// The game saved on this device is past the tutorial; it is loaded and restored as the
		// start does.
		Hero.playerProfile.isTutorialOver = true;
		Hero.inventory.titanite += 12;
		// The profile is saved with the tutorial flag and the extra 12 titanite, then loaded back
		// and restored; the later check for exactly 12 implies titanite was 0 at boot.
		Hero.UpdateProfile();
		Hero.LoadProfile(PlayerProfile.LOCAL_SAVE_NAME);
		Hero.Restore();
		Assert.True(Hero.playerProfile.shouldLoadFromSavedGame);

		Screens.Begin();

		// No tutorial is current, since the loaded game is past it.
		Assert.Null(TutorialManager.currentTutorial);
		Assert.Equal(12, Hero.inventory.titanite);
		Assert.Equal(typeof(ExploreScreen), UIController.instance.GetTopScreenType());
		Assert.Equal(Zone.ZoneId.OuterSanctum, GameController.world.currentZone.zoneId);
		Assert.True(Hero.ingameModel.activeSelf);
	}

	static void BeginWithCloudGame()
	{
		Application.platform = RuntimePlatform.Android;
		Game.Boot();
		// This device is logged on and has saved its game.
		UIPopupI settings = SettingsTest.OpenSettings();
		UICamera.SimulateClick(settings.transform.Find("FacebookButton").gameObject);
		EngineHost.Run(5);
		Screens.AcceptMessage();
		Assert.True(EngineHost.RunUntil(() => Cloud.isAuthenticated, 60));
		settings.Close();
		EngineHost.Run(10);
		// Saves the local game, which the choice popup later shows at level 1.
		Hero.UpdateProfile();

		// Meanwhile another device saved a level 7 game for the same account.
		PlayerProfile other = new PlayerProfile((string) null);
		other.dataStore.SetValue(DataKey.PlayerLevel, 7);
		other.dataStore.SetValue(DataKey.FacebookID, FacebookSdk.localUserId);
		string player;
		string session;
		string revision;
		AuthService.SignIn("facebook", FacebookSdk.localUserId, "other-device", out player, out session);
		CloudSaveService.Put(session, "fantasyrpg_game_" + FacebookSdk.localUserId, other.GetProfileData(), 0, null, out revision);

		UICamera.SimulateClick(Screens.TitleButton("BeginButton"));
		Assert.True(EngineHost.RunUntil(() => UIController.instance.GetTopmostPopup() is SelectGamePopup, 120));
		Transform choice = UIController.instance.GetTopmostPopup().transform;
		// The popup compares both games by level: 1 locally against 7 in the cloud.
		Assert.Equal("1", choice.Find("Local Game/PlayerLevel").GetComponent<UILabel>().text);
		Assert.Equal("7", choice.Find("Cloud Game/PlayerLevel").GetComponent<UILabel>().text);

		UICamera.SimulateClick(choice.Find("Cloud Game/CloudButton").gameObject);
		EngineHost.Run(2);
		// Choosing the cloud game asks for confirmation; accepting it loads that game into
		// Explore.
		Screens.AcceptMessage();
		Assert.True(EngineHost.RunUntil(() => GameController.gameStateManager.currentState == GameState.Explore, 200));
		Assert.Equal(7, Hero.level);
		// Reading the local save afresh shows the cloud game was written over it.
		Assert.Equal(7, new PlayerProfile(PlayerProfile.LOCAL_SAVE_NAME).dataStore.GetValue<int>(DataKey.PlayerLevel));
		Assert.Equal(typeof(ExploreScreen), UIController.instance.GetTopScreenType());
	}
}
