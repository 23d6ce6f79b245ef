/*
 * A trail point holds a position, a forward direction and an index, plus an age that Update
 * advances by each frame's delta and a distance from the trail start that other code sets.
 */
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
	public class PCTrailPoint
	{
		public Vector3 Forward;
		
		public Vector3 Position;
		
		public int PointNumber;

		private float _timeActive;
		private float _distance;

		public PCTrailPoint()
		{
			
		}
		
	    #region Functions
		
		public virtual void Update( float deltaTime )
		{
			// The age grows without limit; within this class, SetTimeActive is the only way to
			// reset it.
			_timeActive += deltaTime;
		}
		
	    public float TimeActive()
		{
			return _timeActive;
		}
		
	    public void SetTimeActive( float time )
		{
			_timeActive = time;
		}
	
		public void SetDistanceFromStart( float distance )
		{
			_distance = distance;
		}

		public float GetDistanceFromStart()
		{
			return _distance;
		}
		#endregion
	}
}
