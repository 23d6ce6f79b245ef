/*
 * Rebuilds the map overlay with one marker at the stored NPC position. Unlike the compass, it
 * applies no tutorial or active check.
 */
using System;
using UnityEngine;
using Seltalio.data;

namespace Seltalio.UI
{
    public class NPCOverlay : BaseMapOverlay
    {
        public override void Populate()
		{
			foreach (MapPOI poi in _pois)
			{
				UnityUtilitiesWP8.ExtensionMethods.Destroy(poi.gameObject);
			}
			_pois.Clear();
			var resource = Resource.GetResourcePath("PoiSimple", Resource.Type.Poi);
			var npcPoi = new MapPOI(resource, new Vector2(NPCData.npcPosition.x, NPCData.npcPosition.z), poiParent);
			_pois.Add(npcPoi);
			base.Populate();
		}
    }
}
