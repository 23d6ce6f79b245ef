// Stand-in for the Unity engine's CapsuleCollider (UnityEngine): a capsule of height and radius around center,
// along the object's X, Y or Z axis (direction 0, 1 or 2).
namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		public CapsuleCollider()
		{
			radius = 0.5f;
			height = 2f;
			direction = 1;
		}

		public Vector3 center { get; set; }

		public float radius { get; set; }

		public float height { get; set; }

		public int direction { get; set; }

		public override Bounds bounds
		{
			get
			{
				Vector3 a;
				Vector3 b;
				float r;
				Segment(out a, out b, out r);
				Bounds result = new Bounds(a, Vector3.zero);
				result.Encapsulate(b);
				result.Expand(r * 2f);
				return result;
			}
		}

		internal override bool IntersectRay(Vector3 origin, Vector3 dir, float inflate, out float distance, out Vector3 normal)
		{
			Vector3 a;
			Vector3 b;
			float r;
			Segment(out a, out b, out r);
			return IntersectCapsule(origin, dir, a, b, r + inflate, out distance, out normal);
		}

		internal override Vector3 ClosestPointWorld(Vector3 position)
		{
			Vector3 a;
			Vector3 b;
			float r;
			Segment(out a, out b, out r);
			Vector3 c = ClosestOnSegment(a, b, position);
			Vector3 d = position - c;
			return d.magnitude <= r ? position : c + d.normalized * r;
		}

		// The world segment between the two end-sphere centres, and the world radius.
		internal void Segment(out Vector3 a, out Vector3 b, out float r)
		{
			WorldCapsule(transform, center, radius, height, direction, out a, out b, out r);
		}

		internal static void WorldCapsule(Transform t, Vector3 center, float radius, float height, int direction, out Vector3 a, out Vector3 b, out float r)
		{
			int axis = direction < 0 || direction > 2 ? 1 : direction;
			Vector3 localAxis = Vector3.zero;
			localAxis[axis] = 1f;
			Vector3 scale = t != null ? t.lossyScale : Vector3.one;
			float axisScale = System.Math.Abs(scale[axis]);
			float otherScale = MaxAbs(scale[(axis + 1) % 3], scale[(axis + 2) % 3]);
			r = System.Math.Abs(radius) * otherScale;
			float half = System.Math.Max(0f, System.Math.Abs(height) * axisScale * 0.5f - r);
			Vector3 c = t != null ? t.TransformPoint(center) : center;
			Vector3 worldAxis = t != null ? t.TransformDirection(localAxis) : localAxis;
			a = c - worldAxis * half;
			b = c + worldAxis * half;
		}
	}
}
