using UnityEngine;

namespace Seltalio.UI
{
	public partial class MapModule
	{
		/// <summary>
		/// Where the edge marker of an off-screen POI goes: on the ray from the view centre towards
		/// the POI, pulled in to the sticky panel's clip border less the marker's own margins, in
		/// sticky panel coordinates. Example: clip 800x400 centred at 0, margins 20, a POI at
		/// (1000, 100) from the view centre gives (380, 38).
		/// </summary>
		private void CalculateStickyPosition(MapPOI poi, out Vector2 stickyPos)
		{
			Vector4 clip = _stickyPoiPanel.baseClipRegion;

			// The same view-centre offset IsStickyVisible tests against.
			Vector2 direction = new Vector2(
				poi.gameObject.transform.localPosition.x - _uiMapPanel.clipOffset.x,
				poi.gameObject.transform.localPosition.y - _uiMapPanel.clipOffset.y);

			float halfWidth = clip.z * 0.5f;
			float halfHeight = clip.w * 0.5f;
			float limitX = Mathf.Max(0f, halfWidth - (direction.x >= 0f ? poi.stickyPoiRightMargin : poi.stickyPoiLeftMargin));
			float limitY = Mathf.Max(0f, halfHeight - (direction.y >= 0f ? poi.stickyPoiTopMargin : poi.stickyPoiBottomMargin));

			float scale = 1f;
			if (Mathf.Abs(direction.x) > 0.0001f)
			{
				scale = Mathf.Min(scale, limitX / Mathf.Abs(direction.x));
			}
			if (Mathf.Abs(direction.y) > 0.0001f)
			{
				scale = Mathf.Min(scale, limitY / Mathf.Abs(direction.y));
			}

			stickyPos = new Vector2(clip.x + direction.x * scale, clip.y + direction.y * scale);
		}
	}
}
