// Stand-in for the Unity engine's CombineInstance (UnityEngine): one mesh (and the matrix placing it) to merge with
// Mesh.CombineMeshes.
namespace UnityEngine
{
	public struct CombineInstance
	{
		public Mesh mesh { get; set; }

		public int subMeshIndex { get; set; }

		public Matrix4x4 transform { get; set; }
	}
}
