/*
 * Drives the game in the engine to check its randomly built dungeons, or lairs, from the player's
 * side: entering through the entrance popup, the loading screen, fighting and clearing, the boss
 * cutscene, leaving, and running the layout on foot. Each Fact or Theory hands a static body to
 * Isolated.Run by type and method name. Every body starts from Explore.EnterWithProgress, walks
 * the hero to the entrance's forward point and accepts the DungeonPopup, then asserts on scene, UI
 * and combat state. Each wait goes through EngineHost.RunUntil inside an assertion, so a condition
 * that never holds fails at that step.
 */
using System.Linq;
using Cinematics;
using Seltalio.Controllers;
using Seltalio.Common.Extensions;
using Seltalio.data;
using Seltalio.data.strings;
using Seltalio.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DungeonTest
{
	[Fact]
	public void EnteringADungeonBuildsItsLayoutAndKillingItsEnemiesClearsIt()
	{
		Isolated.Run(typeof(DungeonTest), nameof(EnterAndClear));
	}

	/// <summary>
	/// Checks the full round trip through the two-enemy layout: kill the guard, trigger the boss
	/// cutscene, kill the shard keeper, see the Clear quest event, then leave through the exit
	/// portal.
	/// </summary>
	static void EnterAndClear()
	{
		Explore.EnterWithProgress();
		DungeonEntranceController door = Object.FindObjectOfType<DungeonEntranceController>();
		Assert.True(door.open);
		bool cleared = false;
		// Subscribed before the dungeon is entered so that the Clear event raised by the last kill
		// is not missed.
		QuestManager.OnQuestEventFire += args =>
		{
			DungeonQuestEventArgs dungeonArgs = args as DungeonQuestEventArgs;
			// The or-assignment keeps cleared true once it is set; other event types make
			// dungeonArgs null and leave it unchanged.
			cleared |= dungeonArgs != null && dungeonArgs.dungeonQuestEventAction == DungeonQuestEventArgs.DungeonQuestEventAction.Clear;
		};

		Explore.StandBeside(door.GetForward().transform.position, 1f);
		Assert.True(EngineHost.RunUntil(() => UIController.instance.GetTopmostPopup() is DungeonPopup, 300));
		UICamera.SimulateClick(UIController.instance.GetTopmostPopup().GetComponentsInChildren<Transform>(true).First(child => child.name == "AcceptButton").gameObject);

		Assert.True(EngineHost.RunUntil(() => GameObject.Find("RandomDungeon") != null, 600));
		Dungeon dungeon = GameController.world.currentZone.currentDungeon;
		// The active scene is named after the dungeon's theme, so a Lava theme must load the scene
		// "DungeonLava".
		Assert.Equal("Dungeon" + dungeon.theme, SceneManager.GetActiveScene().name);
		Assert.Equal(2, dungeon.totalEnemyCount);
		Transform start = GameObject.Find("PlayerStartPoint_Dev").transform;
		// The hero has to be placed at the start point before any walking, or StandBeside would
		// start from the old position.
		Assert.True(EngineHost.RunUntil(() => Vector3.Distance(Hero.ingameModel.transform.position, start.position) < 0.5f, 120));

		void Fight(Enemy enemy)
		{
			Explore.StandBeside(enemy.enemyGo.transform.position, 3f);
			// Killing waits until combat is running against this exact enemy and it is no longer
			// damage immune.
			Assert.True(EngineHost.RunUntil(() => CombatManager.isInCombat && CombatManager.currentEnemy == enemy && !CombatManager.enemyDamageImmune, 900));
			Duel.KillCurrentEnemy();
		}
		Fight(dungeon.enemySpawnManager.GetSpawnPoints().Single(point => point.id == "small-1-guard").enemy);

		// Walking into the boss room plays its cutscene; the shard keeper waits at the back.
		Enemy keeper = dungeon.enemySpawnManager.GetSpawnPoints().Single(point => point.id == "small-1-keeper").enemy;
		Assert.Equal(EnemyData.EnemyType.ShardKeeper, keeper.type);
		// Combat has to end and the game return to Explore before the hero can walk toward the
		// boss room.
		Assert.True(EngineHost.RunUntil(() => !CombatManager.isInCombat && GameController.gameStateManager.currentState == GameState.Explore, 900));
		Explore.StandBeside(GameObject.Find("BossRoom").transform.position, 9f);
		// Reaching the boss room switches the game into the Cinematic state and creates a
		// cutscene; both must hold.
		Assert.True(EngineHost.RunUntil(() => GameController.gameStateManager.currentState == GameState.Cinematic && Cutscene.lastCreatedCutscene != null, 300));
		Assert.Equal("IntroToBossFightCutSceneFury", Cutscene.lastCreatedCutscene.GetPlayer().cutscene.name);
		// Fighting the keeper only starts once the cutscene has ended and control is back in
		// Explore.
		Assert.True(EngineHost.RunUntil(() => GameController.gameStateManager.currentState == GameState.Explore, 900));
		Fight(keeper);

		Assert.True(cleared);
		Assert.Equal(2, dungeon.currentNumberOfEnemiesKilled);

		Assert.True(EngineHost.RunUntil(() => !CombatManager.isInCombat && GameController.gameStateManager.currentState == GameState.Explore, 900));
		// Leaving uses the same popup and AcceptButton flow as entering, but from the exit portal.
		Explore.StandBeside(GameObject.Find("EntranceExitPortal").transform.position, 1f);
		Assert.True(EngineHost.RunUntil(() => UIController.instance.GetTopmostPopup() is DungeonPopup, 300));
		UICamera.SimulateClick(UIController.instance.GetTopmostPopup().GetComponentsInChildren<Transform>(true).First(child => child.name == "AcceptButton").gameObject);
		Assert.True(EngineHost.RunUntil(() => !Hero.isInsideDungeon && SceneManager.GetActiveScene().name == GameController.world.currentZone.areaName, 600));
	}

	[Fact]
	public void EnteringALairCoversTheLoadWithItsLoadingScreen()
	{
		Isolated.Run(typeof(DungeonTest), nameof(LairLoadingScreen));
	}

	// The accepted entrance puts up the loading screen with the lair's art and name until the lair stands.
	static void LairLoadingScreen()
	{
		Explore.EnterWithProgress();
		DungeonEntrance entrance = Object.FindObjectOfType<DungeonEntranceController>().entrance;
		Explore.StandBeside(Object.FindObjectOfType<DungeonEntranceController>().GetForward().transform.position, 1f);
		Assert.True(EngineHost.RunUntil(() => UIController.instance.GetTopmostPopup() is DungeonPopup, 300));
		UICamera.SimulateClick(UIController.instance.GetTopmostPopup().GetComponentsInChildren<Transform>(true).First(child => child.name == "AcceptButton").gameObject);

		// The loading screen must be on top within a short limit of accepting, before the lair
		// finishes building.
		Assert.True(EngineHost.RunUntil(() => UIController.instance.GetTopScreenType() == typeof(LoadingScreen), 30));
		Transform loadingScreen = GameObject.Find("_LoadingScreen").transform;
		// Background art comes from Dungeon.GetLoadingTexture for the entrance's theme, and the
		// texture name is compared.
		Assert.Equal(Dungeon.GetLoadingTexture(entrance.theme), loadingScreen.Find("Zone Loading Group/Background").GetComponent<UITexture>().mainTexture.name);
		// The title is the translated enter template filled with the dungeon's name through
		// Populate.
		Assert.Equal(StringDB.Translate(StringKeys.UI.LoadingScreen_Enter).Populate(entrance.GetDungeonName()),
			loadingScreen.Find("Zone Loading Group/Title").GetComponent<UILabel>().text);
		// Passes only once the lair exists and the explore screen has replaced the loading screen.
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("RandomDungeon") != null && UIController.instance.GetTopScreenType() == typeof(ExploreScreen), 600));
	}

	[Fact]
	public void TheLairsMapOffersTheWayOutWithTheLeaveMessage()
	{
		Isolated.Run(typeof(DungeonTest), nameof(LeaveFromTheMap));
	}

	// Inside, the map shows the lair's own plan; its globe button asks to leave.
	static void LeaveFromTheMap()
	{
		Explore.EnterWithProgress();
		FeatureUnlockSystem.UnlockFeature("49806987-7efc-4a00-ad8a-02b9f809dd2d");
		Explore.StandBeside(Object.FindObjectOfType<DungeonEntranceController>().GetForward().transform.position, 1f);
		Assert.True(EngineHost.RunUntil(() => UIController.instance.GetTopmostPopup() is DungeonPopup, 300));
		UICamera.SimulateClick(UIController.instance.GetTopmostPopup().GetComponentsInChildren<Transform>(true).First(child => child.name == "AcceptButton").gameObject);
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("RandomDungeon") != null && UIController.instance.GetTopScreenType() == typeof(ExploreScreen), 600));

		// Each click is followed by a few engine steps so the map and then the popup are built
		// before their labels are read.
		UICamera.SimulateClick(GameObject.Find("MapButton"));
		EngineHost.Run(5);
		Assert.Equal("Fury Lair", GameObject.Find("Banner/Name").GetComponent<UILabel>().text);
		UICamera.SimulateClick(GameObject.Find("GlobeButton"));
		EngineHost.Run(5);
		Transform popup = UIController.instance.GetTopmostPopup().transform;
		Assert.Equal("Leave the Lair", popup.Find("Title").GetComponent<UILabel>().text);
		Assert.Equal("You can come back later.", popup.Find("Info/LeaveMessage").GetComponent<UILabel>().text);
		UICamera.SimulateClick(popup.Find("AcceptButton").gameObject);
		Assert.True(EngineHost.RunUntil(() => !Hero.isInsideDungeon && SceneManager.GetActiveScene().name == GameController.world.currentZone.areaName, 600));
	}

	[Theory]
	[InlineData("Lava", "small-1")]
	[InlineData("Ruin", "large-1")]
	public void TheHeroRunsFromALairsStartToItsBossRoomOnFoot(string theme, string layout)
	{
		// Isolated.Run takes only a type and method name, so the theory's arguments reach the body
		// as one space-joined string in the AppDomain data.
		System.AppDomain.CurrentDomain.SetData(nameof(DungeonTest), theme + " " + layout);
		Isolated.Run(typeof(DungeonTest), nameof(RunToTheBossRoom));
	}

	// The entrance opens on the asked layout in the asked tile set (as the debug tool sets a theme); the hero runs
	// through the layout's tiles in turn, fighting whoever stops him, and never drops below the floor.
	static void RunToTheBossRoom()
	{
		// Splitting on a space gives the theme and the layout, so "Lava small-1" becomes ["Lava",
		// "small-1"]; neither part may hold a space.
		string[] lair = ((string)System.AppDomain.CurrentDomain.GetData(nameof(DungeonTest))).Split(' ');
		Explore.EnterWithProgress();
		DungeonEntranceController door = Object.FindObjectOfType<DungeonEntranceController>();
		// Enum.Parse throws on a name that is not a DungeonTheme, which fails the run before the
		// door is approached.
		door.entrance.theme = System.Enum.Parse<DungeonData.DungeonTheme>(lair[0]);
		door.entrance.currentStructure = DungeonData.GetDungeonStructure(lair[1]);
		Explore.StandBeside(door.GetForward().transform.position, 1f);
		Assert.True(EngineHost.RunUntil(() => UIController.instance.GetTopmostPopup() is DungeonPopup, 300));
		UICamera.SimulateClick(UIController.instance.GetTopmostPopup().GetComponentsInChildren<Transform>(true).First(child => child.name == "AcceptButton").gameObject);
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("RandomDungeon") != null, 600));
		Assert.Equal("Dungeon" + lair[0], SceneManager.GetActiveScene().name);
		Transform start = GameObject.Find("PlayerStartPoint_Dev").transform;
		Transform hero = Hero.ingameModel.transform;
		Assert.True(EngineHost.RunUntil(() => Vector3.Distance(hero.position, start.position) < 0.5f, 120));

		// Starts at the hero's height on the start point and keeps the lowest height seen during
		// the whole run.
		float lowest = hero.position.y;
		// Called on each poll of RunTo: it records height, kills any current enemy that can take
		// damage, and reports whether the spot is reached.
		bool Reached(Vector3 spot)
		{
			lowest = Mathf.Min(lowest, hero.position.y);
			if (CombatManager.isInCombat && !CombatManager.enemyDamageImmune)
			{
				Duel.KillCurrentEnemy();
			}
			Vector3 to = spot - hero.position;
			// Height is dropped so that only ground distance counts: from (0,1,0) to (2,0,2) the
			// distance is about 2.83, under 3, so the spot counts as reached.
			to.y = 0f;
			// A cutscene starting also ends the leg, since the hero cannot keep moving toward the
			// spot during it.
			return to.magnitude < 3f || GameController.gameStateManager.currentState == GameState.Cinematic;
		}
		foreach (DungeonTile tile in door.entrance.currentStructure.dungeonTiles)
		{
			// Tiles are visited in the structure's order; a failing leg reports the layout, where
			// the hero stopped and the lowest height.
			Assert.True(Explore.RunTo(tile.tilePosition, 3f, 1500, () => Reached(tile.tilePosition)), string.Join(" ", lair) + " stopped at " + hero.position + ", lowest " + lowest);
		}
		// The small margin below zero lets slight sinking into the floor pass while a fall through
		// it fails.
		Assert.True(lowest > -0.1f, "fell to " + lowest);
	}
}
