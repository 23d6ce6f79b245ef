using System.Collections.Generic;
using Cinematics;
using DorteVan;
using Seltalio.Controllers;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;
using Xunit;

public class NpcDialogTest
{
	static void Tap()
	{
		UICamera.SimulateClick(Object.FindObjectOfType<NpcDialogScreen>().transform.Find("InputTrap").gameObject);
		EngineHost.Run(1);
	}

	// The game on this device is past the tutorial and was left in the Inner Sanctum, where the
	// guide keeps its camp.
	static GameObject EnterInnerSanctum()
	{
		Game.Boot();
		Hero.playerProfile.isTutorialOver = true;
		FeatureUnlockSystem.UnlockFeature("49921ffa-88ea-45a5-b8e0-80054f568f11");
		Hero.playerProfile.SetHeroPlacement(Vector3.zero, Quaternion.identity, Zone.ZoneId.InnerSanctum);
		Hero.Restore();
		Screens.Begin();
		return NPCData.GetNpc();
	}

	[Fact]
	public void TheGuideGoesAboutItsCampAndTalksWhenTheHeroComesUp()
	{
		Isolated.Run(typeof(NpcDialogTest), nameof(GuideAtCamp));
	}

	static void GuideAtCamp()
	{
		GameObject guide = EnterInnerSanctum();
		List<string> exceptions = Story.CollectExceptions();
		NpcController controller = guide.GetComponent<NpcController>();
		Assert.NotNull(controller);
		Assert.True(EngineHost.RunUntil(() => controller.GetState() == NpcController.State.BUSY_IN_CAMP, 300));

		// The hero runs up the stairs towards the camp, then straight on until the guide calls him
		// over (a drag then would cut the run to the guide); the guide turns to him and talks.
		Assert.True(Explore.RunTo(guide.transform.position, 8, 1500));
		Explore.Tap(Explore.Centre);
		Assert.True(EngineHost.RunUntil(() => Hero.ingameModel.GetComponent<LiMov2>().RunningToObject == guide, 300));
		Assert.True(EngineHost.RunUntil(() => UIController.instance.GetTopScreenType() == typeof(NpcDialogScreen), 300));
		Assert.InRange(Vector3.Distance(guide.transform.position, Hero.ingameModel.transform.position), 0f, 3f);
		Assert.Equal(GameState.Cinematic, GameController.gameStateManager.currentState);
		Tap();
		Assert.NotEqual(string.Empty, Story.DialogLabel().text);

		// Its last line tapped away, the hero explores again.
		Assert.True(EngineHost.RunUntil(() =>
		{
			if (UIController.instance.GetTopScreenType() == typeof(NpcDialogScreen))
			{
				Tap();
			}
			return GameController.gameStateManager.currentState == GameState.Explore;
		}, 600));
		Assert.Equal(typeof(ExploreScreen), UIController.instance.GetTopScreenType());
		Assert.Empty(exceptions);
	}

	[Fact]
	public void TalkingToTheGuideTypesEachSectionAndFiresATalkEvent()
	{
		Isolated.Run(typeof(NpcDialogTest), nameof(Talk));
	}

	static void Talk()
	{
		Game.Boot();
		List<string> exceptions = Story.CollectExceptions();
		Hero.playerProfile.isTutorialOver = true;
		int talks = 0;
		QuestManager.OnQuestEventFire += args =>
		{
			var npc = args as NPCQuestEventArgs;
			if (npc != null && npc.npcQuestEventAction == NPCQuestEventArgs.NPCQuestEventAction.Talk)
			{
				talks++;
			}
		};
		bool finished = false;

		UIController.instance.StartNpcDialog(NpcDialogData.Category.Generic, () => finished = true, null, "Camp");
		Assert.Equal(typeof(NpcDialogScreen), UIController.instance.GetTopScreenType());

		// The first section types in a character at a time.
		EngineHost.Run(10);
		UILabel label = Story.DialogLabel();
		string typed = label.text;
		EngineHost.Run(10);
		Assert.True(label.text.Length > typed.Length);
		Assert.StartsWith(typed, label.text);
		Assert.DoesNotContain("tower", label.text);

		// A tap shows the whole section, the next tap moves to the second one.
		Tap();
		Assert.Contains("Rest here while you can.", label.text);
		Assert.DoesNotContain("tower", label.text);
		Tap();
		EngineHost.Run(200);
		Assert.Contains("When you are ready, go to the tower.\nThe guardians will not wake on their own.", label.text);
		Assert.DoesNotContain("Rest here", label.text);
		Assert.False(finished);
		Assert.Equal(0, talks);

		// The tap after the last section ends the talk.
		Tap();
		EngineHost.Run(2);
		Assert.True(finished);
		Assert.Equal(1, talks);
		Assert.Equal(string.Empty, label.text);
		Assert.Empty(exceptions);
	}

	[Fact]
	public void TheDialogCutsceneCutsTheCameraToTheGuideWhenThePlayerTaps()
	{
		Isolated.Run(typeof(NpcDialogTest), nameof(CameraCut));
	}

	static void CameraCut()
	{
		GameObject guide = EnterInnerSanctum();
		bool finished = false;

		// The guide's quest talk, framed by the dialog cutscene anchored at the guide.
		CutsceneObject cutscene = GameCutscenes.PlayDialogType1(guide, guide.transform.position, Quaternion.Euler(0, 90, 0), null,
			NpcDialogData.Category.Quest, () => finished = true, "Quest01:01", false);
		Transform anchor = cutscene.transform;
		Assert.True(EngineHost.RunUntil(() => UIController.instance.GetTopScreenType() == typeof(NpcDialogScreen), 60));
		EngineHost.Run(10);
		Assert.Equal(string.Empty, Story.DialogLabel().text);

		// A quest talk waits for the first tap, which cuts to the guide and starts the typing.
		Tap();
		EngineHost.Run(10);
		Assert.InRange(Vector3.Distance(anchor.TransformPoint(new Vector3(0.5f, 1.7f, -2.5f)), GameCamera.gameObject.transform.position), 0f, 0.001f);
		Assert.NotEqual(string.Empty, Story.DialogLabel().text);
		Assert.Equal(GameState.Cinematic, GameController.gameStateManager.currentState);

		Tap();
		Tap();
		Tap();
		Tap();
		EngineHost.Run(2);
		Assert.True(finished);
	}

	[Fact]
	public void AnUnknownDialogKeyOpensNoDialog()
	{
		Isolated.Run(typeof(NpcDialogTest), nameof(UnknownKey));
	}

	static void UnknownKey()
	{
		Game.Boot();

		UIController.instance.StartNpcDialog(NpcDialogData.Category.Generic, null, null, "NoSuchTalk");
		EngineHost.Run(5);

		Assert.Equal(typeof(FrontScreen), UIController.instance.GetTopScreenType());
	}
}
