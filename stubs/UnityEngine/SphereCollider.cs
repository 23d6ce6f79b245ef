// Stand-in for the Unity engine's SphereCollider (UnityEngine): a sphere around center, its radius scaled by the
// largest axis of the object's scale.
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public SphereCollider()
		{
			radius = 0.5f;
		}

		public Vector3 center { get; set; }

		public float radius { get; set; }

		internal Vector3 WorldCenter
		{
			get { return transform != null ? transform.TransformPoint(center) : center; }
		}

		internal float WorldRadius
		{
			get
			{
				if (transform == null)
				{
					return radius;
				}
				Vector3 s = transform.lossyScale;
				return System.Math.Abs(radius) * MaxAbs(MaxAbs(s.x, s.y), s.z);
			}
		}

		public override Bounds bounds
		{
			get
			{
				float r = WorldRadius;
				return new Bounds(WorldCenter, new Vector3(r, r, r) * 2f);
			}
		}

		internal override bool IntersectRay(Vector3 origin, Vector3 dir, float inflate, out float distance, out Vector3 normal)
		{
			return IntersectSphere(origin, dir, WorldCenter, WorldRadius + inflate, out distance, out normal);
		}

		internal override Vector3 ClosestPointWorld(Vector3 position)
		{
			Vector3 c = WorldCenter;
			float r = WorldRadius;
			Vector3 d = position - c;
			return d.magnitude <= r ? position : c + d.normalized * r;
		}
	}
}
