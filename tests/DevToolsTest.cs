/*
 * Exercises developer tooling outside the regular game screens: cheat keys held under Tab, the
 * tank test scene prefab, StressTester soak runs and the LoadingTime component. Input is fed
 * through Input.FeedKey and FeedKeyTap, and time advances with EngineHost.Run or RunUntil.
 * Outcomes are read from transforms, components, tester state, scene names and collected
 * exceptions. StartKillSoak makes the tester from the CC debug screen through the DebugScreensTest
 * helpers, then closes back to the world, because the tester fights only while the game explores.
 */
using System.Linq;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DevToolsTest
{
	[Fact]
	public void CheatKeysSaveAndRestoreTheHeroPlaceAndLevelUpTheSword()
	{
		Isolated.Run(typeof(DevToolsTest), nameof(CheatKeys));
	}

	static void CheatKeys()
	{
		Game.Boot();
		var exceptions = Story.CollectExceptions();
		// The game camera carries the cheat-key tool.
		Transform hero = Hero.ingameModel.transform;
		// The hero is placed at (10, 2, -4) before U and moved to zero before Y. Ending back at
		// (10, 2, -4) shows that Y restored the place U saved.
		hero.position = new Vector3(10, 2, -4);
		int sword = Hero.sword.level;
		// Tab is held down through every tap and released at the end, and each tap is followed by
		// two steps.
		Input.FeedKey(KeyCode.Tab, true);
		Input.FeedKeyTap(KeyCode.U);
		EngineHost.Run(2);
		hero.position = Vector3.zero;
		Input.FeedKeyTap(KeyCode.Y);
		EngineHost.Run(2);
		// T must raise the sword exactly one level above the level read before the keys.
		Input.FeedKeyTap(KeyCode.T);
		EngineHost.Run(2);
		// F puts the camera-path recorder on the game camera.
		Input.FeedKeyTap(KeyCode.F);
		EngineHost.Run(2);
		Input.FeedKey(KeyCode.Tab, false);

		Assert.Equal(new Vector3(10, 2, -4), hero.position);
		Assert.Equal(sword + 1, Hero.sword.level);
		Assert.NotNull(DorteVan.GameCamera.gameObject.GetComponent<StatsGrabber>());
		Assert.Empty(exceptions);
	}
}

public class TestScenesTest
{
	[Fact]
	public void TankTestSceneDrivesStrafesAndFiresProjectilesThatExpire()
	{
		Isolated.Run(typeof(TestScenesTest), nameof(TankScene));
	}

	static void TankScene()
	{
		Game.Boot();
		// The tank test scene: a tank that rolls forward, strafes on A/D and fires from its nozzle.
		var tank = (GameObject)Object.Instantiate(Resources.Load("Prefabs/TestScenes/Tank"));
		var forward = tank.GetComponent<TankAlwaysForward>();

		// After 10 steps the tank has rolled forward (z above 0.5) with x still 0, and its trail
		// texture offset has scrolled past 0.25.
		EngineHost.Run(10);
		Assert.Equal(0, tank.transform.position.x, 3);
		Assert.True(tank.transform.position.z > 0.5f);
		Assert.True(forward.TrailMaterial.mainTextureOffset.x > 0.25f);

		// One A tap moves the tank to x = 2, compared to 3 decimal places.
		Input.FeedKeyTap(KeyCode.A);
		EngineHost.Run(1);
		Assert.Equal(2, tank.transform.position.x, 3);

		Input.FeedKeyTap(KeyCode.Space);
		EngineHost.Run(1);
		// FindObjectOfType takes the first projectile found, which is the one just fired.
		TankProjectile fired = Object.FindObjectOfType<TankProjectile>();
		Vector3 start = fired.transform.position;
		EngineHost.Run(3);
		Assert.True(fired.transform.position.z > start.z + 2);
		EngineHost.Run(15);
		// A destroyed Unity object compares equal to null, so this checks that the projectile was
		// gone within 18 steps of being found.
		Assert.True(fired == null);
	}
}

public class StressTest
{
	[Fact]
	public void StressTesterKillsDemonsOneFightAfterAnother()
	{
		Isolated.Run(typeof(StressTest), nameof(KillSoak));
	}

