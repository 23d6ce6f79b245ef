/*
 * Checks waypoint discovery and travel in explore mode. The scenarios tap the screen centre to
 * send the hero running, wait on distances or flags with EngineHost.RunUntil, and inspect the
 * WayPoint flags and the profile's discoveredWaypoints list. Travel goes through a
 * ZoneTravelPopup, and its confirm click must put the hero on the target waypoint.
 */
using Seltalio.data;
using Seltalio.data.strings;
using Seltalio.UI;
using UnityEngine;
using Xunit;

public class WaypointTest
{
	[Fact]
	public void RunningOverAnActivatedWaypointDiscoversItAndTravelHereTeleportsToAnother()
	{
		Isolated.Run(typeof(WaypointTest), nameof(DiscoverAndTeleport));
	}

	[Fact]
	public void AWaypointNoQuestHasShownStaysUndiscoveredWhenRunOver()
	{
		Isolated.Run(typeof(WaypointTest), nameof(InactiveWaypoint));
	}

	static void InactiveWaypoint()
	{
		Explore.Enter();
		WayPoint gate = WayPointData.FindWaypointByName("StonegateGate");
		Transform hero = Hero.ingameModel.transform;
		Explore.Tap(Explore.Centre);
		// The hero must come within 1.3 units of the gate and then get more than 5 units past it,
		// so the run really crosses the gate before discovered is checked.
		Assert.True(EngineHost.RunUntil(() => Vector3.Distance(hero.position, gate.position) < 1.3f, 120));
		Assert.True(EngineHost.RunUntil(() => Vector3.Distance(hero.position, gate.position) > 5f, 120));
		Assert.False(gate.discovered);
		// Only the Fall's waypoint, which the game marks discovered when the sanctum loads at the start.
		Assert.Equal(new[] { "OuterSanctumTheFallArena" }, Hero.playerProfile.discoveredWaypoints);
	}

	static void DiscoverAndTeleport()
	{
		Explore.Enter();
		WayPoint gate = WayPointData.FindWaypointByName("StonegateGate");
		WayPoint shrine = WayPointData.FindWaypointByName("GreyTarnShrine");
		// A quest has shown both waypoints; the shrine was reached before.
		gate.activated = true;
		shrine.activated = true;
		shrine.discovered = true;
		Assert.False(gate.discovered);

		// The gate lies on the hero's way: running over it discovers it, and the hero stops there.
		Explore.Tap(Explore.Centre);
		// Waits for the run to set discovered, with up to 120 frames allowed.
		Assert.True(EngineHost.RunUntil(() => gate.discovered, 120));
		Assert.Contains("MountainZone01StonegateGate", Hero.playerProfile.discoveredWaypoints);
		// Waiting for Idle confirms the run has ended, and the stop must be within 5 units of the
		// gate.
		Assert.True(EngineHost.RunUntil(() => PlayerStatus.GetInstance().Status == StatusEnum.Idle, 60));
		Assert.True(Vector3.Distance(Hero.ingameModel.transform.position, gate.position) < 5f);

		// The popup's info must read the current zone's name, a comma, then the translated
		// MountainRegion2_Name text.
		UIController.instance.CreateWayPointTravelHerePopup(shrine, null);
		EngineHost.Run(10);
		ZoneTravelPopup popup = Object.FindObjectOfType<ZoneTravelPopup>();
		Assert.Equal(GameController.world.currentZone.displayName + ", " + StringDB.Translate("MountainRegion2_Name"), popup.transform.Find("Content/Info").GetComponent<UILabel>().text);
		UICamera.SimulateClick(popup.transform.Find("ConfirmButton").gameObject);
		EngineHost.Run(10);

		// Ten frames after confirming, the hero is within 0.1 units of the shrine, still in
		// Mountain1, and the shrine's controller holds an active FX_WaypointTeleport clone.
		Assert.True(Vector3.Distance(shrine.position, Hero.ingameModel.transform.position) < 0.1f);
		Assert.Equal(Zone.ZoneId.Mountain1, GameController.world.currentZone.zoneId);
		Transform teleportFx = shrine.wayPointController.transform.Find("FX_WaypointTeleport(Clone)");
		Assert.NotNull(teleportFx);
		Assert.True(teleportFx.gameObject.activeSelf);
	}

	[Fact]
	public void TheFallsWaypointShowsOnTheOuterSanctumsMapAndItsTravelTeleportsThere()
	{
		Isolated.Run(typeof(WaypointTest), nameof(SanctumWaypoint));
	}

	static void SanctumWaypoint()
	{
		Screens.BootIntoExplore("49806987-7efc-4a00-ad8a-02b9f809dd2d");
		Assert.Equal(Zone.ZoneId.OuterSanctum, GameController.world.currentZone.zoneId);
		Transform hero = Hero.ingameModel.transform;
		// Starting more than 100 units from (0, 0, 110) means the final 0.1-unit check can pass
		// only through the travel.
		Assert.True(Vector3.Distance(hero.position, new Vector3(0, 0, 110)) > 100f);

		// The map zooms from the world into the sanctum, where the Fall's waypoint is marked.
		UICamera.SimulateClick(GameObject.Find("MapButton"));
		EngineHost.Run(5);
		UICamera.SimulateClick(GameObject.Find("MapPanel/WorldMap/SanctumButton"));
		EngineHost.Run(2);
		// The marker is looked up under MapPanel/Pois after the sanctum button is clicked.
		Transform poi = GameObject.Find("MapPanel/Pois").transform.Find("PoiWaypointMap(Clone)");
		UICamera.SimulateClick(poi.gameObject);
		EngineHost.Run(10);
		ZoneTravelPopup popup = Object.FindObjectOfType<ZoneTravelPopup>();
		Assert.Equal(GameController.world.currentZone.displayName + ", The Fall", popup.transform.Find("Content/Info").GetComponent<UILabel>().text);
		UICamera.SimulateClick(popup.transform.Find("ConfirmButton").gameObject);
		EngineHost.Run(30);

		// The hero stands on the Fall's ground at the waypoint, in its region.
		Assert.True(EngineHost.RunUntil(() => GameController.world.regionTracker.currentRegion != null && GameController.world.regionTracker.currentRegion.regionId == Zone.RegionId.OuterSanctumTheFall, 300));
		Assert.True(Vector3.Distance(new Vector3(0, 0, 110), hero.position) < 0.1f);
	}
}
