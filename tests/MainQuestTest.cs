using System.Collections.Generic;
using System.Linq;
using Seltalio.Controllers;
using Seltalio.data;
using UnityEngine;
using Xunit;
using ZoneSystem.Spawn;

public class MainQuestTest
{
	const string ForestZone = "76675328-3cec-4b53-94df-8e53ea7e1145";
	const string Gold = "36cceeb7-b199-44d8-88a2-369d71ae8118";
	internal static readonly string[] Skulks = { "fz01-e-overlook-1", "fz01-e-overlook-2", "fz01-e-overlook-3" };

	[Fact]
	public void MainQuestProgressesThroughItsObjectivesAndMovesToTheNext()
	{
		Isolated.Run(typeof(MainQuestTest), nameof(FollowMainQuest));
	}

	static void FollowMainQuest()
	{
		Game.Boot();

		// Loaded from the quest files that Data/QuestLoadingSettings lists.
		Assert.Equal(2, QuestData.mainQuestCount);
		Assert.NotNull(QuestData.FindMainQuestChapter(QuestData.mainQuests[0]));
		Assert.Single(TutorialManager.tutorials, t => t.isStartingQuest);

		// The saved game is past the tutorial, whose end unlocked gold and activated the first
		// main quest, and was left in the forest (visited before).
		Hero.playerProfile.isTutorialOver = true;
		FeatureUnlockSystem.UnlockFeature(Gold, true);
		Assert.True(Hero.questManager.ActivateNextMainQuest());
		FeatureUnlockSystem.UnlockFeature(ForestZone);
		FeatureUnlockSystem.UseFeature(ForestZone);
		Hero.playerProfile.SetHeroPlacement(Vector3.zero, Quaternion.identity, Zone.ZoneId.Forest1);
		Hero.Restore();
		Screens.Begin();
		MainQuest quest = Hero.questManager.mainQuest;
		Assert.Equal("mainquest-1-1", quest.questId);
		QuestObjectiveAbs objective = quest.currentObjective;

		// The corrupted skulks the quest asks for stand at their points in the Overlook; each one
		// slain in a fight counts.
		List<EnemySpawnPoint> points = GameController.world.currentZone.enemySpawnManager.GetSpawnPoints();
		List<Enemy> skulks = Skulks.Select(id => points.Find(point => point.id == id).enemy).ToList();
		Assert.All(skulks, skulk =>
		{
			Assert.Equal(EnemyData.Tribe.Skulk, skulk.tribe);
			Assert.True(skulk.isCorrupted);
			Assert.Equal(Zone.RegionId.Forest1Overlook, skulk.location.regionId);
			Assert.NotNull(skulk.enemyGo);
		});
		for (int i = 0; i < skulks.Count; i++)
		{
			Enemy skulk = skulks[i];
			Assert.True(EngineHost.RunUntil(() => !CombatManager.isInCombat && GameController.gameStateManager.currentState == GameState.Explore, 900));
			Explore.StandBeside(skulk.enemyGo.transform.position, 3f);
			Assert.True(EngineHost.RunUntil(() => CombatManager.isInCombat && CombatManager.currentEnemy == skulk && !CombatManager.enemyDamageImmune, 900));
			for (int swipe = 0; swipe < 40 && skulk.currentLife > 0; swipe++)
			{
				Duel.SwipeAttack();
				EngineHost.Run(22);
			}
			Assert.Equal(i + 1, objective.currentTargetCount);
		}
		Assert.True(objective.complete);
		Assert.Equal(1, quest.currentQuestObjectiveIndex);
		Assert.Equal(33, QuestData.GetGameProgress());

		// As the NPC dialog does when a talk ends; its loot hands out the talk's gold.
		int gold = Hero.inventory.hardCurrency;
		QuestManager.FireQuestEvent(new NPCQuestEventArgs(Location.anywhere, NPCQuestEventArgs.NPCQuestEventAction.Talk));
		Assert.True(Story.TapThroughLoot(() => Hero.questManager.mainQuest.questId == "mainquest-1-2"));

		Assert.True(quest.isComplete);
		Assert.Equal(gold + 20, Hero.inventory.hardCurrency);
		Assert.Equal(66, QuestData.GetGameProgress());
		Assert.Equal(0, Hero.questManager.mainQuest.currentQuestObjectiveIndex);
	}

	[Fact]
	public void TheLastMainQuestLeavesNoNextQuest()
	{
		Isolated.Run(typeof(MainQuestTest), nameof(LastQuest));
	}

	static void LastQuest()
	{
		Game.Boot();

		Hero.questManager.SetMainQuest(QuestData.mainQuests[1]);
		Assert.Null(Hero.questManager.nextMainQuest);
		Assert.False(Hero.questManager.ActivateNextMainQuest());
		Assert.Equal("mainquest-1-2", Hero.questManager.mainQuest.questId);
		Assert.Equal("mainquest-1-1", Hero.questManager.previousMainQuest.questId);
	}
}
