using System.Collections.Generic;
using Cinematics;
using Seltalio.data;
using UnityEngine;
using Xunit;
using ZoneSystem.Spawn;

public class NemesisTest
{
	[Fact]
	public void XarielDuelsADemonUntilTheHeroComesThenFleesAlongItsPathAndTheDemonDissolves()
	{
		Isolated.Run(typeof(NemesisTest), nameof(TutorialDuel));
	}

	[Fact]
	public void PastTheTutorialNoDuelIsStaged()
	{
		Isolated.Run(typeof(NemesisTest), nameof(NoDuelPastTutorial));
	}

	[Fact]
	public void AStoryNemesisFightsInItsOwnBodyAndSlipsAwayWhenBeaten()
	{
		Isolated.Run(typeof(NemesisTest), nameof(StoryNemesis));
	}

	static void StoryNemesis()
	{
		Duel.EnterWorld();
		List<string> exceptions = Story.CollectExceptions();
		// The game on this device is at the first act's quests.
		Hero.questManager.ActivateNextMainQuest();

		// Xariel, corrupted once, comes at the hero as the story sends it: in its own body, with
		// its own attacks.
		Enemy xariel = EnemySpawnManager.SpawnEnemyAtPos(Hero.ingameModel.transform.position + new Vector3(0, 0, 6), EnemyData.EnemyType.Blocker, EnemyData.Tribe.Fury, Hero.level, EnemyData.Difficulty.Easy, EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState1);
		Assert.True(EngineHost.RunUntil(() => GameController.gameStateManager.currentState == GameState.Combat, 120));
		Assert.NotNull(xariel.enemyGo.GetComponent<NemesisController>());
		Assert.True(Duel.ParryNextAttack());

		// Beaten, it does not die: it slips away after its cutscene and the hero loots.
		Duel.KillCurrentEnemy();
		Assert.True(Story.TapThroughLoot(() => GameController.gameStateManager.currentState == GameState.Explore));
		Assert.False(xariel.enemyGo.activeSelf);

		// At the veil, the rift's last foe is Xariel in its third state, in the same body.
		Enemy veiled = EnemySpawnManager.SpawnEnemyAtPos(Hero.ingameModel.transform.position + new Vector3(0, 0, 6), EnemyData.EnemyType.None, EnemyData.Tribe.None, Hero.level, EnemyData.Difficulty.Easy, EnemyData.UniqueEnemyIdentifier.NemesisCorruptedState3);
		Assert.True(EngineHost.RunUntil(() => GameController.gameStateManager.currentState == GameState.Combat, 120));
		Assert.NotNull(veiled.enemyGo.GetComponent<NemesisController>());
		Assert.True(Duel.ParryNextAttack());
		Assert.Empty(exceptions);
	}

	static void TutorialDuel()
	{
		Game.Boot();
		List<string> exceptions = Story.CollectExceptions();
		// The game saved on this device stopped at the tutorial's Running step, after Xariel had
		// beaten the hero in the crater (the lost duel's unlocks are saved with it); it is continued
		// through the title's Begin.
		Hero.playerProfile.currentTutorialId = TutorialManager.TutorialId.Running;
		FeatureUnlockSystem.UnlockFeature("a741d8b5-f50c-4e08-9767-6b8854052dcd");
		Hero.UpdateProfile();
		Hero.LoadProfile(PlayerProfile.LOCAL_SAVE_NAME);
		Hero.Restore();
		Screens.Begin();

		// Xariel runs ahead along its first path.
		GameObject xariel = NemesisData.GetNemesis(false);
		NemesisController controller = xariel.GetComponent<NemesisController>();
		Assert.True(EngineHost.RunUntil(() => controller.state == NemesisController.State.FOLLOWING_PATH, 30));
		float start = xariel.transform.position.z;
		EngineHost.Run(30);
		Assert.True(xariel.transform.position.z > start + 2f);

		// Following it, the hero finds Xariel fighting a demon in the arena, over and over, the
		// demon parrying its blows.
		Explore.Tap(Explore.Centre);
		Assert.True(EngineHost.RunUntil(() => !xariel.activeSelf, 300));
		Explore.Tap(Explore.Centre);
		GameObject actor = GameWrapper.nemesisGameObject;
		GameObject demon = GameObject.Find("FuryWanderer");
		Animation xarielClips = actor.GetComponent<Animation>();
		Animation demonClips = demon.GetComponent<Animation>();
		int strikes = 0;
		int parries = 0;
		bool striking = false;
		bool parrying = false;
		EngineHost.RunUntil(() =>
		{
			strikes += !striking && xarielClips.IsPlaying("attack_right_down_v006") ? 1 : 0;
			parries += !parrying && demonClips.IsPlaying("parried_right") ? 1 : 0;
			striking = xarielClips.IsPlaying("attack_right_down_v006");
			parrying = demonClips.IsPlaying("parried_right");
			return false;
		}, 240);
		Assert.True(strikes >= 3);
		Assert.True(parries >= 3);
		Assert.Equal(Locator.FindSceneLocator("NemesisAreanaPosition").transform.position, xariel.transform.position);

		// When the hero comes up, Xariel breaks off, puts its sword away and flees, and the demon
		// dissolves.
		Explore.Tap(Explore.Centre);
		Assert.True(EngineHost.RunUntil(() => !actor.transform.Find("Sword").gameObject.activeSelf, 300));
		Assert.True(xarielClips.IsPlaying("run"));
		Assert.True(EngineHost.RunUntil(() => demon.GetComponentInChildren<DisolvingScript>() != null, 60));
		Explore.Tap(Explore.Centre);

		// Then Xariel is back in the world, running along its second path to the end.
		Assert.True(EngineHost.RunUntil(() => xariel.activeSelf, 300));
		Assert.True(actor == null && demon == null);
		Assert.Equal(NemesisController.State.FOLLOWING_PATH, controller.state);
		Assert.True(EngineHost.RunUntil(() => controller.state == NemesisController.State.IDLE_STANDING, 600));
		List<PatrolPoint> path = PatrolPath.FindInScene("NemesisPath02").patrolPoints;
		Assert.True(Vector3.Distance(path[path.Count - 1].position, xariel.transform.position) < 3f);
		Assert.Empty(exceptions);
	}

	static void NoDuelPastTutorial()
	{
		Duel.EnterWorld();
		// The continued game starts at the Fall's waypoint; the hero sets out from the crater.
		Hero.Teleport(Locator.FindSceneLocator("CraterCenter").transform.position, Quaternion.identity);
		Explore.Tap(Explore.Centre);
		Assert.True(EngineHost.RunUntil(() => Hero.ingameModel.transform.position.z > 170f, 600));
		Explore.Tap(Explore.Centre);

		Assert.Null(Object.FindObjectOfType<CutsceneObject>());
		Assert.Null(Object.FindObjectOfType<NemesisController>());
	}
}
