using DorteVan;
using Seltalio.data;
using UnityEngine;
using Xunit;

public class MoveTest
{
	static readonly Vector2 Centre = Explore.Centre;

	[Fact]
	public void ATapRunsTheHeroUpALedgeADragSteersItAndTheCameraAndATapStopsIt()
	{
		Isolated.Run(typeof(MoveTest), nameof(RunClimbSteerStop));
	}

	[Fact]
	public void AfterBeginTheCameraOrbitsBehindTheHeroAtItsDistanceAndHeight()
	{
		Isolated.Run(typeof(MoveTest), nameof(OrbitAfterBegin));
	}

	// A new game begins in the Outer Sanctum, whose ground is a flat plane under the hero's feet.
	static void OrbitAfterBegin()
	{
		Game.Boot();
		Screens.Begin();
		EngineHost.Run(90);
		CameraStaysBehindTheHero(20);

		Explore.Tap(Centre);
		Assert.True(EngineHost.RunUntil(() => PlayerStatus.GetInstance().Status == StatusEnum.Moving, 10));
		CameraStaysBehindTheHero(20);
	}

	/// <summary>
	/// Frame after frame, the camera stands where the orbit puts it: its distance back from the
	/// hero's centre along the orbit's angles.
	/// </summary>
	internal static void CameraStaysBehindTheHero(int frames)
	{
		MouseOrbit orbit = MouseOrbit.GetInstance();
		for (int i = 0; i < frames; i++)
		{
			EngineHost.Run(1);
			Vector3 centre = Hero.ingameModel.transform.position + orbit.OffsetCenterIdle;
			Vector3 expected = centre + Quaternion.Euler(orbit.GetY(), orbit.GetX(), 0f) * new Vector3(0f, 0f, -orbit.IdleDistance);
			Vector3 camera = GameCamera.camera.transform.position;
			Assert.True(Vector3.Distance(expected, camera) < 0.5f, "frame " + i + ": the camera at " + camera + ", the orbit's place " + expected);
		}
	}

	static void RunClimbSteerStop()
	{
		Explore.Enter();
		Transform hero = Hero.ingameModel.transform;
		LazyAnimationList animations = Hero.ingameModel.GetComponent<LazyAnimationList>();
		MouseOrbit orbit = MouseOrbit.GetInstance();
		Assert.Equal(StatusEnum.Idle, PlayerStatus.GetInstance().Status);
		Vector3 start = hero.position;

		Explore.Tap(Centre);
		Assert.True(EngineHost.RunUntil(() => PlayerStatus.GetInstance().Status == StatusEnum.Moving, 10));
		EngineHost.Run(20);
		Assert.True(animations.IsPlaying("run"));
		Assert.True(Vector3.Distance(start, hero.position) > 1f);

		// The ledge ahead is parkour ground: the hero jumps up onto it and runs on.
		Assert.True(EngineHost.RunUntil(() => PlayerStatus.GetInstance().Status == StatusEnum.ANIMATION_EVENT, 200));
		Assert.True(EngineHost.RunUntil(() => PlayerStatus.GetInstance().Status == StatusEnum.Moving, 60));
		EngineHost.Run(5);
		Assert.InRange(hero.position.y, start.y + 0.9f, start.y + 1.1f);

		// A drag to the right turns both the hero and the camera behind it.
		float cameraYaw = orbit.GetX();
		Vector3 heading = hero.forward;
		Explore.Press(Centre);
		for (int i = 1; i <= 8; i++)
		{
			Explore.Move(Centre + new Vector2(40 * i, 0));
		}
		Explore.Release();
		EngineHost.Run(20);
		Assert.True(Vector3.Angle(heading, hero.forward) > 5f);
		Assert.True(Vector3.Cross(heading, hero.forward).y > 0f);
		Assert.NotEqual(cameraYaw, orbit.GetX());
		Assert.True(Vector3.Distance(GameCamera.camera.transform.position, hero.position) < 25f);

		Explore.Tap(Centre);
		Assert.True(EngineHost.RunUntil(() => PlayerStatus.GetInstance().Status == StatusEnum.Idle, 10));
		Vector3 stopped = hero.position;
		EngineHost.Run(10);
		Assert.Equal(stopped, hero.position);
	}
}
