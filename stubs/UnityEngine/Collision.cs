// Stand-in for the Unity engine's Collision (UnityEngine): what an OnCollisionEnter message reports.
namespace UnityEngine
{
	public class Collision
	{
		public Collider collider { get; internal set; }

		public Vector3 relativeVelocity { get; internal set; }

		public Rigidbody rigidbody
		{
			get { return collider != null ? collider.attachedRigidbody : null; }
		}

		public Transform transform
		{
			get { return collider != null ? collider.transform : null; }
		}

		public GameObject gameObject
		{
			get { return collider != null ? collider.gameObject : null; }
		}
	}
}
