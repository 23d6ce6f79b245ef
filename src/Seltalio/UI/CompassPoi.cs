using UnityEngine;

namespace Seltalio.UI
{
	/// <summary>
	/// A marker on the compass strip. CompassModule works out its angle each frame and places it
	/// through compassPosition; markers with visibleBasedOnRange also get OnRangeChange with the
	/// distance band the player is in. A marker made for a world object follows that object.
	/// </summary>
	public class CompassPoi : MapPOI
	{
		public enum Range
		{
			None,
			VeryFar,
			Far,
			Close,
			VeryClose,
			Invisible
		}

		private readonly GameObject _inWorldObject;
		private UIWidget _widget;

		/// <summary>
		/// The band last applied; None until the first OnRangeChange, or after a reset.
		/// </summary>
		public Range range = Range.None;

		public bool visibleBasedOnRange;

		/// <summary>
		/// Compass angle of the marker, as last computed by the compass.
		/// </summary>
		public float angle;

		public CompassPoi(GameObject poiPrefab, Vector2 worldCoordinates2D, GameObject poiParent, Vector3 worldCoordinates, GameObject inWorldObject = null)
			: base(poiPrefab, worldCoordinates2D, poiParent)
		{
			worldCoordinates3D = worldCoordinates;
			_inWorldObject = inWorldObject;
		}

		public CompassPoi(string resource, Vector2 worldCoordinates2D, GameObject poiParent)
			: base(resource, worldCoordinates2D, poiParent)
		{
			worldCoordinates3D = new Vector3(worldCoordinates2D.x, 0f, worldCoordinates2D.y);
		}

		/// <summary>
		/// Follows the world object while it exists. The compass reads this before the 3D
		/// position, so the 3D position is refreshed here too.
		/// </summary>
		public override Vector2 worldCoordinates2D
		{
			get
			{
				if (_inWorldObject != null)
				{
					worldCoordinates3D = _inWorldObject.transform.position;
					_worldCoordinates2D = new Vector2(worldCoordinates3D.x, worldCoordinates3D.z);
				}

				return _worldCoordinates2D;
			}
			set { _worldCoordinates2D = value; }
		}

		/// <summary>
		/// Local position on the compass strip. A marker whose visibility does not follow range is
		/// shown wherever it is placed.
		/// </summary>
		public Vector3 compassPosition
		{
			set
			{
				if (_gameObject == null)
				{
					return;
				}

				_gameObject.transform.localPosition = value;
				if (!visibleBasedOnRange)
				{
					SetAlphaPOI(1f);
				}
			}
		}

		/// <summary>
		/// The plain marker is simply hidden in the Invisible band and shown in any other.
		/// </summary>
		public virtual void OnRangeChange(Range r)
		{
			SetAlphaPOI(r == Range.Invisible ? 0f : 1f);
			range = r;
		}

		public override void SetAlphaPOI(float alpha)
		{
			if (_widget == null && _gameObject != null)
			{
				_widget = _gameObject.GetComponent<UIWidget>();
			}

			if (_widget != null)
			{
				_widget.alpha = alpha;
			}
		}
	}
}
