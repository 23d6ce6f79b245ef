using System.Collections.Generic;
using System.Linq;
using Seltalio.Controllers;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;
using Xunit;

public class DebugScreensTest
{
	/// <summary>
	/// Opens the debug dashboard and clicks the row of the named debug screen.
	/// </summary>
	internal static UIScreen Open(string name)
	{
		UIController.instance.PushDebugDashScreen();
		EngineHost.Run(1);
		DebugListItemController row = Object.FindObjectsOfType<DebugListItemController>().First(i => i.displayNameLabel.text == name);
		UICamera.SimulateClick(row.gameObject);
		EngineHost.Run(1);
		return UIController.instance.GetTopScreen();
	}

	internal static T Find<T>(Component screen, string child) where T : Component
	{
		return screen.transform.Find(child).GetComponent<T>();
	}

	[Fact]
	public void DashboardListsEveryDebugScreenAndOpensTheClickedOne()
	{
		Isolated.Run(typeof(DebugScreensTest), nameof(Dashboard));
	}

	static void Dashboard()
	{
		Game.Boot();

		UIController.instance.PushDebugDashScreen();
		EngineHost.Run(1);
		var names = Object.FindObjectsOfType<DebugListItemController>().Select(i => i.displayNameLabel.text).ToList();
		Assert.Equal(14, names.Count);
		Assert.Contains("Hero debug", names);
		Assert.Contains("Map & compass", names);

		UICamera.SimulateClick(Object.FindObjectsOfType<DebugListItemController>().First(i => i.displayNameLabel.text == "Currency debug").gameObject);
		var screen = Assert.IsType<CurrencyDebugScreen>(UIController.instance.GetTopScreen());
		screen.CloseButtonClick();
		Assert.Equal(typeof(DebugDashScreen), UIController.instance.GetTopScreenType());
		UICamera.SimulateClick(UIController.instance.GetTopScreen().transform.Find("CloseButton").gameObject);
		Assert.Equal(typeof(FrontScreen), UIController.instance.GetTopScreenType());
	}

	[Fact]
	public void CurrencyScreenAddsAndSetsMaterialsAsPurchases()
	{
		Isolated.Run(typeof(DebugScreensTest), nameof(Currency));
	}

	static void Currency()
	{
		Game.Boot();
		var events = new List<MaterialQuestEventArgs>();
		QuestManager.OnQuestEventFire += e => { if (e is MaterialQuestEventArgs) events.Add((MaterialQuestEventArgs)e); };
		var screen = (CurrencyDebugScreen)Open("Currency debug");
		int gold = Hero.inventory.hardCurrency;
		int earned = Hero.statManager[Stat.TotalBlackIronEarned];

		Find<UIInput>(screen, "_goldInput").value = "250";
		screen.AddGoldClick();
		Find<UIInput>(screen, "_blackIronInput").value = "40";
		screen.SetBlackIronClick();

		Assert.Equal(gold + 250, Hero.inventory.hardCurrency);
		Assert.Equal(":" + (gold + 250), Find<UILabel>(screen, "_goldAmountLabel").text);
		Assert.Equal(40, Hero.inventory.blackIron);
		Assert.Equal(":40", Find<UILabel>(screen, "_blackIronAmountLabel").text);
		MaterialQuestEventArgs iron = events.Single(e => e.materialType == MaterialReward.MaterialType.BlackIron);
		Assert.Equal(MaterialQuestEventArgs.MaterialQuestEventActionSource.Purchased, iron.materialQuestEventActionSource);
		Assert.Equal(40, iron.amount);
		// Granted materials are not counted as earned in play.
		Assert.Equal(earned, Hero.statManager[Stat.TotalBlackIronEarned]);
	}

	[Fact]
	public void HeroScreenSetsLevelsWithinTheirCaps()
	{
		Isolated.Run(typeof(DebugScreensTest), nameof(HeroLevels));
	}

