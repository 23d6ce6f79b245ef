/*
 * Drives the game's debug screens with simulated clicks and checks what each one changes in the
 * hero, quests, features and UI. ShowDashboard reveals and clicks the root's debug button. Open
 * goes on to click a dashboard row by its label text, and Find and Tap reach a screen's children
 * by transform path. The other test classes in this file use these helpers through
 * DebugScreensTest. Each [Fact] passes a static body by name to Isolated.Run, and each body starts
 * from Game.Boot or an Explore entry before it opens any screen. Screens are found by row text and
 * child names, so renaming either one breaks these tests.
 */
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
	/// Taps the UI root's debug button, shown as a developer's build leaves it (this build hides it
	/// under DEBUG_LEVEL_1), which opens the debug dashboard.
	/// </summary>
	internal static DebugDashScreen ShowDashboard()
	{
		// The Dashboard test asserts that this button is inactive after boot, so it is switched on
		// before the click.
		GameObject button = UIController.instance.transform.Find("Camera2DTop/DebugButton").gameObject;
		button.SetActive(true);
		UICamera.SimulateClick(button);
		// One engine step runs before the top screen is read. The cast throws InvalidCastException
		// if anything other than the dashboard is on top.
		EngineHost.Run(1);
		return (DebugDashScreen)UIController.instance.GetTopScreen();
	}

	/// <summary>
	/// Opens the debug dashboard and taps the row of the named debug screen.
	/// </summary>
	internal static UIScreen Open(string name)
	{
		ShowDashboard();
		// First throws if no row has exactly this label, and with duplicate labels the first one
		// found is used. FindObjectsOfType returns only active objects, so rows on hidden screens
		// are never matched.
		DebugListItemController row = Object.FindObjectsOfType<DebugListItemController>().First(i => i.displayNameLabel.text == name);
		UICamera.SimulateClick(row.gameObject);
		EngineHost.Run(1);
		// Returned uncast; each caller casts it to the screen type it expects, and that cast fails
		// if the wrong screen opened.
		return UIController.instance.GetTopScreen();
	}

	/// <summary>
	/// Looks the child up by a slash-separated path under the screen. A wrong path makes
	/// Transform.Find return null, and the GetComponent call then throws.
	/// </summary>
	internal static T Find<T>(Component screen, string child) where T : Component
	{
		return screen.transform.Find(child).GetComponent<T>();
	}

	/// <summary>
	/// Clicks without running an engine step. Where the effect needs a frame, the caller follows
	/// the tap with EngineHost.Run.
	/// </summary>
	internal static void Tap(Component screen, string button)
	{
		UICamera.SimulateClick(screen.transform.Find(button).gameObject);
	}

	[Fact]
	public void DashboardListsEveryDebugScreenAndOpensTheClickedOne()
	{
		// The body is named with nameof, so renaming the static method keeps this call in step at
		// compile time.
		Isolated.Run(typeof(DebugScreensTest), nameof(Dashboard));
	}

	static void Dashboard()
	{
		Game.Boot();
		Assert.False(UIController.instance.transform.Find("Camera2DTop/DebugButton").gameObject.activeSelf);

		DebugDashScreen dash = ShowDashboard();
		var names = Object.FindObjectsOfType<DebugListItemController>().Select(i => i.displayNameLabel.text).ToList();
		// The dashboard is expected to hold exactly 15 rows, so adding or removing a debug screen
		// changes this count.
		Assert.Equal(15, names.Count);
		Assert.Contains("Hero debug", names);
		Assert.Contains("Map & compass", names);
		Assert.Contains("Debug front screen", names);

		// No engine step follows this click, yet the currency screen is asserted on top right
		// away.
		UICamera.SimulateClick(Object.FindObjectsOfType<DebugListItemController>().First(i => i.displayNameLabel.text == "Currency debug").gameObject);
		var screen = Assert.IsType<CurrencyDebugScreen>(UIController.instance.GetTopScreen());
		// Each CloseButton pops one screen: currency screen back to the dashboard, then the
		// dashboard back to FrontScreen.
		Tap(screen, "CloseButton");
		Assert.Equal(typeof(DebugDashScreen), UIController.instance.GetTopScreenType());
		Tap(dash, "CloseButton");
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
		// The handler keeps only material events and is added before the screen opens, so the
		// single BlackIron event from the Set tap can be picked out below.
		QuestManager.OnQuestEventFire += e => { if (e is MaterialQuestEventArgs) events.Add((MaterialQuestEventArgs)e); };
		var screen = (CurrencyDebugScreen)Open("Currency debug");
		// Baselines read after boot: gold is checked as an increase of 250, and the earned-iron
		// stat as unchanged.
		int gold = Hero.inventory.hardCurrency;
		int earned = Hero.statManager[Stat.TotalBlackIronEarned];

		// Each input is filled before its button is tapped. Add raises the gold by the typed
		// amount, and Set replaces the iron with it.
		Find<UIInput>(screen, "_goldInput").value = "250";
		Tap(screen, "AddGoldButton");
		Find<UIInput>(screen, "_blackIronInput").value = "40";
		Tap(screen, "SetBlackIronButton");

		Assert.Equal(gold + 250, Hero.inventory.hardCurrency);
		// Amount labels read a colon and then the value; for example, gold of 100 plus 250 must
		// read ":350".
		Assert.Equal(":" + (gold + 250), Find<UILabel>(screen, "_goldAmountLabel").text);
		Assert.Equal(40, Hero.inventory.blackIron);
		Assert.Equal(":40", Find<UILabel>(screen, "_blackIronAmountLabel").text);
		// Single fails if the Set tap fired no BlackIron event or more than one.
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

		// The levels are typed into the inputs, and no apply button of their own is tapped; the
		// only tap is on the fast-collect toggle. The value 999 is above the sword's cap.
		Find<UIInput>(screen, "_heroLvlInput").value = "5";
		Find<UIInput>(screen, "_swordLvlInput").value = "999";
		Tap(screen, "ToggleFastCollectLevelUpBonusButton");

		Assert.Equal(5, Hero.level);
		// The typed 999 is clamped to LevelCapData's sword maxLevel, and the input is rewritten to
		// show the clamped number.
		Assert.Equal(LevelCapData.dataSource.sword.maxLevel, Hero.sword.level);
		Assert.Equal(LevelCapData.dataSource.sword.maxLevel.ToString(), Find<UIInput>(screen, "_swordLvlInput").value);
		// One toggle tap turns debugCollectBigLevelUpPackage on and relabels the button to say it
		// is enabled.
		Assert.True(LootManager.debugCollectBigLevelUpPackage);
		Assert.Equal("Level up bonus fast collect: enabled", Find<UILabel>(screen, "ToggleFastCollectLevelUpBonusButton/Label").text);
	}

	[Fact]
	public void HeroLevelTypedInTheHeroScreenOpensTheTowerRoomOfThatLevel()
	{
		Isolated.Run(typeof(DebugScreensTest), nameof(HeroLevelOpensTowerRoom));
	}

	// Reaching level 3 on a main quest opens the first tower room and its map, as a level-up in
	// play does.
	static void HeroLevelOpensTowerRoom()
	{
		Game.Boot();
		// The bundled post-tutorial save is loaded first; it starts at level 1 with TowerRoom1
		// locked, the baseline checked just below.
		Tap(Open("Save Game"), "LoadPostTutorialSaveGameButton");
		EngineHost.Run(1);
		// RunUntil returns false if the explore screen is not on top within 300 steps, which fails
		// the test.
		Assert.True(EngineHost.RunUntil(() => UIController.instance.GetTopScreenType() == typeof(ExploreScreen), 300));
		Assert.Equal(1, Hero.level);
		Assert.False(FeatureUnlockSystem.IsGameFeatureUnlocked(Seltalio.data.FeatureUnlock.FeatureUnlockSystemRes.TowerRoom1));
		var screen = (XpDebugScreen)Open("Hero debug");

		// Only the input value is set, with no tap, and the level already reads 3 on the next line
		// along with both unlocked features.
		Find<UIInput>(screen, "_heroLvlInput").value = "3";

		Assert.Equal(3, Hero.level);
		Assert.True(FeatureUnlockSystem.IsGameFeatureUnlocked(Seltalio.data.FeatureUnlock.FeatureUnlockSystemRes.TowerRoom1));
		Assert.True(FeatureUnlockSystem.IsGameFeatureUnlocked(Seltalio.data.FeatureUnlock.FeatureUnlockSystemRes.MapTowerRoom1));
	}

	[Fact]
	public void FastCollectedLevelUpBonusPaysForTheLevelReached()
	{
		Isolated.Run(typeof(DebugScreensTest), nameof(FastLevelUpBonus));
	}

	static void FastLevelUpBonus()
	{
		Explore.EnterWithProgress();
		var screen = (XpDebugScreen)Open("Hero debug");
		// The toggle is turned on before LevelUpButton, so the level-up is handled in fast-collect
		// mode.
		Tap(screen, "ToggleFastCollectLevelUpBonusButton");
		Tap(screen, "LevelUpButton");
		GameObject collect = UIController.instance.GetTopScreen().transform.Find("CollectLevelUpButton").gameObject;
		// Loot is tapped through until the collect button is active in the hierarchy. Gold is read
		// only after that, so earlier loot does not count toward the bonus.
		Assert.True(Story.TapThroughLoot(() => collect.activeInHierarchy));
		int gold = Hero.inventory.hardCurrency;

		UICamera.SimulateClick(collect);
		// Taps through whatever popups the collection opens until none is left, within 300 steps.
		// The result is not asserted; the gold check below fails instead.
		Story.TapThroughLoot(() => UIController.instance.GetTopmostPopup() == null, 300);

		// One level's bonus, folded into a single reward.
		Assert.Equal(gold + RewardData.dataSource.GetLevelupGoldReward(2), Hero.inventory.hardCurrency);
		// Both checks expect level 2, the level this single level-up reaches.
		// GetLevelupGoldReward(2) is the whole expected gold increase.
		Assert.Equal(2, Hero.lastCollectedLevel);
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
		// Baseline count, so the +12 below measures only what AddShardsButton adds.
		int count = Hero.shardManager.inventory.Count;

		Tap(screen, "AddShardsButton");
		Tap(screen, "UnlockAllSlotsButton");
		Tap(screen, "UnlockShardEvolverButton");

		Assert.Equal(count + 12, Hero.shardManager.inventory.Count);
		// The Chaos count is taken over the whole inventory, so it expects exactly two Chaos
		// shards in total after the tap.
		Assert.Equal(2, Hero.shardManager.inventory.Count(s => s.kind == Shard.Kind.Chaos));
		// Feature ids are passed here as raw strings, not through FeatureUnlockSystemRes, and both
		// must read as unlocked after the slot and evolver taps.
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
		// After the profile is restored, 30 steps run before the dashboard opens, so the quest
		// list is built from the restored state.
		Hero.UpdateProfile();
		Hero.LoadProfile(PlayerProfile.LOCAL_SAVE_NAME);
		Hero.Restore();
		EngineHost.Run(30);
		var screen = (MainQuestDashboardScreen)Open("Main Quest Dash");
		EngineHost.Run(1);

		// Inactive helpers are left out, so the count reflects only the rows the list shows.
		var rows = Object.FindObjectsOfType<MainQuestItemHelper>().Where(h => h.gameObject.activeInHierarchy).ToList();
		// With no search text, every main quest has a row and each row's button reads "Load".
		Assert.Equal(QuestData.mainQuests.Count, rows.Count);
		Assert.All(rows, row => Assert.Equal("Load", row.buttonLoadLabel.text));

		MainQuest second = QuestData.mainQuests[1];
		// The title is typed upper-cased and must still match, so the search ignores case. One
		// step lets the list refilter before the rows are read.
		Find<UIInput>(screen, "Search").value = second.title.ToUpper();
		EngineHost.Run(1);
		rows = Object.FindObjectsOfType<MainQuestItemHelper>().Where(h => h.gameObject.activeInHierarchy).ToList();
		Assert.Equal(second.title, rows.Single()._title.text);

		// Loading the only visible row, then running 30 steps, makes the second main quest the
		// hero's current one.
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
		GameObject unlock = screen.transform.Find("UnlockMissionsButton").gameObject;
		// The unlock button shows while the easy missions are locked and is hidden after the
		// unlock tap and one step.
		Assert.True(unlock.activeSelf);
		Tap(screen, "UnlockMissionsButton");
		EngineHost.Run(1);
		Assert.False(unlock.activeSelf);
		Assert.True(FeatureUnlockSystem.IsGameFeatureUnlocked("3a99a9c2-7048-4e56-b4cf-7558417b01db"));
		Assert.True(FeatureUnlockSystem.IsGameFeatureUnlocked("7994f18d-34a1-414c-bc46-a42b40cdbc62"));

		Mission second = MissionData.easyMissions[1];
		// The same case-ignoring search as the main quest dash, over MainQuestItemHelper rows.
		// Single requires exactly one visible match.
		Find<UIInput>(screen, "Search").value = second.title.ToUpper();
		EngineHost.Run(1);
		MainQuestItemHelper row = Object.FindObjectsOfType<MainQuestItemHelper>().Single(h => h.gameObject.activeInHierarchy);
		Assert.Equal(second.questId, row.quest.questId);
		// Loading takes effect inside the click: the easy mission and the row label change with no
		// engine step.
		UICamera.SimulateClick(row._loadButton);
		Assert.Equal(second.questId, Hero.questManager.missionManager.easyMission.questId);
		Assert.Equal("Loaded", row.buttonLoadLabel.text);

		// The hard tab stays locked until its own unlock.
		Tap(screen, "HardTab");
		// Switching to the hard tab shows the unlock button again, now labeled for hard missions.
		Assert.True(unlock.activeSelf);
		Assert.Equal("Unlock Hard Missions", Find<UILabel>(screen, "UnlockMissionsButton/Label").text);
	}

	[Fact]
	public void MissionDashboardReopensOnTheEasyTabItNames()
	{
		Isolated.Run(typeof(DebugScreensTest), nameof(MissionDashReopened));
	}

	static void MissionDashReopened()
	{
		Game.Boot();
		var screen = (MissionDashboardScreen)Open("Missions dash");
		// The screen is left on the hard tab and then closed, so reopening shows which tab it
		// starts on.
		Tap(screen, "HardTab");
		Tap(screen, "CloseButton");
		// This second close is on the debug dashboard, which is now on top; Open then shows the
		// dashboard again.
		Tap(UIController.instance.GetTopScreen(), "CloseButton");
		screen = (MissionDashboardScreen)Open("Missions dash");
		// The unlock label names easy missions, so the reopened screen starts on the easy tab.
		Assert.Equal("Unlock Easy Missions", Find<UILabel>(screen, "UnlockMissionsButton/Label").text);

		Tap(screen, "UnlockMissionsButton");
		EngineHost.Run(1);
		Assert.True(FeatureUnlockSystem.IsGameFeatureUnlocked("7994f18d-34a1-414c-bc46-a42b40cdbc62"));
		// This unlock tap sets the first id but not the second.
		Assert.False(FeatureUnlockSystem.IsGameFeatureUnlocked("fe84f28a-371e-483e-adac-54a51b8b690c"));

		// Left on the locked hard tab, the screen reopens with the easy list, whose rows load as easy.
		Tap(screen, "HardTab");
		Tap(screen, "CloseButton");
		Tap(UIController.instance.GetTopScreen(), "CloseButton");
		screen = (MissionDashboardScreen)Open("Missions dash");
		EngineHost.Run(1);
		// First visible row of the reopened list. Loading it must set the easy mission, which
		// shows the list is the easy one.
		MainQuestItemHelper row = Object.FindObjectsOfType<MainQuestItemHelper>().First(h => h.gameObject.activeInHierarchy);
		UICamera.SimulateClick(row._loadButton);
		Assert.Equal(row.quest.questId, Hero.questManager.missionManager.easyMission.questId);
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
		// Gathers exceptions raised during the run. The crash button must add exactly one, and the
		// rest of the run must add none.
		var exceptions = Story.CollectExceptions();

		var ads = (AdDebugScreen)DebugScreensTest.Open("Ad debugging");
		var buttons = ads.transform.Find("Grid").GetComponentsInChildren<UIEventTrigger>();
		// The grid holds one trigger per ad location.
		Assert.Equal(AdLocations.allAdLocations.Count, buttons.Length);
		var console = DebugScreensTest.Find<UILabel>(ads, "Console");
		Assert.Equal(AdManager.GetInfo(), console.text);
		// The button whose label ends with dailyVideo is clicked; five steps later the console
		// text must contain FinishedWatchingVideo.
		UICamera.SimulateClick(buttons.First(b => b.GetComponentInChildren<UILabel>().text.EndsWith("dailyVideo")).gameObject);
		EngineHost.Run(5);
		Assert.Contains("FinishedWatchingVideo", console.text);
		DebugScreensTest.Tap(ads, "CloseButton");

		var play = (GooglePlayGamesDebugScreen)DebugScreensTest.Open("Google Play Test");
		EngineHost.Run(1);
		DebugScreensTest.Tap(play, "SignInButton");
		EngineHost.Run(2);
		// Sign-in is read from Unity's Social.localUser two steps after the tap.
		Assert.True(Social.localUser.authenticated);
		DebugScreensTest.Tap(play, "CloseButton");

		var hockey = (HockeyAppDebugScreen)DebugScreensTest.Open("Hockey App Test");
		DebugScreensTest.Tap(hockey, "CrashButton");
		// The crash tap must raise exactly one exception. The list is cleared so the final
		// Assert.Empty covers only the steps after it.
		Assert.Single(exceptions);
		exceptions.Clear();
		DebugScreensTest.Tap(hockey, "CloseButton");

		var cc = (CCDebugScreen)DebugScreensTest.Open("CC debug");
		// The graphics label must contain "Quality:" followed by the current preset type.
		Assert.Contains("Quality:" + MobileDeviceManager.CurrentPresetType, DebugScreensTest.Find<UILabel>(cc, "_GraphicsSettings").text);
		DebugScreensTest.Tap(cc, "ShowFpsButton");
		Assert.Equal("Hide Fps", DebugScreensTest.Find<UILabel>(cc, "ShowFpsButton/_fpsInfoLabel").text);
		// The game camera carries the counter that reads the flag.
		Assert.NotNull(DorteVan.GameCamera.gameObject.GetComponent<RzFPSCounter>());
		// Runs 30 steps with the FPS counter shown before Clear local is tapped.
		EngineHost.Run(30);
		// Clear local also switches off the UI root, where the static updater lives.
		DebugScreensTest.Tap(cc, "ClearLocalButton");
		EngineHost.Run(2);
		// Two steps after Clear local the UI root is inactive, and no exception has been raised
		// since the crash test.
		Assert.False(UIController.instance.gameObject.activeSelf);
		Assert.Empty(exceptions);
	}

	[Fact]
	public void CcScreenDeviceReportStandsOnceAfterRefreshes()
	{
		Isolated.Run(typeof(ServiceDebugScreensTest), nameof(DeviceReport));
	}

	static void DeviceReport()
	{
		Game.Boot();
		var cc = (CCDebugScreen)DebugScreensTest.Open("CC debug");
		string report = DebugScreensTest.Find<UILabel>(cc, "_GraphicsSettings").text;
		// Toggling twice returns the flag to where it started. The report must then read the same
		// as before, with nothing appended by the refreshes.
		DebugScreensTest.Tap(cc, "ToggleDisplayParryTextButton");
		DebugScreensTest.Tap(cc, "ToggleDisplayParryTextButton");
		Assert.Equal(report, DebugScreensTest.Find<UILabel>(cc, "_GraphicsSettings").text);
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
		// The typed strings are parsed into the hero's x and z. For example, "12.5" and "-3" must
		// put the hero at (12.5, 0, -3).
		DebugScreensTest.Find<UIInput>(map, "_xPosInput").value = "12.5";
		DebugScreensTest.Find<UIInput>(map, "_zPosInput").value = "-3";
		DebugScreensTest.Tap(map, "SetHeroPosButton");
		DebugScreensTest.Tap(map, "EnableAllMapsButton");
		Assert.Equal(new Vector3(12.5f, 0, -3), Hero.ingameModel.transform.position);
		Assert.True(FeatureUnlockSystem.IsGameFeatureUnlocked("000a8975-f8c9-4f72-8e5b-80f9b0d63de2"));
		DebugScreensTest.Tap(map, "CloseButton");
		map = (PoiDebugScreen)DebugScreensTest.Open("Map & compass");
		// Reopened, the screen still shows the x it was given, as "x:12.5", so the typed value is
		// kept between openings.
		Assert.Equal("x:12.5", DebugScreensTest.Find<UILabel>(map, "_xPosLavLabel").text);
		DebugScreensTest.Tap(map, "CloseButton");

		var arena = (DailyQuestDebugScreen)DebugScreensTest.Open("Arena");
		DebugScreensTest.Tap(arena, "FastForwardButton");
		// The label counts fast-forward taps; one tap reads "1 times".
		Assert.Equal("Fast forwarded 1 times.", DebugScreensTest.Find<UILabel>(arena, "_fastForwardLabel").text);
		DebugScreensTest.Tap(arena, "CloseButton");

		var combat = (CombatDebugScreen)DebugScreensTest.Open("Combat");
		DebugScreensTest.Tap(combat, "GodModeButton");
		// God mode sets CombatManager.heroDamageImmune, and the button's label then offers "Turn
		// Off".
		Assert.True(CombatManager.heroDamageImmune);
		Assert.Equal("Turn Off", DebugScreensTest.Find<UILabel>(combat, "GodModeButton/_godModeLabel").text);
		DebugScreensTest.Tap(combat, "CloseButton");

		var spawnLog = (SpawnLogScreen)DebugScreensTest.Open("Spawnlog");
		// The label must show exactly what SpawnLog.PrintLog returns at the moment it is checked.
		Assert.Equal(SpawnLog.PrintLog(), DebugScreensTest.Find<UILabel>(spawnLog, "_logLabel").text);
	}
}

