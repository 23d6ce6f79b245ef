/*
 * Tests zone travel through a LevelLoader placed on a new GameObject. LoadZone checks the loading
 * screen, the arrival scene, zone and hero position, and the gate's removal. ZoneIntroFlight
 * checks that the first visit to an unlocked zone hands the camera to a flight over it, with the
 * LiMov2 instance disabled meanwhile, and then gives it back to exploring.
 */
using Seltalio.Common.Extensions;
using DorteVan;
using Seltalio.data;
using Seltalio.data.strings;
using Seltalio.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneTest
{
	[Fact]
	public void ALevelLoaderTakesTheHeroToTheStartPointOfAnotherZone()
	{
		Isolated.Run(typeof(SceneTest), nameof(LoadZone));
	}

	static void LoadZone()
	{
		Game.Boot();
		Assert.Equal("OuterSanctum", SceneManager.GetActiveScene().name);
		int levelsStarted = 0;
		// Counts level starts so the trip can be shown to start exactly one level.
		SceneLoader.onLevelStarted += () => levelsStarted++;

		LevelLoader loader = new GameObject("SwampGate").AddComponent<LevelLoader>();
		loader.levelName = "SwampZone01";
		loader.destinationType = Hero.LevelStartPlacement.DEFAULT_ZONE_CONNECTOR;
		loader.Execute();
		// One frame is enough for the loading screen to be the top screen.
		EngineHost.Run(1);

		// The loading screen covers the change with the zone's art and name.
		Assert.Equal(typeof(LoadingScreen), UIController.instance.GetTopScreenType());
		Transform loadingScreen = GameObject.Find("_LoadingScreen").transform;
		Assert.Equal("loading_swamp", loadingScreen.Find("Zone Loading Group/Background").GetComponent<UITexture>().mainTexture.name);
		Assert.Equal(StringDB.Translate(StringKeys.UI.LoadingScreen_Travel).Populate(Strings.World.ZONE_NAME_SWAMP),
			loadingScreen.Find("Zone Loading Group/Title").GetComponent<UILabel>().text);

		// The loader reaching IDLE within 120 frames marks the end of the trip.
		Assert.True(EngineHost.RunUntil(() => SceneLoader.instance.currentState == SceneLoader.State.IDLE, 120));

		Assert.Equal("SwampZone01", SceneManager.GetActiveScene().name);
		Assert.Equal(Zone.ZoneId.Swamp1, GameController.world.currentZone.zoneId);
		// On the swamp's ground at the start point.
		Assert.True(Vector3.Distance(new Vector3(-42f, 2.1f, 88f), Hero.ingameModel.transform.position) < 0.05f);
		Assert.Equal(1, levelsStarted);
		Assert.Equal(typeof(FrontScreen), UIController.instance.GetTopScreenType());
		// The gate object lived in the old scene, so it is gone after the load.
		Assert.Null(GameObject.Find("SwampGate"));
	}

	[Fact]
	public void TheFirstVisitToAnUnlockedZoneFliesTheCameraOverItAndGivesItBack()
	{
		Isolated.Run(typeof(SceneTest), nameof(ZoneIntroFlight));
	}

	static void ZoneIntroFlight()
	{
		Explore.Enter("76675328-3cec-4b53-94df-8e53ea7e1145");
		// Recorded before the trip, so any part of the flight loaded as a blank placeholder shows
		// up in the final check.
		List<string> placeholders = Screens.Placeholders();

		LevelLoader loader = new GameObject("ForestGate").AddComponent<LevelLoader>();
		loader.levelName = "ForestZone01";
		loader.destinationType = Hero.LevelStartPlacement.DEFAULT_ZONE_CONNECTOR;
		loader.Execute();
		// Executing the loader is what starts the flight here; the wait allows up to 120 frames.
		Assert.True(EngineHost.RunUntil(() => ZoneFlight.IsFlying(), 120));

		// The camera flies in over the forest's start point, which the flight's path is placed at.
		EngineHost.Run(30);
		Vector3 camera = GameCamera.gameObject.transform.position;
		Assert.Equal(GameState.Cinematic, GameController.gameStateManager.currentState);
		Assert.False(LiMov2.GetInstance().enabled);
		Assert.Equal(15f, camera.x, 2);
		// After 30 frames the camera sits at x 15 and somewhere between z -210 and -160; 30 frames
		// later its z has grown, so it moves toward positive z.
		Assert.InRange(camera.z, -210f, -160f);
		EngineHost.Run(30);
		Assert.True(GameCamera.gameObject.transform.position.z > camera.z);

		Assert.True(EngineHost.RunUntil(() => !ZoneFlight.IsFlying(), 200));
		// Two more frames let the game switch back to Explore after the flight ends.
		EngineHost.Run(2);
		Assert.Equal(GameState.Explore, GameController.gameStateManager.currentState);
		Assert.Equal(typeof(ExploreScreen), UIController.instance.GetTopScreenType());
		Assert.True(LiMov2.GetInstance().enabled);
		// The hero stands on the forest's ground, and the camera orbits him there.
		MoveTest.CameraStaysBehindTheHero(90);
		// Height checked to one decimal place: 6.4 on the forest's ground.
		Assert.Equal(6.4f, Hero.ingameModel.transform.position.y, 1);
		Assert.Null(GameObject.Find("ZoneFlightObject"));
		Assert.DoesNotContain(placeholders, path => path.Contains("ZoneFlight"));
	}
}
