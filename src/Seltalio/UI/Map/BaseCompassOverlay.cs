using UnityEngine;

namespace Seltalio.UI.Map
{
	/// <summary>
	/// A group of compass markers the explore screen fills from one source (enemies, dungeons,
	/// portals...). Subclasses rebuild their markers in Populate under poiParent and end with the
	/// base pass, which resets each marker's range so the compass applies its band afresh.
	/// </summary>
	public class BaseCompassOverlay : AbsOverlay<CompassPoi>
	{
		public GameObject poiParent;

		public virtual void Populate()
		{
			foreach (CompassPoi poi in _pois)
			{
				poi.range = CompassPoi.Range.None;
			}
		}
	}
}
