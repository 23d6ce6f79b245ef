/*
 * Rebuilds the compass markers and adds one marker for the NPC while no tutorial is running. Old
 * marker objects are destroyed first. The NPC marker uses custom distance limits of 1000, 900,
 * 800, 20 and 0, from very far down to invisible. base.Populate runs whether or not a marker was
 * added.
 */
using System;
using UnityEngine;
using Seltalio.data;
using Seltalio.UI.Map;

namespace Seltalio.UI
{
    public class NPCCompassOverlay : BaseCompassOverlay
    {
        public override void Populate()
		{
			foreach (CompassPoi cp in _pois)
			{
				UnityUtilitiesWP8.ExtensionMethods.Destroy(cp.gameObject);
			}
			_pois.Clear();
			var distanceLimits = new CompassPoiDistanceLimits
			{
				veryFarDistance = 1000f, 
				farDistance = 900f, 
				closeDistance = 800f, 
				veryCloseDistance = 20f,
				invisibleDistance = 0f
			};
			// While any tutorial is running the NPC marker is left out, so the compass has no
			// markers at all.
			if (TutorialManager.currentTutorial == null)
			{
				AddNpcPoi(distanceLimits);
			}
			base.Populate();
		}
		
		private void AddNpcPoi(CompassPoiDistanceLimits limits)
		{
			// The marker is added only when the NPC object exists and is active itself.
			if (NPCData.npc && NPCData.npc.activeSelf)
			{
				var poi = new CustomRangeSpriteCompassPoi(Resources.Load<GameObject>(Resource.GetResourcePath("PoiSimpleCompass", Resource.Type.Poi)),
												new Vector2(NPCData.GetNpc().transform.position.x, NPCData.GetNpc().transform.position.z), poiParent,
												NPCData.GetNpc().transform.position, NPCData.GetNpc());
				poi.sprite = poi.gameObject.GetComponent<UISprite>();
				poi.sprite.depth = 12;
				poi.range = CompassPoi.Range.None;
				poi.visibleBasedOnRange = true;
				// Replaces the marker's own limits with the ones built in Populate.
				poi.distanceLimits = limits;
				_pois.Add(poi);
			}
		}
    }
}
