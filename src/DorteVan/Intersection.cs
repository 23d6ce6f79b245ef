using System;
using UnityEngine;

namespace DorteVan
{
	/// <summary>
	/// Intersection tests for touch picking against custom capsules.
	/// </summary>
	public static class Intersection
	{
		/// <summary>
		/// A sphere swept from myFirstPoint to mySecondPoint: a capsule.
		/// </summary>
		[Serializable]
		public struct SwepthSphere
		{
			public float myRadius;
			public Vector3 myFirstPoint;
			public Vector3 mySecondPoint;
		}

		public struct LineSegment3D
		{
			public Vector3 myStart;
			public Vector3 myEnd;

			public LineSegment3D(Vector3 start, Vector3 end)
			{
				myStart = start;
				myEnd = end;
			}
		}

		/// <summary>
		/// True when the segment touches the capsule; intersectionPoint is then the first point
		/// of contact going from the segment's start (the start itself when it lies inside).
		/// </summary>
		public static bool LineVsSwepthSphere(LineSegment3D line, SwepthSphere sphere, out Vector3 intersectionPoint)
		{
			Vector3 start = line.myStart;
			Vector3 direction = line.myEnd - line.myStart;
			Vector3 axisStart = sphere.myFirstPoint;
			Vector3 axis = sphere.mySecondPoint - sphere.myFirstPoint;
			float radius = sphere.myRadius;
			intersectionPoint = Vector3.zero;

			if (DistanceToSegmentSquared(start, axisStart, axis) <= radius * radius)
			{
				intersectionPoint = start;
				return true;
			}

			float best = float.MaxValue;
			best = Mathf.Min(best, RayVsSphere(start, direction, sphere.myFirstPoint, radius));
			best = Mathf.Min(best, RayVsSphere(start, direction, sphere.mySecondPoint, radius));
			best = Mathf.Min(best, RayVsCylinderSide(start, direction, axisStart, axis, radius));

			if (best > 1f)
			{
				return false;
			}
			intersectionPoint = start + direction * best;
			return true;
		}

		private static float DistanceToSegmentSquared(Vector3 point, Vector3 segmentStart, Vector3 segment)
		{
			float lengthSquared = Vector3.Dot(segment, segment);
			float t = lengthSquared > 1e-12f ? Mathf.Clamp01(Vector3.Dot(point - segmentStart, segment) / lengthSquared) : 0f;
			Vector3 closest = segmentStart + segment * t;
			return (point - closest).sqrMagnitude;
		}

		/// <summary>
		/// The smallest t in [0, 1] where start + t * direction lies on the sphere, or MaxValue.
		/// </summary>
		private static float RayVsSphere(Vector3 start, Vector3 direction, Vector3 center, float radius)
		{
			Vector3 m = start - center;
			float a = Vector3.Dot(direction, direction);
			if (a < 1e-12f)
			{
				return float.MaxValue;
			}
			float b = Vector3.Dot(m, direction);
			float c = Vector3.Dot(m, m) - radius * radius;
			float discriminant = b * b - a * c;
			if (discriminant < 0f)
			{
				return float.MaxValue;
			}
			float t = (-b - Mathf.Sqrt(discriminant)) / a;
			return t >= 0f && t <= 1f ? t : float.MaxValue;
		}

		/// <summary>
		/// The smallest t in [0, 1] where the segment meets the side of the cylinder around the
		/// axis (between its end points), or MaxValue.
		/// </summary>
		private static float RayVsCylinderSide(Vector3 start, Vector3 direction, Vector3 axisStart, Vector3 axis, float radius)
		{
			float nn = Vector3.Dot(axis, axis);
			if (nn < 1e-12f)
			{
				return float.MaxValue;
			}
			Vector3 m = start - axisStart;
			float md = Vector3.Dot(m, axis);
			float nd = Vector3.Dot(direction, axis);
			float dd = Vector3.Dot(direction, direction);
			float a = dd * nn - nd * nd;
			if (Mathf.Abs(a) < 1e-12f)
			{
				return float.MaxValue;
			}
			float k = Vector3.Dot(m, m) - radius * radius;
			float b = nn * Vector3.Dot(m, direction) - nd * md;
			float c = nn * k - md * md;
			float discriminant = b * b - a * c;
			if (discriminant < 0f)
			{
				return float.MaxValue;
			}
			float t = (-b - Mathf.Sqrt(discriminant)) / a;
			if (t < 0f || t > 1f)
			{
				return float.MaxValue;
			}
			float alongAxis = (md + t * nd) / nn;
			return alongAxis >= 0f && alongAxis <= 1f ? t : float.MaxValue;
		}
	}
}
