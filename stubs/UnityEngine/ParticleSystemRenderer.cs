// Stand-in for the Unity engine's ParticleSystemRenderer (UnityEngine): the renderer of a ParticleSystem; holds its
// materials and mesh, draws nothing.
namespace UnityEngine
{
	public class ParticleSystemRenderer : Renderer
	{
		public Mesh mesh { get; set; }

		internal override Mesh RenderedMesh
		{
			get { return mesh; }
		}
	}
}
