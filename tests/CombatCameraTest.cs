using Seltalio.data;
using UnityEngine;
using Xunit;

public class CombatCameraTest
{
	[Fact]
	public void TheCombatCameraFramesTheDuelUntilTheFightEnds()
	{
		Isolated.Run(typeof(CombatCameraTest), nameof(FrameTheDuel));
	}

	static void FrameTheDuel()
	{
		Duel.EnterWorld();
		Enemy enemy = Duel.MeetBlocker();
		CombatCameraAction cameraAction = CombatController.GetInstance().GetComponent<CombatCameraAction>();
		Assert.False(cameraAction.IsDone());
		Vector3 start = Camera.main.transform.position;

		EngineHost.Run(90);
		Transform cam = Camera.main.transform;
		Vector3 hero = Hero.ingameModel.transform.position;
		Vector3 demon = enemy.enemyGo.transform.position;
		Assert.NotEqual(start, cam.position);
		Assert.True(Vector3.Angle(cam.forward, demon - cam.position) < 25f, "the camera looks at the demon");
		Assert.True(Vector3.Distance(cam.position, hero) < Vector3.Distance(cam.position, demon), "the camera stands on the hero's side");
		Assert.True(cam.position.y > hero.y + 1f, "the camera looks down on the duel");

		for (int i = 0; i < 40 && enemy.currentLife > 0; i++)
		{
			Duel.SwipeAttack();
			EngineHost.Run(22);
		}
		Assert.True(EngineHost.RunUntil(() => GameController.gameStateManager.currentState == GameState.Explore, 900));
		EngineHost.Run(2);
		Assert.True(cameraAction.IsDone());
	}
}
