// Stand-in for the Unity engine's Collision (UnityEngine): what an OnCollisionEnter message reports.
namespace UnityEngine
{
	public class Collision
	{
	}
}
