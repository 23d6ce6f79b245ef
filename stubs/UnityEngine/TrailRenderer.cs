// Stand-in for the Unity engine's TrailRenderer (UnityEngine): draws no trail.
namespace UnityEngine
{
	public class TrailRenderer : Renderer
	{
	}
}
