/*
 * Rebuilds the tribe markers on the map. It first destroys and clears the old POIs, then stops
 * early inside a dungeon, which leaves the map empty. Otherwise it defers to the base overlay.
 * Marker positions convert image coordinates to map coordinates.
 */
using Seltalio.data;
using Seltalio.data.strings;

using UnityEngine;

namespace Seltalio.UI
{
    public class TribeOverlay : BaseMapOverlay
    {
        #region Public Methods

        public override void Populate()
        {
            foreach (MapPOI poi in _pois) {
                poi.gameObject.Destroy();
            }

			_pois.Clear();

		    if (Hero.isInsideDungeon) {
		        Log.Error("This was deprecated");
		        return;
		    }

		    base.Populate();
        }

        protected override void ConvertWorldCoordToMapCoord(MapPOI poi)
        {
            poi.mapCoordinates = mapData.ImageToMap(poi.worldCoordinates2D);
            poi.gameObject.transform.localPosition = poi.mapCoordinates;
        }

        #endregion Public Methods
    }
}
