using Seltalio.data;
using UnityEngine;

namespace Seltalio.UI
{
	/// <summary>
	/// A group of map markers from one source. MapModule enables the overlays that belong to the
	/// current map mode, hands them the map data and parents, and calls Populate; subclasses rebuild
	/// their markers and end with the base pass, which places every marker on the map and makes it
	/// report taps through onPoiTap.
	/// </summary>
	public class BaseMapOverlay : AbsOverlay<MapPOI>
	{
		public MapData mapData;
		public MapMode mapMode = MapMode.None;
		public GameObject poiParent;
		public GameObject stickyPoiParent;

		/// <summary>
		/// Whether the overlay takes part in the current map mode. Kept apart from the behaviour's
		/// own switch, since overlays are plain objects the map module owns.
		/// </summary>
		public new bool enabled { get; private set; }

		public BaseMapOverlay()
		{
			enabled = true;
		}

		/// <summary>
		/// A disabled overlay keeps its markers but hides them, so they do not show on the map of
		/// another mode.
		/// </summary>
		public void SetEnabled(bool isEnabled)
		{
			enabled = isEnabled;
			foreach (MapPOI poi in _pois)
			{
				if (poi.gameObject != null)
				{
					poi.gameObject.SetActive(isEnabled);
				}
				if (poi.modelSticky != null)
				{
					poi.modelSticky.SetActive(isEnabled);
				}
			}
		}

		public virtual void Populate()
		{
			foreach (MapPOI poi in _pois)
			{
				if (poi.gameObject == null)
				{
					continue;
				}

				ConvertWorldCoordToMapCoord(poi);
				ListenForTap(poi);
			}
		}

		/// <summary>
		/// Places the marker from its world position through the map data.
		/// </summary>
		protected virtual void ConvertWorldCoordToMapCoord(MapPOI poi)
		{
			if (mapData == null)
			{
				return;
			}

			poi.mapCoordinates = mapData.WorldToMap(poi.worldCoordinates2D);
			poi.gameObject.transform.localPosition = poi.mapCoordinates;
		}

		/// <summary>
		/// Markers only report taps while someone listens; a marker without a collider gets one
		/// fitted to its widgets.
		/// </summary>
		private void ListenForTap(MapPOI poi)
		{
			if (onPoiTap == null)
			{
				return;
			}

			if (poi.gameObject.GetComponent<Collider>() == null)
			{
				NGUITools.AddWidgetCollider(poi.gameObject);
			}

			UIEventListener.Get(poi.gameObject).onClick += go =>
			{
				if (onPoiTap != null)
				{
					onPoiTap(poi);
				}
			};
		}
	}
}