	static void HeroLevels()
	{
		Game.Boot();
		var screen = (XpDebugScreen)Open("Hero debug");

		Find<UIInput>(screen, "_heroLvlInput").value = "5";
		Find<UIInput>(screen, "_swordLvlInput").value = "999";
		screen.ToggleFastCollectLevelUpBonus();

		Assert.Equal(5, Hero.level);
		Assert.Equal(LevelCapData.dataSource.sword.maxLevel, Hero.sword.level);
		Assert.Equal(LevelCapData.dataSource.sword.maxLevel.ToString(), Find<UIInput>(screen, "_swordLvlInput").value);
		Assert.True(LootManager.debugCollectBigLevelUpPackage);
		Assert.Equal("Level up bonus fast collect: enabled", Find<UILabel>(screen, "_toggleFastCollectLevelUpBonusLabel").text);
	}

	[Fact]
	public void ShardScreenGrantsShardsAndUnlocksSlots()
	{
		Isolated.Run(typeof(DebugScreensTest), nameof(Shards));
	}

	static void Shards()
	{
		Game.Boot();
		var screen = (ShardDebugScreen)Open("Shards");
		int count = Hero.shardManager.inventory.Count;

		screen.AddShards();
		screen.UnlockAllSlots();
		screen.UnlockShardEvolver();

		Assert.Equal(count + 12, Hero.shardManager.inventory.Count);
		Assert.Equal(2, Hero.shardManager.inventory.Count(s => s.kind == Shard.Kind.Chaos));
		Assert.True(FeatureUnlockSystem.IsGameFeatureUnlocked("421e832a-c622-4a22-ad26-5055bf920271"));
		Assert.True(FeatureUnlockSystem.IsGameFeatureUnlocked("9a27b00e-e07e-485e-9441-6d7653fd3abd"));
	}

	[Fact]
	public void MainQuestDashboardListsAndFiltersTheMainQuests()
	{
		Isolated.Run(typeof(DebugScreensTest), nameof(MainQuestDash));
	}

	static void MainQuestDash()
	{
		Game.Boot();
		// A tester's game past the tutorial, restored as the start does.
		Hero.playerProfile.isTutorialOver = true;
		Hero.UpdateProfile();
		Hero.LoadProfile(PlayerProfile.LOCAL_SAVE_NAME);
		Hero.Restore();
		EngineHost.Run(30);
		var screen = (MainQuestDashboardScreen)Open("Main Quest Dash");
		EngineHost.Run(1);

		var rows = Object.FindObjectsOfType<MainQuestItemHelper>().Where(h => h.gameObject.activeInHierarchy).ToList();
		Assert.Equal(QuestData.mainQuests.Count, rows.Count);

		MainQuest second = QuestData.mainQuests[1];
		Find<UIInput>(screen, "Search").value = second.title.ToUpper();
		EngineHost.Run(1);
		rows = Object.FindObjectsOfType<MainQuestItemHelper>().Where(h => h.gameObject.activeInHierarchy).ToList();
		Assert.Equal(second.title, rows.Single()._title.text);

		UICamera.SimulateClick(rows.Single()._loadButton);
		EngineHost.Run(30);
		Assert.Equal(second.questId, Hero.questManager.mainQuest.questId);
	}

	[Fact]
	public void MissionDashboardUnlocksMissionsAndLoadsTheClickedOne()
	{
		Isolated.Run(typeof(DebugScreensTest), nameof(MissionDash));
	}

