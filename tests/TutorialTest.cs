using System.Collections.Generic;
using Seltalio.data;
using UnityEngine;
using Xunit;

public class TutorialTest
{
	[Fact]
	public void DeliveringTheFirstRelicEndsTheTutorialAndStartsTheMainQuest()
	{
		Isolated.Run(typeof(TutorialTest), nameof(FinishTutorial));
	}

	static void FinishTutorial()
	{
		Game.Boot();
		List<string> exceptions = Story.CollectExceptions();

		// The relic the guide hands over at the end of the tutorial.
		Hero.lootManager.LootItems(new List<Loot> { new Loot(new RelicReward("Arden", Relic.Piece.Torso), Loot.Importance.Major, Loot.Kind.Generic) });
		Assert.True(Story.TapThroughLoot(() => Hero.inventory.relic != null));

		Hero.playerProfile.currentTutorialId = TutorialManager.TutorialId.PlaceRelicPiece;
		TutorialManager.StartTutorial(TutorialManager.TutorialId.PlaceRelicPiece);
		TutorialManager.ShowTutorialMesages();
		EngineHost.Run(10);
		Assert.Equal(TutorialManager.TutorialId.PlaceRelicPiece, TutorialManager.currentTutorial.tutorialId);
		Assert.False(Hero.playerProfile.isTutorialOver);

		Hero.DeliverRelic("Arden");
		Assert.True(EngineHost.RunUntil(() => Hero.playerProfile.isTutorialOver, 600));

		Assert.True(TutorialManager.IsTutorialCompleted(TutorialManager.TutorialId.PlaceRelicPiece));
		Assert.False(TutorialManager.tutorialsOn);
		Assert.Contains(Relic.Piece.Torso, GuardianData.datasource.Find("Arden").skeletonPieces);
		Assert.Equal("mainquest-1-1", Hero.questManager.mainQuest.questId);
		Assert.True(FeatureUnlockSystem.IsGameFeatureUnlocked("b51e0a6d-0c4d-4e40-b2b7-fe103e13263d"));
		Assert.Empty(exceptions);
	}
}
