/*
 * Editor gizmo helpers that draw a circle as a closed polyline of straight segments, and a line
 * with a two-stroke arrowhead.
 */
using UnityEngine;

namespace PigeonCoopToolkit.Utillities
{
	public static class GizmosExtra
	{
		public static void GizmosDrawCircle(Vector3 position, Vector3 up, float size, int divisions)
		{
			Vector3 _lastPoint = (Quaternion.Euler(90, 0,0) * up) * size;
			for(int i = 0;i < divisions;i++)
			{
				
				// Each step rotates the previous point by 360/divisions degrees about up, so 8
				// divisions gives 45-degree chords; zero divisions draws nothing.
				Vector3 _thisPoint = Quaternion.AngleAxis(360f/divisions,up) * _lastPoint;
				Gizmos.DrawLine(position + _lastPoint, position + _thisPoint);
				_lastPoint = _thisPoint;
			}
		}
		
		public static void GizmosDrawArrow(Vector3 from, Vector3 to, float arrowSize)
		{
			Gizmos.DrawLine(from, to);
			Vector3 _normal = to - from;
			_normal = _normal.normalized * arrowSize;	
			
			Gizmos.DrawLine(to, to - (Quaternion.Euler(0,0,45) * _normal) );
			Gizmos.DrawLine(to, to - (Quaternion.Euler(0,0,-45) * _normal) );
		}

		

	}
}
