/*
 * Full-screen map that hosts a MapModule, switching it among world, zone and dungeon modes and
 * keeping the zoom, exit-dungeon and locked-world-map indicators in step with the mode. Init
 * builds the module, registers the overlays and subscribes to POI taps and feature unlocks; Show
 * sizes the map to the screen, picks the mode from the hero's dungeon state and may show an
 * interstitial ad. The map button toggles world and zone views outside dungeons and offers to
 * leave a dungeon inside one. Waypoint taps open a travel popup outside dungeons, while dungeon
 * POI taps prompt an exit only inside one.
 */
#define DEBUG_LEVEL_1

using JetBrains.Annotations;
using Seltalio.Common.Extensions;
using Seltalio.data;
using UnityEngine;

namespace Seltalio.UI
{
	public class MapScreen : UIScreen
	{
		/// <summary>
		/// Forces dungeon mode on Show and sets the module's own debugMapDungeon flag.
		/// </summary>
		public bool debugMapDungeon;
		public override bool isFullyOpaque { get { return true; } }

		[SerializeField] private UISprite _areaBannerIcon;
		[SerializeField] private UILabel  _areaNameLabel;
		[SerializeField] private GameObject _exitDungeonIcon;
		[SerializeField] private UIWidget[] _globeButtonHighlightWidgets;
		[SerializeField] private GameObject _worldMapBreadcrumb;
		[SerializeField] private UIWidget _globeButtonMessageTarget;
		[SerializeField] private GameObject _lockedWorldMapButtonOverlay;

		/// <summary>
		/// Subtracted from the scaled screen size in Show, so the map fills the screen minus these
		/// margins.
		/// </summary>
		[SerializeField] private Vector2 _mapMargins = Vector2.zero;

		[SerializeField] private GameObject _mapModuleAnchor;
		[SerializeField] private GameObject _worldZoomIcon;
		[SerializeField] private GameObject _zoneZoomIcon;

		private MapModule _mapModule;
		/// <summary>
		/// Overlays are created with the screen and reused across every Show; Init hands them all
		/// to the module.
		/// </summary>
		private readonly ChestOverlay _chestOverlay = new ChestOverlay();
		private readonly DestructibleOverlay _destructibleOverlay = new DestructibleOverlay();
		private readonly DungeonOverlay _dungeonOverlay = new DungeonOverlay();
		private readonly EnemyOverlay _enemyOverlay = new EnemyOverlay();
		private readonly PortalOverlay _portalOverlay = new PortalOverlay();
		private readonly ObjectiveWorldOverlay _objectiveWorldOverlay = new ObjectiveWorldOverlay();
		private readonly ObjectiveZoneOverlay _objectiveZoneOverlay = new ObjectiveZoneOverlay();
		private readonly RiftOverlay _riftOverlay = new RiftOverlay();
		private readonly TribeOverlay _tribeOverlay = new TribeOverlay();
		private readonly ThroneOverlay _throneOverlay = new ThroneOverlay();
		private readonly WayPointOverlay _waypointOverlay = new WayPointOverlay();

		public override void Init(object preparePayload = null)
		{
			// Show relies on _mapModule, so Init must run before it.
			_mapModule = ModuleFactory.CreateModule<MapModule>(_mapModuleAnchor, string.Empty);
			_mapModule.globeButtonMessageTarget = _globeButtonMessageTarget;
			_mapModule.OnZoneMapRequest += ReceiveZoneMapRequest;

			_mapModule.mapOverlays.Add(_dungeonOverlay);
			_mapModule.mapOverlays.Add(_waypointOverlay);
			_mapModule.mapOverlays.Add(_tribeOverlay);
			_mapModule.mapOverlays.Add(_enemyOverlay);
			_mapModule.mapOverlays.Add(_chestOverlay);
			_mapModule.mapOverlays.Add(_objectiveZoneOverlay);
			_mapModule.mapOverlays.Add(_objectiveWorldOverlay);
			_mapModule.mapOverlays.Add(_portalOverlay);
			_mapModule.mapOverlays.Add(_riftOverlay);
			_mapModule.mapOverlays.Add(_destructibleOverlay);
			_mapModule.mapOverlays.Add(_throneOverlay);

			_mapModule.areaNameLabel = _areaNameLabel;
			_mapModule.areaIcon = _areaBannerIcon;

			_waypointOverlay.onPoiTap += OnWaypointTap;
			_dungeonOverlay.onPoiTap += HandleDungeonTap;

			// The unlock type is ignored, so any feature unlock re-evaluates the locked world map
			// overlay.
			FeatureUnlockSystem.onFeatureUnlock += type => { UpdateUIBasedOnFeatureUnlock(); };
		}

