using UnityEngine;

namespace Seltalio.UI
{
	/// <summary>
	/// A sprite compass marker with its own distance bands instead of the compass settings' bands.
	/// </summary>
	public class CustomRangeSpriteCompassPoi : SimpleSpriteCompassPoi
	{
		public CompassPoiDistanceLimits distanceLimits = new CompassPoiDistanceLimits();

		public CustomRangeSpriteCompassPoi(GameObject poiPrefab, Vector2 worldCoordinates2D, GameObject poiParent, Vector3 worldCoordinates, GameObject inWorldObject = null)
			: base(poiPrefab, worldCoordinates2D, poiParent, worldCoordinates, inWorldObject)
		{
		}
	}
}
