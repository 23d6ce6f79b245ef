/*
 * Draws a translucent box gizmo for a zone volume when selected, and packs the zone's horizontal
 * centre and size into a Vector4.
 */
using UnityEngine;

namespace DorteVan.Utility
{
	public class ZoneBound : MonoBehaviour {

		public const string PATH = "Data/zoneBoundData";
		public const string FILETYPE = ".asset";

		void OnDrawGizmosSelected() {
			Gizmos.color = new Color(0.2f, 0.6f, 1f, 0.4f);
			Gizmos.DrawCube( this.transform.position, this.transform.localScale);
		}

		/// <summary>
		/// The result holds the world X/Z centre in x,y and the lossy X/Z scale in z,w. For
		/// example, position (10,0,4) with scale (6,1,2) gives (10,4,6,2).
		/// </summary>
		public Vector4 GetBounds() {
			Vector4 bounds;
			bounds.x = this.transform.position.x;
			bounds.y = this.transform.position.z;
			bounds.z = this.transform.lossyScale.x;
			bounds.w = this.transform.lossyScale.z;

			return bounds;
		}
	}
}
