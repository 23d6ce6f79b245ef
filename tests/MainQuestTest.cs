using Seltalio.Controllers;
using Seltalio.data;
using UnityEngine;
using Xunit;

public class MainQuestTest
{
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
		Assert.Contains(TutorialManager.tutorials, t => t.isStartingQuest && t.tutorialId == TutorialManager.TutorialId.Combat);

		Assert.True(Hero.questManager.ActivateNextMainQuest());
		MainQuest quest = Hero.questManager.mainQuest;
		Assert.Equal("mainquest-1-1", quest.questId);
		int xp = Hero.xp;

		// As combat does when an enemy dies.
		Enemy skulk = new Enemy { corruptionState = 1, tribe = EnemyData.Tribe.Skulk, type = EnemyData.EnemyType.Wanderer,
			difficulty = EnemyData.Difficulty.Easy, location = new Location(Zone.ZoneId.Forest1, Zone.RegionId.Forest1Overlook) };
		for (int i = 0; i < 3; i++)
		{
			QuestManager.FireQuestEvent(new EnemyQuestEventArgs(skulk, EnemyQuestEventArgs.EnemyQuestEventAction.Kill));
			EngineHost.Run(5);
		}
		Assert.True(quest.questObjectives[0].complete);
		Assert.Equal(1, quest.currentQuestObjectiveIndex);
		Assert.Equal(33, QuestData.GetGameProgress());

		// As the NPC dialog does when a talk ends; its loot also hands out the queued kill reward.
		QuestManager.FireQuestEvent(new NPCQuestEventArgs(Location.anywhere, NPCQuestEventArgs.NPCQuestEventAction.Talk));
		Assert.True(Story.TapThroughLoot(() => Hero.questManager.mainQuest.questId == "mainquest-1-2"));

		Assert.True(quest.isComplete);
		Assert.Equal(xp + 2, Hero.xp);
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
