/*
 * Wraps an instantiated marker object and, optionally, a "sticky" companion object. It records the
 * marker's 2D world coordinates and measures the NGUI widget bounds of both objects. From these it
 * gives the marker's width and height and the sticky object's edge margins. The rotation and alpha
 * methods do nothing here, so subclasses can override them. Clicking the sticky object forwards
 * the main marker's transform to onCenterPoiOnMap.
 */
using System;
using UnityEngine;

namespace Seltalio.UI
{
    public class MapPOI
    {
        // // Constructors ////

        public MapPOI(GameObject poiPrefab, Vector2 coord, GameObject poiParent)
        {
            sticky = false;
            // Places the marker at (x, 0, y), so the 2D y coordinate becomes world z.
            this._gameObject = UnityEngine.Object.Instantiate(poiPrefab, new Vector3(coord.x, 0, coord.y), Quaternion.identity);
			_worldCoordinates2D = coord;
			// Bounds are measured before reparenting. Width and height come out as 0 when
			// instantiation gives no object.
			CalculateBounds();
            if (_gameObject != null)
            {
                // Setting the parent keeps the world scale, so localScale is reset to one
                // afterwards.
                _gameObject.transform.parent = poiParent.transform;
				_gameObject.transform.localScale = Vector3.one;
            }
        }
		
		public MapPOI(string resource, Vector2 coord, GameObject poiParent)
        {
			sticky = false;
			// The cast round trip gives back (x, y) unchanged. Passing it to Instantiate places
			// the object at (x, y, 0), in the XY plane, unlike the prefab constructors.
			this._worldCoordinates2D = (Vector2)new Vector3(coord.x, coord.y, 0);
			this._gameObject = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(resource), _worldCoordinates2D, Quaternion.identity);
			
			CalculateBounds();
            if (_gameObject != null)
            {
                _gameObject.transform.parent = poiParent.transform;
				_gameObject.transform.localScale = Vector3.one;
            }
        }
		
		public MapPOI(GameObject poiPrefab, Vector2 coord, GameObject poiParent, GameObject stickyPoiPrefab, GameObject stickyPoiParent)
        {
            sticky = false;
			this._gameObject = UnityEngine.Object.Instantiate(poiPrefab, new Vector3(coord.x, 0, coord.y), Quaternion.identity);
			// The sticky object is created at the same position as the marker.
			this._modelSticky = UnityEngine.Object.Instantiate(stickyPoiPrefab, new Vector3(coord.x, 0, coord.y), Quaternion.identity);
			_worldCoordinates2D = coord;
			// Runs after both objects exist, so the sticky margins are measured too.
			CalculateBounds();
			
            // Unlike the other constructors, a null parent is allowed and simply leaves the object
            // unparented.
            if (_gameObject != null && poiParent != null)
            {
                _gameObject.transform.parent = poiParent.transform;
            }
			
			if (_modelSticky != null && stickyPoiParent != null)
            {
                _modelSticky.transform.parent = stickyPoiParent.transform;
            }
			
			if (_gameObject != null)
			{
				_gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			
			if (_modelSticky != null)
			{
				_modelSticky.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			
			if (_modelSticky != null)
			{
				// Subscribed only when a sticky object exists.
				UIEventListener.Get(_modelSticky).onClick += OnClickSticky;
			}
        }
		
		// // Properties ////
		
		protected Vector2 _stickyPoiSize = Vector2.zero;

        protected GameObject _gameObject;
        public GameObject gameObject
        {
            get { return _gameObject; }
			// Replacing the object does not remeasure width or height.
			set { _gameObject = value; }
        }

		protected GameObject _modelSticky;
        public GameObject modelSticky
        {
            get { return _modelSticky; }
        }
        
		protected Vector2 _worldCoordinates2D = Vector2.zero;
		public virtual Vector2 worldCoordinates2D
        {
            get { return _worldCoordinates2D; }
			set { _worldCoordinates2D = value; }
        }

		public Vector2 mapCoordinates = Vector2.zero;
        public Vector3 worldCoordinates3D;
		
        public float width {get; set;}
		public float height {get; set;}        
		
		/// <summary>
		/// All three constructors start it as false.
		/// </summary>
		public bool sticky {get; set;}
		
		/// <summary>
		/// Measures from the sticky object's origin to its top edge. For a size of 40×20 and a
		/// bounds center of (2, 3), top is 13, bottom 7, left 18 and right 22. All four margins are
		/// 0 when there is no sticky object.
		/// </summary>
		public float stickyPoiTopMargin
		{
			get { return _stickyPoiSize.y*0.5f + _poiStickyBounds.center.y; }
		}
		
		
		public float stickyPoiBottomMargin
		{
			get { return _stickyPoiSize.y*0.5f - _poiStickyBounds.center.y; }
		}
		
		public float stickyPoiLeftMargin
		{
			get { return _stickyPoiSize.x*0.5f - _poiStickyBounds.center.x; }
		}
		
		public float stickyPoiRightMargin
		{
			get { return _stickyPoiSize.x*0.5f + _poiStickyBounds.center.x; }
		}
		
		/// <summary>
		/// Stays at the default zero bounds unless a sticky object was measured.
		/// </summary>
		private Bounds _poiStickyBounds;
		
		
		public Action<Transform> onCenterPoiOnMap;

		// // Methods ////
       

		private void OnClickSticky(GameObject sender)
		{
		
			// When no handler is assigned, a click is ignored.
			if (onCenterPoiOnMap != null)
				onCenterPoiOnMap(_gameObject.transform);
		}
				
		/// <summary>
		/// Measures bounds relative to each object's own transform and includes inactive children.
		/// Each part is skipped when its object is missing.
		/// </summary>
		private void CalculateBounds()
		{
			Bounds bounds;

			if (_gameObject != null)
			{
				bounds = NGUIMath.CalculateRelativeWidgetBounds(_gameObject.transform, true);
				this.width = bounds.size.x;
				this.height = bounds.size.y;
			}
			
			if (_modelSticky != null)
			{
				var boundsSticky = NGUIMath.CalculateRelativeWidgetBounds(_modelSticky.transform, true);
				_stickyPoiSize.x = boundsSticky.size.x;
				_stickyPoiSize.y = boundsSticky.size.y;
				_poiStickyBounds = boundsSticky;
			}
		}
		
		
		/// <summary>
		/// Has no effect in the base class.
		/// </summary>
		public virtual void SetRotation(Vector3 rotation, float animationFraction)
        {
			
		}
		
		public virtual void SetStickyRotation(Vector3 rotation, float animationFraction)
        {
		}
		
	   public virtual void SetAlphaPOI(float alpha)
        {
			
		}
		
		public virtual void SetAlphaPOISticky(bool alpha)
        {
		}
		
    }
}