	static void MissionDash()
	{
		Game.Boot();
		var screen = (MissionDashboardScreen)Open("Missions dash");
		screen.UnlockMissions();
		EngineHost.Run(1);
		Assert.True(FeatureUnlockSystem.IsGameFeatureUnlocked("3a99a9c2-7048-4e56-b4cf-7558417b01db"));
		Assert.True(FeatureUnlockSystem.IsGameFeatureUnlocked("7994f18d-34a1-414c-bc46-a42b40cdbc62"));

		MainQuestItemHelper row = Object.FindObjectsOfType<MainQuestItemHelper>().First(h => h.gameObject.activeInHierarchy);
		Assert.Contains(MissionData.easyMissions, m => m.questId == row.quest.questId);
		UICamera.SimulateClick(row._loadButton);
		Assert.Equal(row.quest.questId, Hero.questManager.missionManager.easyMission.questId);
		Assert.Equal("Loaded", row.buttonLoadLabel.text);
	}
}

public class ServiceDebugScreensTest
{
	[Fact]
	public void ServiceScreensShowAdsSignInAndReportTheDevice()
	{
		Isolated.Run(typeof(ServiceDebugScreensTest), nameof(Services));
	}

	static void Services()
	{
		Game.Boot();

		var ads = (AdDebugScreen)DebugScreensTest.Open("Ad debugging");
		var buttons = ads.GetComponentsInChildren<UIEventTrigger>();
		Assert.Equal(AdLocations.allAdLocations.Count, buttons.Length);
		var console = DebugScreensTest.Find<UILabel>(ads, "Console");
		Assert.Equal(AdManager.GetInfo(), console.text);
		UICamera.SimulateClick(buttons.First(b => b.GetComponentInChildren<UILabel>().text.EndsWith("dailyVideo")).gameObject);
		EngineHost.Run(5);
		Assert.Contains("FinishedWatchingVideo", console.text);
		ads.CloseButtonClick();

		var play = (GooglePlayGamesDebugScreen)DebugScreensTest.Open("Google Play Test");
		EngineHost.Run(1);
		play.SignIn();
		EngineHost.Run(2);
		play.CloseButtonClick();

		var cc = (CCDebugScreen)DebugScreensTest.Open("CC debug");
		Assert.Contains("Quality:" + MobileDeviceManager.CurrentPresetType, DebugScreensTest.Find<UILabel>(cc, "_GraphicsSettings").text);
		cc.ShowFps();
		Assert.Equal("Hide Fps", DebugScreensTest.Find<UILabel>(cc, "_fpsInfoLabel").text);

		var hockey = (HockeyAppDebugScreen)DebugScreensTest.Open("Hockey App Test");
		Assert.Throws<System.NullReferenceException>(() => hockey.Crash());
	}
}

public class WorldDebugScreensTest
{
	[Fact]
	public void WorldScreensMoveTheHeroUnlockMapsFastForwardTheArenaAndToggleGodMode()
	{
		Isolated.Run(typeof(WorldDebugScreensTest), nameof(World));
	}

	static void World()
	{
		Game.Boot();

		var map = (PoiDebugScreen)DebugScreensTest.Open("Map & compass");
		DebugScreensTest.Find<UIInput>(map, "_xPosInput").value = "12.5";
		DebugScreensTest.Find<UIInput>(map, "_zPosInput").value = "-3";
		map.SetHeroPos();
		map.EnableAllMaps();
		Assert.Equal(new Vector3(12.5f, 0, -3), Hero.ingameModel.transform.position);
		Assert.True(FeatureUnlockSystem.IsGameFeatureUnlocked("000a8975-f8c9-4f72-8e5b-80f9b0d63de2"));
		map.CloseButtonClick();
		map = (PoiDebugScreen)DebugScreensTest.Open("Map & compass");
		Assert.Equal("x:12.5", DebugScreensTest.Find<UILabel>(map, "_xPosLavLabel").text);
		map.CloseButtonClick();

		var arena = (DailyQuestDebugScreen)DebugScreensTest.Open("Arena");
		arena.FastForward();
		Assert.Equal("Fast forwarded 1 times.", DebugScreensTest.Find<UILabel>(arena, "_fastForwardLabel").text);
		arena.CloseButtonClick();

		var combat = (CombatDebugScreen)DebugScreensTest.Open("Combat");
		combat.ToggleGodMode();
		Assert.True(CombatManager.heroDamageImmune);
		Assert.Equal("Turn Off", DebugScreensTest.Find<UILabel>(combat, "_godModeLabel").text);
		combat.CloseButtonClick();

		var spawnLog = (SpawnLogScreen)DebugScreensTest.Open("Spawnlog");
		Assert.Equal(SpawnLog.PrintLog(), DebugScreensTest.Find<UILabel>(spawnLog, "_logLabel").text);
	}
}

