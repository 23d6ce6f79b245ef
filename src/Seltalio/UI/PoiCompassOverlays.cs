/*
 * Two compass overlays that rebuild their markers on each Populate. Each destroys the existing
 * marker objects, clears _pois, adds markers according to the current zone and main quest, then
 * hands over to the base Populate. The throne marker is added only inside InnerSanctum, and
 * waypoint markers are added only outside it.
 */
using System;

using Seltalio.Common.Extensions;
using UnityEngine;


namespace Seltalio.UI
{
	public class ThroneCompassOverlay : Seltalio.UI.Map.BaseCompassOverlay
	{	
		public ThroneCompassOverlay()
		{
		}
		
		public override void Populate()
		{
			foreach (var poi in _pois)
			{
				// Destroying the game objects before clearing the list keeps repeated Populate
				// calls from leaving old markers in the scene.
				poi.gameObject.Destroy();
			}
			
			_pois.Clear();
			
			if (Seltalio.data.GameController.world.currentZone.zoneId == Seltalio.data.Zone.ZoneId.InnerSanctum
                && Seltalio.data.Hero.questManager.mainQuest != null)
			{  
				// FirstOrDefault gives null for an empty event list, and `as` gives null for any
				// other args type, so either case skips the marker.
				Seltalio.data.RelicQuestEventArgs relicQuestEventArgs = System.Linq.Enumerable.FirstOrDefault(Seltalio.data.Hero.questManager.mainQuest.currentObjective.questEventArgs) as Seltalio.data.RelicQuestEventArgs;
                if (relicQuestEventArgs != null
					&& relicQuestEventArgs.relicQuestEventAction == Seltalio.data.RelicQuestEventArgs.RelicQuestEventAction.RelicEquipped)
				{   
					// The marker goes to the guardian whose id equals the equipped relic's
					// skeletonId, reduced to its x/z ground position for the flat compass.
					Vector3 guardianPosition = Seltalio.data.GuardianData.datasource.guardians.Find(guardian => guardian.id == Seltalio.data.Hero.inventory.relic.skeletonId).position;
					
					CompassPoi poi = new CompassPoi(Resource.GetResourcePath("PoiSimpleCompass", Resource.Type.Poi), 
													new Vector2(guardianPosition.x, guardianPosition.z), 
													poiParent);
					
					UISprite sprite = poi.gameObject.GetComponent<UISprite>();
					Sprites.SelectSprite(sprite, SpriteID.HighResAtlas_icon_throne);
					sprite.depth = 12;
					sprite.MakePixelPerfect();
					
					_pois.Add(poi);
				}
			}
			
			// The base Populate runs even when no marker was added.
			base.Populate ();
		}
	}
	

	public class WaypointCompassOverlay : Seltalio.UI.Map.BaseCompassOverlay
	{	
		public WaypointCompassOverlay()
		{
		}
		
		public override void Populate()
		{
			foreach (var poi in _pois)
			{
				poi.gameObject.Destroy();
			}
			
			_pois.Clear();
			
			if (Seltalio.data.GameController.world.currentZone.zoneId != 
				Seltalio.data.Zone.ZoneId.InnerSanctum)
			{
				foreach (Seltalio.data.WayPoint waypoint in Seltalio.data.WayPointData.waypoints)
				{
					// The short-circuit order matters here: mainQuest is checked before its
					// objective is read, and the `is` test comes before the cast on the first
					// event args. A waypoint is marked only when its name matches the objective's
					// waypoint.
					if (CompassModule.showTesterPOIs 
						&& Seltalio.data.Hero.questManager.HasMainQuest() 
						&& Seltalio.data.Hero.questManager.mainQuest.currentObjective is WaypointObjective 
						&& waypoint.name 
							== ((WaypointQuestEventArgs)Seltalio.data.Hero.questManager
							                .mainQuest.currentObjective.questEventArgs[0]).wayPoint.name)
					{				
						// The prefab is loaded from Resources for each matching waypoint. It gets
						// the flat x/z position and the full 3D position.
						SimpleSpriteCompassPoi poi = new SimpleSpriteCompassPoi(UnityEngine.Resources.Load<UnityEngine.GameObject>(Resource.GetResourcePath("PoiDebug", Resource.Type.Poi)),
                                                            new Vector2(waypoint.position.x, waypoint.position.z),
                                                            poiParent,
                                                            waypoint.position,
                                                            null);
						
						poi.sprite = poi.gameObject.GetComponent<UISprite>();
						poi.sprite.depth = 12;
						 
						poi.visibleBasedOnRange = true;
						_pois.Add(poi);
					}
				}
			}
			
			base.Populate ();
		}
	}
}
