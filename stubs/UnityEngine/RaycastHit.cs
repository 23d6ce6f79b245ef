// Stand-in for the Unity engine's RaycastHit (UnityEngine): what a physics ray cast found. The
// stand-in Physics fills it through the setters.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }

		public Transform transform => collider != null ? collider.transform : null;

		public override string ToString()
		{
			return "RaycastHit(point " + point.ToString() + ", normal " + normal.ToString() + ", distance " + distance + ")";
		}
	}
}