public class CheatScreensTest
{
	[Fact]
	public void CheatPopupUnlocksFeaturesSavesAndOpensTheDashboardsAndTheDebugFrontScreenFades()
	{
		Isolated.Run(typeof(CheatScreensTest), nameof(Cheats));
	}

	static void Cheats()
	{
		Game.Boot();
		var logs = new List<string>();
		// Only message strings are kept, because the fade check looks for one message by its exact
		// text.
		Application.logMessageReceived += (c, s, t) => logs.Add(c);

		DebugDashScreen dash = DebugScreensTest.ShowDashboard();
		DebugScreensTest.Tap(dash, "CheatsButton");
		EngineHost.Run(1);
		var cheats = (CheatPopup)UIController.instance.GetTopmostPopup();
		// After boot, the active profile shown on the label is saved_game.
		Assert.Equal("Profile: saved_game", DebugScreensTest.Find<UILabel>(cheats, "_profileLabel").text);
		DebugScreensTest.Tap(cheats, "UnlockAllGameFeaturesButton");
		Assert.All(Hero.playerProfile.gameFeatures, f => Assert.True(f.unlocked));
		string saved = Hero.playerProfile.GetSaveDataFullPath();
		// The save file is deleted first, so its existence afterwards shows that SaveGameButton
		// wrote it.
		System.IO.File.Delete(saved);
		DebugScreensTest.Tap(cheats, "SaveGameButton");
		Assert.True(System.IO.File.Exists(saved));
		DebugScreensTest.Tap(cheats, "OpenMissionDashButton");
		// Opening a dashboard from the popup also closes the popup.
		Assert.Null(UIController.instance.GetTopmostPopup());
		Assert.Equal(typeof(MissionDashboardScreen), UIController.instance.GetTopScreenType());
		DebugScreensTest.Tap(UIController.instance.GetTopScreen(), "CloseButton");

		// The earlier cheats reference is tapped again without an engine step, so this relies on
		// CheatsButton bringing back the same popup object.
		DebugScreensTest.Tap(dash, "CheatsButton");
		DebugScreensTest.Tap(cheats, "OpenMainQuestDashButton");
		Assert.Equal(typeof(MainQuestDashboardScreen), UIController.instance.GetTopScreenType());
		DebugScreensTest.Tap(UIController.instance.GetTopScreen(), "CloseButton");

		var front = (FrontScreen_Debug)DebugScreensTest.Open("Debug front screen");
		DebugScreensTest.Tap(front, "SetAllFeaturesFirstTimeButton");
		Assert.All(Hero.playerProfile.gameFeatures, f => Assert.True(f.firstTime));
		// The popups are closed before the debug front screen's buttons are tapped.
		UIController.instance.CloseAllPopups();
		DebugScreensTest.Tap(front, "FadeToBlackButton");
		// The completion message is absent after 15 steps and present after 45 in all, which
		// bounds the fade's length between those counts.
		EngineHost.Run(15);
		Assert.DoesNotContain("Fade Completed!!", logs);
		EngineHost.Run(30);
		Assert.Contains("Fade Completed!!", logs);
		// The listened buttons: the update popup opens over the screen.
		DebugScreensTest.Tap(front, "PopupButton");
		Assert.IsType<NewUpdatePopup>(UIController.instance.GetTopmostPopup());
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
		// A fresh boot is still in the tutorial, so the flag being set afterwards shows the
		// bundled save was loaded.
		Assert.False(Hero.playerProfile.isTutorialOver);
		var screen = (SavedGameDebugScreen)DebugScreensTest.Open("Save Game");

		DebugScreensTest.Tap(screen, "LoadPostTutorialSaveGameButton");
		// The result is not asserted here; the state check below fails instead if Explore is never
		// reached.
		EngineHost.RunUntil(() => GameController.gameStateManager.currentState == GameState.Explore, 300);

		Assert.True(Hero.playerProfile.isTutorialOver);
		// 500 gold and 40 titanite are the amounts the bundled save is expected to carry.
		Assert.Equal(500, Hero.inventory.hardCurrency);
		Assert.Equal(40, Hero.inventory.titanite);
		Assert.Equal(GameState.Explore, GameController.gameStateManager.currentState);
		Assert.Equal(typeof(ExploreScreen), UIController.instance.GetTopScreenType());

		// The tutorial's end unlocked its features and activated the first main quest; the next
		// spawn round puts its targets in the forest.
		Assert.True(FeatureUnlockSystem.IsGameFeatureUnlocked("b51e0a6d-0c4d-4e40-b2b7-fe103e13263d"));
		Assert.Equal("mainquest-1-1", Hero.questManager.mainQuest.questId);
		Assert.True(Hero.questManager.mainQuest.currentObjective.active);
		// The save's copy of the quest titles its talk with the guide as the quest data does.
		Assert.Equal("Report to the guide", Hero.questManager.mainQuest.questObjectives[1].objectivePresentation.GetTitle());
		List<ZoneSystem.Spawn.EnemySpawnPoint> forest = GameController.world.FindZone(Zone.ZoneId.Forest1).enemySpawnManager.GetSpawnPoints();
		// Polls up to 900 steps until each skulk id from MainQuestTest has a corrupted enemy. The
		// ?. and == true make an empty spawn point count as not yet spawned.
		Assert.True(EngineHost.RunUntil(() => MainQuestTest.Skulks.All(id => forest.Find(point => point.id == id).enemy?.isCorrupted == true), 900));

		// The tutorial's last loot left the map and the forest open: once the zone's loading is
		// over, the map takes the hero to the forest.
		Assert.True(EngineHost.RunUntil(() => UIController.instance.GetTopScreenType() == typeof(ExploreScreen), 300));
		MainQuestTest.TravelTo("ForestButton", Zone.ZoneId.Forest1);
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
		// Titanite is set to 25 and written to the profile, so reading 0 later shows the empty
		// profile replaced the old values.
		Hero.UpdateProfile();
		var screen = (SavedGameDebugScreen)DebugScreensTest.Open("Save Game");

		DebugScreensTest.Tap(screen, "LoadEmptyProfileButton");
		// After 60 steps the hero is on the explore screen, with the tutorial not yet over.
		EngineHost.Run(60);

		Assert.Equal(0, Hero.inventory.titanite);
		Assert.False(Hero.playerProfile.isTutorialOver);
		Assert.Equal(typeof(ExploreScreen), UIController.instance.GetTopScreenType());
	}
}
