/*
 * Exercises zone transitions: crossing regions within the mountains, walking through opened zone
 * portals into the Outer Sanctum, running past a closed portal without leaving, and a world-map
 * trip that lands at the zone's PlayerStartPoint. A portal's open state is read from its
 * zoneTriggerObject's active flag, which FeatureUnlockSystem.UnlockFeature turns on. Arrival is
 * confirmed by the current zone id, the Explore game state and the active scene name.
 */
using System;
using System.Linq;
using DorteVan;
using Seltalio.data;
using Seltalio.data.strings;
using Seltalio.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class WorldTest
{
	/// <summary>
	/// Feature ids: CrossRegionAndPortal unlocks the portal one mid-test and enters explore with
	/// Notifications.
	/// </summary>
	const string MountainToSanctumPortal = "c4e60531-555e-45cb-99c5-90b1c2deea4a";
	const string Notifications = "ba8819da-c9cf-40da-98e9-cda921ddff04";

	[Fact]
	public void RunningNorthCrossesIntoGreyTarnAndTheOpenedPortalTakesTheHeroToTheSanctum()
	{
		Isolated.Run(typeof(WorldTest), nameof(CrossRegionAndPortal));
	}

	[Fact]
	public void AClosedPortalLetsTheHeroRunThroughItsPlace()
	{
		Isolated.Run(typeof(WorldTest), nameof(ClosedPortal));
	}

	[Fact]
	public void AMapTripIntoTheMountainsWithNoWaypointFoundThereLandsTheHeroAtTheirStartPoint()
	{
		Isolated.Run(typeof(WorldTest), nameof(MapTripWithoutWaypoints));
	}

	// A new game after the tutorial stands in the sanctum; the world map offers the unlocked mountains.
	static void MapTripWithoutWaypoints()
	{
		Screens.BootIntoExplore("49806987-7efc-4a00-ad8a-02b9f809dd2d", "44078044-9e6b-4dbe-945e-8f68c43da05a", "c59fa493-578e-4d64-bb05-cb394e9b0bad", "10ff37bb-28f8-4c0e-b4ef-4670b12d033e");
		UICamera.SimulateClick(GameObject.Find("MapButton"));
		EngineHost.Run(5);
		UICamera.SimulateClick(GameObject.Find("MapPanel/WorldMap/MountainButton"));
		EngineHost.Run(10);
		UICamera.SimulateClick(UnityEngine.Object.FindObjectOfType<ZoneTravelPopup>().transform.Find("ConfirmButton").gameObject);
		// Up to 900 frames are allowed for the zone load and the return to Explore, and 30 more
		// pass before the start point is read.
		Assert.True(EngineHost.RunUntil(() => GameController.world.currentZone.zoneId == Zone.ZoneId.Mountain1 && GameController.gameStateManager.currentState == GameState.Explore, 900));
		EngineHost.Run(30);
		Vector3 start = UnityEngine.Object.FindObjectOfType<PlayerStartPoint>().transform.position;
		// The failure message carries the hero's actual position when the 0.5-unit check fails.
		Assert.True(Vector3.Distance(start, Hero.ingameModel.transform.position) < 0.5f, "the hero at " + Hero.ingameModel.transform.position);
	}

	static void CrossRegionAndPortal()
	{
		Explore.Enter(Notifications);
		Zone mountains = GameController.world.currentZone;
		Assert.Equal(Zone.ZoneId.Mountain1, mountains.zoneId);
		// currentRegion can still be null right after entering, so the test waits up to 60 frames
		// before reading its id.
		Assert.True(EngineHost.RunUntil(() => mountains.currentRegion != null, 60));
		Assert.Equal(Zone.RegionId.Mountain1Stonegate, mountains.currentRegion.regionId);

		// The gate to the sanctum opens with its feature.
		ZonePortal portal = UnityEngine.Object.FindObjectOfType<ZonePortal>();
		Assert.False(portal.zoneTriggerObject.activeSelf);
		FeatureUnlockSystem.UnlockFeature(MountainToSanctumPortal);
		// UnlockFeature turns the trigger on at once, with no frames run in between.
		Assert.True(portal.zoneTriggerObject.activeSelf);

		Explore.Tap(Explore.Centre);
		Assert.True(EngineHost.RunUntil(() => mountains.currentRegion.regionId == Zone.RegionId.Mountain1GreyTarn, 600));
		// Searches every RegionChangeNotification's labels for the translated MountainRegion2_Name
		// text.
		Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectsOfType<RegionChangeNotification>().SelectMany(n => n.GetComponentsInChildren<UILabel>()).Any(label => label.text == StringDB.Translate("MountainRegion2_Name")), 60));

		// The portal stands on the way: the hero is taken to the sanctum.
		Assert.True(EngineHost.RunUntil(() => GameController.world.currentZone.zoneId == Zone.ZoneId.OuterSanctum, 600));
		Assert.True(EngineHost.RunUntil(() => GameController.gameStateManager.currentState == GameState.Explore, 300));
		Assert.Equal("OuterSanctum", SceneManager.GetActiveScene().name);
		// previousLevel records the zone left behind, and only the new zone stays active.
		Assert.Equal(Zone.ZoneId.Mountain1, Hero.previousLevel);
		Assert.False(mountains.isActive);
		Assert.True(GameController.world.currentZone.isActive);
	}

	static void ClosedPortal()
	{
		Explore.Enter();
		Explore.Tap(Explore.Centre);
		Vector3 portal = UnityEngine.Object.FindObjectOfType<ZonePortal>().transform.position;
		Transform hero = Hero.ingameModel.transform;
		// Without the unlock, the hero gets within 2 units of the portal and 60 more frames pass,
		// yet the zone and scene remain the mountains.
		Assert.True(EngineHost.RunUntil(() => Vector3.Distance(hero.position, portal) < 2f, 900));
		EngineHost.Run(60);
		Assert.Equal(Zone.ZoneId.Mountain1, GameController.world.currentZone.zoneId);
		Assert.Equal("MountainZone01", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void TheInnerSanctumsPortalOpensWithTheTutorialsEndAndTakesTheHeroToTheOuterSanctum()
	{
		Isolated.Run(typeof(WorldTest), nameof(InnerSanctumPortal));
	}

	// The game was left in the Inner Sanctum past the tutorial; its portal opens with the feature the
	// tutorial's end unlocks, and the hero walks through it to the Outer Sanctum.
	static void InnerSanctumPortal()
	{
		Game.Boot();
		Screens.ContinueIn(Zone.ZoneId.InnerSanctum, "49921ffa-88ea-45a5-b8e0-80054f568f11");
		// Single throws unless exactly one portal leads to OuterSanctum, so a second such portal
		// would fail the test here.
		ZonePortal portal = UnityEngine.Object.FindObjectsOfType<ZonePortal>().Single(p => p.zone == Zone.ZoneId.OuterSanctum);
		Assert.False(portal.zoneTriggerObject.activeSelf);

		FeatureUnlockSystem.UnlockFeature("fe15a339-aa93-418c-9454-83fce2845c25", true);
		Assert.True(portal.zoneTriggerObject.activeSelf);
		// The run succeeds through the condition given to RunTo, which is the current zone
		// becoming OuterSanctum.
		Assert.True(Explore.RunTo(portal.transform.position, 1, 1500, () => GameController.world.currentZone.zoneId == Zone.ZoneId.OuterSanctum));
		Assert.True(EngineHost.RunUntil(() => GameController.gameStateManager.currentState == GameState.Explore, 300));
		Assert.Equal("OuterSanctum", SceneManager.GetActiveScene().name);
		Assert.Equal(Zone.ZoneId.InnerSanctum, Hero.previousLevel);
	}
}