		public override void Show(object preparePayload = null)
		{
			base.Show(preparePayload);
			_worldMapBreadcrumb.SetActive(false);
			// Example: a 1920x1080 screen with an adjustment of 0.5 and margins of (100, 50) gives
			// a map of 860x490.
			float adjustmentRatio = UIRoot.GetPixelSizeAdjustment(gameObject);
			_mapModule.SetMapSize(new Vector2(Screen.width * adjustmentRatio, Screen.height * adjustmentRatio) - _mapMargins);

			if (debugMapDungeon)
			{
				_mapModule.debugMapDungeon = true;
				SetMapMode(MapMode.Dungeon);
			}
			else
			{
				SetMapMode(Hero.isInsideDungeon ? MapMode.Dungeon : MapMode.World);
			}

			// This overrides what SetMapMode set: with debugMapDungeon on outside a dungeon, the
			// map is in dungeon mode but the exit icon stays hidden.
			_exitDungeonIcon.SetActive(Hero.isInsideDungeon);

			_mapModule.Show();

			// Runs after the mode is set, because the locked overlay depends on whether the map is
			// in dungeon mode.
			UpdateUIBasedOnFeatureUnlock();

			// At this point the player has seen the flashing highlight on the map button
			FeatureUnlockSystem.UseFeature("49806987-7efc-4a00-ad8a-02b9f809dd2d", true);

			if(AdManager.MayShowInterstitial())
			{
				AdManager.Show(AdLocations.mapInterstitial);
			}
		}

		public override void Hide()
		{
			base.Hide();
			_mapModule.Hide();

			if (FeatureUnlockSystem.IsGameFeatureUnlocked("6cadbbb0-5bc7-418b-918d-af66345b5dc1"))
			{
				FeatureUnlockSystem.UseFeature("6cadbbb0-5bc7-418b-918d-af66345b5dc1", true);
			}
		}

		private void UpdateUIBasedOnFeatureUnlock()
		{
			// Shown only while that feature is still locked and the map is not in dungeon mode;
			// MapButtonClicked marks the same feature ID used when switching to world view.
			_lockedWorldMapButtonOverlay.SetActive(!FeatureUnlockSystem.IsGameFeatureUnlocked("44078044-9e6b-4dbe-945e-8f68c43da05a") && _mapModule.currentMapMode != MapMode.Dungeon);
		}

		private void OnWaypointTap(MapPOI poi)
		{
			if (!Hero.isInsideDungeon)
			{
				// The direct cast requires each POI from the waypoint overlay to be a WayPointPOI.
				// The teleport counter rises only when the popup is accepted.
				UIController.instance.CreateWayPointTravelHerePopup(((WayPointPOI) poi).wayPoint,
					uiPopup =>
					{
						if (uiPopup.result == UIPopupI.Result.Accepted)
						{
							data.StatisticsDataPoints.Statistics.RelicQuestEvent_Live.NumberOfTeleports++;
						}
					});
			}
		}

		private void HandleDungeonTap(MapPOI poi)
		{
			// Outside a dungeon, taps on dungeon POIs do nothing here.
			if (Hero.isInsideDungeon)
			{
				PromptExitDungeon();
			}
		}

		private void SetMapMode(MapMode mapMode)
		{
			_mapModule.SetMapMode(mapMode);
			// Each zoom icon is shown in the opposite mode, pointing at the mode MapButtonClicked
			// will switch to.
			_worldZoomIcon.SetActive(mapMode == MapMode.Zone);
			_zoneZoomIcon.SetActive(mapMode == MapMode.World);
			_exitDungeonIcon.SetActive(mapMode == MapMode.Dungeon);
		}

		private void PromptExitDungeon()
		{
			UIController.instance.CreateDungeonExitPopup(null);
		}

		private void ReceiveZoneMapRequest()
		{
			SetMapMode(MapMode.Zone);
		}

		[UsedImplicitly]
		public void CloseClicked()
		{
			UIController.instance.GoBack(TransitionType.None);
		}

		[UsedImplicitly]
		public void MapButtonClicked()
		{
			// World and Zone toggle each other; Dungeon asks to leave instead of changing mode,
			// and None does nothing.
			switch (_mapModule.currentMapMode)
			{
				case MapMode.World:
					SetMapMode(MapMode.Zone);
					break;
				case MapMode.Zone:
					SetMapMode(MapMode.World);
					// Going from zone to world view consumes all pending world-map zone unlock
					// breadcrumbs.
					Hero.breadcrumbManager.ConsumeAllEvents(GameEventType.WorldMapZoneUnlock);

					FeatureUnlockSystem.UseFeature("44078044-9e6b-4dbe-945e-8f68c43da05a", true);
					break;
				case MapMode.Dungeon:
					PromptExitDungeon();
					break;
				case MapMode.None:
					return;
			}
		}
	}
}
