using Seltalio.data;
using UnityEngine;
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
		// The combat test scene carries the cheat-key tool.
		new GameObject("DebugTools").AddComponent<DebugTools>();
		EngineHost.Run(1);

		Transform hero = Hero.ingameModel.transform;
		hero.position = new Vector3(10, 2, -4);
		int sword = Hero.sword.level;
		Input.FeedKey(KeyCode.Tab, true);
		Input.FeedKeyTap(KeyCode.U);
		EngineHost.Run(2);
		hero.position = Vector3.zero;
		Input.FeedKeyTap(KeyCode.Y);
		EngineHost.Run(2);
		Input.FeedKeyTap(KeyCode.T);
		EngineHost.Run(2);
		Input.FeedKey(KeyCode.Tab, false);

		Assert.Equal(new Vector3(10, 2, -4), hero.position);
		Assert.Equal(sword + 1, Hero.sword.level);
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

		EngineHost.Run(10);
		Assert.Equal(0, tank.transform.position.x, 3);
		Assert.True(tank.transform.position.z > 0.5f);
		Assert.True(forward.TrailMaterial.mainTextureOffset.x > 0.25f);

		Input.FeedKeyTap(KeyCode.A);
		EngineHost.Run(1);
		Assert.Equal(2, tank.transform.position.x, 3);

		Input.FeedKeyTap(KeyCode.Space);
		EngineHost.Run(1);
		TankProjectile fired = Object.FindObjectOfType<TankProjectile>();
		Vector3 start = fired.transform.position;
		EngineHost.Run(3);
		Assert.True(fired.transform.position.z > start.z + 2);
		EngineHost.Run(15);
		Assert.True(fired == null);
	}
}

public class StressTest
{
	[Fact]
	public void StressTesterKeepsLoadingAreasOneAfterAnother()
	{
		Isolated.Run(typeof(StressTest), nameof(SceneSoak));
	}

	static void SceneSoak()
	{
		Game.Boot();
		// Made from the CC debug screen; its IMGUI toggles (drawn, never clicked here) set the flags.
		((CCDebugScreen)DebugScreensTest.Open("CC debug")).CreateStressTester();
		var tester = GameObject.Find("Stress Tester").GetComponent<StressTester>();
		tester.testScenes = true;
		EngineHost.Run(2);
		Assert.Equal(StressTester.StressState.LOADING, tester.state);

		Assert.True(EngineHost.RunUntil(() => tester.state == StressTester.StressState.NOTHING, 600));
		Assert.Equal(1, tester.testedScenes);
		Assert.Equal(Zone.GetZoneInternalName(GameController.world.currentZone.zoneId), UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

		// The tester lets the area settle for five seconds, then loads the next one.
		EngineHost.Run(4 * 30);
		Assert.Equal(1, tester.testedScenes);
		Assert.True(EngineHost.RunUntil(() => tester.testedScenes == 2, 90));
	}
}
