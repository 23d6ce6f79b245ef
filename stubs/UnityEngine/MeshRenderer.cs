// Stand-in for the Unity engine's MeshRenderer (UnityEngine): renders the sibling MeshFilter's mesh (draws nothing).
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
