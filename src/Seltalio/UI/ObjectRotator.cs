using JetBrains.Annotations;

using UnityEngine;
using DG.Tweening;

using Seltalio.Common.Extensions;

namespace Seltalio.UI
{
	/// <summary>
	/// Spins the target at an idle speed and lets NGUI drags rotate it. After release, the drag
	/// speed carries on as a boost that decays.
	/// </summary>
	public class ObjectRotator : MonoBehaviour
	{
		public Transform rotationTarget;
		
		public bool		idleRotation = true;
		public Vector3 	idleRotationSpeed = new Vector3 (0, 0, 10);
		public Vector3 	dragSpeedPerPixel = new Vector3 (0, 0, 1);
		public Vector2 	dragDirection = Vector2.zero;
		public float	releaseImpulse = 30f;
		public float	dragSmoothingFactor = 0.5f;
		public Vector3	decelerationFactor = new Vector3 (0.95f, 0.95f, 0.95f);
		public bool		dragAllowed = true;
		
		private Vector3 _currentDragSpeed = Vector3.zero;
		private Vector2 _prevDragDelta = Vector3.zero;
		
		private bool	_dragging;
		private bool	_dragMoved;
		
		/// <summary>
		/// How far the object has been dragged since the button was pressed.
		/// </summary>	
		private float	_xDistanceDragged = 0;
		private float	_yDistanceDragged = 0;

		void Update ()
		{
			if (rotationTarget == null)
			{
				return;
			}
			
			// While held, only OnDrag rotates the target.
			if (!_dragging && idleRotation)
			{
				// The leftover drag speed shrinks every frame; at 0.95 per axis, about 36% is left
				// after 20 frames.
				_currentDragSpeed.Scale (decelerationFactor);
				rotationTarget.Rotate((idleRotationSpeed + _currentDragSpeed) * Time.deltaTime);
			}
		}

		/// <summary>
		/// Called by NGUI when pressing or releasing the object.
		/// 
		/// "pressed" is true when the object is pressed and false when it is released.
		/// </summary>
		private void OnPress (bool pressed)
		{
			if (!dragAllowed)
			{
				return;
			}
			
			_dragging = pressed;
			if (pressed)
			{
				// Reset distance dragged when first pressing the object.
				_dragMoved = false;
				_prevDragDelta = Vector3.zero;
				_xDistanceDragged = 0;
				_yDistanceDragged = 0;
				
				// Clearing it drops any boost left from an earlier release.
				_currentDragSpeed = Vector3.zero;
			}
			else
			{
				if (_dragMoved)
				{
					// Apply the release impuse, and impulse in the direcion the object was dragged.
					_currentDragSpeed *= releaseImpulse;
					// The dominant axis decides. Horizontal distance is negated, so a leftward
					// drag counts as positive.
					float distanceDragged = Mathf.Abs(_yDistanceDragged) > Mathf.Abs(_xDistanceDragged) ? _yDistanceDragged : -_xDistanceDragged;
					InvertIdleRotation(distanceDragged);
				}
			}
		}

		/// <summary>
		/// Called by NGUI when dragging the object.
		/// 
		/// "delta" being how much the object has been drged since the last frame.
		/// </summary>
		private void OnDrag (Vector2 delta)
		{
			if (rotationTarget == null)
			{
				return;
			}
			
			if (!dragAllowed)
			{
				return;
			}
			
			// _dragDirX projects this delta onto dragDirection and _dragDirY the previous delta; a
			// zero dragDirection gives no rotation.
			float _dragDirX = delta.x * dragDirection.x + delta.y * dragDirection.y;
			float _dragDirY = _prevDragDelta.x * dragDirection.x + _prevDragDelta.y * dragDirection.y;
			
			_dragMoved = true;
			// Blends the two projections: with factor 0.5, a previous 10 and a current 20 give 15
			// times dragSpeedPerPixel.
			_currentDragSpeed = dragSpeedPerPixel * (_dragDirX * (1 - dragSmoothingFactor) + _dragDirY * dragSmoothingFactor);
			_prevDragDelta = delta;
			
			// Apply drag impuls to the object
			rotationTarget.Rotate (_currentDragSpeed);
			_xDistanceDragged += delta.x;
			_yDistanceDragged += delta.y;
		}

		public void SetCurrentDragSpeed (Vector3 dragSpeed)
		{
			_currentDragSpeed = dragSpeed;
		}


		/// <summary>
		/// Inverts idle rotation based on drag distance.
		/// </summary>
		/// <param name="distanceDragged">Distance dragged.</param>
		private void InvertIdleRotation (float distanceDragged)
		{
			// A negative value flips the current sign, so repeated negative drags alternate the
			// direction; otherwise every axis is made positive.
			if (distanceDragged < 0)
			{
				// Turned device counter clockwise - picture coming from the right.
				idleRotationSpeed = -idleRotationSpeed;
			}
			else
			{
				// Turned device clockwise - picture coming from the left.
				idleRotationSpeed = new Vector3 (Mathf.Abs (idleRotationSpeed.x), Mathf.Abs (idleRotationSpeed.y), Mathf.Abs (idleRotationSpeed.z));
			}
		}
	}
}
