/*
 * Extension setters that change one component of a Transform's local position, world position or
 * local scale, plus a reset of its local transform.
 */
using UnityEngine;

namespace Seltalio.Common.Extensions
{
	public static class TransformExtensions
	{
		/// <summary>
		/// Back to the parent's origin: no local offset, rotation or scaling.
		/// </summary>
		public static void Reset(this Transform transform)
		{
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one;
		}

		public static void SetLocalPosX(this Transform transform, float x)
		{
			// localPosition returns a copy, so one component is changed on a local vector and the
			// whole vector is assigned back; the other setters work the same way.
			Vector3 position = transform.localPosition;
			position.x = x;
			transform.localPosition = position;
		}

		public static void SetLocalPosY(this Transform transform, float y)
		{
			Vector3 position = transform.localPosition;
			position.y = y;
			transform.localPosition = position;
		}

		public static void SetPosZ(this Transform transform, float z)
		{
			// This one works in world space, unlike the other setters.
			Vector3 position = transform.position;
			position.z = z;
			transform.position = position;
		}

		public static void SetLocalScaleY(this Transform transform, float y)
		{
			Vector3 scale = transform.localScale;
			scale.y = y;
			transform.localScale = scale;
		}

		public static void SetLocalScaleZ(this Transform transform, float z)
		{
			Vector3 scale = transform.localScale;
			scale.z = z;
			transform.localScale = scale;
		}
	}
}
