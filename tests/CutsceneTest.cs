using Cinematics;
using DorteVan;
using Seltalio.Controllers;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;
using Xunit;

public class CutsceneTest
{
	const string FirstTower = "1a25bcb1-86f4-4319-a32d-7d6acd4c9b4e";

	[Fact]
	public void TheTowerCutsceneMovesTheCameraByItsKeyFramesWithDialogAndReturnsToExplore()
	{
		Isolated.Run(typeof(CutsceneTest), nameof(TowerCompleted));
	}

	static void TowerCompleted()
	{
		Explore.Enter();
		Hero.playerProfile.isTutorialOver = true;
		Assert.Equal(GameState.Explore, GameController.gameStateManager.currentState);
		int talks = 0;
		QuestManager.OnQuestEventFire += args => { if (args is NPCQuestEventArgs) talks++; };
		bool ended = false;

		GameCutscenes.PlayTowerCompleted(FirstTower, () => ended = true);
		Assert.Equal(GameState.Cinematic, GameController.gameStateManager.currentState);

		// After the fade to black the camera follows the key frames: up the tower in the first
		// three seconds, the field of view narrowing from 50 to 40.
		Assert.True(EngineHost.RunUntil(() => Cutscene.lastCreatedCutscene != null && Cutscene.lastCreatedCutscene.GetPlayer().cutscene.currentTime > 1.5f, 300));
		Cutscene cutscene = Cutscene.lastCreatedCutscene.GetPlayer().cutscene;
		float time = cutscene.currentTime - cutscene.timeStep;
		Assert.Equal(4f + 10f * time, GameCamera.gameObject.transform.position.y, 2);
		Assert.Equal(50f - 10f / 3f * time, GameCamera.camera.fieldOfView, 2);
		Assert.NotNull(AudioPlayer.FindById("TowerMusic"));
		Assert.Equal(typeof(NpcDialogScreen), UIController.instance.GetTopScreenType());

		// The dope sheet's dialog events type the guide's lines, one section each.
		Assert.True(EngineHost.RunUntil(() => cutscene.currentTime > 2.9f, 100));
		Assert.Contains("The first tower stands again.", Story.DialogLabel().text);
		Assert.True(EngineHost.RunUntil(() => cutscene.currentTime > 5f, 100));
		Assert.Contains("Its light will guide the guardians", Story.DialogLabel().text);
		Assert.Equal(new Vector3(0, 34, -30 - 10 * (cutscene.currentTime - cutscene.timeStep - 3)), GameCamera.gameObject.transform.position);
		Assert.False(ended);

		Assert.True(EngineHost.RunUntil(() => ended, 100));
		EngineHost.Run(60);
		Assert.Equal(GameState.Explore, GameController.gameStateManager.currentState);
		Assert.Equal(typeof(ExploreScreen), UIController.instance.GetTopScreenType());
		Assert.Null(Object.FindObjectOfType<CutsceneObject>());
		Assert.Null(AudioPlayer.FindById("TowerMusic"));
		Assert.Equal(1, talks);
	}

	[Fact]
	public void TwoTapsOnTheDialogSkipTheCutscene()
	{
		Isolated.Run(typeof(CutsceneTest), nameof(Skip));
	}

	static void Skip()
	{
		Explore.Enter();
		Hero.playerProfile.isTutorialOver = true;
		bool ended = false;

		GameCutscenes.PlayTowerCompleted(FirstTower, () => ended = true);
		Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<NpcDialogScreen>() != null && Cutscene.lastCreatedCutscene.GetPlayer().cutscene.currentTime > 1f, 300));
		GameObject trap = Object.FindObjectOfType<NpcDialogScreen>().transform.Find("InputTrap").gameObject;

		// The first tap only shows the hint; a second one while it shows jumps to the end.
		UICamera.SimulateClick(trap);
		EngineHost.Run(1);
		Assert.False(ended);
		UICamera.SimulateClick(trap);
		Assert.True(EngineHost.RunUntil(() => ended, 15));
		EngineHost.Run(2);
		Assert.Equal(GameState.Explore, GameController.gameStateManager.currentState);
	}
}
