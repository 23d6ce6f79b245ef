/*
 * Waypoint map marker that keeps its waypoint, its height and a pair of overlay colors.
 */
using Seltalio.data;

using UnityEngine;

namespace Seltalio.UI
{
    public class WayPointPOI : MapPOI
    {
        #region Public Constructors

        public WayPointPOI(string resource, Vector2 coord, GameObject poiParent)
            : base(resource, coord, poiParent)
        {
            // If the marker has a UISprite, its current color becomes the enabled color; otherwise
            // white remains.
            UISprite sprite = gameObject.GetComponent<UISprite>();
            if (sprite)
                enabledOverlayColor = sprite.color;
        }
 
        #endregion Public Constructors
     
        #region Public Properties

        /// <summary>
        /// Holds the world y that was dropped when the overlay flattened the position to 2D.
        /// </summary>
        public float wayPointHeight { get; set; }

        #endregion Public Properties
     
        #region Public Fields

        public WayPoint wayPoint;
        public Color enabledOverlayColor = Color.white;
        public Color disabledOverlayColor = Color.gray;

        #endregion Public Fields
    }
}
