namespace Seltalio.UI
{
	/// <summary>
	/// Distance bands for one compass marker, in world units, replacing the compass settings'
	/// bands: beyond veryFarDistance or inside invisibleDistance the marker is hidden.
	/// </summary>
	public class CompassPoiDistanceLimits
	{
		public float veryFarDistance = 100f;
		public float farDistance = 60f;
		public float closeDistance = 40f;
		public float veryCloseDistance = 10f;
		public float invisibleDistance = 5f;
	}
}
