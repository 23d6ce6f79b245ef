// Stand-in for the Unity engine's MeshFilter (UnityEngine): holds the mesh its MeshRenderer shows. Reading .mesh
// gives this filter its own copy of the shared mesh (as the engine does); .sharedMesh is the asset as it is.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		private Mesh m_Mesh;

		public Mesh sharedMesh
		{
			get { return m_Mesh; }
			set { m_Mesh = value; }
		}

		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null)
				{
					m_Mesh = new Mesh();
					m_Mesh.m_OwnerFilter = this;
				}
				else if (!ReferenceEquals(m_Mesh.m_OwnerFilter, this))
				{
					Mesh copy = new Mesh();
					copy.CopyFrom(m_Mesh);
					copy.name = m_Mesh.name + " Instance";
					copy.m_OwnerFilter = this;
					m_Mesh = copy;
				}
				return m_Mesh;
			}
			set
			{
				m_Mesh = value;
				if (!ReferenceEquals(value, null))
				{
					value.m_OwnerFilter = this;
				}
			}
		}
	}
}
