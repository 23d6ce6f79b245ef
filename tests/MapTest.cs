/*
 * Runs the map and compass screens through scripted scenarios, each handed to Isolated.Run by name
 * from an xUnit fact. Every scenario first boots into exploring, then takes the list from
 * Screens.ErrorsFrom, which it asserts empty only at its very end. The compass scenario moves the
 * hero to set distances from a dungeon entrance and checks the marker's fade and scale. The map
 * scenario opens the map, checks where the markers sit in the world view, zooms into the hero's
 * zone, follows the hero, and closes back to exploring.
 */
using System.Collections.Generic;
using System.Linq;
using Seltalio.data;
using Seltalio.UI;
using UnityEngine;
using Xunit;

public class MapTest
{
	/// <summary>
	/// Only WorldAndZoneViews passes these ids, as one set to Screens.BootIntoExplore;
	/// CompassByDistance unlocks its own feature.
	/// </summary>
	const string MapFeature = "49806987-7efc-4a00-ad8a-02b9f809dd2d";
	const string WorldMapFeature = "44078044-9e6b-4dbe-945e-8f68c43da05a";
	const string ForestMapFeature = "8abf11c5-ab77-46f9-8a84-0487a9e7add8";

	[Fact]
	public void TheMapOpensOnTheWorldWithTheQuestMarkerAndZoomsIntoTheHerosZone()
	{
		// nameof ties the string to the static scenario method, so renaming the method keeps this
		// call in step.
		Isolated.Run(typeof(MapTest), nameof(WorldAndZoneViews));
	}

	[Fact]
	public void TheCompassShowsANearDungeonOpaqueAndFadesItWithDistance()
	{
		Isolated.Run(typeof(MapTest), nameof(CompassByDistance));
	}

	static void CompassByDistance()
	{
		Explore.EnterWithProgress();
		List<string> errors = Screens.ErrorsFrom("Seltalio.UI", "UIController");
		// The compass unlocks while exploring and is highlighted once.
		FeatureUnlockSystem.UnlockFeature("987541f4-49bb-4fbd-9107-a404b098ef17");
		// GetComponentInChildren returns null when the compass is not yet on the top screen, so
		// frames run first to let the unlock take effect.
		EngineHost.Run(100);
		CompassModule compass = UIController.instance.GetTopScreen().GetComponentInChildren<CompassModule>();
		// Index 0 requires the current zone to have at least one dungeon spawn point; an empty
		// list throws here.
		Vector3 entrance = GameController.world.currentZone.dungeonSpawnManager.GetSpawnPoints()[0].position;
		// The hero stands on the line of sight of the camera, so the entrance is ahead on the strip.
		Vector3 ahead = Quaternion.Euler(0, DorteVan.GameCamera.gameObject.transform.eulerAngles.y, 0) * Vector3.forward;

		// Data/CompassSettings: very close up to 10 (opaque, full size), very far from 60 to 100
		// (alpha 0.4, size 0.6), hidden beyond.
		float[] distances = { 8f, 80f, 130f };
		// Index i pairs with distances[i]: 8 falls in the close band, 80 in the far band, 130 past
		// it, so 130 expects alpha 0.
		float[] alphas = { 1f, 0.4f, 0f };
		float[] sizes = { 1f, 0.6f, 0f };
		for (int i = 0; i < distances.Length; i++)
		{
			// Stepping back along the camera's flat forward puts the entrance exactly distances[i]
			// ahead, e.g. entrance - ahead * 80 for the middle case.
			Hero.Teleport(entrance - ahead * distances[i]);
			EngineHost.Run(30);
			// At 130 the marker is still looked up, so it is expected to stay in the panel with
			// zero alpha and scale rather than be removed; a missing child makes GetComponent
			// throw.
			UISprite poi = compass._compassPanel.transform.Find("PoiDungeonCompass(Clone)").GetComponent<UISprite>();
			Assert.Equal(alphas[i], poi.alpha, 2);
			Assert.Equal(sizes[i], poi.transform.localScale.x, 2);
		}
		Assert.Empty(errors);
	}

