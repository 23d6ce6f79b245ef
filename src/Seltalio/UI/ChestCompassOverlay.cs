/*
 * Rebuilds the chest compass markers from scratch on each Populate: old markers are destroyed,
 * then, while the gate holds, each unopened chest in the current zone gets one range-driven
 * marker, and the base pass resets every range so the compass reapplies bands.
 */
using Seltalio.data;
using Seltalio.UI.Map;
using UnityEngine;
using ZoneSystem.Spawn;

namespace Seltalio.UI
{
	/// <summary>
	/// Tester compass markers for chests, chosen by the same rules as the chest map overlay and only
	/// while tester markers are switched on.
	/// </summary>
	public class ChestCompassOverlay : BaseCompassOverlay
	{
		public override void Populate()
		{
			foreach (CompassPoi poi in _pois)
			{
				if (poi.gameObject != null)
				{
					Destroy(poi.gameObject);
				}
			}
			_pois.Clear();

			// When any condition fails, the list stays empty.
			if (CompassModule.showTesterPOIs && !Hero.isInsideDungeon && Hero.questManager.HasMainQuest() &&
				Hero.questManager.mainQuest.currentObjective is ChestObjective)
			{
				foreach (ChestSpawnPoint spawnPoint in GameController.world.currentZone.chestSpawnManager.GetSpawnPoints())
				{
					Chest chest = spawnPoint.chest;
					if (chest == null || chest.chestGo == null || chest.isOpened)
					{
						continue;
					}

					Vector3 position = chest.chestGo.transform.position;
					// Passing chestGo makes the marker follow the chest, not this start position.
					var poi = new SimpleSpriteCompassPoi(Resources.Load<GameObject>(Resource.GetResourcePath("PoiDebug", Resource.Type.Poi)),
						new Vector2(position.x, position.z), poiParent, position, chest.chestGo);
					poi.sprite = poi.gameObject.GetComponent<UISprite>();
					poi.sprite.depth = CompassModule.POI_SPRITE_COMPASS_DEPTH;
					poi.visibleBasedOnRange = true;
					chest.onRemoveMapPoi = delegate { RemovePoi(poi); };
					_pois.Add(poi);
				}
			}

			base.Populate();
		}
	}
}
