using System.Linq;
using Seltalio.Controllers;
using Seltalio.data;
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

	static void EnterAndClear()
	{
		Explore.EnterWithProgress();
		DungeonEntranceController door = Object.FindObjectOfType<DungeonEntranceController>();
		Assert.True(door.open);
		bool cleared = false;
		QuestManager.OnQuestEventFire += args =>
		{
			DungeonQuestEventArgs dungeonArgs = args as DungeonQuestEventArgs;
			cleared |= dungeonArgs != null && dungeonArgs.dungeonQuestEventAction == DungeonQuestEventArgs.DungeonQuestEventAction.Clear;
		};

		Explore.StandBeside(door.GetForward().transform.position, 1f);
		Assert.True(EngineHost.RunUntil(() => UIController.instance.GetTopmostPopup() is DungeonPopup, 300));
		UICamera.SimulateClick(UIController.instance.GetTopmostPopup().GetComponentsInChildren<Transform>(true).First(child => child.name == "AcceptButton").gameObject);

		Assert.True(EngineHost.RunUntil(() => GameObject.Find("RandomDungeon") != null, 600));
		Dungeon dungeon = GameController.world.currentZone.currentDungeon;
		Assert.Equal("Dungeon" + dungeon.theme, SceneManager.GetActiveScene().name);
		Assert.Equal(2, dungeon.totalEnemyCount);
		Transform start = GameObject.Find("PlayerStartPoint_Dev").transform;
		Assert.True(EngineHost.RunUntil(() => Vector3.Distance(Hero.ingameModel.transform.position, start.position) < 0.5f, 120));

		foreach (Enemy enemy in dungeon.enemySpawnManager.GetSpawnPoints().Where(point => point.inUse).Select(point => point.enemy).ToList())
		{
			EngineHost.RunUntil(() => !CombatManager.isInCombat, 300);
			Explore.StandBeside(enemy.enemyGo.transform.position, 3f);
			Assert.True(EngineHost.RunUntil(() => CombatManager.isInCombat && CombatManager.currentEnemy == enemy && !CombatManager.enemyDamageImmune, 900));
			Duel.KillCurrentEnemy();
		}

		Assert.True(cleared);
		Assert.Equal(2, dungeon.currentNumberOfEnemiesKilled);

		Assert.True(EngineHost.RunUntil(() => !CombatManager.isInCombat && GameController.gameStateManager.currentState == GameState.Explore, 900));
		Explore.StandBeside(GameObject.Find("EntranceExitPortal").transform.position, 1f);
		Assert.True(EngineHost.RunUntil(() => UIController.instance.GetTopmostPopup() is DungeonPopup, 300));
		UICamera.SimulateClick(UIController.instance.GetTopmostPopup().GetComponentsInChildren<Transform>(true).First(child => child.name == "AcceptButton").gameObject);
		Assert.True(EngineHost.RunUntil(() => !Hero.isInsideDungeon && SceneManager.GetActiveScene().name == GameController.world.currentZone.areaName, 600));
	}
}
