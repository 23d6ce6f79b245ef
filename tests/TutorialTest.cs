using System;
using System.Collections.Generic;
using System.Linq;
using DorteVan;
using Seltalio.data;
using Seltalio.data.strings;
using Seltalio.UI;
using UnityEngine;
using Xunit;

public class TutorialTest
{
	[Fact]
	public void BeginPlaysTheTutorialFromTheFirstDuelToTheFirstRelic()
	{
		Isolated.Run(typeof(TutorialTest), nameof(NewGame));
	}

	static string[] Hint()
	{
		return UnityEngine.Object.FindObjectOfType<TutorialMessageModule>().GetComponentsInChildren<UILabel>(true).Select(label => label.text).ToArray();
	}

	static bool HintShown()
	{
		return UnityEngine.Object.FindObjectOfType<TutorialMessageModule>().GetComponent<UIPanel>().alpha == 1f;
	}

	static bool Exploring()
	{
		return GameController.gameStateManager.currentState == GameState.Explore && PlayerStatus.GetInstance().Status != StatusEnum.Cinematic;
	}

	// Blocks each blow the enemy opens a parry window for and strikes between the blows.
	static void Fight(Func<bool> over)
	{
		CombatAction combat = CombatAction.GetInstance();
		for (int i = 0; i < 80 && !over(); i++)
		{
			if (EngineHost.RunUntil(() => over() || (combat.GetParryWindowOpened() && combat._CurOpponent.GetCurrentAttack() != null), 60))
			{
				if (over())
				{
					return;
				}
				Duel.Swipe(Duel.Counter(combat._CurOpponent.GetCurrentAttack().GetSwipeToPerfectParry()));
			}
			else
			{
				Duel.SwipeAttack();
			}
			EngineHost.Run(10);
		}
	}

