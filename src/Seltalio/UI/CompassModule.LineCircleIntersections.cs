using UnityEngine;

namespace Seltalio.UI
{
	public partial class CompassModule
	{
		/// <summary>
		/// Where the line through point1 and point2 crosses the circle around (cx, cy); returns
		/// how many crossings there are (0, 1 or 2). intersection1 is the crossing on point2's
		/// side of point1, intersection2 the other one; missing crossings are NaN.
		/// </summary>
		private static int FindLineCircleIntersections(float cx, float cy, float radius, Vector2 point1, Vector2 point2, out Vector2 intersection1, out Vector2 intersection2)
		{
			float dx = point2.x - point1.x;
			float dy = point2.y - point1.y;
			float a = dx * dx + dy * dy;
			float b = 2f * (dx * (point1.x - cx) + dy * (point1.y - cy));
			float c = (point1.x - cx) * (point1.x - cx) + (point1.y - cy) * (point1.y - cy) - radius * radius;
			float determinant = b * b - 4f * a * c;

			if (a <= 1e-7f || determinant < 0f)
			{
				intersection1 = new Vector2(float.NaN, float.NaN);
				intersection2 = new Vector2(float.NaN, float.NaN);
				return 0;
			}
			if (determinant == 0f)
			{
				float t = -b / (2f * a);
				intersection1 = new Vector2(point1.x + t * dx, point1.y + t * dy);
				intersection2 = new Vector2(float.NaN, float.NaN);
				return 1;
			}
			float root = Mathf.Sqrt(determinant);
			float t1 = (-b + root) / (2f * a);
			float t2 = (-b - root) / (2f * a);
			intersection1 = new Vector2(point1.x + t1 * dx, point1.y + t1 * dy);
			intersection2 = new Vector2(point1.x + t2 * dx, point1.y + t2 * dy);
			return 2;
		}
	}
}
