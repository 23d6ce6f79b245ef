/*
 * Runs two isolated scenarios around the camera in combat. FrameTheDuel takes the
 * CombatCameraAction from the CombatController and checks that during a duel it moves the main
 * camera above the hero, facing the enemy, and that it reports done once the game is back in
 * Explore. CameraAfterTheFight wins a fight, then enters a dungeon and leaves it. It checks that
 * the same GameCamera instance survives both scene changes, stays Camera.main, and that no
 * exceptions were collected.
 */
using System.Linq;
using DorteVan;
using Seltalio.Controllers;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CombatCameraTest
{
	[Fact]
	public void TheCombatCameraFramesTheDuelUntilTheFightEnds()
	{
		Isolated.Run(typeof(CombatCameraTest), nameof(FrameTheDuel));
	}

	[Fact]
	public void TheGameCameraOutlastsAFightAndTheSceneLoadsOfADungeonAfterIt()
	{
		Isolated.Run(typeof(CombatCameraTest), nameof(CameraAfterTheFight));
	}

	static void CameraAfterTheFight()
	{
		Explore.EnterWithProgress();
		var exceptions = Story.CollectExceptions();
		GameCamera camera = GameCamera.instance;
		Enemy enemy = Duel.MeetBlocker();
		// The blows the hero lands and takes shake and punch the camera.
		for (int i = 0; i < 40 && enemy.currentLife > 0; i++)
		{
			// Each swipe gets 22 frames to play out; the loop stops once the enemy dies or after
			// 40 swipes.
			Duel.SwipeAttack();
			EngineHost.Run(22);
		}
		Assert.True(EngineHost.RunUntil(() => GameController.gameStateManager.currentState == GameState.Explore, 900));

		DungeonEntranceController door = Object.FindObjectOfType<DungeonEntranceController>();
		// Standing within 1 unit of the door's forward point is expected to open the DungeonPopup.
		Explore.StandBeside(door.GetForward().transform.position, 1f);
		Assert.True(EngineHost.RunUntil(() => UIController.instance.GetTopmostPopup() is DungeonPopup, 300));
		// Searches inactive children too, so the button is found even before it is shown.
		UICamera.SimulateClick(UIController.instance.GetTopmostPopup().GetComponentsInChildren<Transform>(true).First(child => child.name == "AcceptButton").gameObject);
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("RandomDungeon") != null, 600));
		EngineHost.Run(30);
		Assert.Same(camera, GameCamera.instance);

		Explore.StandBeside(GameObject.Find("EntranceExitPortal").transform.position, 1f);
		Assert.True(EngineHost.RunUntil(() => UIController.instance.GetTopmostPopup() is DungeonPopup, 300));
		UICamera.SimulateClick(UIController.instance.GetTopmostPopup().GetComponentsInChildren<Transform>(true).First(child => child.name == "AcceptButton").gameObject);
		// The return counts as done only when the hero is outside the dungeon and the active scene
		// is the current zone's area.
		Assert.True(EngineHost.RunUntil(() => !Hero.isInsideDungeon && SceneManager.GetActiveScene().name == GameController.world.currentZone.areaName, 600));
		EngineHost.Run(30);
		Assert.Same(camera, GameCamera.instance);
		Assert.Same(camera.GetComponent<Camera>(), Camera.main);
		Assert.Empty(exceptions);
	}

	static void FrameTheDuel()
	{
		Duel.EnterWorld();
		Enemy enemy = Duel.MeetBlocker();
		CombatCameraAction cameraAction = CombatController.GetInstance().GetComponent<CombatCameraAction>();
		Assert.False(cameraAction.IsDone());
		Vector3 start = Camera.main.transform.position;

		// Ninety frames give the camera time to move into its duel framing.
		EngineHost.Run(90);
		Transform cam = Camera.main.transform;
		Vector3 hero = Hero.ingameModel.transform.position;
		Vector3 demon = enemy.enemyGo.transform.position;
		Assert.NotEqual(start, cam.position);
		// The camera must face within 25 degrees of the line toward the enemy.
		Assert.True(Vector3.Angle(cam.forward, demon - cam.position) < 25f, "the camera looks at the demon");
		Assert.True(Vector3.Distance(cam.position, hero) < Vector3.Distance(cam.position, demon), "the camera stands on the hero's side");
		Assert.True(cam.position.y > hero.y + 1f, "the camera looks down on the duel");

		for (int i = 0; i < 40 && enemy.currentLife > 0; i++)
		{
			Duel.SwipeAttack();
			EngineHost.Run(22);
		}
		Assert.True(EngineHost.RunUntil(() => GameController.gameStateManager.currentState == GameState.Explore, 900));
		// Two frames after reaching Explore let the action mark itself done.
		EngineHost.Run(2);
		Assert.True(cameraAction.IsDone());
	}
}