	static void NewGame()
	{
		Game.Boot();
		List<string> exceptions = Story.CollectExceptions();
		Screens.Begin();

		// A few steps into the crater, Xariel faces the hero and the first duel begins.
		EngineHost.Run(30);
		Explore.Tap(Explore.Centre);
		Assert.True(EngineHost.RunUntil(() => GameController.gameStateManager.currentState == GameState.Combat, 120));
		Assert.Equal(TutorialManager.TutorialId.Combat, TutorialManager.currentTutorial.tutorialId);
		GameObject xariel = NemesisData.GetNemesis(false);
		Assert.Same(xariel, CombatAction.GetInstance().Enemy);
		Assert.NotNull(xariel.GetComponent<NemesisController>());

		// Its first blow shows the arrow to block along and the count of blocks to make.
		CombatAction combat = CombatAction.GetInstance();
		Assert.True(EngineHost.RunUntil(() => combat.GetParryWindowOpened(), 600));
		Transform arrows = UIController.instance.GetTopScreen().transform.Find("Tutorial");
		Assert.True(arrows.Find("ParryLeft").gameObject.activeSelf);
		Assert.Contains(TutorialManager.currentTutorial.currentObjective.objectivePresentation.GetTitle(), Hint());
		Assert.Contains("0/2", Hint());

		// Blocking and striking take the duel through its steps; Xariel wins it all the same, as
		// the cutscene of the lost duel shows, and taunts the hero.
		Fight(() => GameController.gameStateManager.currentState == GameState.Cinematic);
		Assert.Equal(TutorialManager.TutorialId.Combat, TutorialManager.currentTutorial.tutorialId);
		Assert.True(TutorialManager.currentTutorial.isComplete);
		Assert.True(EngineHost.RunUntil(() => UIController.instance.GetTopScreenType() == typeof(NpcDialogScreen) && Story.DialogLabel().text.Contains("Follow me"), 600));
		Assert.True(EngineHost.RunUntil(() => TutorialManager.currentTutorial.tutorialId == TutorialManager.TutorialId.Running && Exploring(), 600));
		Assert.Equal(new Vector3(251.267f, 12.252f, 92.618f), Hero.ingameModel.transform.position);
		Assert.Contains(StringDB.Translate(StringKeys.Tutorial.RunTutorialTitle), Hint());

		// The hero runs after Xariel, who stops to duel a demon in the arena ahead.
		NemesisController controller = xariel.GetComponent<NemesisController>();
		Assert.Equal(NemesisController.State.FOLLOWING_PATH, controller.state);
		EngineHost.Run(10);
		Explore.Tap(Explore.Centre);
		Assert.True(EngineHost.RunUntil(() => !xariel.activeSelf, 300));
		Assert.True(EngineHost.RunUntil(() => xariel.activeSelf && Exploring(), 900));

		// Down from the crater to the Fall, the arena shows the demon to defeat.
		Assert.True(Explore.RunTo(new Vector3(205, 12.252f, 110), 4, 1500));
		Assert.True(Explore.RunTo(new Vector3(30, 0, 110), 2, 3000,
			() => TutorialManager.currentTutorial.tutorialId == TutorialManager.TutorialId.DailyDemon && Exploring()));
		Assert.Contains(StringDB.Translate(StringKeys.Tutorial.DefeatDemonTutorialTitle), Hint());
		Assert.InRange(Vector3.Distance(new Vector3(20, 0, 100), Hero.ingameModel.transform.position), 0f, 0.1f);
		// The step's gold is counted as the loot celebrates it: the purse itself takes gold only
		// once the tutorial unlocks it, at its end.
		MaterialReward gold = TutorialManager.currentTutorial.questObjectives.SelectMany(objective => objective.rewards).OfType<MaterialReward>().Single();
		int golds = 0;
		Hero.lootManager.onCelebrateLoot += (postFadeIn, preFadeOut, finish, loot) => golds += loot.Count(item => item.reward == gold);
		Assert.True(Explore.RunTo(new Vector3(0, 0, 80), 2, 1500, () => GameController.gameStateManager.currentState == GameState.Combat));
		Fight(() => CombatManager.currentEnemyLife <= 0);
		Assert.True(Story.TapThroughLoot(() => Exploring() && UIController.instance.GetTopScreenType() == typeof(ExploreScreen)));

		// The demon's defeat ends the step: its gold comes once, with the demon's loot, and the hint
		// sends the hero on to the tower yard, where Xariel waits and then flees into the tower.
		Assert.Equal(1, golds);
		Assert.Equal(TutorialManager.TutorialId.RunToTheTower, TutorialManager.currentTutorial.tutorialId);
		Assert.True(EngineHost.RunUntil(HintShown, 60));
		Assert.Contains(StringDB.Translate(StringKeys.Tutorial.GoToTowerYard), Hint());
		Assert.True(Explore.RunTo(new Vector3(100, 4, 166), 2, 3000));
		Assert.True(HintShown());
		Assert.Contains(StringDB.Translate(StringKeys.Tutorial.GoToTowerYard), Hint());
		Assert.True(Explore.RunTo(new Vector3(86, 4, 163), 2, 1500, () => GameController.gameStateManager.currentState == GameState.Cinematic));
		Assert.True(EngineHost.RunUntil(Exploring, 600));
		Assert.Equal(TutorialManager.TutorialId.EnterInnerSanctumPortal, TutorialManager.currentTutorial.tutorialId);
		Assert.Contains(StringDB.Translate(StringKeys.Tutorial.EnterTowerTitle), Hint());

		// The portal, open since the demon's defeat, takes the hero into the Inner Sanctum, to find
		// the throne room.
		Assert.True(Explore.RunTo(new Vector3(78, 4, 162), 1, 1500, () => GameController.world.currentZone.zoneId == Zone.ZoneId.InnerSanctum));
		Assert.True(EngineHost.RunUntil(() => SceneLoader.instance.currentState == SceneLoader.State.IDLE && Exploring(), 600));
		Assert.Equal(TutorialManager.TutorialId.EnterThroneRoom, Hero.playerProfile.currentTutorialId);
		Assert.Contains(StringDB.Translate(StringKeys.Tutorial.GoToThroneDoorTitle), Hint());

		// At the foot of the stairs the throne room's door opens as the hero walks up to it;
		// Xariel's curse shakes the tower, and the guide, met at last, sends the hero after the
		// three relic keys.
		Assert.True(Explore.RunTo(new Vector3(83.5f, -4.966f, -42), 1, 1500, () => GameController.gameStateManager.currentState == GameState.Cinematic));
		Assert.True(TutorialManager.IsTutorialCompleted(TutorialManager.TutorialId.EnterThroneRoom));
		Assert.True(EngineHost.RunUntil(() => UIController.instance.GetTopScreenType() == typeof(NpcDialogScreen) && Story.DialogLabel().text.Contains("Xariel has woken"), 600));
		Assert.True(EngineHost.RunUntil(() => UIController.instance.GetTopScreenType() == typeof(NpcDialogScreen) && Story.DialogLabel().text.Contains("old tales"), 1500));
		Assert.True(Talk(Exploring));
		Assert.Equal(TutorialManager.TutorialId.FindTheKeys, Hero.playerProfile.currentTutorialId);
		Assert.Contains(StringDB.Translate(StringKeys.Tutorial.ArosKeyObjectiveSubtitle) + " 0/3", Hint());

		// A chest in each of the three rooms holds a key; holding a finger on it opens it.
		Vector3[] chests = { new Vector3(70, -4.966f, -80), new Vector3(130, -4.966f, -70), new Vector3(40, -4.966f, -70) };
		for (int key = 1; key <= 3; key++)
		{
			Assert.True(Explore.RunTo(chests[key - 1], 3, 1500));
			ChestController chest = UnityEngine.Object.FindObjectsOfType<ChestController>().Single();
			Assert.Equal(chests[key - 1], chest.transform.position);
			Explore.Hold(Explore.OnScreen(chest.transform.position + Vector3.up * 0.5f), 45);
			Assert.True(EngineHost.RunUntil(() => TutorialManager.currentTutorial.questObjectives.Count(objective => objective.complete) == key, 600));
			Assert.True(Story.TapThroughLoot(() => Exploring() && UIController.instance.GetTopmostPopup() == null));
			Assert.Contains(StringDB.Translate(StringKeys.Tutorial.ArosKeyObjectiveSubtitle) + " " + key + "/3", Hint());
		}

		// With the third key the guide waits by the thrones with the first relic; talking to it
		// hands the relic over, in a chest that three taps open.
		Assert.True(EngineHost.RunUntil(() => TutorialManager.currentTutorial.tutorialId == TutorialManager.TutorialId.NpcRelicTalk && Exploring(), 300));
		Assert.True(EngineHost.RunUntil(() => Hint().Contains(StringDB.Translate(StringKeys.Tutorial.ReturnChestTitle)), 60));
		NpcController guide = NPCData.GetNpc().GetComponent<NpcController>();
		Assert.Equal(NpcController.State.IDLE_STANDING, guide.GetState());
		Assert.True(Explore.RunTo(guide.transform.position + Vector3.left * 8, 1, 1500));
		Assert.True(Explore.RunTo(guide.transform.position, 1, 600, () => UIController.instance.GetTopScreenType() == typeof(NpcDialogScreen)));
		Assert.True(Talk(() => UnityEngine.Object.FindObjectOfType<CelebrationRelicModule>() != null));
		EngineHost.Run(60);
		for (int i = 0; i < 3; i++)
		{
			Explore.Tap(Explore.Centre);
			EngineHost.Run(10);
		}
		Assert.True(Story.TapThroughLoot(() => Hero.inventory.relic != null && Exploring()));

		// The relic is to go on its guardian's throne, which the Inner Sanctum's engine scene holds.
		Assert.Equal(TutorialManager.TutorialId.PlaceRelicPiece, TutorialManager.currentTutorial.tutorialId);
		Assert.Equal(TutorialManager.TutorialId.PlaceRelicPiece, Hero.playerProfile.currentTutorialId);
		Assert.Equal(GuardianGUID.InnerSanctumRoom1_skeleton0, Hero.inventory.relic.skeletonId);
		Assert.Contains(StringDB.Translate(StringKeys.Tutorial.DeliverFirstRelicTitle), Hint());
		Assert.Equal(1, golds);
		Assert.Empty(exceptions);
	}