	static void WorldAndZoneViews()
	{
		Screens.BootIntoExplore(MapFeature, WorldMapFeature, ForestMapFeature);
		List<string> errors = Screens.ErrorsFrom("Seltalio.UI", "UIController");
		// Both zone ids are preconditions: the sanctum anchor and forest banner checked below only
		// fit this start and this objective.
		Assert.Equal(Zone.ZoneId.OuterSanctum, GameController.world.currentZone.zoneId);
		Hero.questManager.ActivateNextMainQuest();
		Assert.Equal(Zone.ZoneId.Forest1, Hero.questManager.mainQuest.currentObjective.location.zoneId);

		UICamera.SimulateClick(GameObject.Find("MapButton"));
		EngineHost.Run(5);
		Assert.Equal(typeof(MapScreen), UIController.instance.GetTopScreenType());
		// Opening the map moves the game state to Menu; closing it must restore Explore.
		Assert.Equal(GameState.Menu, GameController.gameStateManager.currentState);

		// World view: the hero stands at the sanctum, the quest marker hangs over the forest.
		Transform pois = GameObject.Find("MapPanel/Pois").transform;
		// The same player marker is reused in both views, so its localPosition is checked against
		// the world anchor and later against the zone map.
		Transform player = pois.Find("PoiPlayer(Clone)");
		Assert.Equal("The Realm", GameObject.Find("Banner/Name").GetComponent<UILabel>().text);
		Transform worldMap = GameObject.Find("MapPanel/WorldMap").transform;
		Vector3 sanctumAnchor = worldMap.Find("PlayerAnchorSanctum").localPosition;
		Assert.Equal(sanctumAnchor.x, player.localPosition.x, 2);
		Assert.True(player.localPosition.y < sanctumAnchor.y);
		Transform quest = pois.Find("PoiRelicQuestMap(Clone)");
		Vector3 forestBanner = worldMap.Find("ForestBanner").localPosition;
		Assert.Equal(forestBanner.x, quest.localPosition.x, 2);
		Assert.Equal(forestBanner.y + 66, quest.localPosition.y, 2);
		Assert.True(worldMap.Find("ForestButton").gameObject.activeSelf);
		Assert.False(worldMap.Find("SwampButton").gameObject.activeSelf);

		// Tapping the zone the hero is in zooms into its own map, which follows the hero.
		UICamera.SimulateClick(worldMap.Find("SanctumButton").gameObject);
		EngineHost.Run(2);
		UITexture zoneMap = GameObject.Find("MapPanel/ZoneMap").GetComponent<UITexture>();
		Assert.True(zoneMap.gameObject.activeSelf);
		Assert.False(worldMap.gameObject.activeSelf);
		Assert.False(quest.gameObject.activeSelf);
		Assert.Equal("map_outersanctumZone", zoneMap.mainTexture.name);
		Assert.Equal("Outer Sanctum", GameObject.Find("Banner/Name").GetComponent<UILabel>().text);
		ZoneMapData zoneData = GameController.world.currentZone.zoneMap;
		// WorldToMap takes the ground plane as (x, z), so world x 120 gives the map's x and world
		// z 80 gives its y; the height is ignored.
		Hero.ingameModel.transform.localPosition = new Vector3(120f, 0f, 80f);
		EngineHost.Run(2);
		Vector2 expected = zoneData.WorldToMap(new Vector2(120f, 80f));
		Assert.Equal(expected.x, player.localPosition.x, 1);
		Assert.Equal(expected.y, player.localPosition.y, 1);

		// The globe goes back out to the world.
		UICamera.SimulateClick(GameObject.Find("GlobeButton"));
		EngineHost.Run(2);
		Assert.True(worldMap.gameObject.activeSelf);
		Assert.False(zoneMap.gameObject.activeSelf);

		UICamera.SimulateClick(GameObject.Find("CloseButton"));
		EngineHost.Run(2);
		Assert.Equal(typeof(ExploreScreen), UIController.instance.GetTopScreenType());
		Assert.Equal(GameState.Explore, GameController.gameStateManager.currentState);
		Assert.Empty(errors);
	}
}