public class CheatScreensTest
{
	[Fact]
	public void CheatPopupUnlocksFeaturesAndSavesAndTheDebugFrontScreenFadesAndResetsHighlights()
	{
		Isolated.Run(typeof(CheatScreensTest), nameof(Cheats));
	}

	static void Cheats()
	{
		Game.Boot();
		var logs = new List<string>();
		Application.logMessageReceived += (c, s, t) => logs.Add(c);

		UIController.instance.CreatePopup<CheatPopup>();
		EngineHost.Run(1);
		var cheats = (CheatPopup)UIController.instance.GetTopmostPopup();
		Assert.Equal("Profile: saved_game", DebugScreensTest.Find<UILabel>(cheats, "_profileLabel").text);
		cheats.UnlockAllGameFeatures();
		Assert.All(Hero.playerProfile.gameFeatures, f => Assert.True(f.unlocked));
		string saved = Hero.playerProfile.GetSaveDataFullPath();
		System.IO.File.Delete(saved);
		cheats.SaveGame();
		Assert.True(System.IO.File.Exists(saved));
		UIController.instance.CloseAllPopups();

		UIController.instance.PushScreen<FrontScreen_Debug>();
		var front = (FrontScreen_Debug)UIController.instance.GetTopScreen();
		front.SetAllFeaturesFirstTime();
		Assert.All(Hero.playerProfile.gameFeatures, f => Assert.True(f.firstTime));
		UIController.instance.CloseAllPopups();
		front.FadeToBlackClicked();
		EngineHost.Run(15);
		Assert.DoesNotContain("Fade Completed!!", logs);
		EngineHost.Run(30);
		Assert.Contains("Fade Completed!!", logs);
	}
}

public class SavedGameDebugScreenTest
{
	[Fact]
	public void SaveGameScreenSwapsInTheBundledPostTutorialSaveAndPlays()
	{
		Isolated.Run(typeof(SavedGameDebugScreenTest), nameof(BundledSave));
	}

	static void BundledSave()
	{
		Game.Boot();
		Assert.False(Hero.playerProfile.isTutorialOver);
		var screen = (SavedGameDebugScreen)DebugScreensTest.Open("Save Game");

		screen.LoadPostTutorialSaveGame();
		EngineHost.RunUntil(() => GameController.gameStateManager.currentState == GameState.Explore, 300);

		Assert.True(Hero.playerProfile.isTutorialOver);
		Assert.Equal(500, Hero.inventory.hardCurrency);
		Assert.Equal(40, Hero.inventory.titanite);
		Assert.Equal(GameState.Explore, GameController.gameStateManager.currentState);
		Assert.Equal(typeof(ExploreScreen), UIController.instance.GetTopScreenType());
	}

	[Fact]
	public void EmptyProfileReplacesTheCurrentOne()
	{
		Isolated.Run(typeof(SavedGameDebugScreenTest), nameof(EmptyProfile));
	}

	static void EmptyProfile()
	{
		Game.Boot();
		Hero.inventory.titanite = 25;
		Hero.UpdateProfile();
		var screen = (SavedGameDebugScreen)DebugScreensTest.Open("Save Game");

		screen.LoadEmptyProfile();
		EngineHost.Run(60);

		Assert.Equal(0, Hero.inventory.titanite);
		Assert.False(Hero.playerProfile.isTutorialOver);
		Assert.Equal(typeof(ExploreScreen), UIController.instance.GetTopScreenType());
	}
}
