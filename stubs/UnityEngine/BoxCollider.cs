// Stand-in for the Unity engine's BoxCollider (UnityEngine): a box of size around center in the object's space.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public BoxCollider()
		{
			size = Vector3.one;
		}

		public Vector3 center { get; set; }

		public Vector3 size { get; set; }

		public override Bounds bounds
		{
			get { return Renderer.WorldBounds(transform, new Bounds(center, size)); }
		}

		internal override bool IntersectRay(Vector3 origin, Vector3 dir, float inflate, out float distance, out Vector3 normal)
		{
			return IntersectLocalBox(origin, dir, center, size * 0.5f, inflate, out distance, out normal);
		}

		internal override Vector3 ClosestPointWorld(Vector3 position)
		{
			Transform t = transform;
			if (t == null)
			{
				return position;
			}
			Vector3 local = t.InverseTransformPoint(position) - center;
			Vector3 half = size * 0.5f;
			for (int i = 0; i < 3; i++)
			{
				float h = System.Math.Abs(half[i]);
				local[i] = local[i] < -h ? -h : (local[i] > h ? h : local[i]);
			}
			return t.TransformPoint(local + center);
		}
	}
}