	// Taps through the guide's lines, a tap at a time, until the condition holds.
	static bool Talk(Func<bool> until)
	{
		return EngineHost.RunUntil(() =>
		{
			if (UIController.instance.GetTopScreenType() == typeof(NpcDialogScreen) && Time.frameCount % 30 == 0)
			{
				Transform trap = UnityEngine.Object.FindObjectOfType<NpcDialogScreen>().transform.Find("InputTrap");
				if (trap.gameObject.activeInHierarchy)
				{
					UICamera.SimulateClick(trap.gameObject);
				}
			}
			return until();
		}, 3000);
	}

	[Fact]
	public void DeliveringTheFirstRelicEndsTheTutorialAndTheMapTakesTheHeroToTheForest()
	{
		Isolated.Run(typeof(TutorialTest), nameof(OnToTheForest));
	}

	// The saved game stopped at the relic step; the relic goes on its throne, and the hero, sent to
	// Woodfall's Overlook by the first main quest, travels there by the map.
	static void OnToTheForest()
	{
		Game.Boot();
		List<string> exceptions = Story.CollectExceptions();
		FeatureUnlockSystem.UnlockFeature("49921ffa-88ea-45a5-b8e0-80054f568f11");
		Hero.playerProfile.currentTutorialId = TutorialManager.TutorialId.PlaceRelicPiece;
		Hero.inventory.relic = new Relic(GuardianGUID.InnerSanctumRoom1_skeleton0, Relic.Piece.Torso);
		Hero.UpdateProfile();
		GuardianData.Guardian guardian = GuardianData.datasource.Find(GuardianGUID.InnerSanctumRoom1_skeleton0);
		Hero.playerProfile.SetHeroPlacement(Vector3.zero, Quaternion.identity, Zone.ZoneId.InnerSanctum);
		Hero.Restore();
		Screens.Begin();
		Assert.Equal(TutorialManager.TutorialId.PlaceRelicPiece, TutorialManager.currentTutorial.tutorialId);
		Assert.False(Hero.playerProfile.isTutorialOver);

		// The guardian's throne stands in the throne room the hero entered; there a tap on it places
		// the relic, and he takes its loot and hears the guide out.
		SkeletonRoom room = (SkeletonRoom)GameController.world.currentZone.regions.Find(region => region.regionId == guardian.roomRegionId);
		SkeletonThroneController throne = room.skeletonThroneControllers.Single(controller => controller.skeletonId == guardian.id);
		Assert.Equal(guardian.position, throne.transform.position);
		Assert.True(Explore.RunTo(guardian.playerSpawnPosition, 1, 1500));
		Explore.Tap(Explore.OnScreen(throne.transform.position + Vector3.up * 0.5f));
		bool summary = false;
		Assert.True(Talk(() =>
		{
			if (UIController.instance.GetTopScreenType() == typeof(RelicSummaryScreen))
			{
				summary = true;
				UICamera.SimulateClick(UnityEngine.Object.FindObjectOfType<RelicSummaryScreen>().transform.Find("ContinueButton").gameObject);
			}
			foreach (CelebrationItemModule module in UnityEngine.Object.FindObjectsOfType<CelebrationItemModule>())
			{
				UICamera.SimulateClick(module.transform.Find("InputTrap").gameObject);
			}
			return Hero.playerProfile.isTutorialOver && Exploring() && UIController.instance.GetTopScreenType() == typeof(ExploreScreen);
		}));
		Assert.True(summary);
		Assert.True(throne.transform.Find("Skeleton/Torso").gameObject.activeSelf);
		Assert.True(TutorialManager.IsTutorialCompleted(TutorialManager.TutorialId.PlaceRelicPiece));
		Assert.False(TutorialManager.tutorialsOn);
		Assert.Contains(Relic.Piece.Torso, guardian.skeletonPieces);
		Assert.Equal("mainquest-1-1", Hero.questManager.mainQuest.questId);
		Assert.True(FeatureUnlockSystem.IsGameFeatureUnlocked("b51e0a6d-0c4d-4e40-b2b7-fe103e13263d"));

		// The map offers the forest; the first entry flies the camera over it.
		GameObject map = GameObject.Find("MapButton");
		Assert.NotNull(map);
		UICamera.SimulateClick(map);
		EngineHost.Run(5);
		UICamera.SimulateClick(GameObject.Find("MapPanel/WorldMap/ForestButton"));
		EngineHost.Run(10);
		UICamera.SimulateClick(UnityEngine.Object.FindObjectOfType<ZoneTravelPopup>().transform.Find("ConfirmButton").gameObject);
		Assert.True(EngineHost.RunUntil(() => ZoneFlight.IsFlying(), 900));
		Assert.Equal(Zone.ZoneId.Forest1, GameController.world.currentZone.zoneId);
		Assert.True(EngineHost.RunUntil(() => !ZoneFlight.IsFlying() && Exploring(), 900));

		// Among the quest's skulks on the Overlook, one of them takes the hero on.
		List<Enemy> skulks = GameController.world.currentZone.enemySpawnManager.GetSpawnPoints().Where(point => MainQuestTest.Skulks.Contains(point.id)).Select(point => point.enemy).ToList();
		Assert.Equal(3, skulks.Count);
		Assert.True(Explore.RunTo(new Vector3(48, 6.4f, -135), 2, 1500, () => CombatManager.isInCombat));
		Assert.Contains(CombatManager.currentEnemy, skulks);
		Assert.Equal(Zone.RegionId.Forest1Overlook, CombatManager.currentEnemy.location.regionId);
		Assert.Empty(exceptions);
	}

	[Fact]
	public void EveryTutorialObjectiveHasATitle()
	{
		Isolated.Run(typeof(TutorialTest), nameof(ObjectiveTitles));
	}

	// The titles the hints, notifications and celebrations take from the tutorial's objectives.
	static void ObjectiveTitles()
	{
		Game.Boot();
		foreach (Tutorial tutorial in TutorialManager.tutorials)
		{
			foreach (QuestObjectiveAbs objective in tutorial.questObjectives)
			{
				string title = objective.objectivePresentation.GetTitle();
				Assert.False(string.IsNullOrEmpty(title) || title == "UNKNOWN TITLE", tutorial.tutorialId + ": " + title);
			}
		}
	}
}