	static StressTester StartKillSoak()
	{
		var cc = (CCDebugScreen)DebugScreensTest.Open("CC debug");
		DebugScreensTest.Tap(cc, "CreateStressTesterButton");
		var tester = GameObject.Find("Stress Tester").GetComponent<StressTester>();
		// killDemons is set in code because the IMGUI toggles that would set it are not clicked
		// here.
		tester.killDemons = true;
		// Back to the world: the tester fights only while the game explores.
		DebugScreensTest.Tap(cc, "CloseButton");
		// Closes the CC screen and then the debug dashboard under it.
		DebugScreensTest.Tap(UIController.instance.GetTopScreen(), "CloseButton");
		return tester;
	}

	static void KillSoak()
	{
		Explore.EnterWithProgress();
		var exceptions = Story.CollectExceptions();
		StressTester tester = StartKillSoak();

		// A first fight takes the tester from FIGHTING back to NOTHING, and the game must then be
		// back in Explore.
		Assert.True(EngineHost.RunUntil(() => tester.state == StressTester.StressState.FIGHTING, 60));
		Assert.True(EngineHost.RunUntil(() => tester.state == StressTester.StressState.NOTHING, 300));
		Assert.Equal(GameState.Explore, GameController.gameStateManager.currentState);
		// NOTHING is required together with 2 kills, so the check lands after the second fight has
		// ended and not during it.
		Assert.True(EngineHost.RunUntil(() => tester.totalKills == 2 && tester.state == StressTester.StressState.NOTHING, 600));
		Assert.Empty(exceptions);
	}

	[Fact]
	public void StressTesterTapsThroughTheWrathPromptOnceAllFeaturesAreUnlocked()
	{
		Isolated.Run(typeof(StressTest), nameof(WrathSoak));
	}

	static void WrathSoak()
	{
		Explore.EnterWithProgress();
		var exceptions = Story.CollectExceptions();
		// The cheat popup unlocks Wrath, never tried: each fight stops on "Tap your portrait".
		DebugDashScreen dash = DebugScreensTest.ShowDashboard();
		DebugScreensTest.Tap(dash, "CheatsButton");
		EngineHost.Run(1);
		// Everything is unlocked from the cheat popup, and the popups and dashboard are closed
		// before StartKillSoak opens the dashboard again.
		DebugScreensTest.Tap(UIController.instance.GetTopmostPopup(), "UnlockAllGameFeaturesButton");
		UIController.instance.CloseAllPopups();
		DebugScreensTest.Tap(dash, "CloseButton");
		StressTester tester = StartKillSoak();

		// The bound is 900 steps against 600 for the plain soak, leaving room for the prompt on
		// each fight.
		Assert.True(EngineHost.RunUntil(() => tester.totalKills == 2 && tester.state == StressTester.StressState.NOTHING, 900));
		Assert.Empty(exceptions);
	}

	[Fact]
	public void ADemonStillDissolvingWhenTheHeroEntersALairIsGoneWhenHeLeaves()
	{
		Isolated.Run(typeof(StressTest), nameof(LairRightAfterAKill));
	}

