// Stand-in for Pigeon Coop Toolkit's trail renderer base (PigeonCoopToolkit.Effects.Trails): while
// Emit is on, a point is laid each frame the object has moved at least MinVertexDistance from the
// last one; points older than Lifetime seconds fall away. Translate shifts every point with a jump
// of the object. It keeps the points and draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
	public abstract class TrailRenderer_Base : MonoBehaviour
	{
		protected sealed class TrailPoint
		{
			public Vector3 Position;
			public float Age;
		}

		public bool Emit = true;

		protected readonly List<TrailPoint> Points = new List<TrailPoint>();

		protected virtual float Lifetime
		{
			get { return 1f; }
		}

		protected virtual float MinVertexDistance
		{
			get { return 0.1f; }
		}

		public void Translate(Vector3 offset)
		{
			foreach (TrailPoint point in Points)
			{
				point.Position += offset;
			}
		}

		protected virtual void Update()
		{
			float deltaTime = Time.deltaTime;
			for (int i = Points.Count - 1; i >= 0; i--)
			{
				Points[i].Age += deltaTime;
				if (Points[i].Age > Lifetime)
				{
					Points.RemoveAt(i);
				}
			}
			if (!Emit)
			{
				return;
			}
			Vector3 position = transform.position;
			if (Points.Count == 0 || Vector3.Distance(Points[Points.Count - 1].Position, position) >= MinVertexDistance)
			{
				Points.Add(new TrailPoint { Position = position });
			}
		}
	}
}
