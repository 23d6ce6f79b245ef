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

	static void CrossRegionAndPortal()
	{
		Explore.Enter(Notifications);
		Zone mountains = GameController.world.currentZone;
		Assert.Equal(Zone.ZoneId.Mountain1, mountains.zoneId);
		Assert.True(EngineHost.RunUntil(() => mountains.currentRegion != null, 60));
		Assert.Equal(Zone.RegionId.Mountain1Stonegate, mountains.currentRegion.regionId);

		// The gate to the sanctum opens with its feature.
		ZonePortal portal = UnityEngine.Object.FindObjectOfType<ZonePortal>();
		Assert.False(portal.zoneTriggerObject.activeSelf);
		FeatureUnlockSystem.UnlockFeature(MountainToSanctumPortal);
		Assert.True(portal.zoneTriggerObject.activeSelf);

		Explore.Tap(Explore.Centre);
		Assert.True(EngineHost.RunUntil(() => mountains.currentRegion.regionId == Zone.RegionId.Mountain1GreyTarn, 600));
		Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectsOfType<RegionChangeNotification>().SelectMany(n => n.GetComponentsInChildren<UILabel>()).Any(label => label.text == StringDB.Translate("MountainRegion2_Name")), 60));

		// The portal stands on the way: the hero is taken to the sanctum.
		Assert.True(EngineHost.RunUntil(() => GameController.world.currentZone.zoneId == Zone.ZoneId.OuterSanctum, 600));
		Assert.True(EngineHost.RunUntil(() => GameController.gameStateManager.currentState == GameState.Explore, 300));
		Assert.Equal("OuterSanctum", SceneManager.GetActiveScene().name);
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
		Assert.True(EngineHost.RunUntil(() => Vector3.Distance(hero.position, portal) < 2f, 900));
		EngineHost.Run(60);
		Assert.Equal(Zone.ZoneId.Mountain1, GameController.world.currentZone.zoneId);
		Assert.Equal("MountainZone01", SceneManager.GetActiveScene().name);
	}
}