	// The dungeon soak's steps, a player's way: a demon is killed and the hero walks into a lair
	// before it has dissolved, then comes back out into the zone.
	static void LairRightAfterAKill()
	{
		Explore.EnterWithProgress();
		var exceptions = Story.CollectExceptions();
		// First spawn point whose enemy has a live game object; ?. skips the empty points.
		Enemy demon = GameController.world.currentZone.enemySpawnManager.GetSpawnPoints().First(point => point.enemy?.enemyGo != null).enemy;
		Explore.StandBeside(demon.enemyGo.transform.position, 3f);
		// Waits until combat has begun and the enemy can be damaged before it is killed.
		Assert.True(EngineHost.RunUntil(() => CombatManager.isInCombat && !CombatManager.enemyDamageImmune, 900));
		Duel.KillCurrentEnemy();
		Assert.True(Story.TapThroughLoot(() => GameController.gameStateManager.currentState == GameState.Explore));

		// Standing at the entrance's forward point brings up the DungeonPopup. The true flag lets
		// AcceptButton be found among inactive children as well.
		Explore.StandBeside(Object.FindObjectOfType<DungeonEntranceController>().GetForward().transform.position, 1f);
		Assert.True(EngineHost.RunUntil(() => UIController.instance.GetTopmostPopup() is DungeonPopup, 300));
		UICamera.SimulateClick(UIController.instance.GetTopmostPopup().GetComponentsInChildren<Transform>(true).First(child => child.name == "AcceptButton").gameObject);
		// The hero is inside once an object named RandomDungeon exists and the game is back in
		// Explore.
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("RandomDungeon") != null && GameController.gameStateManager.currentState == GameState.Explore, 600));
		Explore.StandBeside(GameObject.Find("EntranceExitPortal").transform.position, 1f);
		Assert.True(EngineHost.RunUntil(() => UIController.instance.GetTopmostPopup() is DungeonPopup, 300));
		UICamera.SimulateClick(UIController.instance.GetTopmostPopup().GetComponentsInChildren<Transform>(true).First(child => child.name == "AcceptButton").gameObject);
		// The result is stored and asserted after the exception check, so any exception is
		// reported before a failed exit.
		bool left = EngineHost.RunUntil(() => !Hero.isInsideDungeon && SceneManager.GetActiveScene().name == GameController.world.currentZone.areaName, 600);

		Assert.Empty(exceptions);
		Assert.True(left);
		// The killed demon no longer sits at any spawn point, and at least one chest is in the
		// scene.
		Assert.DoesNotContain(GameController.world.currentZone.enemySpawnManager.GetSpawnPoints(), point => point.enemy == demon);
		Assert.NotEmpty(Object.FindObjectsOfType<ChestController>());
	}

	[Fact]
	public void StressTesterKeepsLoadingAreasOneAfterAnother()
	{
		Isolated.Run(typeof(StressTest), nameof(SceneSoak));
	}

	static void SceneSoak()
	{
		Game.Boot();
		// Made from the CC debug screen; its IMGUI toggles (drawn, never clicked here) set the flags.
		DebugScreensTest.Tap(DebugScreensTest.Open("CC debug"), "CreateStressTesterButton");
		var tester = GameObject.Find("Stress Tester").GetComponent<StressTester>();
		// testScenes is set in code; two steps later the tester is in LOADING.
		tester.testScenes = true;
		EngineHost.Run(2);
		Assert.Equal(StressTester.StressState.LOADING, tester.state);

		Assert.True(EngineHost.RunUntil(() => tester.state == StressTester.StressState.NOTHING, 600));
		// After the first load, one scene has been counted and the active scene is the current
		// zone's internal name.
		Assert.Equal(1, tester.testedScenes);
		Assert.Equal(Zone.GetZoneInternalName(GameController.world.currentZone.zoneId), UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

		// The tester lets the area settle for five seconds, then loads the next one.
		EngineHost.Run(4 * 30);
		// The 120 steps stay inside the settle time, so the count is still 1. The 90-step bound
		// below covers the rest of the wait and the next load.
		Assert.Equal(1, tester.testedScenes);
		Assert.True(EngineHost.RunUntil(() => tester.testedScenes == 2, 90));
	}
}

public class LoadingTimeTest
{
	[Fact]
	public void LoadingTimeSceneLoadsAnEnemyAndALevelPrefab()
	{
		Isolated.Run(typeof(LoadingTimeTest), nameof(Load));
	}

	static void Load()
	{
		Game.Boot();
		// Placeholder paths are taken before the timer runs, and the level prefab must not be
		// among them.
		var placeholders = Screens.Placeholders();
		// The loading-time test scene carries the timer.
		new GameObject("LoadingTime").AddComponent<LoadingTime>();
		// Two steps after the component is added, both the enemy blocker clone and the level
		// prefab's Ground child are in the scene.
		EngineHost.Run(2);

		Assert.NotNull(GameObject.Find("EnemyBlocker(Clone)"));
		Assert.NotNull(GameObject.Find("ZoneLiveTest01a(Clone)/Ground"));
		Assert.DoesNotContain(placeholders, path => path.Contains("ZoneLiveTest01a"));
	}
}
